// Stand-in for the AppsFlyer SDK: keeps its settings and logs the events it is given.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static string DevKey, AppId, CustomerUserId, CallbackObjectName;
    public static bool IsDebug;

    public static void setAppsFlyerKey(string key) { DevKey = key; }
    public static void setIsDebug(bool shouldEnable) { IsDebug = shouldEnable; }
    public static void setAppID(string appleAppId) { AppId = appleAppId; }
    public static void init(string devKey, string callbackObject) { DevKey = devKey; CallbackObjectName = callbackObject; Debug.Log("AppsFlyer init " + AppId); }
    public static void setCustomerUserID(string id) { CustomerUserId = id; }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var values = new List<string>();
        if (eventValues != null) foreach (var kv in eventValues) values.Add(kv.Key + "=" + kv.Value);
        Debug.Log("AppsFlyer event " + eventName + " " + string.Join(", ", values));
    }
}
