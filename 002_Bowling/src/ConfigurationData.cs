/*
 * Loads game settings from XML, preferring a saved copy in Unity's persistent data folder and
 * falling back to the bundled "config" resource. ProjectConfiguration creates its single holder on
 * the first read of Instance and keeps the resulting ConfigurationData for later saves.
 * ConfigurationData does the XmlSerializer work: each load helper logs and returns null on any
 * failure, and that null is what triggers the fallback. ClassTransformer copies public properties
 * to and from a name-keyed dictionary by reflection, which ToDictionary and ApplyDictionary use.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;


/// <summary>
/// Lazily created holder of the single ConfigurationData; a saved copy in persistent storage wins
/// over the bundled resource, which is used when that copy can't be read.
/// </summary>
public class ProjectConfiguration
{
    /// <summary>
    /// Stays null until Instance is first read; the constructor, with its file and resource reads,
    /// runs only then.
    /// </summary>
    private static ProjectConfiguration _instance;

    private string FILE_NAME = "config";
    private string FILE_NAME_WITH_EXTENSION = "config.xml";

    /// <summary>
    /// The saved copy is tried first. A missing file and an unreadable one both leave
    /// ConfigurationData null, and either case falls through to the resource. The property can
    /// still end up null if the resource text also fails to parse.
    /// </summary>
    private ProjectConfiguration()
    {
        string pathToConfig = Application.persistentDataPath + "/" + FILE_NAME_WITH_EXTENSION;

        if (File.Exists(pathToConfig))
        {
            ConfigurationData = ConfigurationData.LoadData(pathToConfig);
        }
        // LoadData returns null on any error, so this one check covers both "no saved file" and
        // "saved file is broken".
        if (ConfigurationData == null)
        {
            TextAsset configTextData = Resources.Load<TextAsset>(FILE_NAME);
            ConfigurationData =  ConfigurationData.LoadFromText(configTextData.text);
        }
    }

    /// <summary>
    /// The setter is private, so only loading or resaving replaces the object. Callers change its
    /// properties in place and then call SaveConfig to keep them.
    /// </summary>
    public ConfigurationData ConfigurationData {get; private set;}

    public static ProjectConfiguration Instance
    {
        get {            
            if (_instance == null)
                _instance = new ProjectConfiguration();

            return _instance;
        }
    }

    /// <summary>
    /// Throws away the in-memory settings, reloads them from the bundled resource and overwrites
    /// the saved copy. Later loads then see the resource values.
    /// </summary>
    public void ResaveLocalConfigFromResources()
    {
        string pathToConfig = Application.persistentDataPath + "/" + FILE_NAME_WITH_EXTENSION;

        Debug.LogWarning("ResaveLocalConfigFromResources");
        TextAsset configTextData = Resources.Load<TextAsset>(FILE_NAME);
        ConfigurationData = ConfigurationData.LoadFromText(configTextData.text);
        ConfigurationData.SaveData(pathToConfig);
    }

    public void SaveConfig()
    {
        string pathToConfig = Application.persistentDataPath + "/" + FILE_NAME_WITH_EXTENSION;
        // Writes whatever the current object holds, including any edits made through
        // ApplyDictionary.
        ConfigurationData.SaveData(pathToConfig);
    }

}// ProjectConfiguration


/// <summary>
/// Each public property is written as an XML attribute with the same name. XmlSerializer needs the
/// public parameterless constructor below.
/// </summary>
public class ConfigurationData
{    
    private Dictionary<string, object> _configuration;

    /// <summary>
    /// XmlSerializer runs this constructor before it reads attributes. Any property missing from a
    /// loaded file therefore keeps the default set here.
    /// </summary>
    public ConfigurationData()
    {
        #region default

        DebugUIEnable = true;            

        DefaultLoggingLevel = Logger.LoggingLevel.All;
        DefaultStackTraceLevel = Logger.StackTraceLevel.All;

        ServerAdress = "s1.game-server.example:4055";
        // The relay and replay settings all default to the empty string.
        string defaultValue = string.Empty;
        ServerRelays = defaultValue;
        ReplayDownload = defaultValue; 
        ReplayUpload = defaultValue;
            
        RemoteBundlesURL =  string.Empty;

        AppsFlayerDevKey = string.Empty;

        #endregion
        
        CopyLocalBundles = true;
        FacebookAppID = "YOUR_FACEBOOK_APP_ID";
        YandexAppID = "YOUR_YANDEX_APP_ID";
    }

    [XmlAttribute("DebugUIEnable")]
    public bool DebugUIEnable {get; set;}

    [XmlAttribute("DefaultLoggingLevel")]
    public Logger.LoggingLevel DefaultLoggingLevel  {get; set;}
    [XmlAttribute("DefaultStackTraceLevel")]
    public Logger.StackTraceLevel DefaultStackTraceLevel  {get; set;}

    [XmlAttribute("ServerAdress")]
    public string ServerAdress  { get; set; }

    [XmlAttribute("FacebookAppID")]
    public string FacebookAppID { get; set; }

    [XmlAttribute("YandexAppID")]
    public string YandexAppID  { get; set; }

    [XmlAttribute("ServerRelays")]
    public string ServerRelays { get; set; }

    [XmlAttribute("ReplayDownload")]
    public string ReplayDownload { get; set; }

    [XmlAttribute("ReplayUpload")]
    public string ReplayUpload { get; set; }

    [XmlAttribute("CopyLocalBundles")]
    public bool CopyLocalBundles { get; set; }

    [XmlAttribute("RemoteBundlesURL")]
    public string RemoteBundlesURL { get; set; }

    [XmlAttribute("AppsFlayerDevKey")]
    public string AppsFlayerDevKey { get; set; }

    /// <summary>
    /// Any exception, such as a missing file or bad XML, is logged and turned into null. The caller
    /// treats that null as "use the fallback".
    /// </summary>
    public static ConfigurationData LoadData(string pathWithFileName)
    {
        try
        {
            var serializer = new XmlSerializer(typeof(ConfigurationData));            

            using (var stream = new FileStream(pathWithFileName, FileMode.Open))
            {
                return serializer.Deserialize(stream) as ConfigurationData;
            }        
        
        }
        catch
        {
            Debug.LogError("Can't load config at path " + pathWithFileName);
            return null;
        }
    }

    /// <summary>
    /// Same contract as LoadData, but it reads an in-memory string, such as a TextAsset's text,
    /// instead of a file.
    /// </summary>
    public static ConfigurationData LoadFromText(string text)
    {
        try
        {
            var serializer = new XmlSerializer(typeof(ConfigurationData));            
            return serializer.Deserialize(new StringReader(text)) as ConfigurationData;
            
        }
        catch
        {
            UnityEngine.Debug.LogError("Can't load config from text");
            return null;
        }
    }


    public void SaveData(string path)
    {
        try
        {

            var settings = new System.Xml.XmlWriterSettings();
            settings.Indent = true;
        
            var serializer = new XmlSerializer(typeof(ConfigurationData));
            // FileMode.Create replaces any existing file, so the saved copy always holds exactly
            // the current object.
            using (var stream = new FileStream(path, FileMode.Create))
            {
                serializer.Serialize(stream, this );
            }        
        
        }
        catch
        {
            // A failed write is only logged. The in-memory settings stay as they were and no error
            // reaches the caller.
            Debug.LogError("Can't save config at path  " + path);
        }
    }



    /// <summary>
    /// Keys are property names and values are the current boxed values, e.g. "DebugUIEnable" →
    /// true. The dictionary is also kept in _configuration, and the same reference is returned.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        _configuration = ClassTransformer.ClassToDictionary(this);
        return _configuration;
    }

    /// <summary>
    /// A null dictionary is logged and leaves every property unchanged.
    /// </summary>
    public void ApplyDictionary(Dictionary<string, object> dict)
    {
        if(dict != null)
        {
            ClassTransformer.DictionaryToClass(this, dict);
        }
        else
        {
            UnityEngine.Debug.LogError("Can't apply dictionary to configuration data. Dictionary is null");
        }
    }
}




public static class ClassTransformer
{
    /// <summary>
    /// Convert class instance to Dictionary
    /// </summary>
    /// <param name="classInstance">Class instance for convert</param>
    /// <returns>Dictionary in format PropertyName = PropertyValue</returns>
    public static Dictionary<string, object> ClassToDictionary(object classInstance)
    {
        var result = new Dictionary<string, object>();
        System.Reflection.PropertyInfo[] infos = classInstance.GetType().GetProperties();

        foreach (var info in infos)
        {
            // Dictionary.Add throws on a duplicate key, so each property name must appear only
            // once in the list.
            result.Add(info.Name, info.GetValue(classInstance, null));
        }
        return result;
    }

    /// <summary>
    /// For each property, it scans the whole dictionary for a key that matches the name exactly.
    /// Keys with no matching property are ignored, and properties with no key keep their value.
    /// </summary>
    public static void DictionaryToClass(object classInstance, Dictionary<string, object> info)
    {
        System.Reflection.PropertyInfo[] infos = classInstance.GetType().GetProperties();
        
        foreach(var property in infos)
        {
            foreach(var prop in info)
            {
                if(property.Name == prop.Key)
                {
                    System.Type propertyType = property.PropertyType;
                    
                    //check if enum
                    if(propertyType.Namespace == null || !(propertyType.Namespace.Contains("System")))
                    {
                        property.SetValue(classInstance, System.Enum.Parse(propertyType, prop.Value.ToString()), null);
                    }
                    else
                    {
                        // Converts a value held as another type, e.g. the string "true" becomes a
                        // bool, or a long 5 becomes an int.
                        property.SetValue(classInstance, System.Convert.ChangeType(prop.Value, propertyType), null);    
                    }                    
                }
            }
        }
        
    }
}
