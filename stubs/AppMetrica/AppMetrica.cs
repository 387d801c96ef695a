// Stand-in for the AppMetrica SDK (AppMetrica, YandexAppMetricaConfig, YandexAppMetricaUserProfileUpdate): logs what it is given.
using System.Collections.Generic;
using UnityEngine;

public class AppMetrica
{
    public static readonly AppMetrica Instance = new AppMetrica();

    public void ReportEvent(string message) { Debug.Log("AppMetrica event " + message); }

    public void ReportEvent(string message, IDictionary<string, object> parameters)
    {
        var values = new List<string>();
        if (parameters != null) foreach (var kv in parameters) values.Add(kv.Key + "=" + kv.Value);
        Debug.Log("AppMetrica event " + message + " " + string.Join(", ", values));
    }

    public void SetUserProfileID(string userProfileID) { Debug.Log("AppMetrica user profile " + userProfileID); }
}

public struct YandexAppMetricaConfig { }

/// <summary>One profile change: the attribute, the method applied to it, an optional key and its arguments.</summary>
public class YandexAppMetricaUserProfileUpdate
{
    public readonly string AttributeName, MethodName, Key;
    public readonly object[] Values;

    public YandexAppMetricaUserProfileUpdate(string attributeName, string methodName, string key, params object[] values)
    {
        AttributeName = attributeName; MethodName = methodName; Key = key; Values = values;
    }
}
