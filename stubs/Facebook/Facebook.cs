// Stand-in for the Facebook SDK (Facebook.Unity): answers as a device with no account (not logged in, no token).
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppLinkResult : IResult { }
    public interface IAccessTokenRefreshResult : IResult { }
    public interface IPayResult : IResult { }

    internal class Result : ILoginResult, IGraphResult, IAppLinkResult, IAccessTokenRefreshResult, IPayResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
        public string RawResult => Error ?? (Cancelled ? "{\"cancelled\":true}" : "{}");
        public bool Cancelled { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; }
    }

    public static class Utilities
    {
        public static string ToJson(this IDictionary<string, object> dictionary) => System.Text.Json.JsonSerializer.Serialize(dictionary);
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Always false in this stub, while the SDK reports whether a user token is held.
        /// </summary>
        public static bool IsLoggedIn => false;
        public static string AppId => Settings.FacebookSettings.AppId;
        public static string ClientToken => string.Empty;

        private static void Log(string what) { Debug.Log("FB " + what); }
        private static Result NoAccount() => new Result { Error = "Not logged in" };

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Log("Init app " + AppId);
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Log("ActivateApp"); }

        /// <summary>No account: the login ends as cancelled and no token is set.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Log("LogInWithReadPermissions " + string.Join(",", permissions ?? new string[0]));
            // Answers at once with a cancelled login and sets no token, while the SDK shows its
            // login dialog.
            callback?.Invoke(new Result { Cancelled = true });
        }

        public static void LogOut() { Log("LogOut"); }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Log("API " + method + " " + query);
            // Sends no request: the callback gets the "Not logged in" error instead of a Graph API
            // reply.
            callback?.Invoke(NoAccount());
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback) { callback?.Invoke(NoAccount()); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Log("LogAppEvent " + logEvent + " " + valueToSum + " " + (parameters == null ? "" : parameters.ToJson()));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Log("LogPurchase " + logPurchase + " " + currency + " " + (parameters == null ? "" : parameters.ToJson()));
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null) { callback?.Invoke(NoAccount()); }
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null) { callback?.Invoke(NoAccount()); }
        }

        public static class Canvas
        {
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null,
                string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                Log("Canvas.Pay " + product);
                // Opens no payment dialog; the callback gets the same "Not logged in" error.
                callback?.Invoke(NoAccount());
            }
        }
    }
}

namespace Facebook.Unity.Settings
{
    public static class FacebookSettings
    {
        public static List<string> AppIds { get; set; } = new List<string>();
        public static int SelectedAppIndex { get; set; }
        public static string AppId => SelectedAppIndex >= 0 && SelectedAppIndex < AppIds.Count ? AppIds[SelectedAppIndex] : string.Empty;
    }
}

namespace Facebook.Unity.Example
{
    /// <summary>The SDK example's menu base: the menus draw with GetGui; nothing is drawn here.</summary>
    public abstract class MenuBase : MonoBehaviour
    {
        protected string Status { get; set; }
        protected abstract void GetGui();
        protected void OnGUI() { GetGui(); }
        /// <summary>
        /// Draws nothing and always returns false, unlike the SDK example's menu, which draws a
        /// button and reports a click.
        /// </summary>
        protected bool Button(string label) { return false; }
        protected void LabelAndTextField(string label, ref string text) { }
        protected void HandleResult(IResult result)
        {
            Status = result == null ? "Null Response" : result.RawResult;
            LogView.AddLog(Status);
        }
    }

    public static class LogView
    {
        public static void AddLog(string log) { Debug.Log(log); }
    }

    public static class Constants
    {
        public static bool IsMobile => Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }
}
