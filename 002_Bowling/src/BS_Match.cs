/*
 * Match bottom screen holding inspector references for score, statistics, player avatars and coin
 * animation; its four methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
public class BS_Match : MonoBehaviour, IBottomScreen {
	public Text Statistic;
	public Text Score;
	public uGUIAvatarBlock[] Players;
	public GameObject[] AnimationStates;
	public Animator CoinAnimator;

	public void OnOpen() {}
	public void OnClose() {}
	public void ShowStatistic() {}
	public void ShowNextOne() {}
}
