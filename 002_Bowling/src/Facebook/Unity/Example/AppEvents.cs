/*
 * Example menu whose button logs a standard achievement-unlocked app event with one description
 * parameter. It then sets the status text and logs where the results can be viewed.
 */
namespace Facebook.Unity.Example
{
    using System.Collections.Generic;

    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Log FB App Event"))
            {
                this.Status = "Logged FB.AppEvent";
                string eventName = @"fb_mobile_achievement_unlocked";
                // A null sum logs the event with no numeric amount, only its parameters.
                float? valueToSum = null;
                var someParameters = new Dictionary<string, object> { { "fb_description", "Clicked 'Log AppEvent' button" } };
                FB.LogAppEvent(
                    eventName,
                    valueToSum,
                    someParameters);
                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }
}
