using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Asks Facebook for the player's friends and hands their ids to FacebookResultEvent.
/// </summary>
public static class FacebookTools
{
    public static event Action<List<string>> FacebookResultEvent;

    /// <summary>
    /// Nothing is asked while the player is not logged in to Facebook.
    /// </summary>
    public static void GetFacebook()
    {
        if (FB.IsLoggedIn)
            FB.API("/me/friends?limit=100", HttpMethod.GET, OnFriends);
    }

    private static void OnFriends(IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }
        List<string> ids = new List<string>();
        foreach (object friend in (List<object>)result.ResultDictionary["data"])
            ids.Add(((Dictionary<string, object>)friend)["id"] as string);
        if (FacebookResultEvent != null)
            FacebookResultEvent(ids);
    }
}
