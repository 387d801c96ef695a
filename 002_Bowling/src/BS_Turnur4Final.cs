/*
 * Tournament bottom screen with score text, avatar blocks, animation state objects and a coin
 * animator; all four methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
public class BS_Turnur4Final : MonoBehaviour, IBottomScreen {
	public Text Score;
	public uGUIAvatarBlock[] Players;
	public GameObject[] AnimationStates;
	public Animator CoinAnimator;
	public void OnOpen() {}
	public void OnClose() {}
	public void ShowStatistic() {}
	public void ShowNextOne() {}
}
