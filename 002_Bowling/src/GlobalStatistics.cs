using System.Collections.Generic;
using UnityEngine;
using Utils;

/// <summary>
/// Counters kept on the device across games, saved in PlayerPrefs as DicToStr text.
/// </summary>
public static class GlobalStatistics
{
    private const string PREFS_KEY = "global_statistics";

    private static Dictionary<string, int> _values = new Dictionary<string, int>();

    public static void Load()
    {
        _values = DicToStr.StrIntDic(PlayerPrefs.GetString(PREFS_KEY, string.Empty));
    }
}
