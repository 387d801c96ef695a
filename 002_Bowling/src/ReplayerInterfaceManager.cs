/*
 * Runs an in-game replay viewer for recorded bowling throws. It loads the recordings of one game
 * frame into the ReplayManager slots, picks one slot (or a slot and its pair from the other
 * player) to show, and steps them in FixedUpdate with a slow factor. While they play it keeps the
 * slider, speed and spin readouts, board numbers, ghost-ball clones, cameras, lanes and equipment
 * models in step. Entry goes through an ActivatedInterface* method, which stores the session or
 * split data, picks a frame that has recordings and ends in ActivateInterfaceCommon and
 * switchReplay. Frame and game navigation clear every slot and run that path again through
 * activateInterfaceSwitch. OnDrag and updateScrollPosition are inverse mappings between slider
 * value and record frames.
 */
using UnityEngine;
using System.Collections.Generic;
using Managers;
using UnityEngine.UI;

public class ReplayerInterfaceManager : MonoBehaviour {
	/// <summary>
	/// Share of the slider given to frames after the first collision; the other 1 - 0.6 = 0.4
	/// covers frames 0 up to it. OnDrag, updateScrollPosition and the SECONDCAM clamp all depend on
	/// this split, so changing it moves where the slider changes pace.
	/// </summary>
	private const float reserveOnLast = 0.6f;
	/// <summary>
	/// Slow factor used while a record's current frame is below its getThrougthTime value;
	/// updateSlowValues switches to the selected slowFactors entry once a record is past that
	/// frame, and back again after a rewind.
	/// </summary>
	public static int SLOW_FACTOR_RUN = 4; 
	/// <summary>
	/// Layout in use: the SINGLE values play only curRecordId, the DOUBLE values play it together
	/// with curRecordId + playerOneRecords. switchCamera flips SINGLE to SINGLE_REPLAY_SECONDCAM
	/// and DOUBLE_REPLAY_FOUL to DOUBLE_REPLAY_DISTANCE and back; switchReplay resets it to one of
	/// the two SINGLE values.
	/// </summary>
	ReplayPlayMode playMode = ReplayPlayMode.SINGLE_REPLAY;
    /// <summary>
    /// Data source of the viewer. It selects the loader in loadReplays, the check in
    /// hasReplayRecords and the path in activateInterfaceSwitch and manageInfoBlock; only
    /// BOWLING_SIMPLE, BOWLING_SHARED, GETMONEY_SIMPLE and PRACTICE_SIMPLE have branches, so other
    /// values load nothing and report no recordings.
    /// </summary>
    public ReplayerInterfaceManager.ReplayerMode cMode;

    public RunPsycsTest test;
	/// <summary>
	/// Record slots. Indices below playerOneRecords hold player one's throws of the shown frame and
	/// the next playerOneRecords indices hold the other player's, so the array needs at least twice
	/// the longest replayIDs length. The slot at Length / 2 also supplies objects_play_second.
	/// </summary>
	public ReplayManager[] replayManagers;
	/// <summary>
	/// True until ActivateInterfaceCommon finishes and again after hideReplayer; while true, Update
	/// does not redraw and FixedUpdate does not step any record.
	/// </summary>
	private bool isHidden = true;
	/// <summary>
	/// Index into slowFactors chosen by changeSlow and shown by the speed indicator; 0 also makes
	/// findSlowMult use slowFactorMultNormal, any other value slowFactorMult.
	/// ActivateInterfaceCommon resets it to 0.
	/// </summary>
	private int currentSlowId = 0;

	/// <summary>
	/// Slot shown now, or -1 when no slot of the frame holds a record. Update, FixedUpdate,
	/// hideReplayer, switchReplay and manageInfoBlock test for -1; the other handlers index
	/// replayManagers with it directly.
	/// </summary>
	[HideInInspector]
	public int curRecordId;
	/// <summary>
	/// Size of one player's half of replayManagers, taken from a frame's replayIDs length.
	/// curRecordId / playerOneRecords gives the half (0 or 1) and curRecordId % playerOneRecords
	/// the throw within it; with 3 per player, slot 4 is throw 1 of the second half.
	/// </summary>
	private int playerOneRecords;
	private bool isPlayer1 = true;
	/// <summary>
	/// Speed steps cycled by changeSlow; the chosen entry is passed to setSlowFactor of each shown
	/// record.
	/// </summary>
	public int[] slowFactors;

	/// <summary>
	/// True from OnDrag until OnPointerUp so Update does not move the slider back while the user
	/// drags it.
	/// </summary>
	private bool scrolling = false;
	/// <summary>
	/// Frame of the current game being shown, 0-based; nextLevelFunc and manageInfoBlock keep it at
	/// 9 or below.
	/// </summary>
	public int frameId = 0;
	/// <summary>
	/// Game index in the session for the bowling modes; in GETMONEY mode it is the wave index, and
	/// the lookups pass currentGame + 1.
	/// </summary>
	int currentGame = 0;
	public InfoScreenManager infoManager;

	public OilMapGenerator oilGenerator;
	public RoadChanger roadChanger;
	public Shader shaderForClones;
	public Color clonesColor;
	/// <summary>
	/// Ghost copy of a ball left at a marker frame. frame is the record frame it shows;
	/// updateClones uses it to remove clones beyond the current frame and to avoid a second clone
	/// for the same marker.
	/// </summary>
	public class Clone{
		public GameObject g;
		public int frame;
	}

	/// <summary>
	/// Clones and marker frames of the shown record; the Second lists serve the paired record in
	/// the two-ball modes. addClonesFame rebuilds the marker lists on every switchReplay, and
	/// clearClones replaces the clone lists.
	/// </summary>
	private List<Clone> clones  = new List<Clone>();
	private List<int> addClonesAtFrame = new List<int>();
	private List<Clone> clonesSecond  = new List<Clone>();
	private List<int>  addClonesAtFrameSecond = new List<int>();

	[System.Serializable]
	public class SlowFactor{
		public float dist;
		public float val;
	}

	/// <summary>
	/// Curve used by findSlowMult when currentSlowId is not 0; slowFactorMultNormal is used for the
	/// first speed step.
	/// </summary>
	public SlowFactor[] slowFactorMult;
	public SlowFactor[] slowFactorMultNormal;

	public bool isHiddenInterface(){
		return isHidden;
	}
	/// <summary>
	/// Starts a shareable screen recording of the shown throw from its first frame. The main menu
	/// canvas and its raycaster are turned off so the menu is neither drawn nor clickable. The
	/// record is then rewound to 0 and played before Everyplay starts recording. endRecord restores
	/// the menu and finishes the recording when the replay ends.
	/// </summary>
	public void ShareReplay ()
	{
		Dictionary<TypeData, object> data = new Dictionary<TypeData, object> ();
		data.Add (TypeData.REPLAY_SHARE, null);
		InfoManager.SendEvent (LOG_EVENTS.CC_REPLAYER, data);
		mainMenuManager.GetComponent<Canvas>().enabled = false;
		mainMenuManager.GetComponent<GraphicRaycaster>().enabled = false;
		replayManagers [curRecordId].rewindTo (0);
		replayManagers [curRecordId].playRecorded ();
		
		Everyplay.StartRecording ();
	}
	/// <summary>
	/// Shows the shoe model matching the shown record's spin type and hand, using the shop item
	/// found for the record's shoe id, game mode and sub mode. The enable flag passed on is false
	/// only for a slot in player two's half whose shop item has cost_type 0; player one's shoes
	/// always get true.
	/// </summary>
	public void updateShoes(){
		InventaryData._instance.deactivateShoes ();

		Models.mdl_Shop_Item_Shoes currentShoes = (Models.mdl_Shop_Item_Shoes)ClientItemManager.getShopItemById (replayManagers [curRecordId].getShoesId (),replayManagers [curRecordId].getGameMode (), replayManagers [curRecordId].getGameSubMode ());
	
		InventaryData._instance.shoesModel [(int)replayManagers [curRecordId].ballSpinType].SetActive (true);
		bool enabl = true;
		InventaryData._instance.shoesModel [(int)replayManagers [curRecordId].ballSpinType].GetComponent<UpdateAnimationPosition> ().updateIsRight(!replayManagers[curRecordId].isLeftHand);
		if(curRecordId >= playerOneRecords && currentShoes.cost_type == 0){
			enabl = false;
		}
		InventaryData._instance.manageShoesRenderer (currentShoes, replayManagers [curRecordId].ballSpinType, enabl);
	}

	/// <summary>
	/// Same for the paired record, and only in the two-ball modes; here the flag is false whenever
	/// cost_type is 0, whichever player owns the slot. In the single modes it only deactivates the
	/// second shoes.
	/// </summary>
	public void updateShoesSecond(){
		InventaryData._instance.deactivateShoesSecond ();

		switch (playMode) {
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			Models.mdl_Shop_Item_Shoes currentShoes = (Models.mdl_Shop_Item_Shoes)ClientItemManager.getShopItemById (replayManagers [curRecordId + playerOneRecords].getShoesId (),replayManagers [curRecordId + playerOneRecords].getGameMode (), replayManagers [curRecordId + playerOneRecords].getGameSubMode ());
			InventaryData._instance.shoesModelSecond [(int)replayManagers [curRecordId + playerOneRecords].ballSpinType].SetActive (true);
			bool enabl = true;
			if(currentShoes.cost_type == 0){
				enabl = false;
			}
			InventaryData._instance.manageShoesRendererSecond (currentShoes, replayManagers [curRecordId + playerOneRecords].ballSpinType, enabl);
			break;
		}
	}

	/// <summary>
	/// Moves to the next frame of the current game if that frame has recordings, clears every slot
	/// and reloads through activateInterfaceSwitch, and returns whether it moved; switchToNext
	/// starts playback only when this returns true. Frame 9 is the last one, so from there frameId
	/// stays 9 and the result is false. Only the directly following frame is tried, so a frame
	/// without recordings stops the advance.
	/// </summary>
	public bool nextLevelFunc(){
		if (frameId >= 9) {
			frameId = 9;
			return false;
		}
		if (hasReplayRecords (frameId + 1)) {
			clearReplayData();
			frameId ++;
			activateInterfaceSwitch ();
			return true;
		}

		return false;
	}
	/// <summary>
	/// Steps one frame back under the same rule; at frame 0, or when the previous frame has no
	/// recordings, nothing changes.
	/// </summary>
	public void prevLevelFunc(){
		if (frameId > 0 && hasReplayRecords (frameId - 1)) {
			clearReplayData();
			frameId --;
			activateInterfaceSwitch ();
		}
	}

	/// <summary>
	/// Goes to frame 0 of the previous game, but only when that frame has recordings; a game whose
	/// first frame has none cannot be reached this way.
	/// </summary>
	public void prevGameFunc(){
		if (currentGame > 0 && hasReplayRecords (0, currentGame - 1)) {
			clearReplayData();
			currentGame --;
			frameId = 0;
			activateInterfaceSwitch ();
		}
	}
	/// <summary>
	/// Goes to frame 0 of the next game when it has recordings. In the bowling modes
	/// hasReplayRecords reports false for a game index past the session, so the last game is never
	/// passed.
	/// </summary>
	public void nextGameFunc(){
		if (hasReplayRecords (0, currentGame + 1)) {
			clearReplayData();
			currentGame ++;
			frameId = 0;
			activateInterfaceSwitch ();
		}
	}
	/// <summary>
	/// Jumps to a given game and frame, doing nothing if that pair has no recordings; unlike
	/// SetCurrentFrame and SetCurrentGame it reloads even when the target is already shown.
	/// </summary>
	public void SetCurrentReplay(int GameID, int FrameID)
	{
		if (hasReplayRecords(FrameID, GameID))
		{
			clearReplayData();
			currentGame = GameID;
			frameId = FrameID;
			activateInterfaceSwitch();
		}
	}
	/// <summary>
	/// Jumps to a frame of the current game; a request for the frame already shown is ignored, so
	/// the slots are not cleared and reloaded for nothing.
	/// </summary>
	public void SetCurrentFrame(int FrameID)
	{
		if (frameId != FrameID  && hasReplayRecords (FrameID, currentGame)) {
			clearReplayData();
			frameId = FrameID;
			activateInterfaceSwitch ();
		}
	}
	/// <summary>
	/// Jumps to frame 0 of another game; a request for the current game is ignored.
	/// </summary>
	public void SetCurrentGame(int GameID)
	{
		if (currentGame != GameID  && hasReplayRecords (0, GameID)) {
			clearReplayData();
			frameId = 0;
			currentGame = GameID;
			activateInterfaceSwitch ();
		}
	}
	/// <summary>
	/// Chooses the record ReplayerBallinfoManager reads: 0 picks the shown slot, any other value
	/// its pair in the second half, which must exist.
	/// </summary>
	public void SetReplay(int ID)
	{
		if (ID == 0)
		{
			ReplayerBallinfoManager.replay = replayManagers[curRecordId];
		}
		else
		{
			ReplayerBallinfoManager.replay = replayManagers[curRecordId + playerOneRecords];
		}
	}
	/// <summary>
	/// Replay layouts. FOUL lines both records up on the frame after the foul line. DISTANCE keeps
	/// the other ball at the leading ball's position until the leader's first collision. SECONDCAM
	/// and DISTANCE are used with camera 1, SINGLE and FOUL with camera 2.
	/// </summary>
	public  enum ReplayPlayMode {
		SINGLE_REPLAY = 0,
		SINGLE_REPLAY_SECONDCAM = 1,
		DOUBLE_REPLAY_FOUL = 2,
		DOUBLE_REPLAY_DISTANCE = 3
	}
	
	[HideInInspector]
	private GameSession session_pl1;
	[HideInInspector]
	private GameSession session_pl2;
	/// <summary>
	/// Shared replay bytes keyed by replay id, used only by the BOWLING_SHARED loader and check.
	/// The simple entries set it to null and hideReplayer drops it; ActivatedInterfaceSameType
	/// keeps it, so navigation in shared mode still finds the bytes.
	/// </summary>
	Dictionary<uint, byte[]> replayData;

	/// <summary>
	/// Split data of the GETMONEY and PRACTICE modes; hideReplayer drops it.
	/// </summary>
	SplitSessionInfo splitInfo;

	/// <summary>
	/// Oil textures written by manageOilOnLane, which destroys the previous texture before
	/// generating a new one into the same field.
	/// </summary>
	private Texture2D oilTexture;
	private Texture2D oilTextureSecond;
	/// <summary>
	/// Cameras: 1 and 2 show the first ball, the Second copies the paired ball, and the whole
	/// cameras replace the replay cameras in the two-ball modes. Which of 1 or 2 is active decides
	/// between the paired play modes and the camera switch state.
	/// </summary>
	public GameObject replayCamera1;
	public GameObject replayCamera2;
	public GameObject replayCamera1Second;
	public GameObject replayCamera2Second;
	public GameObject wholeCamera1;
	public GameObject wholeCamera2;
	public ReplayerStatisticManager statisticManager;


	public ReplayerMainMenuManager mainMenuManager;
	public ReplayerFullScreenMenu fullscreenMenuManager;
	public ReplayerSeltenor replayerSeltenor;
    public PracticeReplayerManager practiceReplayManager;

	public Canvas canvas;
	/// <summary>
	/// objects_play arrays of slot 0 and of slot Length / 2, taken once before any slot is rebound.
	/// switchReplay hands the first set to a player-two record so that, shown alone, it drives the
	/// primary scene objects.
	/// </summary>
	private Transform[] objects_play_first;
	private Transform[] objects_play_second;

