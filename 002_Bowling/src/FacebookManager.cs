/*
 * Singleton that initializes the Facebook SDK with the app ID chosen in the project configuration
 * and reactivates it on resume. It pauses game time while Facebook UI hides the game, copies the
 * user's name into PlayerManager and downloads profile pictures. Awake stores the instance and
 * runs Init, so instance is set only once this object has awoken.
 */
using Facebook.Unity;
using System;
using System.Collections;
using UnityEngine;
using Facebook.Unity.Settings;
using System.Collections.Generic;
using Models;
using Managers;
using Facebook.Unity.Example;

public class FacebookManager : MonoBehaviour
{

    public static FacebookManager instance;

    public string UserName = string.Empty;
    public string HomeTown = string.Empty;
    /// <summary>
    /// Read from the current access token, so it is meaningful only after login.
    /// </summary>
    public string ID
    {
        get
        {
            return AccessToken.CurrentAccessToken.UserId;
        }
    }

    public void Awake()
    {
        instance = this;
        this.Init();
    }
    public void Init()
    {
        List<string> facebookAppIdSettings = FacebookSettings.AppIds;
        string facebookAppId = ProjectConfiguration.Instance.ConfigurationData.FacebookAppID;
        // Falls back to index 0 when the configured ID is not listed; with duplicates the last
        // match wins.
        int appIndexID = 0;
        for (int i =0; i < facebookAppIdSettings.Count; i++)
        {
            if (facebookAppIdSettings[i] == facebookAppId)
            {
                appIndexID = i;
            }
        }
        FacebookSettings.SelectedAppIndex = appIndexID;
        FB.Init(this.OnInitComplete, this.OnHideUnity);
    }

    /// <summary>
    /// Acts only on resume: re-activates an initialized SDK or retries Init if it is not yet
    /// initialized.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(this.OnInitComplete, this.OnHideUnity);
            }
        }
    }

    public void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        FB.ActivateApp();
    }

    /// <summary>
    /// Freezes game time while Facebook overlays hide the game and restores normal speed
    /// afterwards.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    public void GetInformation()
    {

        // Requests the Graph API me node, copies its name field to UserName and pushes it to
        // PlayerManager.
        FB.API("me", HttpMethod.GET, delegate (IGraphResult re)
        {
            IDictionary<string, object> profile = re.ResultDictionary;
            Debug.Log(Utilities.ToJson(profile));
            UserName = profile["name"].ToString();
            updateUserName();
        }, null);
        
    }
    public void updateUserName()
    {
        
        PlayerManager.UpdateName(UserName);
    }
   
    public void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler)
    {
        string url = "http://graph.facebook.com/" + userId + "/picture?type=large";

        StartCoroutine(fetchImageAtUrl(url, completionHandler));
    }

    /// <summary>
    /// The handler receives null on a download error and the texture otherwise; a null handler is
    /// skipped.
    /// </summary>
    public IEnumerator fetchImageAtUrl(string url, Action<Texture2D> completionHandler)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            if (completionHandler != null)
            {
                completionHandler(null);
            }
        }
        else
        {
            if (completionHandler != null)
            {
                completionHandler(www.texture);
            }
        }

    }
}
