/*
 * Holds a yes/no popup's buttons and a static show flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Bowling.GUI;

public class PopupTellFriends : IPopup {

	public static bool showPopup;
	public Button yes;
    public Button no;

    public PopupTellFriends() { }

}