	/// <summary>
	/// Set by switchFullscreen and cleared by switchFromFullscreen; switchToNext only auto-advances
	/// while it is true.
	/// </summary>
	private bool isFullScreen = false;
	/// <summary>
	/// Objects indexed by lane number. All are turned on in the two-ball modes, and hideReplayer
	/// leaves only the saved lane's entry active, so the array needs an entry for every saved lane
	/// index.
	/// </summary>
	public  GameObject[] coolingObjects;
	/// <summary>
	/// Whether playback ran when the pointer went down, so OnPointerUp resumes only in that case.
	/// </summary>
	bool isPlayingPrev = false;
	/// <summary>
	/// Start of a scrub: remembers whether the shown record (or its pair) was playing, stops it,
	/// then applies the slider value at once through OnDrag so the view jumps on press.
	/// </summary>
	public void OnPointerDown(){
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			isPlayingPrev = replayManagers [curRecordId].isPlaying ();
			replayManagers [curRecordId].stopRecorded(false);
			break;
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			isPlayingPrev = replayManagers [curRecordId].isPlaying () || replayManagers [curRecordId + playerOneRecords].isPlaying();
			replayManagers [curRecordId].stopRecorded(false);
			replayManagers [curRecordId + playerOneRecords].stopRecorded(false);
			break;
		}
		OnDrag ();
	}
	/// <summary>
	/// End of a scrub: lets Update drive the slider again and resumes playback only if it ran at
	/// OnPointerDown, then refreshes the play and pause buttons.
	/// </summary>
	public void OnPointerUp(){
		scrolling = false;
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			if(isPlayingPrev){
				replayManagers [curRecordId].playRecorded();
			}
			break;
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			if(isPlayingPrev){
				replayManagers [curRecordId].playRecorded();
				replayManagers [curRecordId + playerOneRecords].playRecorded();
			}
			break;
		}
		updatePlayPauseIndication();
	}
	/// <summary>
	/// Maps the slider value to record frames and rewinds to them, muting the ball sounds first so
	/// the jump does not leave them playing. In the single modes values up to 0.4 cover frames 0 to
	/// firstCol and higher values cover firstCol to the frame count. With firstCol 100 and 250
	/// frames, 0.2 gives (int)(100 * 0.2 / 0.4) = 50, and 0.7 gives (0.7 - 0.4) / 0.6 = 0.5 and
	/// (int)(150 * 0.5 + 100) = 175. Readouts and mirrors are refreshed at the end.
	/// </summary>
	public void OnDrag(){
		scrolling = true;
		int firstCol = 0;
		Vector3 firstPos = new Vector3 (0, 0, 0);
		float val = mainMenuManager.ReplaySlider.value;
		deactivateSoundsInBallRenderers ();
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
			getFirstCol (ref firstCol);
			firstPos = replayManagers [curRecordId].getObjectPosition (firstCol, replayManagers [curRecordId].velocitySaveID);
			if(val <= (1f - reserveOnLast)){
				int toFrame = (int)(firstCol * (val / (1f - reserveOnLast)));
				replayManagers [curRecordId].rewindTo (toFrame);
			}else{
				int framesAfter = replayManagers [curRecordId].getFrameCount() - firstCol;
				val -= (1f - reserveOnLast);
				val /= reserveOnLast;
				int toFrame = (int)((replayManagers [curRecordId].getFrameCount() - firstCol) * val + firstCol);
				replayManagers [curRecordId].rewindTo (toFrame);
			}
			break;
		// Keeps the slider value at or above getThrougthTime divided by the frame count before
		// mapping; 30 over 300 frames gives a floor of 0.1. Past that floor it uses the same
		// two-part mapping as SINGLE_REPLAY.
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			float minVal = replayManagers [curRecordId].getFrameCount ();
			minVal = replayManagers [curRecordId].getThrougthTime () / minVal;
			if (val < minVal) {
				val = minVal;
			}

			firstCol = 0;
			getFirstCol (ref firstCol);
			firstPos = replayManagers [curRecordId].getObjectPosition (firstCol, replayManagers [curRecordId].velocitySaveID);
			if(val <= (1f - reserveOnLast)){
				int toFrame = (int)(firstCol * (val / (1f - reserveOnLast)));
				replayManagers [curRecordId].rewindTo (toFrame);
			}else{
				int framesAfter = replayManagers [curRecordId].getFrameCount() - firstCol;
				val -= (1f - reserveOnLast);
				val /= reserveOnLast;
				int toFrame = (int)((replayManagers [curRecordId].getFrameCount() - firstCol) * val + firstCol);
				replayManagers [curRecordId].rewindTo (toFrame);
			}
			break;
		// The slider spans maxFoulFrame + maxFrame steps: the longer run up to the frame after the
		// foul line plus the longer tail after it. The foul frames must not be -1 here.
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
			int maxFoulFrame = Mathf.Max(replayManagers[curRecordId].firstFrameAfterFoul , replayManagers [curRecordId + playerOneRecords].firstFrameAfterFoul);
			int maxFrame = Mathf.Max(replayManagers[curRecordId].getFrameCount() - replayManagers[curRecordId].firstFrameAfterFoul,
			                         replayManagers[curRecordId + playerOneRecords].getFrameCount() - replayManagers[curRecordId + playerOneRecords].firstFrameAfterFoul);

			// In the run-up, the record with the later foul frame is rewound to the step and the
			// other to step - difs, so both reach their foul frame at the same step; the other
			// record stays where it is while the step is below difs. With foul frames 80 and 60
			// and tails 120 and 150, the total is 230; value 0.2 gives step 46, so the records go
			// to 46 and 26.
			if (val <= (float)maxFoulFrame / (maxFoulFrame + maxFrame)) {
				int nowShowFrame = Mathf.RoundToInt(val * (maxFoulFrame + maxFrame));
				if (replayManagers[curRecordId].firstFrameAfterFoul >= replayManagers [curRecordId + playerOneRecords].firstFrameAfterFoul) {
					int difs = replayManagers[curRecordId].firstFrameAfterFoul - replayManagers [curRecordId + playerOneRecords].firstFrameAfterFoul;
					replayManagers [curRecordId].rewindTo (nowShowFrame);
					if (nowShowFrame >= difs) {
						replayManagers [curRecordId + playerOneRecords].rewindTo (nowShowFrame - difs);
					}
				} else {
					int difs = replayManagers [curRecordId + playerOneRecords].firstFrameAfterFoul - replayManagers[curRecordId].firstFrameAfterFoul;
					replayManagers [curRecordId + playerOneRecords].rewindTo (nowShowFrame);
					if (nowShowFrame >= difs) {
						replayManagers [curRecordId].rewindTo (nowShowFrame - difs);
					}
				}
			} else {
				// Past the run-up the step minus maxFoulFrame is added to each record's own foul
				// frame; with the numbers above, 0.8 gives 184 - 80 = 104, so frames 184 and 164.
				int nowShowFrame = Mathf.RoundToInt(val * (maxFoulFrame + maxFrame));
				nowShowFrame -= maxFoulFrame;
				replayManagers [curRecordId].rewindTo (nowShowFrame + replayManagers [curRecordId].firstFrameAfterFoul);
				replayManagers [curRecordId + playerOneRecords].rewindTo (nowShowFrame + replayManagers [curRecordId + playerOneRecords].firstFrameAfterFoul);
			}
			// Both records stay silent after a scrub in this mode until endRecord turns their
			// sound back on.
			replayManagers [curRecordId].playSound = false;
			replayManagers [curRecordId + playerOneRecords].playSound = false;
			break;
		// The ball whose first-collision point has the smaller y leads. Up to 0.4 only the leader
		// is rewound and the other ball is moved to the leader's ball position. Above 0.4 the rest
		// of the value is scaled over the longer of the two post-collision spans, and the same
		// frame index is given to both records. The follower's span starts at the frame where it
		// reaches the leader's collision point.
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			firstCol = 0;
			int secondCol = 0;
			getFirstAndSecondCol (ref firstCol, ref secondCol);
			firstPos = replayManagers [curRecordId].getObjectPosition (firstCol, replayManagers [curRecordId].velocitySaveID);
			Vector3 secondPos = replayManagers [curRecordId + playerOneRecords].getObjectPosition (secondCol, replayManagers [curRecordId + playerOneRecords].velocitySaveID);
			if(firstPos.y <= secondPos.y){
				if(val <= (1f - reserveOnLast)){
					int toFrame = (int)(firstCol * (val / (1f - reserveOnLast)));
					replayManagers [curRecordId].rewindTo (toFrame);
					replayManagers [curRecordId + playerOneRecords].MoveToPosition (replayManagers[curRecordId].objects_play[replayManagers[curRecordId].velocitySaveID].position, replayManagers [curRecordId + playerOneRecords].velocitySaveID);
				}else{
					int secondFrameAfter = replayManagers [curRecordId + playerOneRecords].getObjectFrameByPos (firstPos, replayManagers [curRecordId + playerOneRecords].velocitySaveID);
					int maxFramesAfter = Mathf.Max (replayManagers [curRecordId].getFrameCount () - firstCol, replayManagers [curRecordId + playerOneRecords].getFrameCount () - secondFrameAfter);
					val -= (1f - reserveOnLast);
					val /= reserveOnLast;
					if(replayManagers [curRecordId].getFrameCount () - firstCol >= replayManagers [curRecordId + playerOneRecords].getFrameCount () - secondFrameAfter){
						int toFrame = (int)((replayManagers [curRecordId].getFrameCount () - firstCol) * val + firstCol);
						replayManagers [curRecordId].rewindTo (toFrame);
						replayManagers [curRecordId + playerOneRecords].rewindTo (toFrame);
					}else{
						int toFrame = (int)((replayManagers [curRecordId + playerOneRecords].getFrameCount () - secondFrameAfter) * val + secondFrameAfter);
						replayManagers [curRecordId].rewindTo (toFrame);
						replayManagers [curRecordId + playerOneRecords].rewindTo (toFrame);
					}
				}
			}else{
				if(val <= (1f - reserveOnLast)){
					int toFrame = (int)(secondCol * (val / (1f - reserveOnLast)));
					replayManagers [curRecordId + playerOneRecords].rewindTo (toFrame);
					replayManagers [curRecordId].MoveToPosition(replayManagers[curRecordId + playerOneRecords].objects_play[replayManagers[curRecordId + playerOneRecords].velocitySaveID].position, replayManagers [curRecordId].velocitySaveID);
				}else{
					int firstFrameAfter = replayManagers [curRecordId].getObjectFrameByPos (secondPos, replayManagers [curRecordId].velocitySaveID);
					int maxFramesAfter = Mathf.Max (replayManagers [curRecordId].getFrameCount () - firstFrameAfter, replayManagers [curRecordId + playerOneRecords].getFrameCount () - secondCol);
					val -= (1f - reserveOnLast);
					val /= reserveOnLast;
					if(replayManagers [curRecordId].getFrameCount () - firstFrameAfter >= replayManagers [curRecordId + playerOneRecords].getFrameCount () - secondCol){
						int toFrame = (int)((replayManagers [curRecordId].getFrameCount () - firstFrameAfter) * val + firstFrameAfter);
						replayManagers [curRecordId].rewindTo (toFrame);
						replayManagers [curRecordId + playerOneRecords].rewindTo (toFrame);
					}else{
						int toFrame = (int)((replayManagers [curRecordId + playerOneRecords].getFrameCount () - secondCol) * val + secondCol);
						replayManagers [curRecordId].rewindTo (toFrame);
						replayManagers [curRecordId + playerOneRecords].rewindTo (toFrame);
					}
				}
			}
			break;
		}
		updateTextIndicators ();
		test.updateAllMirror ();
	}

	/// <summary>
	/// Each rendered frame, while the viewer is visible, something plays and the user is not
	/// dragging, copies the playback state into the readouts and the slider.
	/// </summary>
	public void Update()
	{
		if (curRecordId != -1)
		{
			bool playing = false;
			switch (playMode)
			{
			case ReplayPlayMode.SINGLE_REPLAY:
			case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
				playing = replayManagers[curRecordId].isPlaying();
				break;
			case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
				playing = replayManagers[curRecordId].isPlaying() || replayManagers[curRecordId + playerOneRecords].isPlaying();
				break;
			}

			if (!isHidden && playing == true && scrolling == false)
			{
                updateTextIndicators();
				updateScrollPosition();
			}
		}
	}

	/// <summary>
	/// End-of-replay handler that switchReplay installs as endReplay. If ShareReplay started an
	/// Everyplay recording, it stops it, tags it with the player identifier and opens the sharing
	/// dialog. Otherwise it restores the main menu and hides the fullscreen canvas. It then resets
	/// sound, buttons, slider and readouts for the mode and calls switchToNext.
	/// </summary>
	public void endRecord(){
		if (Everyplay.IsRecording ()) {
			mainMenuManager.GetComponent<Canvas>().enabled = true;
			mainMenuManager.GetComponent<GraphicRaycaster>().enabled = true;
			Everyplay.StopRecording ();
			Dictionary<string, object> metadata = new Dictionary<string, object>();
			metadata.Add("name", PlayerManager.PlayerIdentifier());
			Everyplay.SetMetadata (metadata);
			Everyplay.ShowSharingModal ();
		} else {
			mainMenuManager.GetComponent<Canvas>().enabled = true;
			mainMenuManager.GetComponent<GraphicRaycaster>().enabled = true;

			fullscreenMenuManager.GetComponent<Canvas> ().enabled = false;
			fullscreenMenuManager.GetComponent<GraphicRaycaster> ().enabled = true;
		}
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
			replayManagers[curRecordId].playSound = true;
			deactivateSoundsInBallRenderers();
            deactivateSoundsInPinRenderers();
            updatePlayPauseIndication();
			updateScrollPosition();
			updateTextIndicators ();
			switchToNext ();
			break;
		// SECONDCAM also moves the record forward to its foul frame when its current frame is
		// still before it.
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			changeRecordStart(curRecordId, replayManagers[curRecordId].firstFrameAfterFoul);
			replayManagers[curRecordId].playSound = true;
			deactivateSoundsInBallRenderers();
            deactivateSoundsInPinRenderers();
            updatePlayPauseIndication();
			updateScrollPosition();
			updateTextIndicators ();
			switchToNext ();
			break;
		// Both records call this handler, so nothing happens until neither plays and at least one
		// is past frame 1. The first record to finish therefore does not reset the pair. DISTANCE
		// then rewinds both to their foul frames, FOUL calls playFromPositionOneFrame(0) on both.
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
				if(!replayManagers[curRecordId].isPlaying() && !replayManagers[curRecordId + playerOneRecords].isPlaying()){
				Debug.Log(replayManagers [curRecordId].getCurFrame ().ToString () + " " + (curRecordId + playerOneRecords).ToString() + " " + replayManagers [curRecordId + playerOneRecords].getCurFrame ().ToString ());
				if (replayManagers [curRecordId].getCurFrame () > 1 || replayManagers [curRecordId + playerOneRecords].getCurFrame () > 1) {
					updatePlayPauseIndication();
					if(playMode == ReplayPlayMode.DOUBLE_REPLAY_DISTANCE){
						Debug.Log("CHANGE START");
						replayManagers[curRecordId].rewindTo(replayManagers[curRecordId].firstFrameAfterFoul);
						replayManagers[curRecordId + playerOneRecords].rewindTo(replayManagers[curRecordId + playerOneRecords].firstFrameAfterFoul);
					}else{
						Debug.Log("PLAY ONE FRAME FROM POS");
						replayManagers[curRecordId].playFromPositionOneFrame(0);
						replayManagers[curRecordId + playerOneRecords].playFromPositionOneFrame(0);
					}
                    updateTextIndicators ();
					updateScrollPosition();
					replayManagers [curRecordId].playSound = true;
					replayManagers [curRecordId + playerOneRecords].playSound = true;
					switchToNext ();
				}
			}
			break;
		}
	}
	/// <summary>
	/// Stops the shown record, and its pair in the two-ball modes, without touching the UI.
	/// </summary>
	public void stopRecord()
	{
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			replayManagers[curRecordId].stopRecorded(false);
			break;
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			replayManagers[curRecordId].stopRecorded(false);
			replayManagers[curRecordId + playerOneRecords].stopRecorded(false);
			break;
		}
	}

	/// <summary>
	/// Auto-advance after a replay ends, active only in fullscreen and in the bowling modes. It
	/// plays player one's next throw in the same frame if that slot holds a record, otherwise moves
	/// to the next frame and plays there if nextLevelFunc succeeded. The check uses curRecordId + 1
	/// &lt; playerOneRecords, so it only steps within the first half. play_pause toggles, so it
	/// starts the new record only when that record is not playing.
	/// </summary>
	public void switchToNext(){
		if(isFullScreen){
			switch (cMode) {
			case ReplayerInterfaceManager.ReplayerMode.BOWLING_SIMPLE:
			case ReplayerInterfaceManager.ReplayerMode.BOWLING_SHARED:
				switch (playMode) {
				case ReplayPlayMode.SINGLE_REPLAY:
				case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
					break;
				case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
				case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
					stopRecord();
					break;
				}
				Debug.Log("Switching to next");
				if(curRecordId + 1 < playerOneRecords && replayManagers[curRecordId + 1].notEmpty()){
					Debug.Log("Switching to shot");
					curRecordId ++;
					switchReplay(false);
					switch (playMode) {
					case ReplayPlayMode.SINGLE_REPLAY:
					case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
						break;
					case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
					case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
						stopRecord();
						break;
					}
					play_pause ();
				}else{
					Debug.Log("Switching to next frame");
					bool playNext = nextLevelFunc ();
					switch (playMode) {
					case ReplayPlayMode.SINGLE_REPLAY:
					case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
						break;
					case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
					case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
						stopRecord();
						break;
					}
					if(playNext){
						play_pause ();
					}
				}
				break;
			default:
				break;
			}
		}
	}
    /// <summary>
    /// Writes the speed and spin readouts for one slot. recordId / playerOneRecords picks the half,
    /// and only the half marked ourPlayer is written, or player one's when there is no session.
    /// Calling it for both halves therefore fills in just the local player's values. Speed is
    /// scaled by GameParams.ms_mph. The spin value is multiplied by 60 / (2π), turning radians per
    /// second into revolutions per minute, so 31.4 becomes 300.
    /// </summary>
    public void manageTextIndication(int recordId)
    {
        int id = recordId / playerOneRecords;
        Game game = session_pl1 != null ? session_pl1.getSessionGames()[currentGame] : null;
        Game game2 = session_pl2 != null ? session_pl2.getSessionGames()[currentGame] : null;
        if ((id == 0 && (game == null || game.ourPlayer)) || (id == 1 && game2 != null && game2.ourPlayer))
        {
            if (replayManagers[recordId].notEmpty())
            {
                if (!replayManagers[recordId].crossedFoul)
                {
                    float vel = replayManagers[recordId].getCurFrameVel() * GameParams.ms_mph;
                    int omega = Mathf.Abs(Mathf.RoundToInt(replayManagers[recordId].getCurFrameOmega() * 60f / (2f * Mathf.PI)));
                    mainMenuManager.MPH.text = vel.ToString("0.0");
                    mainMenuManager.RPM.text = omega.ToString();
                }
                else
                {
                    mainMenuManager.MPH.text = "F";
                    mainMenuManager.RPM.text = "F";
                }
            }
            else
            {
                mainMenuManager.MPH.text = string.Empty;
                mainMenuManager.RPM.text = string.Empty;
            }
        }
    }

	/// <summary>
	/// Refreshes the readouts for throw curRecordId % playerOneRecords in both halves, then, in the
	/// modes that show ghost balls, adds or removes clones to match the current frame.
	/// </summary>
	public void updateTextIndicators(){
		int curRecordIdTmp = curRecordId % playerOneRecords;
		manageTextIndication (curRecordIdTmp);
		manageTextIndication (curRecordIdTmp + playerOneRecords);
        Vector3 curPos = replayManagers[curRecordId].getBallPosition();
		int curFeet = Mathf.RoundToInt ((curPos.y - test.foul_line) / GameParams.one_foot);
		if (curFeet < 0) {
			curFeet = 0;
		}
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
			break;
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			updateClones (clones, curRecordId, addClonesAtFrame, InventaryData._instance.ballRenderer);
			break;
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
			break;
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			updateClones (clones, curRecordId, addClonesAtFrame, InventaryData._instance.ballRenderer);
			updateClones (clonesSecond, curRecordId + playerOneRecords, addClonesAtFrameSecond, InventaryData._instance.secondBallRenderer);
			break;
		}
	}

	/// <summary>
	/// Returns a slow-down multiplier for lane position y by linear interpolation in the curve
	/// chosen by currentSlowId. Up to the first point it returns that point's val, past the last
	/// point 1, and an empty curve always gives 1. With points (10, 2) and (20, 4), y = 15 stops at
	/// index 1 and gives 4 - (4 - 2) * (20 - 15) / (20 - 10) = 3.
	/// </summary>
	public float findSlowMult(float y){
		SlowFactor[] curSlow;
		if (currentSlowId == 0) {
			curSlow = slowFactorMultNormal;
		} else {
			curSlow = slowFactorMult;
		}
		int i = 0;
		for (i = 0; i < curSlow.Length; i++) {
			if (y <= curSlow [i].dist) {
				break;
			}
		}
		if (i == curSlow.Length) {
			return 1;
		}
		if (i == 0) {
			return curSlow [0].val;
		}
		SlowFactor sl = curSlow [i];
		SlowFactor slPrev = curSlow [i - 1];
		return sl.val - (sl.val - slPrev.val) * (sl.dist - y)/(sl.dist - slPrev.dist);
	}

	/// <summary>
	/// Silences every pin of both pin sets, including inactive children: each AudioSource is
	/// stopped, disabled and set to update its velocity in the fixed step. Scrubbing, switching and
	/// hiding call it so jumps in a record do not leave collision sounds running.
	/// </summary>
	public void deactivateSoundsInPinRenderers(){
		for (int i = 0; i < InventaryData._instance.kegels_renderers.Length; i++) {
			AudioSource[] ass = InventaryData._instance.kegels_renderers [i].GetComponentsInChildren<AudioSource> (true);
			for (int j = 0; j < ass.Length; j++) {
				ass[j].Stop();
				ass[j].enabled = false;
				ass[j].velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
			}
		}
		for (int i = 0; i < InventaryData._instance.second_kegels_renderers.Length; i++) {
			AudioSource[] ass = InventaryData._instance.second_kegels_renderers [i].GetComponentsInChildren<AudioSource> (true);
			for (int j = 0; j < ass.Length; j++) {
				ass[j].Stop();
				ass[j].enabled = false;
				ass[j].velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
			}
		}
	}
	/// <summary>
	/// Same treatment for all audio under the first and second ball renderers; OnDrag, play_pause
	/// and changeSlow call it so the rolling sound does not continue over a jump or pause.
	/// </summary>
	public void deactivateSoundsInBallRenderers(){
		AudioSource[] ass = InventaryData._instance.ballRenderer.GetComponentsInChildren<AudioSource> (true);
		for (int j = 0; j < ass.Length; j++) {
			ass[j].Stop();
			ass[j].enabled = false;
			ass[j].velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		}
		ass = InventaryData._instance.secondBallRenderer.GetComponentsInChildren<AudioSource> (true);
		for (int j = 0; j < ass.Length; j++) {
			ass[j].Stop();
			ass[j].enabled = false;
			ass[j].velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		}
	}

	/// <summary>
	/// Closes the viewer. It drops the loaded data and stops the shown record, then sets isHidden
	/// so Update and FixedUpdate stop working on it. It then removes clones and silences pins and
	/// balls, re-enables only the saved lane's cooling object and asks the test object to hide its
	/// replay interface.
	/// </summary>
	public void hideReplayer()
	{
		splitInfo = null;
		replayData = null;
		
		if (curRecordId != -1) {
			replayManagers [curRecordId].stopRecorded (false);
		}
		isHidden = true;
		clearClones ();
		deactivateSoundsInPinRenderers ();
		deactivateSoundsInBallRenderers ();
		foreach (GameObject go in coolingObjects) {
			go.SetActive(false);
		}
		coolingObjects [RoadChanger.getCurrentLaneSaved ()].SetActive (true);
		test.HideReplayInterface ();
	}

	/// <summary>
	/// Toggles playback of the shown record, and its pair in the two-ball modes. Pausing mutes the
	/// balls, turns record sound off and stops; playing resumes from the current frame. Only the
	/// single modes log the action; the buttons are refreshed either way.
	/// </summary>
	public void play_pause()
	{
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			if (replayManagers[curRecordId].isPlaying()) {
					Dictionary<TypeData, object> data = new Dictionary<TypeData, object> ();
					data.Add (TypeData.REPLAYER_PAUSE, null);
					InfoManager.SendEvent (LOG_EVENTS.CC_REPLAYER, data);
				deactivateSoundsInBallRenderers ();
				replayManagers[curRecordId].playSound = false;
				replayManagers[curRecordId].stopRecorded(false);
			}else{
					Dictionary<TypeData, object> data = new Dictionary<TypeData, object> ();
					data.Add (TypeData.REPLAYER_PLAY, null);
					InfoManager.SendEvent (LOG_EVENTS.CC_REPLAYER, data);
				replayManagers[curRecordId].playRecorded();
			}
			break;
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			if(replayManagers[curRecordId].isPlaying() || replayManagers[curRecordId + playerOneRecords].isPlaying()){
				deactivateSoundsInBallRenderers ();
				replayManagers[curRecordId].playSound = false;
				replayManagers[curRecordId].stopRecorded(false);
				replayManagers[curRecordId + playerOneRecords].playSound = false;
				replayManagers[curRecordId + playerOneRecords].stopRecorded(false);
			}else{
				replayManagers[curRecordId].playRecorded();
				replayManagers[curRecordId + playerOneRecords].playRecorded();
			}

			break;
		}
		updatePlayPauseIndication ();
	}

	/// <summary>
	/// In the two-ball modes the replay counts as playing when either record plays.
	/// </summary>
	public void updatePlayPauseIndication ()
	{
		bool isPlaying = false;
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			isPlaying = replayManagers [curRecordId].isPlaying ();
			break;
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			isPlaying = replayManagers [curRecordId + playerOneRecords].isPlaying () || replayManagers [curRecordId].isPlaying ();
			break;
		}
		managePlayPauseButtons (isPlaying);
	}

	/// <summary>
	/// While paused the side panels, shot panel and fullscreen button are shown and both toggles
	/// show state 1; while playing those panels are hidden and the pause buttons shown.
	/// </summary>
	public void managePlayPauseButtons(bool isPlaying){
		if (!isPlaying) {
            mainMenuManager.PanelRight.SetActive(true);
            mainMenuManager.PanelLeft.SetActive(true);
            mainMenuManager.PanelShot.SetActive(true);
			mainMenuManager.Fullscreen.SetActive(true);
			mainMenuManager.PlayOnOf.ChangeState(1);
			fullscreenMenuManager.PlayStop.ChangeState(1);
			fullscreenMenuManager.PlayPause.SetActive(false);
			mainMenuManager.PlayPauseButton.SetActive(false);
		} else {
            mainMenuManager.PanelRight.SetActive(false);
            mainMenuManager.PanelLeft.SetActive(false);
            mainMenuManager.PanelShot.SetActive(false);
			fullscreenMenuManager.PlayStop.ChangeState(0);
			mainMenuManager.PlayOnOf.ChangeState(0);

			mainMenuManager.Fullscreen.SetActive(false);
			fullscreenMenuManager.PlayPause.SetActive(true);
			mainMenuManager.PlayPauseButton.SetActive(true);
		}
	}
	/// <summary>
	/// Logs and advances to the next speed step, wrapping to 0 (with three entries: 0, 1, 2, 0),
	/// and applies it to the shown records. updateSlowValues still replaces it with SLOW_FACTOR_RUN
	/// while a record is before its getThrougthTime frame.
	/// </summary>
	public void changeSlow(){
		Dictionary<TypeData, object> data = new Dictionary<TypeData, object> ();
		data.Add (TypeData.REPLAYER_SPEED, null);
		InfoManager.SendEvent (LOG_EVENTS.CC_REPLAYER, data);
		if (currentSlowId < slowFactors.Length - 1) {
			currentSlowId ++;
		} else {
			currentSlowId = 0;
		}
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			replayManagers[curRecordId].setSlowFactor(slowFactors [currentSlowId]);
			break;
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			replayManagers[curRecordId].setSlowFactor(slowFactors [currentSlowId]);
			replayManagers[curRecordId + playerOneRecords].setSlowFactor(slowFactors [currentSlowId]);
			break;
		}
		updateSlowIndicators ();
		deactivateSoundsInBallRenderers ();
	}
	/// <summary>
	/// Runs every fixed step: a record before its getThrougthTime frame plays at SLOW_FACTOR_RUN,
	/// later frames at the selected step. In the two-ball modes each record is checked against its
	/// own frame.
	/// </summary>
	private void updateSlowValues(){
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			if (replayManagers[curRecordId].getCurFrame() < replayManagers[curRecordId].getThrougthTime()) {
				replayManagers[curRecordId].setSlowFactor( SLOW_FACTOR_RUN);
			} else {
				replayManagers[curRecordId].setSlowFactor(slowFactors [currentSlowId]);
			}
			break;
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			if (replayManagers[curRecordId].getCurFrame() < replayManagers[curRecordId].getThrougthTime()) {
				replayManagers[curRecordId].setSlowFactor( SLOW_FACTOR_RUN);
			} else {
				replayManagers[curRecordId].setSlowFactor(slowFactors [currentSlowId]);
			}
			if (replayManagers[curRecordId + playerOneRecords].getCurFrame()  < replayManagers[curRecordId + playerOneRecords].getThrougthTime()) {
				replayManagers[curRecordId + playerOneRecords].setSlowFactor( SLOW_FACTOR_RUN);
			} else {
				replayManagers[curRecordId + playerOneRecords].setSlowFactor(slowFactors [currentSlowId]);
			}
			break;
		}
	}

	/// <summary>
	/// Drives playback: records advance only through FixedUpdateCall here, so they step in the
	/// fixed timestep and only while the viewer is visible with a slot selected. When neither
	/// record of a pair plays, both still get FixedUpdateCall.
	/// </summary>
	void FixedUpdate ()
	{
		if (!isHidden && curRecordId != -1)
		{
			updateSlowValues();
			
			switch (playMode)
			{
				case ReplayPlayMode.SINGLE_REPLAY:
				case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
					replayManagers[curRecordId].FixedUpdateCall();
					break;
				case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
					// The record with the later foul frame always steps, with difs the gap between
					// the foul frames. The other steps too once the leader is at least difs frames
					// in, while the other is still at frame 0, or once the leader has stopped.
					if (replayManagers[curRecordId].isPlaying() || replayManagers[curRecordId + playerOneRecords].isPlaying())
					{
						if (replayManagers[curRecordId].firstFrameAfterFoul >= replayManagers[curRecordId + playerOneRecords].firstFrameAfterFoul)
						{
							int difs = replayManagers[curRecordId].firstFrameAfterFoul - replayManagers[curRecordId + playerOneRecords].firstFrameAfterFoul;
							replayManagers[curRecordId].FixedUpdateCall();
							if (replayManagers[curRecordId].getCurFrame() >= difs || replayManagers[curRecordId + playerOneRecords].getCurFrame() == 0 || !replayManagers[curRecordId].isPlaying())
							{
								replayManagers[curRecordId + playerOneRecords].FixedUpdateCall();
							}
						}
						else
						{
							int difs = replayManagers[curRecordId + playerOneRecords].firstFrameAfterFoul - replayManagers[curRecordId].firstFrameAfterFoul;
							replayManagers[curRecordId + playerOneRecords].FixedUpdateCall();
							if (replayManagers[curRecordId + playerOneRecords].getCurFrame() >= difs || replayManagers[curRecordId].getCurFrame() == 0 || !replayManagers[curRecordId + playerOneRecords].isPlaying())
							{
								replayManagers[curRecordId].FixedUpdateCall();
							}
						}
					}
					else
					{
						replayManagers[curRecordId].FixedUpdateCall();
						replayManagers[curRecordId + playerOneRecords].FixedUpdateCall();
					}
					break;
				// While both play and the leading record is before its first-collision frame, only
				// the leader steps and the other ball is placed at the leader's ball position.
				// After that both step on their own.
				case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
					if (replayManagers[curRecordId].isPlaying() || replayManagers[curRecordId + playerOneRecords].isPlaying())
					{
						int firstCol = 0;
						int secondCol = 0;
						getFirstAndSecondCol(ref firstCol, ref secondCol);
                        Vector3 firstPos = replayManagers[curRecordId].getObjectPosition (firstCol, replayManagers[curRecordId].velocitySaveID);
                        Vector3 secondPos = replayManagers[curRecordId + playerOneRecords].getObjectPosition (secondCol, replayManagers[curRecordId + playerOneRecords].velocitySaveID);
						if(firstPos.y <= secondPos.y){

							if(replayManagers[curRecordId].getCurFrame() < firstCol && replayManagers[curRecordId].isPlaying() && replayManagers[curRecordId + playerOneRecords].isPlaying()){
								replayManagers[curRecordId].FixedUpdateCall();
								replayManagers[curRecordId + playerOneRecords].MoveToPosition(replayManagers [curRecordId].objects_play[replayManagers[curRecordId].velocitySaveID].position, replayManagers[curRecordId + playerOneRecords].velocitySaveID);
							}else{
								replayManagers[curRecordId].FixedUpdateCall();
								replayManagers[curRecordId + playerOneRecords].FixedUpdateCall();
							}
						}else{
							if(replayManagers[curRecordId + playerOneRecords].getCurFrame() < secondCol && replayManagers[curRecordId].isPlaying() && replayManagers[curRecordId + playerOneRecords].isPlaying()){
								replayManagers[curRecordId+ playerOneRecords].FixedUpdateCall();
								replayManagers[curRecordId].MoveToPosition(replayManagers [curRecordId+ playerOneRecords].objects_play[replayManagers[curRecordId+ playerOneRecords].velocitySaveID].position, replayManagers[curRecordId].velocitySaveID);
							}else{
								replayManagers[curRecordId].FixedUpdateCall();
								replayManagers[curRecordId + playerOneRecords].FixedUpdateCall();
							}
						}
					}else{
						replayManagers [curRecordId].FixedUpdateCall ();
						replayManagers [curRecordId + playerOneRecords].FixedUpdateCall();
					}
					break;
			}
		}
	}

	/// <summary>
	/// Jumps to the frame after the foul line in the shown record and in the same throw of the
	/// second half; the single modes use only the first value.
	/// </summary>
	public void showPosition(){
		int curRecordIdTmp = curRecordId % playerOneRecords;
		updateRecordUniver (replayManagers[curRecordId].firstFrameAfterFoul, replayManagers[curRecordIdTmp + playerOneRecords].firstFrameAfterFoul);
	}

	/// <summary>
	/// Rewinds to event frames, -1 meaning the record has no such event, and does nothing when
	/// neither record has one. The two-ball modes rewind each record that has the event, refresh
	/// the readouts and restart both if either was playing before the jump.
	/// </summary>
	private void updateRecordUniver(int frameIdFirst, int frameIdSecond){
		if (frameIdFirst != -1 || frameIdSecond != -1) {
			switch (playMode) {
			case ReplayPlayMode.SINGLE_REPLAY:
			case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
				if (frameIdFirst != -1) {
					replayManagers [curRecordId].rewindTo (frameIdFirst);
					updateTextIndicators ();
					updateScrollPosition ();
				}
				break;
			case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
			case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
				bool playingRecords = replayManagers [curRecordId].isPlaying () || replayManagers [curRecordId + playerOneRecords].isPlaying ();
				if (frameIdFirst != -1) {
					replayManagers [curRecordId].rewindTo (frameIdFirst);
				}
				if (frameIdSecond != -1) {
					replayManagers [curRecordId + playerOneRecords].rewindTo (frameIdSecond);
				}
				updateTextIndicators ();
				updateScrollPosition ();
				if (playingRecords) {
					replayManagers [curRecordId].playRecorded ();
					replayManagers [curRecordId + playerOneRecords].playRecorded ();
				}
				break;
			}
		}
	}
	/// <summary>
	/// Jumps to the frameAfterTriangles event of both records.
	/// </summary>
	public void showTarget(){
		int curRecordIdTmp = curRecordId % playerOneRecords;
		updateRecordUniver (replayManagers[curRecordId].frameAfterTriangles, replayManagers[curRecordIdTmp + playerOneRecords].frameAfterTriangles);
	}
	/// <summary>
	/// Jumps to the breakpoint event of both records.
	/// </summary>
	public void showBreakPoint(){
		int curRecordIdTmp = curRecordId % playerOneRecords;
		updateRecordUniver (replayManagers[curRecordId].frameBreakPoint, replayManagers[curRecordIdTmp + playerOneRecords].frameBreakPoint);
	}

	/// <summary>
	/// The canvas and its raycaster follow the component's enabled state, so the UI is neither
	/// drawn nor clickable while the component is off.
	/// </summary>
	public void OnEnable(){
		canvas.enabled = true;
		canvas.gameObject.GetComponent<GraphicRaycaster>().enabled = true;
	}
	public void OnDisable(){
		canvas.enabled = false;
		canvas.gameObject.GetComponent<GraphicRaycaster>().enabled = false;
	}
	
	public void sharedReplay(string hash){
	}

	/// <summary>
	/// Viewer modes; the numeric values do not follow the declaration order.
	/// </summary>
	public enum ReplayerMode{
		BOWLING_SIMPLE = 0,
		BOWLING_SHARED = 3,
		GETMONEY_SIMPLE = 1,
		GETMONEY_SHARED = 4,
		PRACTICE_SIMPLE = 2,
		PRACTICE_SHARED = 5
	}
	/// <summary>
	/// Reloads after frame or game navigation with the session or split data already stored. It
	/// goes through ActivatedInterfaceSameType, which keeps cMode and replayData, so BOWLING_SHARED
	/// still reads the shared bytes. The other SHARED values do nothing here.
	/// </summary>
	public void activateInterfaceSwitch(){
		switch (cMode) {
            case ReplayerInterfaceManager.ReplayerMode.BOWLING_SIMPLE:
            case ReplayerInterfaceManager.ReplayerMode.BOWLING_SHARED:
			ActivatedInterfaceSameType(session_pl1, session_pl2, frameId, currentGame);
			break;
            case ReplayerInterfaceManager.ReplayerMode.GETMONEY_SIMPLE:
			ActivatedInterfaceSameType(splitInfo, frameId, currentGame);
			break;
            case ReplayerInterfaceManager.ReplayerMode.PRACTICE_SIMPLE:
			ActivatedInterfaceSameType(splitInfo, frameId);
			break;
		}
	}

        private GameObject[] toGameObjectArray(Image[] circles)
        {
            GameObject[] goArr = new GameObject[circles.Length];
            for (int i = 0; i < goArr.Length; i++)
            {
                goArr[i] = circles[i].gameObject;
            }
            return goArr;
        }

        private GameObject[] toGameObjectArray(Text[] circles)
        {
            GameObject[] goArr = new GameObject[circles.Length];
            for (int i = 0; i < goArr.Length; i++)
            {
                goArr[i] = circles[i].gameObject;
            }
            return goArr;
        }

        private void deactivateTopBlock()
        {
            mainMenuManager.H2H.SetActive(false);
        }

        /// <summary>
        /// The head-to-head block is shown in the bowling modes with the share button usable; in
        /// the split modes the share button is disabled when split data is present.
        /// </summary>
        private void activateTopBlock()
        {
            switch (cMode)
            {
                case ReplayerInterfaceManager.ReplayerMode.BOWLING_SIMPLE:
                    mainMenuManager.H2H.SetActive(true);
                    mainMenuManager.facebookbutton.interactable = true;
                    break;
                case ReplayerInterfaceManager.ReplayerMode.BOWLING_SHARED:
                    mainMenuManager.H2H.SetActive(true);
                    mainMenuManager.facebookbutton.interactable = true;
                    break;
                case ReplayerInterfaceManager.ReplayerMode.GETMONEY_SIMPLE:
                    if (splitInfo != null)
                    {
                        mainMenuManager.facebookbutton.interactable = false;
                    }
                    break;
                case ReplayerInterfaceManager.ReplayerMode.PRACTICE_SIMPLE:
                    if (splitInfo != null)
                    {
                        mainMenuManager.facebookbutton.interactable = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the header for the current mode: scores, frame and shot buttons in the bowling
        /// modes, crowns and throws in GETMONEY, practice frames in PRACTICE. frameId is capped at
        /// 9 first, and nothing beyond hiding the top block happens when no slot is selected.
        /// </summary>
        public void manageInfoBlock(){
            if(frameId > 9){
                frameId = 9;
            }
            deactivateTopBlock ();
            if (curRecordId != -1)
            {
                activateTopBlock();
                switch (cMode)
                {
                    case ReplayerInterfaceManager.ReplayerMode.BOWLING_SIMPLE:
                    case ReplayerInterfaceManager.ReplayerMode.BOWLING_SHARED:
                        // Scores come from the local player's game (player one's if ourPlayer is
                        // set, otherwise player two's); branch is the matching half, used for the
                        // shot buttons.
                        Game tmpGame = session_pl1.getSessionGames()[currentGame].ourPlayer ? session_pl1.getSessionGames()[currentGame] : session_pl2.getSessionGames()[currentGame];
                        int branch = session_pl1.getSessionGames()[currentGame].ourPlayer ? 0 : 1;
                        CommonTopScreen.updateScoreReplayerIndication(mainMenuManager.frames.ToArray(), tmpGame, false, null);
                        CommonTopScreen.updateScoreReplayerIndication(fullscreenMenuManager.frames.ToArray(), tmpGame, false, null);
                        for (int i = 0; i < mainMenuManager.frameSelect.Length; i++)
                        {
                            // A frame button is enabled only when the frame has recordings and its
                            // index is below FRAME_COUNT - 2.
                            if(hasReplayRecords(i, currentGame)  && i < tmpGame.FRAME_COUNT - 2){
                                mainMenuManager.SetFrame(i, true);
                            }else{
                                mainMenuManager.SetFrame(i, false);
                            }
                        }
                        
                        // Three shot buttons map to the first three slots of the local player's
                        // half; empty slots disable their button.
                        for (int i = 0; i < 3; i++)
                        {
                            if (!replayManagers[i + playerOneRecords * branch].notEmpty()){
                                mainMenuManager.Shot.DisableButton(i);
                            }else{
                                mainMenuManager.Shot.EnableButton(i);
                            }
                        }
                        mainMenuManager.Shot.ChangeButtons(curRecordId%playerOneRecords, true);
                        // The shot toggle is shown only on the first throw and only when the
                        // second slot of the half holds a record.
                        if(curRecordId%playerOneRecords != 0){
                            mainMenuManager.ShotBtn.SetActive(false);
                        }else{
                            if(replayManagers[1 + playerOneRecords * branch].notEmpty()){
                                mainMenuManager.ShotBtn.SetActive(true);
                            }else{
                                mainMenuManager.ShotBtn.SetActive(false);
                            }

                        }
                        // The handler is detached while the active frame is set, so a
                        // selectedFrame raised during SetActiveFrame does not reach
                        // HandleselectedFrame and reload. Removing before adding also keeps a
                        // single subscription across calls.
                        mainMenuManager.selectedFrame -= HandleselectedFrame;
                        mainMenuManager.SetActiveFrame(frameId);
                        fullscreenMenuManager.SetActiveFrame(frameId);
                        mainMenuManager.selectedFrame += HandleselectedFrame;
                        break;
                    case ReplayerInterfaceManager.ReplayerMode.GETMONEY_SIMPLE:
						// All crowns and frames are cleared, then the current wave's crown and the
						// current throw's button are switched on before the wave header is
						// redrawn.
						replayerSeltenor.DeactiveAll();
						replayerSeltenor.Crowns[currentGame].GetComponent<Toggle>().isOn = true;
						replayerSeltenor.Frames[frameId].MainButton.isOn = true;
						UpdateSelteNor();
                        break;
                    case ReplayerInterfaceManager.ReplayerMode.PRACTICE_SIMPLE:
                        // gameID is read as the practice type; only MANUAL, PRESET and
                        // PRESET_SELTENOR have branches.
                        switch ((OfflinePracticeInfo.PracticeType)splitInfo.gameID)
                        {
                            case OfflinePracticeInfo.PracticeType.MANUAL:
                                UpdateManualPractice();
                                mainMenuManager.ShotBtn.SetActive(false);
                                break;
                            case OfflinePracticeInfo.PracticeType.PRESET:
                            case OfflinePracticeInfo.PracticeType.PRESET_SELTENOR:
                                mainMenuManager.ShotBtn.SetActive(false);
                                UpdatePracticeSelteNor();
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Fills up to four practice frame buttons. With fewer than five played splits it hides the
        /// buttons past the played count and lists every frameClass entry. Otherwise it lists the
        /// four frameClass entries ending at index allSplitsPlayed.Count - 1; with 7 played,
        /// indices 3 to 6.
        /// </summary>
        public void UpdateManualPractice()
        {
            int all = splitInfo.allSplitsPlayed.Count;
            for (int i = 0; i < 4; i++)
            {
                practiceReplayManager.Frames[i].MainButton.gameObject.SetActive(true);
            }
            List<FrameClass> indexes = new List<FrameClass>();
            if (all < 5)
            {
                for (int i = all; i < 4; i++)
                {
                    practiceReplayManager.Frames[i].MainButton.gameObject.SetActive(false);
                }
                indexes.AddRange(splitInfo.frameClass);
            }
            else
            {
                int tmp = splitInfo.allSplitsPlayed.Count - 1;
                indexes.Add(splitInfo.frameClass[tmp - 3]);
                indexes.Add(splitInfo.frameClass[tmp - 2]);
                indexes.Add(splitInfo.frameClass[tmp - 1]);
                indexes.Add(splitInfo.frameClass[tmp]);
            }

            // Each button is bound to that entry's index in frameClass and is turned on when it
            // matches frameId.
            for (int i = 0; i < indexes.Count; i++)
            {
                int id = splitInfo.frameClass.IndexOf(indexes[i]);
                if (frameId == id)
                {
                    practiceReplayManager.Frames[i].MainButton.isOn = true;
                }
			// RemoveAll runs before the new handler is added so repeated calls do not stack
			// handlers. id is declared inside the loop, so each lambda keeps its own value. The
			// handler plays the menu_click sound and jumps with SetCurrentFrame.
			practiceReplayManager.Frames[i].MainButton.GetComponent<NewGUIEventListener>().RemoveAll();
			practiceReplayManager.Frames[i].MainButton.GetComponent<NewGUIEventListener>().ClickEvent += 
                        () => { 
					GameObject.Find("menu_click").GetComponent<AudioSource>().Play (); 
                                        SetCurrentFrame(id);
                                        return;
                                    };
                // The fill pyramid shows the pins standing after the first throw, the stroke
                // pyramid those standing after the second.
                for (int j = 0; j < 10; j++)
                {
				    practiceReplayManager.Frames[i].FillPiramide.Position[j].gameObject.SetActive(indexes[i].frameModel.kegsUpAfterThrough[0].kegsUp[j]);
                    practiceReplayManager.Frames[i].StrokePiramide.Position[j].gameObject.SetActive(indexes[i].frameModel.kegsUpAfterThrough[1].kegsUp[j]);
                }
                // A foul marks the frame F; otherwise any pin standing after the first throw marks
                // it Lose, and none standing marks it Win.
                if (indexes[i].frameModel.isFoul[0])
                {
                    practiceReplayManager.Frames[i].F.gameObject.SetActive(true);
                    practiceReplayManager.Frames[i].Win.gameObject.SetActive(false);
                    practiceReplayManager.Frames[i].Lose.gameObject.SetActive(false);
                }
                else
                {
                    bool noCollosion = false;
                    for (int j = 0; j < 10; j++)
                    {
                        if (indexes[i].frameModel.kegsUpAfterThrough[0].kegsUp[j])
                        {
                            noCollosion = true;
                        }
                    }
                    if (noCollosion)
                    {
                        practiceReplayManager.Frames[i].F.gameObject.SetActive(false);
                        practiceReplayManager.Frames[i].Win.gameObject.SetActive(false);
                        practiceReplayManager.Frames[i].Lose.gameObject.SetActive(true);
                    }
                    else
                    {
                        practiceReplayManager.Frames[i].F.gameObject.SetActive(false);
                        practiceReplayManager.Frames[i].Win.gameObject.SetActive(true);
                        practiceReplayManager.Frames[i].Lose.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Statistics panel for up to five games. Slots and score entries are shown for games
        /// present in player one's session; score entries use index i + 1. The second player's
        /// column is enabled only when session_pl2 has games, so session_pl2 must not be null here.
        /// SelectedGame is 1-based while currentGame is 0-based.
        /// </summary>
        public void ManageStatistic()
        {
            statisticManager.initStatisticsGames(session_pl1, session_pl2, currentGame + 1);
            if (session_pl2.Count() == 0)
            {
                statisticManager.ChangeSecondPlayerState(false);
            }
            else
            {
                statisticManager.ChangeSecondPlayerState(true);
            }
            statisticManager.Total.GetComponent<Toggle>().isOn = false;
            for (int i = 0; i < 5; i++)
            {
                if (i < session_pl1.Count())
                {
                    statisticManager.Games[i].SetActive(true);
                    statisticManager.Games[i].GetComponent<Toggle>().isOn = false;
                    statisticManager.PlayerInfo[0].ScoreForGames[i + 1].gameObject.SetActive(true);
                    statisticManager.PlayerInfo[1].ScoreForGames[i + 1].gameObject.SetActive(true);
                }
                else
                {
                    statisticManager.Games[i].SetActive(false);
                    statisticManager.Games[i].GetComponent<Toggle>().isOn = false;
                    statisticManager.PlayerInfo[0].ScoreForGames[i + 1].gameObject.SetActive(false);
                    statisticManager.PlayerInfo[1].ScoreForGames[i + 1].gameObject.SetActive(false);
                }
            }

            statisticManager.Games[currentGame].GetComponent<Toggle>().isOn = true;
            statisticManager.SelectedGame = currentGame + 1;
        }

        /// <summary>
        /// Switches to the same throw number in player one's half when both slots hold records and
        /// the paired index is inside the array. With 3 per player, slot 4 maps to branchSwitch 1,
        /// checks slots 4 and 1, and moves to 1.
        /// </summary>
        public void bigButtonPress()
        {
            int branchSwitch = curRecordId % playerOneRecords;
            if (branchSwitch + playerOneRecords < replayManagers.Length &&
                replayManagers[branchSwitch + playerOneRecords].notEmpty() &&
                replayManagers[branchSwitch].notEmpty())
            {
                replayManagers[curRecordId].stopRecorded(false);
                curRecordId = branchSwitch;
                switchReplay(false);
            }
        }

        /// <summary>
        /// Target depends on the shown record's lane: lane 0 moves to the slot in the other half,
        /// curRecordId + playerOneRecords; lane 1 or any other lane keeps the index.
        /// </summary>
        public void ButtonLeftPress()
        {
            int nAdd = 0;
            switch (replayManagers[curRecordId].laneID)
            {
                case 0:
                    nAdd = playerOneRecords;
                    break;
                case 1:
                    nAdd = 0;
                    break;
            }
            switchToID(curRecordId + nAdd);
        }

        /// <summary>
        /// Mirror of ButtonLeftPress: lane 1 moves to the other half, lane 0 or any other lane
        /// keeps the index.
        /// </summary>
        public void ButtonRightPress()
        {
            int nAdd = 0;
            switch (replayManagers[curRecordId].laneID)
            {
                case 0:
                    nAdd = 0;
                    break;
                case 1:
                    nAdd = playerOneRecords;
                    break;
            }
            switchToID(curRecordId + nAdd);
        }

        /// <summary>
        /// Stops the shown record and its pair before changing index, so curRecordId +
        /// playerOneRecords must be a valid slot, then rebuilds the view with switchReplay.
        /// </summary>
        private void switchToID(int id)
        {
            replayManagers[curRecordId].stopRecorded(false);
            replayManagers[curRecordId + playerOneRecords].stopRecorded(false);
            curRecordId = id;
            switchReplay(true);
        }

        /// <summary>
        /// Frame-button handler: logs, clears every slot, sets the frame and reloads without
        /// checking for recordings; manageInfoBlock enables only the buttons of frames that have
        /// them.
        /// </summary>
        private void HandleselectedFrame(int obj)
        {
            Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
            data.Add(TypeData.REPLAYER_FRAMECHOOSE, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_REPLAYER, data);
            clearReplayData();
            frameId = obj;
            activateInterfaceSwitch();
        }

        public void SetCurrentWaveSeltenorPractice(int i)
        {
            manageInfoBlock();
        }

        /// <summary>
        /// GETMONEY header. Crowns are made usable for waves up to that of the last played split,
        /// so wave_id 2 enables crowns 0 and 1, and the current one is outlined. allSplitsPlayed
        /// must not be empty.
        /// </summary>
        public void UpdateSelteNor()
        {
            foreach (GameObject crown in replayerSeltenor.Crowns)
            {
                crown.GetComponent<Toggle>().interactable = false;
            }
            foreach (var item in replayerSeltenor.CrownsLabelsActive)
            {
                item.SetActive(false);
                item.GetComponent<Outline>().enabled = false;
            }
            for (int i = 0; i < 4; i++)
            {
                if (i <= splitInfo.allSplitsPlayed[splitInfo.allSplitsPlayed.Count - 1].wave_id - 1)
                {
                    replayerSeltenor.Crowns[i].GetComponent<Toggle>().interactable = true;
                    replayerSeltenor.CrownsLabelsActive[i].SetActive(true);
                    if (i == currentGame)
                    {
                        replayerSeltenor.CrownsLabelsActive[i].GetComponent<Outline>().enabled = true;
                    }

                }
            }


            foreach (var item in replayerSeltenor.Frames)
            {
                item.MainButton.gameObject.SetActive(false);
            }
            // One button per played split of wave currentGame + 1, in wave order. Each gets F for
            // a foul, otherwise Win or Lose from split.state. Its first-throw pins come from the
            // frame model and its second pyramid from ClientSideManager.dailyCash for that split
            // id.
            for (int i = 0; i < splitInfo.findAllWaveSplits(currentGame + 1).Count; i++)
            {
                var split = splitInfo.findAllWaveSplits(currentGame + 1)[i];
                if (split.played)
                {
                    replayerSeltenor.Frames[i].MainButton.gameObject.SetActive(true);
                    FrameClass fr = splitInfo.getFrameByID(split.id);
                    if (fr.frameModel.isFoul[0])
                    {
                        replayerSeltenor.Frames[i].F.gameObject.SetActive(true);
                        replayerSeltenor.Frames[i].Win.gameObject.SetActive(false);
                        replayerSeltenor.Frames[i].Lose.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (split.state)
                        {
                            replayerSeltenor.Frames[i].F.gameObject.SetActive(false);
                            replayerSeltenor.Frames[i].Win.gameObject.SetActive(true);
                            replayerSeltenor.Frames[i].Lose.gameObject.SetActive(false);
                        }
                        else
                        {
                            replayerSeltenor.Frames[i].F.gameObject.SetActive(false);
                            replayerSeltenor.Frames[i].Win.gameObject.SetActive(false);
                            replayerSeltenor.Frames[i].Lose.gameObject.SetActive(true);
                        }
                    }

                    replayerSeltenor.ChangeColor(currentGame);
                    for (int j = 0; j < 10; j++)
                    {
                        replayerSeltenor.Frames[i].FillPiramide.Position[j].gameObject.SetActive(fr.frameModel.kegsUpAfterThrough[0].kegsUp[j]);
                        replayerSeltenor.Frames[i].StrokePiramide.Position[j].gameObject.SetActive(ClientSideManager.dailyCash[split.id].kegs[j]);
                    }
                }
            }

        }

        public void UpdatePracticeSelteNor()
        {
            // Groups the played splits by wave; wave_id 1 to 4 map to indices 0 to 3, so a wave_id
            // outside that range would not fit.
            List<SplitWithState>[] tmpFrames = new List<SplitWithState>[4];
            tmpFrames[0] = new List<SplitWithState>();
            tmpFrames[1] = new List<SplitWithState>();
            tmpFrames[2] = new List<SplitWithState>();
            tmpFrames[3] = new List<SplitWithState>();
            bool[] waveFrames = new bool[4];
            foreach (var item in splitInfo.allSplitsPlayed)
            {
                if (item.played)
                {
                    waveFrames[item.wave_id - 1] = true;
                    tmpFrames[item.wave_id - 1].Add(item);
                }
            }
        }

        /// <summary>
        /// Entry for shared bowling replays. It stores the bytes and sessions, then moves forward
        /// from frID to the first frame with recordings, or to FRAME_COUNT if none has any. The
        /// simple entries search backward instead.
        /// </summary>
        public void ActivatedInterfaceShared(GameSession ses_pl1, GameSession ses_pl2, int frID, int curGame, Dictionary<uint, byte[]> replays, ReplayerInterfaceManager.ReplayerMode mode)
		{

			cMode = mode;
			replayData = replays;
			frameId = frID;
			currentGame = curGame;
			session_pl1 = ses_pl1;
			session_pl2 = ses_pl2;
			while (frameId < session_pl1.getSessionGames()[currentGame].FRAME_COUNT) {
				if(!hasReplayRecords(frameId)){
					frameId ++;
				}else{
					break;
				}
			}

			ActivateInterfaceCommon ();
		}

        /// <summary>
        /// Entry for local bowling sessions; clears any shared bytes so the local loader and check
        /// are used.
        /// </summary>
        public void ActivatedInterfaceSimple(GameSession ses_pl1, GameSession ses_pl2, int frID, int curGame)
		{
			replayData = null;
            cMode = ReplayerInterfaceManager.ReplayerMode.BOWLING_SIMPLE;
			ActivatedInterfaceSameType (ses_pl1, ses_pl2, frID, curGame);
		}

		/// <summary>
		/// Entry for practice splits.
		/// </summary>
		public void ActivatedInterfaceSimple(SplitSessionInfo ss, int frID)
		{
			replayData = null;
            cMode = ReplayerInterfaceManager.ReplayerMode.PRACTICE_SIMPLE;
			ActivatedInterfaceSameType (ss, frID);
		}

		/// <summary>
		/// Entry for GETMONEY splits, with curGame as the wave index.
		/// </summary>
		public void ActivatedInterfaceSimple(SplitSessionInfo ss, int frId, int curGame)
		{
			replayData = null;
            cMode = ReplayerInterfaceManager.ReplayerMode.GETMONEY_SIMPLE;
			ActivatedInterfaceSameType (ss, frId, curGame);
		}
		/// <summary>
		/// Practice always uses game 0; if the requested frame has no recordings it steps back one
		/// frame only, without checking that frame.
		/// </summary>
		public void ActivatedInterfaceSameType(SplitSessionInfo ss, int frID)
		{
			frameId = frID;
			currentGame = 0;
			splitInfo = ss;
			if (frameId > 0) {
				if(!hasReplayRecords(frameId)){
					frameId --;
				}
			}
			ActivateInterfaceCommon ();
		}
		/// <summary>
		/// Like the practice entry, but from frame 0 of a wave other than the first it moves to the
		/// previous wave. The backward search there starts at position
		/// HotSplitsInfo.POSITIONS_IN_WAVE - 1 and stops at 0.
		/// </summary>
		public void ActivatedInterfaceSameType(SplitSessionInfo ss, int frID, int curGame)
		{
			frameId = frID;
			currentGame = curGame;
			splitInfo = ss;
			if (frameId > 0) {
				if(!hasReplayRecords(frameId)){
					frameId --;
				}
			}
			else if (!hasReplayRecords(frameId) && currentGame > 0)
			{
				currentGame --;
				frameId =  HotSplitsInfo.POSITIONS_IN_WAVE - 1;
				while (frameId > 0) {
					if(hasReplayRecords(frameId)){
						break;
					}
					frameId --;
				}
			}
			ActivateInterfaceCommon ();
		}
		/// <summary>
		/// From a frame above 0 it walks back to the nearest frame with recordings, stopping at 0;
		/// a request for 7 with recordings up to 5 gives 5. From frame 0 without recordings, and in
		/// a game other than the first, it goes to the last frame of the previous game and walks
		/// back the same way.
		/// </summary>
		public void ActivatedInterfaceSameType(GameSession ses_pl1, GameSession ses_pl2, int frID, int curGame)
		{
			frameId = frID;
			currentGame = curGame;
			session_pl1 = ses_pl1;
			session_pl2 = ses_pl2;
			if (frameId > 0) {
				while(!hasReplayRecords(frameId) && frameId > 0){
					frameId --;
				}
			} else if (!hasReplayRecords(frameId) && currentGame > 0)
			{
				currentGame --;
				frameId =  session_pl1.getSessionGames()[currentGame].FRAME_COUNT - 1;
				while (frameId > 0) {
					if(hasReplayRecords(frameId)){
						break;
					}
					frameId --;
				}
			}
			ActivateInterfaceCommon ();
        }

		/// <summary>
		/// Common tail of every entry. It loads the frame's records, selects the first filled slot,
		/// builds the header and applies mode extras, then calls switchReplay and makes the viewer
		/// visible. When no slot is filled, curRecordId stays -1 and switchReplay turns every
		/// camera off.
		/// </summary>
		public void ActivateInterfaceCommon(){

			// Captured once, before any slot is rebound by prepareBallAndGlove or switchReplay.
			if (objects_play_first == null && objects_play_second == null) {
				objects_play_first = replayManagers[0].objects_play;
				objects_play_second = replayManagers[replayManagers.Length / 2].objects_play;
			}

			// curRecordId is 0 while loading and -1 afterwards until a filled slot is found.
			curRecordId = 0;
			currentSlowId = 0;
			loadReplays ();
			curRecordId = -1;
			switch (cMode) {
            case ReplayerInterfaceManager.ReplayerMode.BOWLING_SIMPLE:
            case ReplayerInterfaceManager.ReplayerMode.BOWLING_SHARED:
				// In the bowling modes the search starts at the local player's half; if that half
				// is empty it runs on into the rest of the array.
				int branch = session_pl1.getSessionGames()[currentGame].ourPlayer ? 0 : 1; 
				for (int i = branch * playerOneRecords; i < replayManagers.Length; i++) {
					if(replayManagers[i].notEmpty()){
						curRecordId = i;
						break;
					}
				}
				break;
             case ReplayerInterfaceManager.ReplayerMode.GETMONEY_SIMPLE:
				for (int i = 0; i < replayManagers.Length; i++) {
					if(replayManagers[i].notEmpty()){
						curRecordId = i;
						break;
					}
				}
				break;
            case ReplayerInterfaceManager.ReplayerMode.PRACTICE_SIMPLE:
				for (int i = 0; i < replayManagers.Length; i++) {
					if(replayManagers[i].notEmpty()){
						curRecordId = i;
						break;
					}
				}
				break;
			}
            manageInfoBlock();

            bool statEmpty = true;
			switch (cMode) {
            case ReplayerInterfaceManager.ReplayerMode.BOWLING_SIMPLE:
            case ReplayerInterfaceManager.ReplayerMode.BOWLING_SHARED:
				FrameClass frame = session_pl1.getSessionGames()[currentGame].frames[frameId];
				// playerOneRecords is recomputed from player one's frame, replacing the value a
				// last-frames load in loadReplaysLocal may have left.
				playerOneRecords = frame.frameModel.replayIDs.Length;
                Debug.Log("Player one records " + playerOneRecords);
				for (int i = 0; i < playerOneRecords; i ++) {
					if(replayManagers[i + playerOneRecords].notEmpty()){
						statEmpty = false;
					}
				}
				break;
             case ReplayerInterfaceManager.ReplayerMode.GETMONEY_SIMPLE:
				break;
            case ReplayerInterfaceManager.ReplayerMode.PRACTICE_SIMPLE:
                // For preset practices the pins of the split played at frameId are drawn on the
                // path, guarded so frameId is within the played list.
                OfflinePracticeInfo.PracticeType gameType = (OfflinePracticeInfo.PracticeType)(splitInfo.gameID);
                if (splitInfo.allSplitsPlayed.Count > frameId && frameId >= 0)
                {
                    switch (gameType)
                    {
                        case OfflinePracticeInfo.PracticeType.PRESET:
						case OfflinePracticeInfo.PracticeType.PRESET_SELTENOR:
                            Debug.Log("Split Info " + splitInfo.allSplitsPlayed.Count + " " + frameId);
						int idxFrame = splitInfo.allSplitsPlayed [frameId].id;
						InventaryData._instance.path.GetComponent<PathClassDraw>().UpdatePins(ForCalculations.res[idxFrame], true);
                            break;
                    }
                }
                break;
			}
			switchReplay (false);
			isHidden = false;
		}

		/// <summary>
		/// Empties every slot; loading and navigation call it before slots are refilled so no
		/// record of another frame stays behind.
		/// </summary>
		public void clearReplayData(){
			foreach (ReplayManager rep in replayManagers) {
				rep.Clear();
			}
		}
		/// <summary>
		/// Clears every slot, then fills them with the loader for cMode; other modes end with every
		/// slot empty.
		/// </summary>
		public void loadReplays(){
			clearReplayData ();
			switch (cMode) {
            case ReplayerInterfaceManager.ReplayerMode.BOWLING_SHARED:
				loadReplaysShare();
				break;
             case ReplayerInterfaceManager.ReplayerMode.BOWLING_SIMPLE:
				loadReplaysLocal();
				break;
             case ReplayerInterfaceManager.ReplayerMode.GETMONEY_SIMPLE:
				loadReplaysGetMoneyLocal();
				break;
            case ReplayerInterfaceManager.ReplayerMode.PRACTICE_SIMPLE:
				loadReplaysPracticeLocal();
				break;
			}
		}

		/// <summary>
		/// Logs and marks fullscreen, which switchToNext needs to auto-advance. In the two-ball
		/// modes the first ball's cameras take the left half of the screen and the paired ball's
		/// cameras the right half.
		/// </summary>
		public void switchFullscreen()
		{
			Dictionary<TypeData, object> data = new Dictionary<TypeData, object> ();
			data.Add (TypeData.REPLAYER_SCREENCHANGE, null);
			InfoManager.SendEvent (LOG_EVENTS.CC_REPLAYER, data);
			isFullScreen = true;
			switch (playMode) {
			case ReplayPlayMode.SINGLE_REPLAY:
			case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
				break;
			case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
			case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
				replayCamera1.GetComponent<Camera>().rect = new Rect(0, 0, 0.5f, 1);
				replayCamera2.GetComponent<Camera>().rect = new Rect(0, 0, 0.5f, 1);
				replayCamera1Second.GetComponent<Camera>().rect = new Rect(0.5f, 0, 0.5f, 1);
				replayCamera2Second.GetComponent<Camera>().rect = new Rect(0.5f, 0, 0.5f, 1);
				break;
			}
		}
		public void switchFromFullscreen()
		{
			isFullScreen = false;
		}

		/// <summary>
		/// Fills slot i from replay id i of the practice frame at frameId; an id of 0 means no
		/// recording for that slot. frameId must be within frameClass when the list is not empty.
		/// </summary>
		public void loadReplaysPracticeLocal(){
			FrameClass fr = null;
			if (frameId >= 0 && splitInfo.frameClass.Count > 0) {
				fr = splitInfo.frameClass [frameId];
			}
			if (fr != null) {
				playerOneRecords = fr.frameModel.replayIDs.Length;
				for (int i = 0; i < fr.frameModel.replayIDs.Length; i ++) {
					if(fr.frameModel.replayIDs[i] != 0){
						replayManagers[i].loadRecord(FrameClass.generateFileName(fr.frameModel.replayIDs[i]), false);
					}
				}
			}
		}
		/// <summary>
		/// Finds the split at position frameId of wave currentGame + 1 and fills slot i from its
		/// frame's replay id i; the split lookup must return a split here.
		/// </summary>
		public void loadReplaysGetMoneyLocal(){
			SplitWithState st = splitInfo.getThrought (currentGame + 1, frameId);
			FrameClass fr = splitInfo.getFrameByID (st.id);
			if (fr != null) {
				playerOneRecords = fr.frameModel.replayIDs.Length;
				for (int i = 0; i < fr.frameModel.replayIDs.Length; i ++) {
					if(fr.frameModel.replayIDs[i] != 0){
						replayManagers[i].loadRecord(FrameClass.generateFileName(fr.frameModel.replayIDs[i]), false);
					}
				}
			}
		}
        /// <summary>
        /// Fills player one's slots from the shared bytes and player two's from playerOneRecords
        /// on; ids of 0 or missing from replayData leave the slot empty.
        /// </summary>
        public void loadReplaysShare()
        {
            FrameClass fr = session_pl1.getSessionGames()[currentGame].frames[frameId];
            playerOneRecords = fr.frameModel.replayIDs.Length;
            for (int i = 0; i < fr.frameModel.replayIDs.Length; i++)
            {
                if (fr.frameModel.replayIDs[i] != 0 && replayData.ContainsKey(fr.frameModel.replayIDs[i]))
                {
                    replayManagers[i].loadRecord(replayData[fr.frameModel.replayIDs[i]]);
                }
            }
            if (session_pl2 != null)
            {
                fr = session_pl2.getSessionGames()[currentGame].frames[frameId];
                for (int i = 0; i < fr.frameModel.replayIDs.Length; i++)
                {
                    if (fr.frameModel.replayIDs[i] != 0 && replayData.ContainsKey(fr.frameModel.replayIDs[i]))
                    {
                        replayManagers[i + playerOneRecords].loadRecord(replayData[fr.frameModel.replayIDs[i]]);
                    }
                }
            }
        }
        /// <summary>
        /// For frames below FRAME_COUNT - 3 each replay id i goes to slot i, and player two's ids
        /// to i + playerOneRecords.
        /// </summary>
        public void loadReplaysLocal()
        {
            if (frameId < session_pl1.getSessionGames()[currentGame].FRAME_COUNT - 3)
            {
                FrameClass fr = session_pl1.getSessionGames()[currentGame].frames[frameId];
                playerOneRecords = fr.frameModel.replayIDs.Length;
                Debug.Log("Records player one " + playerOneRecords);
                for (int i = 0; i < fr.frameModel.replayIDs.Length; i++)
                {
                    if (fr.frameModel.replayIDs[i] != 0)
                    {
                        replayManagers[i].loadRecord(FrameClass.generateFileName(fr.frameModel.replayIDs[i]), false);
                    }
                }
            }
            else
            {
                // For the later frames every non-zero id of every frame from frameId to the end is
                // packed into consecutive slots from 0. Two frames with two recordings each fill
                // slots 0 to 3. playerOneRecords ends up as the replayIDs length of the last
                // frame.
                int num = 0;
                for (int j = frameId; j < session_pl1.getSessionGames()[currentGame].frames.Length; j++)
                {
                    FrameClass fr = session_pl1.getSessionGames()[currentGame].frames[j];
                    playerOneRecords = fr.frameModel.replayIDs.Length;

                    for (int i = 0; i < fr.frameModel.replayIDs.Length; i++)
                    {
                        if (fr.frameModel.replayIDs[i] != 0)
                        {
                            replayManagers[num].loadRecord(FrameClass.generateFileName(fr.frameModel.replayIDs[i]), false);
                            num++;
                        }
                    }
                }
            }
            if (session_pl2 != null)
            {
                if (frameId < session_pl2.getSessionGames()[currentGame].FRAME_COUNT - 3)
                {
                    FrameClass fr = session_pl2.getSessionGames()[currentGame].frames[frameId];

                    for (int i = 0; i < fr.frameModel.replayIDs.Length; i++)
                    {
                        Debug.Log("Replay ids " + fr.frameModel.replayIDs[i]);
                        if (fr.frameModel.replayIDs[i] != 0)
                        {
                            Debug.Log("Loading replay");
                            replayManagers[i + playerOneRecords].loadRecord(FrameClass.generateFileName(fr.frameModel.replayIDs[i]), false);
                        }
                    }
                }
                else
                {
                    int num = 0;
                    for (int j = frameId; j < session_pl2.getSessionGames()[currentGame].frames.Length; j++)
                    {
                        FrameClass fr = session_pl2.getSessionGames()[currentGame].frames[j];
                        for (int i = 0; i < fr.frameModel.replayIDs.Length; i++)
                        {
                            if (fr.frameModel.replayIDs[i] != 0)
                            {
                                replayManagers[num + playerOneRecords].loadRecord(FrameClass.generateFileName(fr.frameModel.replayIDs[i]), false);
                                num++;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same check for the current game.
        /// </summary>
        public bool hasReplayRecords(int fr)
        {
            return hasReplayRecords(fr, currentGame);
        }
        /// <summary>
        /// Chooses the check for cMode; modes without a branch never have recordings.
        /// </summary>
        public bool hasReplayRecords(int fr, int game)
        {
            switch (cMode)
            {
                case ReplayerInterfaceManager.ReplayerMode.BOWLING_SHARED:
                    return hasReplayRecordsShare(fr, game);
                case ReplayerInterfaceManager.ReplayerMode.BOWLING_SIMPLE:
                    return hasReplayRecordsLocal(fr, game);
                case ReplayerInterfaceManager.ReplayerMode.GETMONEY_SIMPLE:
                    return hasReplayRecordsGetMoney(fr, game);
                case ReplayerInterfaceManager.ReplayerMode.PRACTICE_SIMPLE:
                    return hasReplayRecordsPractice(fr, game);
                default: return false;
            }
        }


        /// <summary>
        /// Practice has only game 0; a frame counts when its frameClass entry exists and its first
        /// replay id is not 0.
        /// </summary>
        public bool hasReplayRecordsPractice(int throught, int game)
        {
            if (game != 0)
            {
                return false;
            }
            if (throught < splitInfo.frameClass.Count && throught >= 0)
            {
                FrameClass fr = splitInfo.frameClass[throught];
                if (fr != null && fr.frameModel.replayIDs[0] != 0)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// wave is 0-based here and passed on as wave + 1; a position without a split, or whose
        /// frame's first replay id is 0, has no recording.
        /// </summary>
        public bool hasReplayRecordsGetMoney(int throught, int wave)
        {
            SplitWithState st = splitInfo.getThrought(wave + 1, throught);
            if (st != null)
            {
                FrameClass fr = splitInfo.getFrameByID(st.id);
                if (fr != null && fr.frameModel.replayIDs[0] != 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A frame counts only when a non-zero replay id belongs to a side whose game is marked
        /// ourPlayer. Games past player one's session and frames past its frame array report false.
        /// session_pl2 must have the game when it is not null.
        /// </summary>
        public bool hasReplayRecordsLocal(int fr, int game)
        {
            bool has = false;
            if (session_pl1.Count() > game && fr < session_pl1.getSessionGames()[game].frames.Length)
            {
                FrameClass tmpFrame = session_pl1.getSessionGames()[game].frames[fr];
                for (int i = 0; i < tmpFrame.frameModel.replayIDs.Length; i++)
                {
                    if (tmpFrame.frameModel.replayIDs[i] != 0 && session_pl1.getSessionGames()[game].ourPlayer)
                    {
                        has = true;
                    }
                }
                if (session_pl2 != null)
                {
                    tmpFrame = session_pl2.getSessionGames()[game].frames[fr];
                    for (int i = 0; i < tmpFrame.frameModel.replayIDs.Length; i++)
                    {
                        if (tmpFrame.frameModel.replayIDs[i] != 0 && session_pl2.getSessionGames()[game].ourPlayer)
                        {
                            has = true;
                        }
                    }
                }
            }
            return has;
        }
        /// <summary>
        /// A frame counts when any replay id of either player is a key of the shared bytes, whether
        /// or not that side is ourPlayer.
        /// </summary>
        public bool hasReplayRecordsShare(int fr, int game)
        {
            bool has = false;
            if (session_pl1.Count() > game && fr < session_pl1.getSessionGames()[game].frames.Length)
            {
                FrameClass tmpFrame = session_pl1.getSessionGames()[game].frames[fr];
                for (int i = 0; i < tmpFrame.frameModel.replayIDs.Length; i++)
                {
                    if (replayData.ContainsKey(tmpFrame.frameModel.replayIDs[i]))
                    {
                        has = true;
                    }
                }
                if (session_pl2 != null)
                {
                    tmpFrame = session_pl2.getSessionGames()[game].frames[fr];
                    for (int i = 0; i < tmpFrame.frameModel.replayIDs.Length; i++)
                    {
                        if (replayData.ContainsKey(tmpFrame.frameModel.replayIDs[i]))
                        {
                            has = true;
                        }
                    }
                }
            }
            return has;
        }
        /// <summary>
        /// Moves the record forward to frameID only when it is still before it; a record already
        /// past the frame is left alone.
        /// </summary>
        public void changeRecordStart(int recordId, int frameID)
        {
            if (replayManagers[recordId].getCurFrame() < frameID)
            {
                replayManagers[recordId].rewindTo(frameID);
            }
        }

        /// <summary>
        /// Applies the camera switch value. Value 1 activates camera 1, or the whole camera 1 in
        /// the two-ball modes, and moves to SECONDCAM or DISTANCE. Value 0 activates camera 2 and
        /// moves to SINGLE or FOUL. Each branch then shows or hides gloves, shoes and clones for
        /// the new mode.
        /// </summary>
        public void switchCamera()
        {
            Dictionary<TypeData, object> data = new Dictionary<TypeData, object>();
            data.Add(TypeData.REPLAYER_CAMERA, null);
            InfoManager.SendEvent(LOG_EVENTS.CC_REPLAYER, data);
            switch (mainMenuManager.SCamera.Value)
            {
                case 1:
                    switch (playMode)
                    {
                        case ReplayPlayMode.SINGLE_REPLAY:
                        case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
                            replayCamera1.SetActive(true);
                            replayCamera2.SetActive(false);
                            break;
                        case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
                        case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
                            wholeCamera1.SetActive(true);
                            wholeCamera2.SetActive(false);
                            break;
                    }
                    if (replayCamera1.activeInHierarchy || wholeCamera1.activeInHierarchy)
                    {
                        if (playMode == ReplayPlayMode.DOUBLE_REPLAY_FOUL)
                        {
                            playMode = ReplayPlayMode.DOUBLE_REPLAY_DISTANCE;
                        }
                        if (playMode == ReplayPlayMode.SINGLE_REPLAY)
                        {
                            playMode = ReplayPlayMode.SINGLE_REPLAY_SECONDCAM;
                        }
                    }
                    switch (playMode)
                    {
                        case ReplayPlayMode.SINGLE_REPLAY:
                            updateClones(clones, curRecordId, addClonesAtFrame, InventaryData._instance.ballRenderer);
                            break;
                        case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
                            InventaryData.deactivateGloves();
                            InventaryData._instance.deactivateShoes();
                            changeRecordStart(curRecordId, replayManagers[curRecordId].firstFrameAfterFoul);
                            updateClones(clones, curRecordId, addClonesAtFrame, InventaryData._instance.ballRenderer);
                            break;
                        case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
                            updateClones(clones, curRecordId, addClonesAtFrame, InventaryData._instance.ballRenderer);
                            updateClones(clonesSecond, curRecordId + playerOneRecords, addClonesAtFrameSecond, InventaryData._instance.secondBallRenderer);
                            break;
                        case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
                            InventaryData.deactivateGloves();
                            InventaryData._instance.deactivateShoes();
                            InventaryData._instance.deactivateShoesSecond();
                            changeRecordStart(curRecordId, replayManagers[curRecordId].firstFrameAfterFoul);
                            changeRecordStart(curRecordId + playerOneRecords, replayManagers[curRecordId + playerOneRecords].firstFrameAfterFoul);
                            updateClones(clones, curRecordId, addClonesAtFrame, InventaryData._instance.ballRenderer);
                            updateClones(clonesSecond, curRecordId + playerOneRecords, addClonesAtFrameSecond, InventaryData._instance.secondBallRenderer);
                            break;
                    }
                    break;
                case 0:
                    switch (playMode)
                    {
                        case ReplayPlayMode.SINGLE_REPLAY:
                        case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
                            replayCamera1.SetActive(false);
                            replayCamera2.SetActive(true);
                            // Runs the follow script's Update once right away instead of waiting
                            // for its next frame.
                            replayCamera2.GetComponent<MoveWithBall>().Update();
                            break;
                        case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
                        case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
                            wholeCamera1.SetActive(false);
                            wholeCamera2.SetActive(true);
                            wholeCamera2.GetComponent<MoveWithTwoBall>().Update();
                            break;
                    }
                    if (replayCamera2.activeInHierarchy || wholeCamera2.activeInHierarchy)
                    {
                        if (playMode == ReplayPlayMode.DOUBLE_REPLAY_DISTANCE)
                        {
                            playMode = ReplayPlayMode.DOUBLE_REPLAY_FOUL;
                        }
                        if (playMode == ReplayPlayMode.SINGLE_REPLAY_SECONDCAM)
                        {
                            playMode = ReplayPlayMode.SINGLE_REPLAY;
                        }
                    }
                    switch (playMode)
                    {
                        case ReplayPlayMode.SINGLE_REPLAY:
                            Glove tmpGl = InventaryData._instance.getGloveByID(replayManagers[curRecordId].getGloveId());
                            GameObject glModel = tmpGl.model[(int)replayManagers[curRecordId].ballSpinType];
                            glModel.SetActive(true);

                            updateShoes();

                            clearClones();
                            break;
                        case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
                            updateClones(clones, curRecordId, addClonesAtFrame, InventaryData._instance.ballRenderer);
                            break;
                        case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
                            Glove tmpGlFirst = InventaryData._instance.getGloveByID(replayManagers[curRecordId].getGloveId());
                            GameObject glModelFirst = tmpGlFirst.model[(int)replayManagers[curRecordId].ballSpinType];
                            glModelFirst.SetActive(true);
                            Glove tmpGlSecond = InventaryData._instance.getGloveByIDSecond(replayManagers[curRecordId + playerOneRecords].getGloveId());
                            GameObject glModelSecond = tmpGlSecond.model[(int)replayManagers[curRecordId + playerOneRecords].ballSpinType];
                            glModelSecond.SetActive(true);
                            updateShoes();

                            updateShoesSecond();
                            clearClones();
                            break;
                        case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
                            updateClones(clones, curRecordId, addClonesAtFrame, InventaryData._instance.ballRenderer);
                            updateClones(clonesSecond, curRecordId + playerOneRecords, addClonesAtFrameSecond, InventaryData._instance.secondBallRenderer);
                            break;
                    }
                    break;
            }

        }

        /// <summary>
        /// Keeps ghost balls in line with the current frame. Clones for marker frames beyond it are
        /// destroyed; markers at or before it that have no clone yet get one. A clone is an
        /// unparented copy of the ball renderer at scale one, posed as the record was at that
        /// frame. Markers of -1 are skipped, and while camera 2 is active the frame is taken as 0,
        /// so only markers at frame 0 qualify.
        /// </summary>
        public void updateClones(List<Clone> lstClones, int recordId, List<int> atFrames, GameObject sphere_render){
			int currentFrame = replayManagers [recordId].getCurFrame ();
			if (replayCamera2.active) {
				currentFrame = 0;
			}
			{
				List<Clone> toDelete = new List<Clone> ();
				foreach (Clone cl in lstClones) {
					if (cl.frame > currentFrame) {
						toDelete.Add (cl);
					}
				}
				foreach (Clone del in toDelete) {
					Destroy(del.g);
					lstClones.Remove(del);
				}
				foreach (int atFrame in atFrames) {
					if(atFrame != -1 && atFrame <= currentFrame){
						bool needToAdd = true;
						foreach (Clone cl in lstClones) {
							if(cl.frame == atFrame){
								needToAdd = false;
								break;
							}
						}
						if(needToAdd){
							GameObject go = (GameObject)Instantiate(sphere_render,
							                                        sphere_render.transform.position,
							                                        sphere_render.transform.rotation);
							go.transform.parent = null;
							go.transform.localScale = Vector3.one;
		
							Clone cl = new Clone();
							cl.g = go;
							cl.frame = atFrame;
							replayManagers[recordId].setPositionRotation(go, atFrame);
							lstClones.Add(cl);
						}
					}
				}
			}
	}
	public int getFrameID()
	{
		return frameId;
	}

	/// <summary>
	/// Score of the shown frame of player one's game; negative values are reported as 0.
	/// </summary>
	public int getFrameScore(){
		int score = session_pl1.getSessionGames()[currentGame].frames[frameId].frameModel.score;
		if (score < 0) {
			score = 0;
		}
		return score;
	}

	/// <summary>
	/// Serialised data of the whole current game for both players, from GameSession.shareWholeGame.
	/// </summary>
	public byte[] getCurrentGameShare()
	{
		return GameSession.shareWholeGame (session_pl1, session_pl2, currentGame);
	}
	/// <summary>
	/// Serialised data of the shown frame for both players.
	/// </summary>
	public byte[] getCurrentFrameShare()
	{
		return GameSession.shareOneFrame (session_pl1, session_pl2, currentGame, frameId);
	}
	/// <summary>
	/// Destroys every clone of both lists and starts new empty lists.
	/// </summary>
	public void clearClones(){
		foreach (Clone cl in clones) {
			Destroy(cl.g);
		}
		foreach (Clone cl in clonesSecond) {
			Destroy(cl.g);
		}
		clonesSecond = new List<Clone> ();
		clones = new List<Clone> ();
	}
	/// <summary>
	/// Replaces the list with the record's four marker frames in a fixed order: foul, target,
	/// breakpoint and first collision. Missing events stay as -1 and updateClones skips them.
	/// </summary>
	private void addClonesFame(ref List<int> framesToAdd, int recordId){
		framesToAdd = new List<int> ();
		framesToAdd.Add (replayManagers [recordId].firstFrameAfterFoul);

		framesToAdd.Add (replayManagers [recordId].frameAfterTriangles);

		framesToAdd.Add (replayManagers [recordId].frameBreakPoint);

		framesToAdd.Add (replayManagers [recordId].firstCollisionFrameID);
	}
	/// <summary>
	/// Shot selection: the chosen throw number is looked up in the local player's half and shown
	/// only if that slot holds a record. The shot buttons are reset to the current throw either
	/// way, so choosing an empty shot leaves the old one selected.
	/// </summary>
	public void switchThrought(){
		Dictionary<TypeData, object> data = new Dictionary<TypeData, object> ();
		data.Add (TypeData.REPLAYER_SHOTCHOOSE, null);
		InfoManager.SendEvent (LOG_EVENTS.CC_REPLAYER, data);
		int branch = session_pl1.getSessionGames()[currentGame].ourPlayer ? 0 : 1; 
		if (replayManagers [mainMenuManager.Shot.Value + branch * playerOneRecords].notEmpty ()) {
			Debug.Log("Switch replay " + playerOneRecords);
			replayManagers[curRecordId].stopRecorded(false);
			curRecordId = mainMenuManager.Shot.Value + branch * playerOneRecords;
			switchReplay (false);
		}
		mainMenuManager.Shot.ChangeButtons(curRecordId%playerOneRecords, true);
	}

	/// <summary>
	/// Shows board numbers for the foul-line, breakpoint and target positions, only for the local
	/// player's half as in manageTextIndication. An event of -1 or a record that crossed the foul
	/// line leaves the field empty.
	/// </summary>
	public void manageThroughtIndication(int recordId){
		int playerId = recordId / playerOneRecords;
		Game game = session_pl1 != null ? session_pl1.getSessionGames()[currentGame] : null;
		Game game2 = session_pl2 != null ? session_pl2.getSessionGames()[currentGame] : null;
		if ((playerId == 0 && (game == null || game.ourPlayer)) || (playerId == 1 && game2 != null && game2.ourPlayer)) {
			if (replayManagers [recordId].notEmpty ()) {
				if (!replayManagers[recordId].crossedFoul) {
					if(replayManagers[recordId].firstFrameAfterFoul != -1){
						Vector3 pos = replayManagers[recordId].getBallPositionFoul();
						// Board number = (x + half the lane width) / board width + 1, cut to an
						// integer and limited to 1..39. A left-hander's number is mirrored as 40 -
						// n, so 10 becomes 30.
						int zeroX = (int)((pos.x + GameParams.m_road_width / 2) / GameParams.one_desc + 1);
						if(zeroX > 39){
							zeroX = 39;
						}
						if(zeroX < 1){
							zeroX = 1;
						}
						if(replayManagers[recordId].isLeftHand){
							zeroX = 40 - zeroX;

						}
						mainMenuManager.Position.text = zeroX.ToString();
					}else{
						mainMenuManager.Position.text = string.Empty;
					}
					if(replayManagers[recordId].frameBreakPoint != -1){
						Vector3 pos = replayManagers[recordId].getBallPositionBreakPoint();
						int zeroX = (int)((pos.x + GameParams.m_road_width / 2) / GameParams.one_desc + 1);
						if(zeroX > 39){
							zeroX = 39;
						}
						if(zeroX < 1){
							zeroX = 1;
						}
						if(replayManagers[recordId].isLeftHand){
							zeroX = 40 - zeroX;
							
						}
						mainMenuManager.Breakpoint.text = zeroX.ToString();
					}else{
						mainMenuManager.Breakpoint.text = string.Empty;
					}
					if(replayManagers[recordId].frameAfterTriangles != -1){
						Vector3 pos = replayManagers[recordId].getBallPositionTarget();
						int zeroX = (int)((pos.x + GameParams.m_road_width / 2) / GameParams.one_desc + 1);
						if(zeroX > 39){
							zeroX = 39;
						}
						if(zeroX < 1){
							zeroX = 1;
						}
						if(replayManagers[recordId].isLeftHand){
							zeroX = 40 - zeroX;
							
						}
						mainMenuManager.Target.text = zeroX.ToString();
					}else{
						mainMenuManager.Target.text = string.Empty;
					}
				} else {
					mainMenuManager.Position.text = string.Empty;
					mainMenuManager.Target.text = string.Empty;
					mainMenuManager.Breakpoint.text = string.Empty;
				}
			} else {
				mainMenuManager.Position.text = string.Empty;
				mainMenuManager.Target.text = string.Empty;
				mainMenuManager.Breakpoint.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Single modes play the record on its own lane without shift. The two-ball modes put the road
	/// on lane 0 and shift each record by minus its lane's shiftBy, so both balls play on the same
	/// lane area.
	/// </summary>
	private void changeToAppropriateLane(){
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			replayManagers[curRecordId].setReplayShift(Vector3.zero);
			roadChanger.shiftToLaneNumber(replayManagers[curRecordId].laneID);
			break;
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			roadChanger.shiftToLaneNumber(0);
			replayManagers[curRecordId].setReplayShift(-new Vector3(roadChanger.shiftBy[replayManagers[curRecordId].laneID], 0, 0));
			replayManagers[curRecordId + playerOneRecords].setReplayShift(-new Vector3(roadChanger.shiftBy[replayManagers[curRecordId + playerOneRecords].laneID], 0, 0));
			break;
		}
	}
	
	/// <summary>
	/// Rebuilds the scene for curRecordId. It sets the play mode from the active camera and
	/// recomputes playerOneRecords in the bowling modes. It then prepares the ball, glove, shoes,
	/// lane, oil, bumpers, cameras and clone markers and installs endRecord as the end handler.
	/// Finally it refreshes the slider, readouts and buttons. With curRecordId -1 it turns every
	/// camera off instead. forceSingle is not read.
	/// </summary>
	public void switchReplay(bool forceSingle)
	{

		if (curRecordId != -1) {
            InventaryData.deactivateFoulLine();
			InventaryData.deactivateFoulLineSecond();
			// When a whole camera was active, the matching replay camera takes over, so the camera
			// choice survives the switch to a single mode.
			if (wholeCamera1.activeInHierarchy || wholeCamera2.activeInHierarchy) {
				replayCamera1.SetActive(wholeCamera1.activeInHierarchy);
				replayCamera2.SetActive(wholeCamera2.activeInHierarchy);
			}
			replayManagers [curRecordId].setStopOnLast (true);
			Debug.Log("Don't play second replay record play");
			// A record from the second half is given the first objects_play set, so shown alone it
			// moves the primary ball and glove.
			if (curRecordId / playerOneRecords >= 1) {
				replayManagers[curRecordId].objects_play = objects_play_first;
			}
			replayManagers[curRecordId].playSound = true;
			if (replayCamera1.active) {
				playMode = ReplayPlayMode.SINGLE_REPLAY_SECONDCAM;
			}else{
				playMode = ReplayPlayMode.SINGLE_REPLAY;
			}

			clearClones();
			// If neither replay camera is active, camera 2 is switched on as the default.
			if (!replayCamera1.activeInHierarchy && !replayCamera2.activeInHierarchy) {
				replayCamera2.active = true;
			}
			updateCameraState();
			switch (cMode) {
            case ReplayerInterfaceManager.ReplayerMode.BOWLING_SIMPLE:
            case ReplayerInterfaceManager.ReplayerMode.BOWLING_SHARED:
				FrameClass frame = session_pl1.getSessionGames()[currentGame].frames[frameId];
				playerOneRecords = frame.frameModel.replayIDs.Length;
				if(curRecordId < playerOneRecords){
					isPlayer1 = true;
				}else{
					isPlayer1 = false;
				}
				break;
             case ReplayerInterfaceManager.ReplayerMode.GETMONEY_SIMPLE:
                isPlayer1 = true;
				break;
                
            case ReplayerInterfaceManager.ReplayerMode.PRACTICE_SIMPLE:
                isPlayer1 = true;
                break;
			}
			InventaryData.downBumpers();
			InventaryData.downBumpersSecond();
			updateShoes ();

			updateShoesSecond ();
			deactivateSoundsInBallRenderers();
			InventaryData.deactivateBallRenderers();
			InventaryData.deactivateGloves();
			InventaryData._instance.placePinSpots();
			switch(playMode){
			case ReplayPlayMode.SINGLE_REPLAY:
			case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
				replayCamera1Second.SetActive (false);
				replayCamera2Second.SetActive (false);
   				wholeCamera1.SetActive (false);
				wholeCamera2.SetActive (false);
				InventaryData._instance.deactivateSecondPins();
				InventaryData._instance.deactivateSecondLane();
				InventaryData.deactivateBumpersSecond();
				// Single modes hide the second pins, lane and bumpers, pose the first ball and
				// glove and bind endRecord as the end handler. Before the clone markers are set,
				// they also shift the lane, generate oil, place the follow camera and raise
				// bumpers.
				prepareBallAndGlove(curRecordId, InventaryData._instance.ballRenderer, InventaryData._instance.mirrorRenderer, InventaryData._instance.getGloveByID(replayManagers[curRecordId].getGloveId()));
				replayManagers [curRecordId].endReplay = new ReplayEnd (endRecord);
				changeToAppropriateLane();
				manageOilOnLane(curRecordId, ref oilTexture, false, true);
				manageSecondCameraAndDragger(curRecordId, InventaryData._instance.ballRenderer, replayCamera2);
				if(InventaryData._instance.bumperManager[replayManagers[curRecordId].laneID] != null){
					InventaryData._instance.bumperManager[replayManagers[curRecordId].laneID].RiseWalls(replayManagers[curRecordId].wallsRisen, true);
				}
				addClonesFame (ref addClonesAtFrame, curRecordId);
				break;
			case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
			case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
				wholeCamera1.SetActive (replayCamera1.activeInHierarchy);
				wholeCamera2.SetActive (replayCamera2.activeInHierarchy);
				replayCamera1Second.SetActive (false);
				replayCamera2Second.SetActive (false);
				replayCamera1.SetActive (false);
				replayCamera2.SetActive (false);
				// When the fullscreen canvas is on, the cameras are split into left and right
				// halves as in switchFullscreen.
				if(((Canvas)fullscreenMenuManager.GetComponent<Canvas>()).enabled == true){
					replayCamera1.GetComponent<Camera>().rect = new Rect(0, 0, 0.5f, 1);
					replayCamera2.GetComponent<Camera>().rect = new Rect(0, 0, 0.5f, 1);
					replayCamera1Second.GetComponent<Camera>().rect = new Rect(0.5f, 0, 0.5f, 1);
					replayCamera2Second.GetComponent<Camera>().rect = new Rect(0.5f, 0, 0.5f, 1);
				}
				InventaryData._instance.activateSecondPins();
				InventaryData._instance.deactivateSecondLane();
				InventaryData.deactivateBumpersSecond();
				prepareBallAndGlove(curRecordId, InventaryData._instance.ballRenderer, InventaryData._instance.mirrorRenderer, InventaryData._instance.getGloveByID(replayManagers[curRecordId].getGloveId()));
				prepareBallAndGlove(curRecordId + playerOneRecords, InventaryData._instance.secondBallRenderer, InventaryData._instance.secondMirrorRenderer, InventaryData._instance.getGloveByIDSecond(replayManagers[curRecordId + playerOneRecords].getGloveId()));
				replayManagers [curRecordId].endReplay = new ReplayEnd (endRecord);
				replayManagers [curRecordId + playerOneRecords].endReplay = new ReplayEnd (endRecord);
				changeToAppropriateLane();
				manageOilOnLane(curRecordId, ref oilTexture, false, true);
				manageOilOnLane(curRecordId + playerOneRecords, ref oilTextureSecond, false, false);
				foreach(GameObject go in coolingObjects){
					go.SetActive(true);
				}
				manageSecondCameraAndDragger(curRecordId, InventaryData._instance.ballRenderer, replayCamera2);
				manageSecondCameraAndDragger(curRecordId + playerOneRecords, InventaryData._instance.secondBallRenderer, replayCamera2Second);
				wholeCamera2.GetComponent<MoveWithTwoBall>().cLane = 0;
				wholeCamera2.GetComponent<MoveWithTwoBall>().target1 = InventaryData._instance.ballRenderer.transform;
				wholeCamera2.GetComponent<MoveWithTwoBall>().target2 = InventaryData._instance.secondBallRenderer.transform;
				if(InventaryData._instance.bumperManager[replayManagers[curRecordId].laneID] != null){
					InventaryData._instance.bumperManager[replayManagers[curRecordId].laneID].RiseWalls(replayManagers[curRecordId].wallsRisen, true);
					InventaryData._instance.bumperManager[replayManagers[curRecordId + playerOneRecords].laneID].RiseWalls(replayManagers[curRecordId + playerOneRecords].wallsRisen, true);
				}
				addClonesFame (ref addClonesAtFrame, curRecordId);
				addClonesFame (ref addClonesAtFrameSecond, curRecordId + playerOneRecords);
                break;
			}
			updateScrollPosition ();
			int curRecordIdTmp = curRecordId % playerOneRecords;
			manageThroughtIndication (curRecordIdTmp);
			manageThroughtIndication (curRecordIdTmp + playerOneRecords);

			updateSlowIndicators ();
			managePlayPauseButtons (false);

			switch (playMode) {
			case ReplayPlayMode.SINGLE_REPLAY:
				break;
			// SECONDCAM hides gloves and shoes and starts the record no earlier than its foul
			// frame; DISTANCE does the same for both records.
			case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
				InventaryData.deactivateGloves();
				InventaryData._instance.deactivateShoes();
				changeRecordStart(curRecordId, replayManagers[curRecordId].firstFrameAfterFoul);
				break;
			case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
				break;
			case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
				InventaryData.deactivateGloves();
				InventaryData._instance.deactivateShoes();
				InventaryData._instance.deactivateShoesSecond();
				changeRecordStart(curRecordId, replayManagers[curRecordId].firstFrameAfterFoul);
				changeRecordStart(curRecordId + playerOneRecords, replayManagers[curRecordId + playerOneRecords].firstFrameAfterFoul);
				break;
			}
		} else {
			replayCamera2.SetActive(false);
			replayCamera1.SetActive(false);
			replayCamera2Second.SetActive (false);
			replayCamera1Second.SetActive (false);
			wholeCamera1.SetActive (false);
			wholeCamera2.SetActive (false);
			// Clear flags are set to Color and then to Depth on the GUI camera.
			test.guiCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Color;
			test.guiCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		}
	}

	/// <summary>
	/// Camera switch state 0 stands for camera 2 active, 1 for camera 1.
	/// </summary>
	private void updateCameraState(){
		if (replayCamera2.active) {
			mainMenuManager.SCamera.ChangeState(0);
		} else {
			mainMenuManager.SCamera.ChangeState(1);
		}
	}
	
	/// <summary>
	/// Generates an oil texture from the record's oil map, destroying the previous texture first;
	/// records without an oil map leave the existing texture in place.
	/// </summary>
	public void manageOilOnLane(int recordId, ref Texture2D oilTex, bool second, bool doReset){
			if (replayManagers [recordId].m_oil_map == null) {
				return;
			}
			if(oilTex != null){
				Destroy(oilTex);
			}
			OilMapGenerator.generateTexture (replayManagers [recordId].m_oil_map, ref oilTex);
	}
	
	/// <summary>
	/// Reads the dragger object's position at frame 0 to choose the follow camera's lane: x &gt; 0
	/// gives lane 0, otherwise lane 1. The camera then follows the given ball renderer. The dragger
	/// is moved to that frame-0 position, with x mirrored when getMirror is set.
	/// </summary>
	public void manageSecondCameraAndDragger(int recordId, GameObject sphere_render, GameObject secondCam){
		Vector3 pos = replayManagers [recordId].getObjectPosition (0, replayManagers [recordId].draggerID);
		int lane = 0;
		if (pos.x > 0) {
			lane = 0;
		} else {
			lane = 1;
		}
		secondCam.GetComponent<MoveWithBall>().cLane = lane;
		secondCam.GetComponent<MoveWithBall>().target = (sphere_render.transform);
		
		Vector3 posOld = replayManagers [recordId].objects_play [replayManagers [recordId].draggerID].transform.position;
		if (replayManagers [recordId].getMirror ()) {
			posOld.x = -pos.x;
		} else {
			posOld.x = pos.x;
		}
		posOld.y = pos.y;
		replayManagers [recordId].objects_play [replayManagers [recordId].draggerID].transform.position = posOld;
	}
	
	/// <summary>
	/// Poses the ball, mirror ball, pins and glove for a record from its shop ids and recorded
	/// values. A ball id of -1 falls back to 0. The glove model is chosen by spin type and set to
	/// the record's hand.
	/// </summary>
	public void prepareBallAndGlove(int recordId, GameObject sphere_render, GameObject mirrorRenderer, Glove glove){
		int ballId = replayManagers [recordId].getBallNumber ();
		int gloveId = replayManagers [recordId].getGloveNumber ();
		int pinId = replayManagers [recordId].getPinNumber ();
		if (ballId == -1) {
			ballId = 0;
		}
		
		Models.mdl_Shop_Item_Ball tmpBall = (Models.mdl_Shop_Item_Ball)ClientItemManager.getShopItemById(
			ballId, replayManagers [recordId].getGameMode (),replayManagers [recordId].getGameSubMode ());
		Models.mdl_Shop_Item_Pins tmpPins = (Models.mdl_Shop_Item_Pins)ClientItemManager.getShopItemById(
			pinId, replayManagers [recordId].getGameMode (),replayManagers [recordId].getGameSubMode ());
		Models.mdl_Shop_Item_Gloves tmpGlove = (Models.mdl_Shop_Item_Gloves)ClientItemManager.getShopItemById(
			gloveId, replayManagers [recordId].getGameMode (),replayManagers [recordId].getGameSubMode ());
		
		GameObject objForSpin = glove.model[(int)replayManagers[recordId].ballSpinType];
		objForSpin.GetComponent<UpdateAnimationPosition>().updateIsRight(!replayManagers[recordId].isLeftHand);
		
		sphere_render.SetActive (true);
		mirrorRenderer.SetActive(true);
		InventaryData._instance.prepareBallRenderer (sphere_render, tmpBall);
		InventaryData._instance.prepareBallRenderer(mirrorRenderer, tmpBall);
		BallDescription.prepareIndication (sphere_render, replayManagers[recordId].drillingsRotation,
		                                        replayManagers[recordId].angularVelocityRotation,
		                                        replayManagers[recordId].centerMassRotation);
		BallDescription.prepareIndication (mirrorRenderer, replayManagers[recordId].drillingsRotation,
		                                   replayManagers[recordId].angularVelocityRotation,
		                                   replayManagers[recordId].centerMassRotation);
		objForSpin.SetActive (true);
		InventaryData._instance.preparePinRenderer(tmpPins);
		InventaryData._instance.prepareGloveRenderer(objForSpin, tmpGlove);
		// Glove bone rotations are applied only when both bones exist for the spin type.
		if (glove.buttomBone[(int)replayManagers[recordId].ballSpinType] != null && glove.topBone[(int)replayManagers[recordId].ballSpinType] != null) {
			glove.buttomBone [(int)replayManagers [recordId].ballSpinType].transform.localRotation = Quaternion.Euler (replayManagers [recordId].gloveRotationButtom);
			glove.topBone [(int)replayManagers [recordId].ballSpinType].transform.localRotation = Quaternion.Euler (replayManagers [recordId].gloveRotationUpper);
		}
		// The glove and ball slots of objects_play are pointed at these renderers so the record
		// drives them. Frame 0 is then applied and the selected speed step set.
		replayManagers[recordId].objects_play [replayManagers[recordId].gloveRender] = objForSpin.transform;
		replayManagers[recordId].objects_play [replayManagers[recordId].velocitySaveID] = sphere_render.transform;
		replayManagers [recordId].playFromPositionOneFrame (0);
		replayManagers[recordId].setSlowFactor(slowFactors [currentSlowId]);
		replayManagers[recordId].setGloveObject(glove);
	}
	/// <summary>
	/// First-collision frame of the shown record; when it has none (-1), the frame where the ball
	/// reaches the position (0, GameParams.roadLenght, 0) is used.
	/// </summary>
	private void getFirstCol(ref int firstCol){
		firstCol = replayManagers[curRecordId].firstCollisionFrameID;
		if(firstCol == -1){
			firstCol = replayManagers[curRecordId].getObjectFrameByPos(new Vector3(0, GameParams.roadLenght, 0), replayManagers[curRecordId].velocitySaveID);
		}
	}
	/// <summary>
	/// Same fallback applied to each record of the pair separately.
	/// </summary>
	private void getFirstAndSecondCol(ref int firstCol, ref int secondCol){
		firstCol = replayManagers [curRecordId].firstCollisionFrameID;
		secondCol = replayManagers [curRecordId + playerOneRecords].firstCollisionFrameID;
		if (firstCol == -1 && secondCol == -1) {
			firstCol = replayManagers[curRecordId].getObjectFrameByPos (new Vector3(0, GameParams.roadLenght, 0), replayManagers[curRecordId].velocitySaveID);
			secondCol = replayManagers[curRecordId + playerOneRecords].getObjectFrameByPos (new Vector3(0, GameParams.roadLenght, 0), replayManagers[curRecordId + playerOneRecords].velocitySaveID);
			Debug.Log("FC " + firstCol + " SC " + secondCol);
		} else {
			if (firstCol == -1) {
				firstCol = replayManagers [curRecordId].getObjectFrameByPos (new Vector3(0, GameParams.roadLenght, 0), replayManagers [curRecordId].velocitySaveID);
			}
			if(secondCol == -1){
				secondCol = replayManagers[curRecordId + playerOneRecords].getObjectFrameByPos (new Vector3(0, GameParams.roadLenght, 0), replayManagers[curRecordId + playerOneRecords].velocitySaveID);
			}
		}
	}
	/// <summary>
	/// Inverse of OnDrag: turns the current frames into a slider value and clamps it to 0..1. With
	/// firstCol 100 and 250 frames, frame 50 gives 50 / 100 * 0.4 = 0.2 and frame 175 gives 0.4 +
	/// 0.6 * 75 / 150 = 0.7.
	/// </summary>
	public void updateScrollPosition()
	{
		float nowSel = 0;
		int firstCol = 0;
		Vector3 firstPos = new Vector3 (0, 0, 0);
		switch (playMode) {
		case ReplayPlayMode.SINGLE_REPLAY:
		case ReplayPlayMode.SINGLE_REPLAY_SECONDCAM:
			getFirstCol(ref firstCol);
			firstPos = replayManagers [curRecordId].getObjectPosition (firstCol, replayManagers[curRecordId].velocitySaveID);
			if(replayManagers[curRecordId].getCurFrame() <= firstCol){
				nowSel = ((float)replayManagers[curRecordId].getCurFrame() / firstCol) * (1f - reserveOnLast);
			}else{
				int framesAfter = replayManagers [curRecordId].getFrameCount() - firstCol;
				nowSel = (1f - reserveOnLast) + reserveOnLast * (replayManagers[curRecordId].getCurFrame() - firstCol) / framesAfter;
			}
			break;
		// FOUL uses the same 230-step span as OnDrag. Before the shown record's foul frame, the
		// slider is the larger current frame over the span. After it, maxFoulFrame plus the larger
		// progress past each foul frame is taken over the span; frames 184 and 164 give (80 + 104)
		// / 230 = 0.8.
		case ReplayPlayMode.DOUBLE_REPLAY_FOUL:
			float maxFoulFrame = Mathf.Max(replayManagers[curRecordId].firstFrameAfterFoul, replayManagers[curRecordId + playerOneRecords].firstFrameAfterFoul);
			float maxFrame = Mathf.Max(replayManagers[curRecordId].getFrameCount() - replayManagers[curRecordId].firstFrameAfterFoul, replayManagers[curRecordId + playerOneRecords].getFrameCount() - replayManagers[curRecordId + playerOneRecords].firstFrameAfterFoul);
			
			if(replayManagers[curRecordId].getCurFrame() <= replayManagers[curRecordId].firstFrameAfterFoul){
				float maxCurCur = Mathf.Max(replayManagers [curRecordId].getCurFrame (), replayManagers [curRecordId + playerOneRecords].getCurFrame ());
				nowSel = maxCurCur / (maxFoulFrame + maxFrame);
			}else{
				
				float maxCurCur = Mathf.Max(replayManagers [curRecordId].getCurFrame () - replayManagers[curRecordId].firstFrameAfterFoul, replayManagers [curRecordId + playerOneRecords].getCurFrame ()  - replayManagers[curRecordId + playerOneRecords].firstFrameAfterFoul);
				nowSel = (maxFoulFrame + maxCurCur) / (maxFoulFrame + maxFrame);
			}
			break;
		// DISTANCE mirrors OnDrag: the leader's frame up to its first collision fills 0..0.4.
		// After that, progress is measured on whichever record has the longer post-collision span.
		case ReplayPlayMode.DOUBLE_REPLAY_DISTANCE:
			int firstCol1 = 0;
			int firstCol2 = 0;
			getFirstAndSecondCol(ref firstCol1, ref firstCol2);
			firstPos = replayManagers [curRecordId].getObjectPosition (firstCol1, replayManagers[curRecordId].velocitySaveID);
			Vector3 firstPos2 = replayManagers [curRecordId + playerOneRecords].getObjectPosition (firstCol2, replayManagers [curRecordId + playerOneRecords].velocitySaveID);
			if(firstPos.y <= firstPos2.y){
				if(replayManagers[curRecordId].getCurFrame() <= firstCol1){
					nowSel = ((float)replayManagers[curRecordId].getCurFrame() / firstCol1) * (1f - reserveOnLast);
				}else{
					int firstFrameAfter = replayManagers [curRecordId + playerOneRecords].getObjectFrameByPos (firstPos, replayManagers [curRecordId + playerOneRecords].velocitySaveID);
					int maxFramesAfter = Mathf.Max (replayManagers [curRecordId].getFrameCount () - firstCol1, replayManagers [curRecordId + playerOneRecords].getFrameCount () - firstFrameAfter);
					
					if(replayManagers [curRecordId].getFrameCount () - firstCol1 >= replayManagers [curRecordId + playerOneRecords].getFrameCount () - firstFrameAfter){
						nowSel = (1f - reserveOnLast) + reserveOnLast * (replayManagers[curRecordId].getCurFrame() - firstCol1) / maxFramesAfter;
					}else{
						nowSel = (1f - reserveOnLast) + reserveOnLast * (replayManagers[curRecordId + playerOneRecords].getCurFrame() - firstFrameAfter) / maxFramesAfter;
					}
				}
			}else{
				if(replayManagers[curRecordId + playerOneRecords].getCurFrame() <= firstCol2){
					nowSel = ((float)replayManagers[curRecordId + playerOneRecords].getCurFrame() / firstCol2) * (1f - reserveOnLast);
				}else{
					int firstFrameAfter = replayManagers [curRecordId].getObjectFrameByPos (firstPos2, replayManagers [curRecordId].velocitySaveID);
					int maxFramesAfter = Mathf.Max (replayManagers [curRecordId].getFrameCount () - firstFrameAfter, replayManagers [curRecordId + playerOneRecords].getFrameCount () - firstCol2);

					if(replayManagers [curRecordId].getFrameCount () - firstFrameAfter >= replayManagers [curRecordId + playerOneRecords].getFrameCount () - firstCol2){
						nowSel = (1f - reserveOnLast) + reserveOnLast * (replayManagers[curRecordId].getCurFrame() - firstFrameAfter) / maxFramesAfter;
					}else{
						nowSel = (1f - reserveOnLast) + reserveOnLast * (replayManagers[curRecordId + playerOneRecords].getCurFrame() - firstCol2) / maxFramesAfter;
					}
				}
			}
			break;
		}
		if (nowSel < 0) {
			nowSel = 0;
		}
		if(nowSel > 1){
			nowSel = 1;
		}
		mainMenuManager.ReplaySlider.value = nowSel;
	}
	
	/// <summary>
	/// The speed indicator shows the index of the selected step, not the factor itself.
	/// </summary>
	public void updateSlowIndicators()
	{
		mainMenuManager.Speed.ChangeState (currentSlowId);
	}
}
