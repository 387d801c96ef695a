using UnityEngine;
using System.Collections.Generic;


public class AppsFlayerTracker  {
	AppsFlalyerImplementation _implementation ;
    public AppsFlayerTracker(){}
        //To be called in the start. This where the whole parameters are associated to the Singleton Appsflyer.
    public void Init(string devKey,string appPakageName ,string iosAppID, bool debug){
        AppsFlyer.setAppsFlyerKey(devKey);
		AppsFlyer.setIsDebug (debug);

        _implementation = new AppsFlayerAndroid(appPakageName, devKey);	
			Debug.Log("AppsFlyer android");
		}
    public void TrackEvent(string eventName, Dictionary<string , string > eventParameters){
                    _implementation.TrackRichEvent(eventName,eventParameters);

        }
    
	public void SetUserID(string id)
		{
				_implementation.SetUserId(id);
		}
     
	}
