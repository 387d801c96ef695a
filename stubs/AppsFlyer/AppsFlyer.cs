// Stand-in for the AppsFlyer SDK: logs the start and the events it is given.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    private static string appId;

    /// <summary>
    /// Empty in this stub, while the AppsFlyer SDK stores this key for tracking.
    /// </summary>
    public static void setAppsFlyerKey(string key) { }
    public static void setIsDebug(bool shouldEnable) { }
    public static void setAppID(string appleAppId) { appId = appleAppId; }
    public static void init(string devKey, string callbackObject) { Debug.Log("AppsFlyer init " + appId); }
    public static void setCustomerUserID(string id) { }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var values = new List<string>();
        if (eventValues != null) foreach (var kv in eventValues) values.Add(kv.Key + "=" + kv.Value);
        Debug.Log("AppsFlyer event " + eventName + " " + string.Join(", ", values));
    }
}
