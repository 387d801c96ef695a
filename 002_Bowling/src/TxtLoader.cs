/*
 * Loads localized strings from an XML text asset chosen by game type. The static constructor picks
 * the asset. On first access, LoadedDocument parses it and fills localization with each "texts"
 * element's name mapped to the attribute named after the active language.
 */
using Client.Core;
using System.Collections.Generic;
using System.Xml.Linq;

using System.IO;
using System.Linq;
using UnityEngine;
using System;

public static class TxtLoader
{
    const string resourceNameCandle = "CandlePinLocalization";

    static TextAsset txtAsset = null;
    static XDocument xdoc = null;

    public static Dictionary<string, string> localization = new Dictionary<string, string>();

    /// <summary>
    /// Any other game type leaves txtAsset null.
    /// </summary>
    static TxtLoader()
    {
        switch (GameParams.gameType)
        {
            case GAME_TYPE.GT_Bowling:
                txtAsset = Director.Instance.DataObject.Localization;
                break;
            case GAME_TYPE.GT_CandlePin:
                txtAsset = (TextAsset)Resources.Load(resourceNameCandle);
                break;
        }
    }

    static public XDocument LoadedDocument
    {
        get
        {
            // The parse and the dictionary fill run once. Every "texts" element needs both
            // attributes, or Value is read on null. Each name must be unique, or Add throws.
            if (xdoc == null)
            {
                TextReader reader = new StringReader(txtAsset.text);
                xdoc = XDocument.Load(reader);

                IEnumerable<ek<string, string>> nodes = from lv1 in xdoc.Descendants("texts")
                                 select new ek<string, string>(lv1.Attribute("name").Value,
                                     lv1.Attribute(Global.activeLanguage.ToString()).Value);

                foreach (var element in nodes)
                {
                    localization.Add(element.Header, element.Children);
                }
            }

            return xdoc;
        }
    }
}
