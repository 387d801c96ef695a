/*
 * Reports analytics events in two ways. The dictionary overload sends each entry as its own named
 * event to several analytics SDKs and then forwards the whole set to the game server. The string
 * overload sends only to the server. CreateString flattens a dictionary into the pipe-separated
 * text that the server call carries.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoManager
{
    public InfoManager()
    {

    }

    public static void Init()
    {

    }

    /// <summary>
    /// Each pair becomes an event name: the key alone when the value is null, otherwise key and
    /// value joined by an underscore, so ROOM_ID with 7 gives ROOM_ID_7. Facebook is called only
    /// once its SDK reports initialized. An empty dictionary skips the SDKs but still sends an
    /// empty string to the server.
    /// </summary>
    public static void SendEvent(LOG_EVENTS le, Dictionary<TypeData, object> Sdata)
    {
        string data = string.Empty;
        if (Sdata.Count > 0)
        {
            foreach (KeyValuePair<TypeData, object> pair in Sdata)
            {
                if (pair.Value == null)
                {
                    data = $"{pair.Key}";
                }
                else
                {
                    data = $"{pair.Key}_{pair.Value}";
                }

                if (data != string.Empty)
                {
                    AppMetrica.Instance.ReportEvent(data);
                    UnityEngine.Analytics.Analytics.CustomEvent(data);
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(data);
                    if (Facebook.Unity.FB.IsInitialized)
                    {
                        Facebook.Unity.FB.LogAppEvent(data, null, null);
                    }
                    AppsFlyer.trackRichEvent(data, new Dictionary<string, string>());
                }
            }
        }

        // The string argument selects the other overload, which sends only for an authorized
        // player.
        SendEvent(le, CreateString(Sdata));
    }

    private static void Example()
    {
        int roomId = 1;
        InfoManager.SendEvent(LOG_EVENTS.START_ROOM, InfoManager.CreateString(
            new Dictionary<TypeData, object>()
            {
                { TypeData.ROOM_ID, roomId }
            }));
    }

    /// <summary>
    /// Nothing is sent for an unauthorized player. Request 30 carries the event under key 1 and the
    /// text under key 2.
    /// </summary>
    public static void SendEvent(LOG_EVENTS le, string data = "")
    {
        if (Managers.PlayerManager.isPlayerAuthorized)
        {
            Connector.Sender(
                30,
                new Dictionary<byte, object>()
                {
                        {(byte)1,le },
                        {(byte)2,data }
                }, true);
        }
    }

    /// <summary>
    /// Each entry is written as the key's integer value, a colon and the value text (or null), with
    /// entries separated by pipes. Keys with integer values 5 and 6, mapped to 1 and null, give
    /// 5:1|6:null. An empty dictionary gives an empty string.
    /// </summary>
    public static string CreateString(Dictionary<TypeData, object> SData)
    {
        string s = string.Empty;

        foreach (KeyValuePair<TypeData, object> pair in SData)
        {
            if (pair.Value != null)
            {
                s += (((int)pair.Key) + ":" + pair.Value.ToString()) + "|";
            }
            else
            {
                s += (((int)pair.Key) + ":null") + "|";
            }
        }

        if (s.Length > 0)
        {
            // Removes the pipe added after the last entry. The length check keeps an empty result
            // from being cut.
            s = s.Substring(0, s.Length - 1);
        }
        return s;
    }
}
