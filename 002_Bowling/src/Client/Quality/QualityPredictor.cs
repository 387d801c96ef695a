/*
 * Guesses a starting quality level for the device. An ordered list of rules matching the exact
 * device model or GPU name is checked first. Otherwise the graphics API and GPU name are scored
 * per vendor, and a screen above three million pixels lowers the result one step. The prediction
 * is recomputed on each read of Quality and each call to GeneratePredictionDescription; the
 * description also tells which rule or heuristic decided. Texture compression, ES3 support and a
 * system-info dump are exposed for logging and statistics.
 */
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Client.Quality
{
  [System.Serializable]
  public class QualityPredictorSettings
  {
    /// <summary>
    /// Checked in array order and the first match wins; it must not be null, since FindMatchingRule
    /// enumerates it.
    /// </summary>
    public DeviceQualityRule[] Rules;
  }

  internal sealed class QualityPredictor
  {
    private QualityPredictorSettings settings;

    private struct PredictionResult
    {
      public bool IsRuleBased;
      public DeviceQualityRule Rule;
      public string AdditionalData;
      public LevelOfQuality Quality;
    }

    public QualityPredictor(QualityPredictorSettings qualityPredictorSettings)
    {
      settings = qualityPredictorSettings;
    }

    public LevelOfQuality Quality
    {
      get
      {
        return ComputePrediction().Quality;
      }
    }

    private PredictionResult ComputePrediction()
    {
      PredictionResult prediction = new PredictionResult();

      DeviceQualityRule matchingRule;
      if (FindMatchingRule(out matchingRule))
      {
        prediction.IsRuleBased = true;
        prediction.Rule = matchingRule;
        prediction.Quality = matchingRule.Quality;
      }
      else
      {
        prediction.IsRuleBased = false;
        string data;
        // Fallback heuristic; data holds a short text explaining which branch decided.
        prediction.Quality = PredictQuality(out data);
        prediction.AdditionalData = data;
      }

      return prediction;
    }

    private bool FindMatchingRule(out DeviceQualityRule rule)
    {
      foreach (var r in settings.Rules)
      {
        if (RuleMatches(r))
        {
          rule = r;
          return true;
        }
      }
      // On a miss, the out value is a Low rule, but ComputePrediction ignores it.
      rule = new DeviceQualityRule { Quality = LevelOfQuality.Low };
      return false;
    }

    private bool RuleMatches(DeviceQualityRule rule)
    {
      // Only DeviceModel and GraphicsDeviceModel rules can match, by exact, case-sensitive string
      // equality; every other type returns false.
      switch (rule.Type)
      {
        case DeviceQualityRuleType.DeviceModel:
          return SystemInfo.deviceModel == rule.Value;

        case DeviceQualityRuleType.GraphicsDeviceModel:
          return SystemInfo.graphicsDeviceName == rule.Value;

        case DeviceQualityRuleType.iOSDeviceGeneration:
          return false;

        default:
          return false;
      }
    }

    private LevelOfQuality PredictQuality(out string debugData)
    {
      return PredictQualityGPUBased(out debugData);
    }

    private LevelOfQuality PredictQualityGPUBased(out string debugData)
    {
      LevelOfQuality quality;
      // ES3-capable devices start at Medium with a lowercased GPU name. Mali, Adreno, Tegra and
      // PowerVR are tried in turn, and the first matching prefix decides; an unmatched name stays
      // Medium.
      if (SupportsOpenGLES3)
      {
        debugData = "Supports OpenGL ES 3, vendor unknown";
        quality = LevelOfQuality.Medium;
        var name = SystemInfo.graphicsDeviceName.ToLower();

        bool predicted = PredictQualityMaliGPUBased(name, ref quality, ref debugData);

        if(!predicted)
          predicted = PredictQualityAdrenoGPUBased(name, ref quality, ref debugData);

        if (!predicted)
          predicted = PredictQualityTegraGPUBased(name, ref quality, ref debugData);

        if (!predicted)
          predicted = PredictQualityPowerVRGPUBased(name, ref quality, ref debugData);
      }
      else
      {
        string name = SystemInfo.graphicsDeviceName;
        // The name is not lowercased here, so these checks are case-sensitive. The listed SGX
        // models get Medium; everything else gets Low.
        if(name.Contains("SGX 543") || name.Contains("SGX 544") || name.Contains("SGX 554"))
        {
          debugData = "exception rule for SGX devices";
          quality = LevelOfQuality.Medium;
        }
        else
        {
          debugData = "no support for ES3";
          quality = LevelOfQuality.Low;
        }
      }

      // Example: 2560×1440 = 3,686,400 pixels lowers High to Medium, or anything else to Low,
      // while 1920×1080 = 2,073,600 pixels keeps the level.
      if(IsHDScreen)
      {
        quality = QualityManager.LowerLevelOfQuality(quality);
        debugData += " hd screen";
      }


      return quality;
    }

    private bool IsHDScreen { get { return Screen.width * Screen.height > 3000000; } }
    private static bool PredictQualityPowerVRGPUBased(string deviceName, ref LevelOfQuality quality, ref string debugData)
    {
      // "powervr rogue g6430" parses 6430 and gets High; "powervr sgx 544mp" parses 544 and gets
      // Medium.
      if(deviceName.StartsWith("powervr"))
      {
        int model;
        if(TryParseModelNum(deviceName, out model))
        {
          if(model >= 6400)
          {
            debugData = "powervr high";
            quality = LevelOfQuality.High;
          }
          else
          {
            debugData = "powervr mid";
            quality = LevelOfQuality.Medium;
          }
        }
        else
        {
          debugData = "powervr unknown";
          quality = LevelOfQuality.Medium;
        }
        return true;
      }
      return false;
    }

    private static bool PredictQualityTegraGPUBased(string deviceName, ref LevelOfQuality quality, ref string debugData)
    {
      // Every Tegra name gets High, whatever its model number.
      if(deviceName.StartsWith("tegra") || deviceName.StartsWith("nvidia tegra"))
      {
        debugData = "tegra high";
        quality = LevelOfQuality.High;
        return true;
      }
      return false;
    }

    private static bool PredictQualityAdrenoGPUBased(string deviceName, ref LevelOfQuality quality, ref string debugData)
    {
      if(deviceName.StartsWith("adreno"))
      {
        int model;
        if(TryParseModelNum(deviceName, out model))
        {
          // Example: "adreno (tm) 320" parses 320 and gets Low, 330 gets Medium, and 430 gets
          // High.
          if(model < 330)
          {
            debugData = "adreno low";
            quality = LevelOfQuality.Low;
          }
          else if(model >= 420)
          {
            debugData = "adreno high";
            quality = LevelOfQuality.High;
          }
          else
          {
            debugData = "adreno mid";
            quality = LevelOfQuality.Medium;
          }
        }
        else
        {
          debugData = "adreno unknown";
          quality = LevelOfQuality.Medium;
        }
        return true;
      }
      return false;
    }

    private static bool PredictQualityMaliGPUBased(string deviceName, ref LevelOfQuality quality, ref string debugData)
    {
      if(deviceName.StartsWith("mali"))
      {
         // few exceptions
        if(deviceName.Contains("mali-g"))
        {
          quality = LevelOfQuality.High;
          debugData = "mali-g";
        }
        else
        {
          int model;
          if (TryParseModelNum(deviceName, out model))
          {
            // Both conditions must hold: the model is at least 700 and its last two digits are 50
            // or more. So "mali-t760" gets High, "mali-t720" (last two digits 20) gets Medium, and
            // "mali-400 mp" gets Medium.
            if(model >= 700 && model % 100 >= 50)
            {
              debugData = "mali high";
              quality = LevelOfQuality.High;
            }
            else
            {
              debugData = "mali mid";
              quality = LevelOfQuality.Medium;
            }
          }
          else
          {
            debugData = "mali unknown";
            quality = LevelOfQuality.Medium;
          }
        }
        return true;
      }
      return false;
    }

    private static bool TryParseModelNum(string deviceName, out int modelNum)
    {
      // Only the first run of digits is used, so "mali-t760 mp8" yields 760, not 8. A name without
      // digits, or a digit run too long for int, gives -1 and false.
      var r = new Regex(@"\d+");
      var m = r.Match(deviceName);
      if (m.Success)
      {
        bool success = int.TryParse(m.Value, out modelNum);
        if(!success)
        {
          modelNum = -1;
        }
        return success;
      }
      modelNum = -1;
      return false;
    }

    public bool HasTextureCompression
    {
      get
      {
        // iOS always counts as supported; Android counts only if ETC2 RGBA8 is supported; other
        // platforms return true.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
          return true;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
          return SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA8);
        }
        return true;
      }
    }

    public bool SupportsOpenGLES3
    {
      get
      {
        bool supports;
        // ES3, desktop OpenGL core and Metal count as supported. An ES2 device counts when its
        // version string starts with "OpenGL ES 3."; every other API returns false.
        switch (SystemInfo.graphicsDeviceType)
        {
          case UnityEngine.Rendering.GraphicsDeviceType.OpenGLES3:
          case UnityEngine.Rendering.GraphicsDeviceType.OpenGLCore:
            supports = true;
            break;

          case UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2:
            supports = SystemInfo.graphicsDeviceVersion.StartsWith("OpenGL ES 3.");
            break;

          case UnityEngine.Rendering.GraphicsDeviceType.Metal:
            supports = true;
            break;

          default:
            supports = false;
            break;
        }
        return supports;
      }
    }

    public string GeneratePredictionDescription()
    {
      var data = ComputePrediction();
      var stringBuilder = new StringBuilder();
      stringBuilder.AppendFormat("Quality: {0}", data.Quality);
      if (data.IsRuleBased)
      {
        stringBuilder.AppendFormat(" rule: {0} = {1} quality = {2}", data.Rule.Type, data.Rule.Value, data.Rule.Quality);
      }
      else
      {
        // The formula branch shows the heuristic's text, for example "adreno mid hd screen".
        stringBuilder.AppendFormat(" formula: {0}", data.AdditionalData);
      }
      return stringBuilder.ToString();
    }

    public string GenerateSystemInfo()
    {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.AppendFormat("DeviceModel: {0}", SystemInfo.deviceModel);
      stringBuilder.AppendFormat(" GraphicsDeviceModel: {0} ({1})", SystemInfo.graphicsDeviceName, SystemInfo.graphicsDeviceID);
      stringBuilder.AppendFormat(" processorCount: {0}", SystemInfo.processorCount);
      stringBuilder.AppendFormat(" processorFrequency: {0}", SystemInfo.processorFrequency);
      stringBuilder.AppendFormat(" systemMemorySize: {0}", SystemInfo.systemMemorySize);
      stringBuilder.AppendFormat(" graphicsMemorySize: {0}", SystemInfo.graphicsMemorySize);
      stringBuilder.AppendFormat(" graphicsMultiThreaded: {0}", SystemInfo.graphicsMultiThreaded);
      return stringBuilder.ToString();
    }
  }
}
