/*
 * Base wrapper forwarding rich events and the customer user ID to the AppsFlyer plugin, with
 * virtual methods that subclasses can replace.
 */
using UnityEngine;
using System.Collections.Generic;


public class AppsFlalyerImplementation
{
	
	public virtual void  TrackRichEvent(string eventName,Dictionary<string , string > eventParameters){
        AppsFlyer.trackRichEvent (eventName, eventParameters);
	}
	public virtual void  SetUserId(string userID){
		AppsFlyer.setCustomerUserID(userID); 
	}
	
}
