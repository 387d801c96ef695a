/*
 * Reacts to client-version API errors by showing blur and a native Android alert. Its OK button
 * opens an update URL and then shows the alert again, so the alert keeps returning. ShowPopup also
 * brings the alert back when the app resumes. The URL template's %1 to %4 are replaced with
 * platform, user id, client API version and device id.
 */
using UnityEngine;
using System;

public class VersionControl : MonoBehaviour {

	public string url;
	bool ShowPopup = false;
	public GameObject blur;
	
	void OnEnable()
	{
		this.ShowPopup = false;
		
		Connector.isAPIError += HandleisAPIError;
	}
	
	void OnDisable()
	{
		this.ShowPopup = false;
		
		Connector.isAPIError -= HandleisAPIError;	
	}

	void OnApplicationPause( bool pause ) {
		if( !pause && this.ShowPopup ) {
			ShowError();
		}
	}
	
	public void ShowError()
	{
		blur.SetActive (true);
		string[] buttons = new string[] {"OK"};
		Prime31.EtceteraAndroid.showAlert(SpriteTextHelper.GetTextFromXMLByKey ("version_control_title"), SpriteTextHelper.GetTextFromXMLByKey ("version_control_body"), "OK") ;
		// Removing before adding keeps exactly one handler when ShowError runs repeatedly.
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= EtceteraAndroidManager_alertButtonClickedEvent;
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent += EtceteraAndroidManager_alertButtonClickedEvent;
	}

	void EtceteraAndroidManager_alertButtonClickedEvent (string obj)
	{
		OpenURL ();
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= EtceteraAndroidManager_alertButtonClickedEvent;
		// The handler was removed just above, so ShowError re-adding it leaves a single
		// subscription.
		ShowError ();
	}

	void OpenURL()
	{
		RuntimePlatform platform = Application.platform;
		int id = ClientSideManager.userId;
		string version = Connector.Client_API_Version;
		string deviceID = SystemInfo.deviceUniqueIdentifier;
		string parsedURL = url.Replace("%1", platform.ToString()).Replace("%2", id.ToString()).Replace("%3", version).Replace("%4", deviceID);
		
		Application.OpenURL ( parsedURL );
	}
	
	void HandleisAPIError (API_faild obj)
	{
		// AV_CLIENT always shows the alert, while AV_All shows it only when no popup is pending.
		if(obj == API_faild.AV_CLIENT || (obj == API_faild.AV_All && ShowPopup == false)) {
			ShowPopup = true;
			ShowError();
		}
	}
		
	void HandlealertButtonClickedEvent(string obj)
	{
	}
}
