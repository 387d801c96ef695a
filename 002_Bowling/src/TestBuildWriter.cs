/*
 * Reads an XML file in the project's data folder into a dictionary and writes it back to the same
 * path.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestBuildWriter
{
    private static string pathToXML = Application.dataPath + "/testxml.xml";
 

    public static void Write()
    { 
        Dictionary<string, object> dictionary = XMLManager.LoadXMLData(pathToXML);
        XMLManager.SaveDataToXML(pathToXML, dictionary);
    }
}
