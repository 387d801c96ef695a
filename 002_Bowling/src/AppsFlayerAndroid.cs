/*
 * Sets the app ID and initializes AppsFlyer on construction, passing the callback object name;
 * event and user ID calls are inherited.
 */
using UnityEngine;





public class AppsFlayerAndroid : AppsFlalyerImplementation
{
    public AppsFlayerAndroid(string appPakageName, string devKey)
    {

        AppsFlyer.setAppID(appPakageName);        
        AppsFlyer.init(devKey, "AppsFlyerTrackerCallbacks"); //Objectname of the script
    }
    
    public void AppsFlyerTrackerCallbacks()
    {
        Debug.Log("AppsFlyerTrackerCallbacks");
    }
}
