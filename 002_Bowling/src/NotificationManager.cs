/*
 * Queues friend-request and game-invite notifications from FriendsManager and shows them one at a
 * time. Each Update, when nothing is being shown, shows the first queued type in either the
 * floating menu or the scene, and drops every other queued entry of the same type. The static
 * showingNotification flag blocks further shows until SetDisable clears it. A type's enum value
 * indexes notificationsScene and notificationsGUI, so their order must match NotifyType.
 */
using System.Collections.Generic;
using Bowling.GUI;
using Models;
using UnityEngine;
using UnityEngine.UI;


public class NotificationManager : MonoBehaviour
{	
	/// <summary>
	/// Static, so shared by all instances; set when a panel opens and cleared only by SetDisable.
	/// </summary>
	public static bool showingNotification = false;
	/// <summary>
	/// Set when a notification arrives while the friends window isn't current; this class never
	/// clears it.
	/// </summary>
	public static bool showNewNotification;
	public FloatingMenu menu;
	public GameObject[] notificationsScene;
	public GameObject[] notificationsGUI;
	public List<FloatinMenuWnd> dontShowWnd;
	private List<NotifyType> notifications = new List<NotifyType>();
	
	
	public void SetDisable()
	{
		showingNotification = false;
	}
	
	public void OnEnable()
	{
		Managers.FriendsManager.friendsRequestTo += FriendsManager_FriendsRequestFrom;
		Managers.FriendsManager.newFriendGameRequest += FriendsManager_NewFriendGameRequest;
	}
	
	
	public void OnDisable()
	{
		Managers.FriendsManager.friendsRequestTo -= FriendsManager_FriendsRequestFrom;
		Managers.FriendsManager.newFriendGameRequest -= FriendsManager_NewFriendGameRequest;
	}
	
	private void FriendsManager_NewFriendGameRequest(int f_id, string f_name)
	{
		// Ignores events that come from the player themself.
		if (f_id != Managers.PlayerManager.PlayerIdentifier())
		{
			notifications.Add(NotifyType.INVITE);
			if (!(menu.cWindow is FriendsMain))
			{
				showNewNotification = true; 
			}
		}
	}
	
	private void FriendsManager_FriendsRequestFrom(mdl_Request_To_Friend requestList)
	{
		if (requestList.user_from != Managers.PlayerManager.PlayerIdentifier())
		{
			notifications.Add(NotifyType.FRIEND);
			
			if (!(menu.cWindow is FriendsMain))
			{
				showNewNotification = true; 
			}
		}
	}
	
	private void Update()
	{
		if (!showingNotification)
		{
			if (FloatingMenu.isShow)
			{
				showNotificationFloating();
			}
			else
			{
				showNotificationScene();
			}
		}
	}
	
	/// <summary>
	/// Collects the matching indexes, then removes them from highest to lowest so that earlier
	/// removals don't shift later ones. For example, removing FRIEND from [FRIEND, INVITE, FRIEND]
	/// deletes index 2, then index 0.
	/// </summary>
	private void removeNotifications(NotifyType n)
	{
		List<int> ids = new List<int>();
		for (int i = 0; i < notifications.Count; i++)
		{
			if (notifications[i] == n)
			{
				ids.Add(i);
			}
		}
		
		ids.Reverse();
		foreach (int i in ids)
		{
			notifications.RemoveAt(i);
		}
	}
	
	private void showNotificationFloating()
	{
		// While the friends window is open, pending friend and invite notices are dropped as
		// already seen.
		if (menu.cWindow is FriendsMain)
		{
			removeNotifications(NotifyType.FRIEND);
			removeNotifications(NotifyType.INVITE);
		}
		
		// Windows listed in dontShowWnd hold notifications back until another window becomes
		// current.
		if (!dontShowWnd.Contains(menu.cWindow) && notifications.Count > 0)
		{
			var notifyType = notifications[0];
			showNotificationFloating(notifications[0]);
			notifications.RemoveAt(0);
			removeNotifications(notifyType);
		}
	}
	
	private void showNotificationFloating(NotifyType notifyType)
	{
		showingNotification = true;
		notificationsGUI[(int)notifyType].SetActive(true);
	}

	private void showNotificationScene()
	{
		
		// Scene notices wait until no game mode is active.
		if (GameParams.getGameMode() == GameModes.NONE && notifications.Count > 0)
		{
			var notifyType = notifications[0];
			showNotificationScene(notifications[0]);
			notifications.RemoveAt(0);
			removeNotifications(notifyType);
		}
	}
	
	private void showNotificationScene(NotifyType notifyType)
	{
		showingNotification = true;
		notificationsScene[(int)notifyType].SetActive(true);
	}
}
