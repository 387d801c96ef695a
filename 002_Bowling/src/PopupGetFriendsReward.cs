/*
 * Holds reward texts and a button, plus an enum with Friends and NewLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;


public class PopupGetFriendsReward : IPopup {	

	public enum PopupData{
		Friends, NewLevel
	}

	public Text Chips;
	public Text Coins;
	public Button btn;
	public Text NewFriendsTxt;
	public Text NewLevelTxt;

}
