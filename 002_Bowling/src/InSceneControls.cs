/*
 * Turns a press into a long press. Click(true) records the real time and Update calls Hold once,
 * after more than one second, unless Click(false) came first. Hold opens the floating menu only at
 * the start, idle or ball-returner positions.
 */
using UnityEngine;

public class InSceneControls : MonoBehaviour {
	
	public bool Clicked;
	public float ClickedTime;
	
	public FloatingMenu menu;
	public void Click (bool res) {
		Debug.Log ("click");
		Clicked = res;
		if (Clicked) {
			ClickedTime = Time.realtimeSinceStartup;
		}
	}
	
	public void Update() {
		// Real time keeps counting while Time.timeScale is 0, and clearing Clicked makes each
		// press fire Hold at most once.
		if (Clicked && Time.realtimeSinceStartup - ClickedTime > 1f) {
			Hold();
			Clicked = false;
		}
	}
	
	public void Hold () {
		if (GameParams.playerLocation == PLAYER_STATE.START_POS
			|| GameParams.playerLocation == PLAYER_STATE.IDLE_POS 
			|| GameParams.playerLocation == PLAYER_STATE.BALL_RETURNER) {
			switch (GameParams.getGameMode()) {
				case GameModes.FUN :
				case GameModes.TRAIN :
				case GameModes.COMPETE :
				case GameModes.HOTSPLITS :
				case GameModes.NONE :				
					menu.activateFloatingMenu (true);
					break;
				default :
					break;
			}
		}
	}
}
