/*
 * Reads and writes flat XML key/value files. Each child element of the root becomes one entry,
 * keyed by its local name, with its text as the value. Saving rewrites the root's children in an
 * existing file and does not create new files.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Xml;
using System.Collections.Generic;

public class XMLManager
{

    private static string _loadLocalFile(string path)
    {
        string allText = null;
        // Returns null for an empty path or a missing file; otherwise the bytes are decoded as
        // UTF-8.
        if (!string.IsNullOrEmpty(path))
        {
            if (File.Exists(path))
            {
                using (FileStream f = File.OpenRead(path))
                {
                    byte[] bytes = new byte[f.Length];
                    f.Read(bytes, 0, bytes.Length);
                    allText = Encoding.UTF8.GetString(bytes);
                }
            }
        }
        return allText;
    }

    public static string GetTextWithoutBOM(TextAsset textAsset)
    {
        MemoryStream ms = new MemoryStream(textAsset.bytes);
        // With BOM detection on, the reader consumes a leading byte order mark, so it does not
        // appear in the returned text.
        StreamReader streamReader = new StreamReader(ms, true);
        string result = streamReader.ReadToEnd();
        streamReader.Close();
        ms.Close();

        return result;
    }

    public static Dictionary<string, object> LoadXMLData(string pathToFileWithName)
    {
        if (string.IsNullOrEmpty(pathToFileWithName))
        {
            Debug.LogError("Can't find file at path " + pathToFileWithName);
            return null;
        }

        Dictionary<string, object> resultDict = GetDictionaryFromFile(pathToFileWithName);
        return resultDict;
    }

    private static XDocument LoadDocument(string filePath)
    {
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.DtdProcessing = DtdProcessing.Prohibit;
        settings.XmlResolver = null;

        using (XmlReader reader = XmlReader.Create(filePath, settings))
        {
            return XDocument.Load(reader);
        }
    }

    private static Dictionary<string, object> GetDictionaryFromFile(string filePath)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        XDocument xmlDoc = LoadDocument(filePath);

        // Value is the combined text of the element and its descendants. Repeated element names
        // make Add throw.
        foreach(var x in xmlDoc.Root.Elements())
        {
            string key = x.Name.LocalName;
            string value = x.Value.ToString();

            if(key != null && value != null)
            {
                dict.Add(key, value);
            }
        }

        return dict;
    }


    public static bool SaveDataToXML(string pathToFileWithName, Dictionary<string,object> data)
    {
        XDocument xdoc = null;

        if (File.Exists(pathToFileWithName))
        {
            xdoc = LoadDocument(pathToFileWithName);

            // RemoveAll drops the root's attributes as well as its children, but keeps the root
            // element name.
            xdoc.Root.RemoveAll();
        }

        // Returns false when the file did not exist, so callers must create the file beforehand.
        if (xdoc == null || xdoc.Root == null)
        {
            return false;
        }
                
        foreach (KeyValuePair<string, object> pair in data)
        {
            // Each key must be a valid XML name, and the value becomes the element's content.
            xdoc.Root.Add(new XElement(pair.Key, pair.Value));
        }

        xdoc.Save(pathToFileWithName);

        return true;
    }
}
