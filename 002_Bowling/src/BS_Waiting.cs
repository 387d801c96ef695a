/*
 * Waiting screen with a waiting label, avatar blocks and score text; OnOpen, OnClose, ShowStanding
 * and ShowStatistisc have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class BS_Waiting : MonoBehaviour, IBottomScreen
{
	public Image WaitingLabel;
	public uGUIAvatarBlock[] Players;
	public Text Score;
	public void OnOpen() {}
	public void OnClose() {}

	public void ShowStanding() {}
	public void ShowStatistisc() {}
}
