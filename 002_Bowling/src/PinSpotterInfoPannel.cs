/*
 * Chooses each frame between showing the logo and showing a time bar, based on the game mode and
 * the player location. updateTimeBar sets the bar's fill to the time as a clamped share of the
 * total.
 */
using UnityEngine.UI;
using UnityEngine;

public class PinSpotterInfoPannel : MonoBehaviour {

	public GameObject gartatiaLogo;
	public Image bar;

	void Update () {
		switch (GameParams.getGameMode ()) {
		case GameModes.FUN:
		case GameModes.TRAIN:
		case GameModes.HOTSPLITS:
		case GameModes.NONE:
				gartatiaLogo.gameObject.SetActive (true);
				bar.gameObject.SetActive (false);

				break;
		case GameModes.COMPETE:
			switch (GameParams.playerLocation) {
			case PLAYER_STATE.START_POS:
				case PLAYER_STATE.UPPER_SCREEN:
					// At the start position or upper screen in COMPETE, the bar replaces the logo
					// only when allowedToThrough is set. Otherwise the current visibility stays as
					// it is.
					if (H2HManager.allowedToThrough) {
						gartatiaLogo.gameObject.SetActive (false);
						bar.gameObject.SetActive (true);
					}
					break;
				default:
					gartatiaLogo.gameObject.SetActive (true);
					bar.gameObject.SetActive (false);
					break;
			}
				break;
		}
	}


	public void updateTimeBar(bool isOurTurn, bool isPlayer1, float time, float totalTime, bool displayGO)
	{
		int localIndex = 0;
		int opponentIndex = 1;
		
		if (!isPlayer1)
		{
			localIndex = 1;
			opponentIndex = 0;
		}
		
		
		// Only time and totalTime affect the bar.
		updateTimeIndicator(bar, time, totalTime);
	}
	
	private void updateTimeIndicator(Image indicator, float curVal, float maxVal)
	{
		// Clamps to the range 0 to maxVal, so 12 out of 10 fills the bar completely.
		if (curVal < 0)
		{
			curVal = 0;
		}
		
		if (curVal > maxVal)
		{
			curVal = maxVal;
		}
		indicator.fillAmount = curVal / maxVal;
	}
}
