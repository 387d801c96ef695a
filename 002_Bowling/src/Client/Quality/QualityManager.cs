/*
 * Keeps the game's overall quality level in PlayerPrefs and adjusts it from device prediction and
 * measured performance. QualityManager stores the overall level, one level per environment and a
 * problems flag under keys built from a prefix. Changing the overall level fires every subscribed
 * notifier and resets the evaluator. ApplySettings builds a predictor that picks the first-run
 * level and passes evaluator settings on. The evaluator created by EnablePerformanceEvaluation
 * calls back when frame rate stays low, which may lower that environment's level and so the
 * overall level. QualityManagerSource hands out one lazily created shared manager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Client.Quality
{
  public static class QualityManagerYtils
  {
    /// <summary>
    /// Thresholds: 15 or less is Low, above 15 up to 25 is Medium, above 25 up to 45 is High, and
    /// above 45 is Ultra. So 30 gives High and 60 gives Ultra. NaN fails every comparison and stays
    /// High.
    /// </summary>
    public static LevelOfQuality GetRealQuality(float fps)
    {
      var result = LevelOfQuality.High;

      if (fps <= 15)
        result = LevelOfQuality.Low;
      else if(fps > 15 && fps <= 25)
        result = LevelOfQuality.Medium;
      else if(fps > 25 && fps <= 45)
        result = LevelOfQuality.High;
      else if(fps > 45)
        result = LevelOfQuality.Ultra;

      return result;
    }
  }

  public sealed class QualityManager : IQualityManagerInternal
  {
    public delegate bool ShouldChangeQuality(LevelOfQuality newLevel);
    public ShouldChangeQuality OnShouldChangeQuality;

    private const string OVERALL_KEY = "Overall";

    private const string PROBLEMS_DETECTED_KEY = "Problems";
    private const string PROBLEMS_LEVEL_KEY = "Problems_level";

    private Logger Logger;

    private string _prefsPrefix;
    private string _overallPrefsKey;
    private string _performanceProblemsPrefsKey;
    private string _performanceProblemsLevelPrefsKey;
    private PerformanceEvaluator _performanceEvaluator;
    private string[] _possibleEnvironments;
    private QualitySettings _settings;
    private QualityPredictor _predictor;
    private List<IQualityChangeNotifierInternal> _qualityChangeNotifiers = new List<IQualityChangeNotifierInternal>();

    /// <summary>
    /// False by default; unless it is set, detected problems are recorded but no level is lowered.
    /// </summary>
    public bool ShouldAdaptQuality;

    public QualityManager()
    {
      Logger = Logger.CreateLocalLogger(this, Logger.LoggingLevel.All, Logger.StackTraceLevel.None);
    }

    public QualityManager(string prefsPrefix, string[] possibleEnvironments)
      : this()
    {
      _prefsPrefix = prefsPrefix;
      _possibleEnvironments = possibleEnvironments;
      // Keys are the prefix plus a suffix, so prefix "default" gives "defaultOverall". Environment
      // levels are stored under the prefix plus the environment name.
      _overallPrefsKey = _prefsPrefix + OVERALL_KEY;
      _performanceProblemsPrefsKey = _prefsPrefix + PROBLEMS_DETECTED_KEY;
      _performanceProblemsLevelPrefsKey = _prefsPrefix + PROBLEMS_LEVEL_KEY;

      AutoQualityAdjustmentEnabled = true;
    }

    public LevelOfQuality Quality
    {
      get
      {
        // A level that was never stored reads as High.
        return (LevelOfQuality)PlayerPrefs.GetInt(_overallPrefsKey, (int)LevelOfQuality.High);
      }
      set
      {
        // Writes when the level changes or nothing is stored yet, so a first assignment of High is
        // still stored and announced. The change is logged only when a previous level existed.
        if(this.Quality != value || !PlayerPrefs.HasKey(_overallPrefsKey))
        {
          if (PlayerPrefs.HasKey(_overallPrefsKey))
            Logger.LogInfo("Level of quality {0} -> {1}", this.Quality, value);
          PlayerPrefs.SetInt(_overallPrefsKey, (int)value);
          SendQualityChangedEvent();
          // The evaluator's state machine restarts with its start delay after each level change.
          ResetPerformanceEvaluator();
        }
      }
    }

    private bool PerformanceProblemsDetected
    {
      get
      {
        // A missing key reads as 0, meaning no problems.
        return PlayerPrefs.GetInt(_performanceProblemsPrefsKey) > 0;
      }
      set
      {
        PlayerPrefs.SetInt(_performanceProblemsPrefsKey, 1);
      }
    }

    private LevelOfQuality PerformanceProblemsQuality
    {
      get
      {
        return (LevelOfQuality)PlayerPrefs.GetInt(_performanceProblemsLevelPrefsKey, (int)LevelOfQuality.High);
      }
      set
      {
        PlayerPrefs.SetInt(_performanceProblemsLevelPrefsKey, (int)value);
      }
    }

    private void SendQualityChangedEvent()
    {
      foreach(var notifier in _qualityChangeNotifiers)
      {
        // Every notifier gets the level just written, read back from PlayerPrefs.
        notifier.SendQualityChangedEvent(Quality);
      }
    }

    private void ResetPerformanceEvaluator()
    {
      if(_performanceEvaluator != null)
      {
        _performanceEvaluator.Reset();
      }
    }

    public bool AutoQualityAdjustmentEnabled { get; set; }

    public IQualityStatisticsListener StatisticsListener { get; set; }

    private void LoadSettings()
    {
      try
      {
        string str = CachedConfigFilePath;
          
          var settings = Resources.Load<QualitySettings>(str);
          if(settings.IsValid)
        {
          ApplySettings(settings);
        }
      }
      catch(Exception ex)
      {
        Logger.LogError("Can't read QualityManager cached config {0}", ex);
      }
    }

    private string CachedConfigFilePath
    {
      get
      {
          return string.Empty;
      }
    }

    private void ApplySettings(QualitySettings settings)
    {
      Logger.LogInfo("QualityManager: ApplySettings");
      _settings = settings;

      // The predictor is rebuilt on each apply; its Quality is recomputed on every read.
      _predictor = new QualityPredictor(settings.PredictorSettings);
      Logger.LogInfo("QUALITY PREDICTOR {0}", _predictor.GeneratePredictionDescription());

      // Order matters: the predictor must exist before the initial quality is chosen, and
      // evaluator settings go last.
      SetInitialQualityFromPredictorIfNotSet();

      PropagateSettingsToPerformanceEvaluator();
    }

    private void SetInitialQualityFromPredictorIfNotSet()
    {
      // Only acts when no overall level is stored, on first run or after Reset; later runs keep
      // the stored level.
      if (!PlayerPrefs.HasKey(_overallPrefsKey))
      {
        Quality = _predictor.Quality;

        Logger.LogInfo("QualityManager: Set quality to {0}. {1} {2}",
          Quality.ToString(), _predictor.GeneratePredictionDescription(), _predictor.GenerateSystemInfo());

        if (StatisticsListener != null)
        {
          StatisticsListener.OnInitialQualitySet(
            Quality,
            _predictor.GeneratePredictionDescription(),
            _predictor.SupportsOpenGLES3,
            _predictor.HasTextureCompression);
        }
      }
    }

    private void PropagateSettingsToPerformanceEvaluator()
    {
      // Without an evaluator, these settings are picked up from _settings when
      // EnablePerformanceEvaluation creates one.
      if(_performanceEvaluator != null)
      {
        ((IPerformanceEvaluatorInternal)_performanceEvaluator).Settings = _settings.EvaluatorSettings;
      }
    }

    public QualityChangeNotifier CreateNotifier()
    {
      // The notifier lives on its own GameObject; destroying it unsubscribes it through
      // NotifierDestroyed.
      var o = new GameObject("QualityChangeNotifier", typeof(QualityChangeNotifier));
      var notifier = o.GetComponent<QualityChangeNotifier>();
      SubscribeNotifier(notifier);
      return notifier;
    }

    public void EnablePerformanceEvaluation(string environment, string additionalEnvironmentData)
    {
      // An existing evaluator is reused; its Environment setter clears statistics only when the
      // name differs.
      if (_performanceEvaluator != null)
      {
        var evaluator = ((IPerformanceEvaluatorInternal)_performanceEvaluator);
        evaluator.Environment = environment;
        evaluator.EnvironmentData = additionalEnvironmentData;
      }
      else
      {
        var o = new GameObject("PerformanceEvaluator_" + environment, typeof(PerformanceEvaluator));
        _performanceEvaluator = o.GetComponent<PerformanceEvaluator>();
        var evaluator = ((IPerformanceEvaluatorInternal)_performanceEvaluator);
        // Environment is set while Manager is still null; Init only reaches the manager when
        // problems were detected, which is false on a new component.
        evaluator.Environment = environment;
        evaluator.EnvironmentData = additionalEnvironmentData;
        // Without applied settings, the default struct has MinimumAcceptableFPS 0 and is invalid,
        // so the evaluator stays disabled until settings are propagated.
        evaluator.Settings = (_settings != null) ? _settings.EvaluatorSettings : default(PerformanceEvaluatorSettings);
        evaluator.Manager = this;
      }
    }

    public void DisablePerformanceEvaluation()
    {

      if (_performanceEvaluator != null)
      {
        // Destroying the object runs the evaluator's OnDestroy, which reports stats and calls
        // EvaluatorDestroyed to clear the reference.
        GameObject.Destroy(_performanceEvaluator.gameObject);
      }
    }

    public void Reset()
    {
      Logger.LogInfo("QualityManager: Reset");
      // Deletes the overall level, every environment level and the problems flag, then re-applies
      // settings so the predictor chooses a first-run level again.
      PlayerPrefs.DeleteKey(_overallPrefsKey);
      foreach(var env in _possibleEnvironments)
      {
        PlayerPrefs.DeleteKey(_prefsPrefix + env);
      }
      PlayerPrefs.DeleteKey(_prefsPrefix + PROBLEMS_DETECTED_KEY);
      PlayerPrefs.Save();

      if (_settings != null && _settings.IsValid)
      {
        ApplySettings(_settings);
      }
    }

    private void SubscribeNotifier(IQualityChangeNotifierInternal notifier)
    {
      notifier.Manager = this;
      _qualityChangeNotifiers.Add(notifier);
    }

    void IQualityManagerInternal.NotifierDestroyed(IQualityChangeNotifierInternal notifier)
    {
      notifier.Manager = null;
      _qualityChangeNotifiers.Remove(notifier);
    }

    void IQualityManagerInternal.EvaluatorDestroyed()
    {
      if (_performanceEvaluator != null)
      {
        ((IPerformanceEvaluatorInternal)_performanceEvaluator).Manager = null;
        _performanceEvaluator = null;
      }
    }

    void IQualityManagerInternal.PerformanceProblemsDetected(string environment)
    {
      PerformanceProblemsDetected = true;
      // Records the level in use when the problems occurred.
      PerformanceProblemsQuality = Quality;
      if(ShouldAdaptQuality)
          DecreaseLevelOfQuality(environment);
    }

    private void SendPerformanceProblemsEvent(string environment, string additionalData,
      Dictionary<LevelOfQuality, float> badDurations, Dictionary<LevelOfQuality, float> totalDurations,
      float minFPS, float maxFPS, float avgFPS)
    {
      Logger.LogInfo("SendPerformanceProblemsEvent {0}", StatisticsListener);
      if (StatisticsListener != null)
      {
        // Without a predictor, meaning settings were never applied, the current level is reported
        // as predicted and the description is "No config".
        var lastPredictedQuality = _predictor != null ? _predictor.Quality : Quality;
        var description = _predictor != null ? _predictor.GeneratePredictionDescription() : "No config";
        StatisticsListener.OnPerformanceProblems(environment, additionalData, badDurations, totalDurations,
            lastPredictedQuality, description, minFPS, maxFPS, avgFPS);
      }
    }

    private void DecreaseLevelOfQuality(string environment)
    {
      // Lowers from the current overall level, not from the environment's own stored level.
      var newLevel = LowerLevelOfQuality(Quality);

      SetEnvironmentLevelOfQuality(environment, newLevel);
    }

    public static LevelOfQuality LowerLevelOfQuality(LevelOfQuality loq)
    {
      switch(loq)
      {
        // Only High steps down to Medium; every other level, including Medium and Low, maps to
        // Low, so repeated problems settle at Low.
        case LevelOfQuality.High:
          return LevelOfQuality.Medium;
        default:
          return LevelOfQuality.Low;
      }
    }

    private bool HasEnvironmentLevelOfQuality(string environment)
    {
      return PlayerPrefs.HasKey(_prefsPrefix + environment);
    }

    private LevelOfQuality GetEnvironmentLevelOfQuality(string environment)
    {
      return (LevelOfQuality)PlayerPrefs.GetInt(_prefsPrefix + environment, (int)LevelOfQuality.High);
    }

    private void SetEnvironmentLevelOfQuality(string environment, LevelOfQuality loq)
    {
      PlayerPrefs.SetInt(_prefsPrefix + environment, (int)loq);
      CalculateOverallQuality();
    }

    private void CalculateOverallQuality()
    {
      // When disabled, environment levels are still stored but the overall level is left
      // unchanged.
      if (AutoQualityAdjustmentEnabled)
      {
        var overallQuality = LevelOfQuality.High;
        var stringBuilder = new StringBuilder();

        // The overall level is the minimum, by integer value, of High and every stored environment
        // level. Environments with nothing stored are ignored, so with none stored the result is
        // High.
        foreach (var environment in _possibleEnvironments)
        {
          if (HasEnvironmentLevelOfQuality(environment))
          {
            var levelOfQuality = GetEnvironmentLevelOfQuality(environment);
            stringBuilder.AppendFormat("({0}, {1}) ", environment, levelOfQuality);
            overallQuality = (LevelOfQuality)Mathf.Min((int)levelOfQuality, (int)overallQuality);
          }
        }

        // Writing only on a difference avoids needless notifier events and evaluator resets from
        // the Quality setter.
        if (overallQuality != Quality)
        {
          stringBuilder.AppendFormat("= {0}", overallQuality);
          Logger.LogInfo("Auto Quality Adjustment {0}", stringBuilder.ToString());
          Quality = overallQuality;
        }
      }
    }

    void IQualityManagerInternal.ReportPerformanceProblemsStats(string environment, string additionalData,
      Dictionary<LevelOfQuality, float> badDurationPerQualityLevel,
      Dictionary<LevelOfQuality, float> totalDurationPerQualityLevel,
      float minFPS, float maxFPS, float avgFPS)
    {
      // Forwards the evaluator's totals and FPS figures, together with prediction details, to the
      // statistics listener if one is set.
      SendPerformanceProblemsEvent(environment, additionalData, badDurationPerQualityLevel, totalDurationPerQualityLevel, minFPS, maxFPS, avgFPS);
    }
  }

  public static class QualityManagerSource
  {
    private const string DEFAULT_PREFS_PREFIX = "default";
    public const string MAIN_MENU_ENVIRONMENT = "main_menu";
    public const string GAME_ENVIRONMENT = "game";

    private static string[] DEFAULT_ENVIRONMENTS = new string[] { MAIN_MENU_ENVIRONMENT, GAME_ENVIRONMENT };

    /// <summary>
    /// Created on first access of Instance with prefix "default" and the main_menu and game
    /// environments; later reads return the same object.
    /// </summary>
    private static QualityManager instance;

    public static QualityManager Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new QualityManager(DEFAULT_PREFS_PREFIX, DEFAULT_ENVIRONMENTS);
        }
        return instance;
      }
    }
  }
}
