/*
 * Looks up a localized string by key in TxtLoader.localization and turns each literal "/n" into a
 * newline. An unknown key is returned unchanged, and a null key gives an empty string.
 */
using System.Xml.Linq;
using System;
using UnityEngine;

public static class SpriteTextHelper
{
    public static string GetTextFromXMLByKey(string key)
    {
        XDocument xmldoc = TxtLoader.LoadedDocument;
        string str = string.Empty;
        if (key != null)
        {
            if (TxtLoader.localization.ContainsKey(key))
            {
                str = TxtLoader.localization[key];

                if(!string.IsNullOrEmpty(str))
                {
                    str = str.Replace("/n", System.Environment.NewLine);
                }
            }
            else
            {
                str = key;
            }
        }
        return str;

    }
}
