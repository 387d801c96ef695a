// Stand-in for the Firebase SDK (Firebase, Firebase.Messaging, Firebase.Analytics): logs what it is given; no push token arrives.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        /// <summary>
        /// Always Available in this stub, while the SDK checks Google Play services on Android.
        /// </summary>
        public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }
        public static Task<DependencyStatus> FixDependenciesAsync() { return Task.FromResult(CheckDependencies()); }
    }
}

namespace Firebase.Messaging
{
    public sealed class MessageReceivedEventArgs : EventArgs { }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    /// <summary>No messaging service here: handlers are kept, topics logged, nothing is ever received.</summary>
    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static void Subscribe(string topic) { Debug.Log("Firebase Subscribe " + topic); }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public string Name { get; }
        public string Value { get; }
        public override string ToString() { return Name + "=" + Value; }
    }

    public static class FirebaseAnalytics
    {
        public static void SetUserId(string userId) { Debug.Log("Firebase SetUserId " + userId); }
        /// <summary>
        /// Only logs here; the SDK sends the event to Google Analytics.
        /// </summary>
        public static void LogEvent(string name) { Debug.Log("Firebase LogEvent " + name); }
        public static void LogEvent(string name, params Parameter[] parameters) { Debug.Log("Firebase LogEvent " + name + " " + string.Join(", ", (object[])parameters)); }
    }
}
