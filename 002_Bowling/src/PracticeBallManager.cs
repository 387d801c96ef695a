/*
 * Shows the reference practice ball only in TRAIN mode with preset practice, and refreshes it
 * whenever the game mode changes. A click on the ball either cuts a running simulation short or
 * redraws the selected preset position's path and replays it slowed down.
 */
using UnityEngine;

public class PracticeBallManager : MonoBehaviour{
	public RunPsycsTest test;

	private void OnEnable() {
		// Subscribed in OnEnable and removed in OnDisable, so only enabled instances react to mode
		// changes.
		GameParams.gameModeChanged += HandlegameModeChanged;
	}

	// Use this for initialization
	void Start () {
		updateBall();
	}

	void updateBall(){
		// Hidden first, so the ball stays off in every mode except TRAIN preset practice.
		InventaryData._instance.referencePracticeBall.SetActive(false);

		if (GameParams.getGameMode () == GameModes.TRAIN && OfflinePracticeInfo.prType == OfflinePracticeInfo.PracticeType.PRESET) {
			InventaryData._instance.referencePracticeBall.SetActive (true);
			Models.mdl_Item_Ball itemBall = (Models.mdl_Item_Ball)ClientItemManager.getItem (ClientItemManager.REFERENCE_BALL_ID);
			Models.mdl_Shop_Item_Ball shopBall = (Models.mdl_Shop_Item_Ball)ClientItemManager.getShopItem (itemBall);
			InventaryData._instance.prepareBallRenderer (InventaryData._instance.referencePracticeBall, shopBall);
			// The rotation arrays are indexed by the ball's spin type cast to int.
			BallDescription.prepareIndication (InventaryData._instance.referencePracticeBall, itemBall.drillingRotationC [(int)itemBall.spinType],
				itemBall.angularVelocityRotationC [(int)itemBall.spinType], shopBall.centerMassRotation [(int)itemBall.spinType]);
			return;
		}
	}

	void HandlegameModeChanged () {
		updateBall();
	}

	void OnDisable() {
		GameParams.gameModeChanged -= HandlegameModeChanged;
	}

	public void ballClick() {
		if (ForCalculations.doSimulate) {
			//skip part of the way
			test.curTime2ShowMenu = 0;
			// Setting curTime2ShowMenu to 0 before this call removes the wait before the menu.
			test.throughtBallPracticeComplete();
		} else {
			// -1 means no position is selected, and the click then does nothing.
			if(OfflinePracticeInfo.currentPostion != -1) {
				
				int peakId = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion].number;
				KegsAwailable peak2 = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion];
				// The path is drawn with all set to true, so every pin set is retextured.
				InventaryData._instance.path.GetComponent<PathClassDraw>().Draw(GameParams.trajectoryDef[peak2.number], ForCalculations.res[peak2.number], true);
				test.playReplayInScene(OfflinePracticeInfo.getReplayPathById(peakId), true, SpinType.NONE);
				// The replay runs six times slower until the ball is released.
				test.multiplayerReplay.setSlowFactor(6);
				test.multiplayerReplay.slowUntilRelease = true;
			}
		}
	}
}
