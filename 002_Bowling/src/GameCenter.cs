/*
 * Hooks the player login and registration events at Awake, and opens the platform's social
 * achievements screen after asking the achievement manager to update.
 */
using UnityEngine;
using Receiver;

public class GameCenter : MonoBehaviour {
    public LeadArchManager manager;

    public void Awake()
    {
            PlayerReceiver.plyLoginSuccessfully += HandleplyLoginSuccessfully;
            PlayerReceiver.plyRegistrSuccessfully += HandleplyRegistrSuccessfully;
    }

    void HandleplyRegistrSuccessfully(int p_id, string pass)
    {

    }

    void HandleplyLoginSuccessfully(int p_id, string pass)
    {

    }

    public void Start()
    {

    }

    public void ShowAcrhivmnets()
    {
        manager.updateArchivements();
        Social.ShowAchievementsUI();
    }

    public static void reportProgress(string id, float value)
    {
        if (Managers.PlayerManager.isPlayerAuthorized)
        {

            // The checks require an authorized player, an authenticated social user, and a match
            // between the stored platform id and the social user's id.
            if (Social.localUser.authenticated)
            {
                if (Managers.PlayerManager.getPIOSID() == Social.localUser.id)
                {
                }
            }
        }
    }


}
