// Stand-in for the Unity engine (UnityEngine.Analytics, UnityEngine.Social): analytics events are logged; no platform user is signed in.
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Only Ok exists here, unlike Unity's enum, which also has failure results, so every call
    /// below reports success.
    /// </summary>
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult SetUserId(string userId) { return AnalyticsResult.Ok; }
        public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, null); }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var values = new List<string>();
            if (eventData != null) foreach (var kv in eventData) values.Add(kv.Key + "=" + kv.Value);
            Debug.Log("Analytics " + customEventName + " " + string.Join(", ", values));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
    }

    internal sealed class NoLocalUser : ILocalUser
    {
        public bool authenticated => false;
        public string id => "0";
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new NoLocalUser();
        public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }
    }
}
