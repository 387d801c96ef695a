/*
 * Removes a friend: it first logs a delete-friend event under the main menu log, then asks
 * FriendsManager to remove the given user id.
 */
using UnityEngine;
using UnityEngine.UI;
using Managers;


public class PopupDeleteFriends : IPopup {

    public Button Yes;
	public Button No;
	public Text name;

	public void removeFromFriends(int userID){

        var p = new System.Collections.Generic.Dictionary<TypeData, object>();
        p.Add(TypeData.FRIENDS_DELETE_FRIEND, null);
        InfoManager.SendEvent(LOG_EVENTS.CC_MAIN_MENU, p);
        FriendsManager.removeFromFiends(userID);
    }

}
