/*
 * Shows the notifier object while FriendsManager.ToMeRequestList has at least one entry and hides
 * it otherwise. Both friend-request events rerun that check, the handlers are attached on enable
 * with an immediate refresh, and removed on disable.
 */
using UnityEngine;
using Managers;
using Models;

public class FriendshipNotifier : MonoBehaviour {
    public GameObject notifier;

    void OnEnable()
    {
        FriendsManager.friendsRequestFrom += HandlefriendsRequestFrom;
        FriendsManager.friendsRequestTo += FriendsManager_friendsRequestTo;
        updateNotifier();
    }

    void FriendsManager_friendsRequestTo(mdl_Request_To_Friend requestList)
    {
        updateNotifier();
    }

    void HandlefriendsRequestFrom(mdl_Request_To_Friend requestList)
    {
        updateNotifier();
    }

    void updateNotifier()
    {
        // A null list counts as empty, so the notifier stays hidden.
        if(FriendsManager.ToMeRequestList!=null && FriendsManager.ToMeRequestList.Count>0)
        {
            notifier.SetActive(true);
        }
        else
        {
            notifier.SetActive(false);
        }
    }

    void OnDisable()
    {
        FriendsManager.friendsRequestFrom -= HandlefriendsRequestFrom;
        FriendsManager.friendsRequestTo -= FriendsManager_friendsRequestTo;
    }
}
