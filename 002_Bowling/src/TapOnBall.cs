/*
 * Each frame, enables the tap-on-ball hint canvas only when every condition holds: the player is
 * at the start position, no floating menu is showing, the mode is compete or fun, no drag is in
 * progress, and the stored flag is set. Otherwise it disables the canvas.
 */
using UnityEngine;

public class TapOnBall : MonoBehaviour {

    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0. A missing key reads as 0, so the hint is off by default.
    /// </summary>
    public static bool ShowTapOnBall {
        get { return (PlayerPrefs.GetInt("SHOWTAP", 0) == 1); }
        set { PlayerPrefs.SetInt("SHOWTAP", value ? 1 : 0); }
    }

    public Canvas canvas;

	// Update is called once per frame
	public void Update () {
		if ( (GameParams.playerLocation == PLAYER_STATE.START_POS) && !FloatingMenu.isShow ) {
			if ( GameParams.getGameMode() == GameModes.COMPETE || GameParams.getGameMode() == GameModes.FUN ) {
				if ( !DragManager.dragging ) {
					if ( ShowTapOnBall ) {
						canvas.enabled = true;
					}
					else {
						canvas.enabled = false;
					}
				} else {
					canvas.enabled = false;
				}
			} else {
				canvas.enabled = false;
			}
		} else {
			canvas.enabled = false;
		}
	}
}
