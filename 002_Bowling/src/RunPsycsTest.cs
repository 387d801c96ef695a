using System;
using System.Collections.Generic;
using Bowling.GUI;
using Managers.Bowling;
using Models;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Almost all of its state lives in Inspector fields on this component plus the static GameParams,
/// ClientItemManager, OfflinePracticeInfo, HotSplitsInfo and InventaryData._instance, which every
/// method reads and writes directly, so call order matters more than arguments.
/// </summary>
public class RunPsycsTest : MonoBehaviour
{
    /// <summary>
    /// Start compares this with the "c_version" PlayerPrefs entry and overwrites the stored value
    /// whenever the two differ.
    /// </summary>
    public string currentVersion = "1.07";
        
    /// <summary>
    /// Minimum number of seconds between the tap that arms FreezeTap and the tap that restarts a
    /// finished game in restartGameComplite.
    /// </summary>
    const float TapDelay = 3.0f;
    /// <summary>
    /// Realtime stamp of the last tap that armed or released FreezeTap. It uses
    /// Time.realtimeSinceStartup, so Time.timeScale does not affect the delay.
    /// </summary>
    float LastTapTime =0.0f;
    /// <summary>
    /// Static, so it is shared by every instance. restartGameComplite sets it on the first tap
    /// after a game ends. While it is true, the FUN branch of delegateUnhadnled does not return the
    /// player to the lane.
    /// </summary>
    public static bool FreezeTap = false;

    /// <summary>
    /// Returns true only when strictly more than TapDelay seconds have passed since LastTapTime.
    /// For example, armed at 100.0 s, a check at 102.5 s returns false and one at 103.1 s returns
    /// true.
    /// </summary>
    public bool CheckFreezeDelay()
    {
        return Time.realtimeSinceStartup - LastTapTime > TapDelay;
    }
    /// <summary>
    /// Renderer to texture on set position.
    /// </summary>
    public RenderToTextureOnce renderToTexMonitor;
    /// <summary>
    /// Owns the replay cameras, the replay UI and the sound switches of the replay renderers.
    /// ShowReplayInterface and HideReplayInterface turn its cameras on and off as a group.
    /// </summary>
    public ReplayerInterfaceManager manReplayInterface;
    /// <summary>
    /// Active only while the replay interface is open.
    /// </summary>
    public GameObject guiCamera;
    /// <summary>
    /// Ball-selection camera. rotateDragger turns it on when asked, and chooseBall and
    /// switchToTopScreenFromSmall turn its GameObject off again.
    /// </summary>
    public GameObject cameraSelect;
    /// <summary>
    /// Audiofaders to stop on pindeck appear.
    /// </summary>
    public AudioFader[] toStop;
    /// <summary>
    /// Record manager.
    /// </summary>
    public ReplayManager replayManager;
    /// <summary>
    /// Ball dragger.
    /// </summary>
    public GameObject ballDrag;
    /// <summary>
    /// The timout.
    /// </summary>
    public float timeout;
    /// <summary>
    /// Countdown that Update starts from timeout once the ball and kegs look settled. endThrought
    /// fires when it drops below zero.
    /// </summary>
    float curTimeout;
    /// <summary>
    /// Ceiling in seconds on how long a throw may run once the ball passes grabliGoDown. It is
    /// copied into curGlobalTimeout at that moment.
    /// </summary>
    public float globalTimeout;
    /// <summary>
    /// Ticks down in Update only after the ball has touched the first keg. Reaching zero forces end
    /// with curTimeout -1, so endThrought runs in that same frame even if kegs are still moving.
    /// </summary>
    float curGlobalTimeout;
    /// <summary>
    /// Plays remote, quick and practice demonstration throws in the scene. playMultiplayerReplay
    /// loads it and endPlayingThrought is its end callback.
    /// </summary>
    public ReplayManager multiplayerReplay;
    /// <summary>
    /// Second player used for practice. playReplayInScene loads it with the same bytes as
    /// multiplayerReplay, endPlayingThrought replays it shifted along x, and FixedUpdate ticks it
    /// on every physics step except the launch step.
    /// </summary>
    public ReplayManager replayPractice;
    public GameObject dummyObject;
    /// <summary>
    /// The physixs sphere.
    /// </summary>
    public GameObject sphere;
    /// <summary>
    /// Render sphere attached to physix ball.
    /// </summary>
    [HideInInspector]
    public GameObject sphere_render;
    /// <summary>
    /// Tracks ball sound and collisions. Its notCollidedWithFirst and gutterBall flags steer the
    /// early-fail checks in Update and the scoring in endThrought.
    /// </summary>
    public BallSoundManager man;
    /// <summary>
    /// Hack setting to disable foul.
    /// </summary>
    [HideInInspector]
    public bool disableFoul;
    /// <summary>
    /// Shows the remaining attempts of the frame; manageLightsOverPindeck feeds it infoManager's
    /// two counters.
    /// </summary>
    public LightIndication lightIndication;

    /// <summary>
    /// Radii of ball.
    /// </summary>
    public float ballRadius;
    /// <summary>
    /// y coordinate of ball.
    /// </summary>
    public float ball_y;
    /// <summary>
    /// Foul line.
    /// </summary>
    public float foul_line = 0.02f;
    /// <summary>
    /// Ball thrught start line.
    /// </summary>
    public float start_line;
    /// <summary>
    /// Flag indicating that ball is going from mirror side to normal.
    /// </summary>
    [HideInInspector]
    public bool crossedStart;
    /// <summary>
    /// Flag indicating that ball crossed foul line.
    /// </summary>
    [HideInInspector]
    public bool crossedFall;
    Vector3 prevPoint;
    Vector3 firstPoint;
    Vector3 prevPrevPointVelocity;
    float prevFirstPointTime;
    Vector3 prevPointVelocity;
    /// <summary>
    /// Ball trajectory line before the release.
    /// </summary>
    public float release_line = -1f;
    /// <summary>
    /// Flag indicating that ball could be dragged.
    /// </summary>
    [HideInInspector]
    public bool draggable = true;
    /// <summary>
    /// Min regisered velocity.
    /// </summary>
    public float minVelocity;
    /// <summary>
    /// Max measered.
    /// Used for calculations.
    /// </summary>
    public float maxVelMeasured;
    /// <summary>
    /// The max velocity sound.
    /// </summary>
    public float maxVelocitySound = 35f;
    /// <summary>
    /// Set by endThrought once a throw is scored, so Update's end-of-throw block and any second
    /// endThrought call leave that throw alone. ResetParams clears it.
    /// </summary>
    bool madeEndLevelAction;
    /// <summary>
    /// True while the curTimeout countdown is running. Update starts the countdown only once per
    /// settle and cancels it when motion resumes.
    /// </summary>
    bool end;
    /// <summary>
    /// The ball sleeping timeout.
    /// </summary>
    public float stopTime = 0.01f;
    /// <summary>
    /// Speed in m/s below which the ball, or a keg, counts as at rest in Update's end checks.
    /// </summary>
    float sleepVelocity = 0.1f;
    /// <summary>
    /// The initial ball height.
    /// </summary>
    public float initialBallHeight = 1f;
    /// <summary>
    /// Default ball pos ball starts to move back to release place.
    /// </summary>
    public float ballStartMoving = -2.5f;
    /// <summary>
    /// Noo through line.
    /// </summary>
    public float noThroughtLine = 0.01f;
    /// <summary>
    /// Max fly distance coefficient.
    /// </summary>
    public float maxFlyDistance = 0.66666f;
    /// <summary>
    /// Min fly distance coefficient.
    /// </summary>
    public float minFlyDistance = 0.33333f;
    /// <summary>
    /// Throught to min omega.
    /// </summary>
    public float throughtToMinOmega = -2.0f;
    /// <summary>
    /// Default pindeck wait that endThrought copies into curTime2ShowMenu. The mid-frame branch
    /// replaces it with time2ShowMenuGrabliSecond when the pinsetter runs on a partial rack.
    /// </summary>
    public float time2ShowMenuGrabli = 4f;
    public float time2ShowMenuGrabliSecond = 10f;
    public float showUpperMenuLimit = -4.6f;
    /// <summary>
    /// Delay in seconds that toUpperScreenFail(false) puts on resetTimer before Update calls Reset.
    /// </summary>
    public float waiteForReset = 1f;
    /// <summary>
    /// Largest fraction that FixedUpdate's COMPUTE path takes off launch speed and spin. With
    /// 0.025, a full cut keeps 97.5% of both.
    /// </summary>
    public float velocityOmegaRandom = 0.025f;
    /// <summary>
    /// Ball position canged flag.
    /// </summary>
    [HideInInspector]
    public bool startLerp;
    /// <summary>
    /// Ball positions on lane and UI buttons.
    /// </summary>
    public int[] ball_position;
    /// <summary>
    /// Front Panel manager.
    /// </summary>
    public FrontPanelHolder textureMan;
    /// <summary>
    /// Flag idicating that ball is going throught mirror side.
    /// </summary>
    [HideInInspector]
    public bool isMirroredThrough;
    /// <summary>
    /// Camera movement script.
    /// </summary>
    public MoveWithBallAnimated moveCamera1;
    /// <summary>
    /// Its isShow flag holds back the automatic return from the pindeck in Update; several flows
    /// reopen it via activateFloatingMenu(true).
    /// </summary>
    public FloatingMenu floatingMenuManager;

    float curStopTime;
    /// <summary>
    /// GUI Skin.
    /// </summary>
    public GUISkin guiSkin;
    /// <summary>
    /// NONE means no launch is pending. COMPUTE, set by ReleaseBall, scales velocity and spin by
    /// the release position before applying them. READY, set by ThroughtBallPractice, applies the
    /// given velocity unchanged.
    /// </summary>
    public enum AddForceType { NONE, COMPUTE, READY };
    /// <summary>
    /// FixedUpdate checks this so the launch impulse lands on a physics step. Update's end-of-throw
    /// detection waits until it is back to NONE, so a throw cannot be judged before the ball has
    /// moved.
    /// </summary>
    AddForceType addForceInFirstFixedUpdate;
    /// <summary>
    /// Velocity change in m/s that FixedUpdate adds to the sphere once, with
    /// ForceMode.VelocityChange.
    /// </summary>
    Vector3 velocity2Add;
    /// <summary>
    /// mouse distance.
    /// </summary>
    [HideInInspector]
    public Vector3 dist;
    /// <summary>
    /// Z-force to create fliing ball.
    /// </summary>
    float Vz;
    /// <summary>
    /// Force projection on horizontal plaine.
    /// </summary>
    [HideInInspector]
    public float vvvvv;
    
    /// <summary>
    /// Release point of the ball.
    /// </summary>
    public GameObject vikatPosition;
    Vector3 calculatedBallPosition;
    /// <summary>
    /// Last mouse movement velocity.
    /// </summary>
    float footVelocity;
    /// <summary>
    /// Current time to stow menu after pins falled.
    /// </summary>
    [HideInInspector]
    public float curTime2ShowMenu;
    /// <summary>
    /// Ball thrown manager.
    /// </summary>
    public BallEnteredTrigger ballVikatManager;
    /// <summary>
    /// Ball return positions for dragger.
    /// Used for rotation.
    /// </summary>
    public Transform[] footSelectPosition;
    /// <summary>
    /// Audio listener on the left.
    /// </summary>
    public GameObject zagarodka_left;
    /// <summary>
    /// Audio listener on the right.
    /// </summary>
    public GameObject zagarodka_right;
    /// <summary>
    /// Foot colliders.
    /// </summary>
    public GameObject[] foot_colliders;
    /// <summary>
    /// Over the foul in percent.
    /// </summary>
    public float over_foul;
    /// <summary>
    /// Foot allowence.
    /// </summary>
    public float foot_allowence;
    /// <summary>
    /// Position of ball before throught.
    /// </summary>
    [HideInInspector]
    public Vector3 positionStart;
    /// <summary>
    /// Enabled together with moveCamera1 for live play and real multiplayer replays, and disabled
    /// for practice replays.
    /// </summary>
    public MoveCameraX moveCameraX;
    public OilMapGenerator oilGenerator;
    /// <summary>
    /// Release flag.
    /// </summary>
    [HideInInspector]
    public bool releaseBall;
    /// <summary>
    /// Initial cam position flag.
    /// </summary>
    bool inUpperScreenAfterFail;
    /// <summary>
    /// Spin per axis in rpm, taken from BallDescription.getAngularVelocity. FixedUpdate converts it
    /// to rad/s with the factor 2π/60 before calling AddTorque.
    /// </summary>
    Vector3 rotation;
    /// <summary>
    /// Velocity of a ball in absolute value.
    /// </summary>
    [HideInInspector]
    public float velocityAbsolute;
    /// <summary>
    /// Flag indication that fall sound was played.
    /// </summary>
    bool playedFallSound;

    /// <summary>
    /// Ball in returner audio source.
    /// </summary>
    public AudioSource ball_return_sequence;
    [HideInInspector]
    string applicationOpenURL = string.Empty;
    public LightMapManager lightMapMan;
    /// <summary>
    /// Audio source for sound of fall.
    /// </summary>
    public AudioSource ballInBascet;
    /// <summary>
    /// Mirror renderer for mirror objects side.
    /// </summary>
    public MirrorObjects[] mirrorRenderer;
    /// <summary>
    /// Subtracted from the lane-slot x in ResetDragger, so the default -0.3 puts the dragger 0.3 to
    /// the right of the slot.
    /// </summary>
    public float ballXDisplacement = -0.3f;
    /// <summary>
    /// Follows the ball during practice replays, where moveCamera1 and moveCameraX are disabled.
    /// </summary>
    public MoveWithBall practiceCamera;
    /// <summary>
    /// Two dragger copies at the two return positions. rotateDragger poses one of them in
    /// two-player FUN games, and rotateDraggerBack hides both.
    /// </summary>
    public GameObject[] draggerBallSelect;
    /// <summary>
    /// Optional. When it is set, endThrought hands this component to it after each scored throw.
    /// </summary>
    public ThroughtSimulator throughtSimulator;

    /// <summary>
    /// Automatical reset.
    /// </summary>
    float resetTimer;
    /// <summary>
    /// Hack setting to not drop pins.
    /// </summary>
    [HideInInspector]
    public bool noPinCollection;
    /// <summary>
    /// Set by Reset when noPinCollection is on. The next FixedUpdate cancels keg motion once,
    /// renders the monitor and clears the flag.
    /// </summary>
    bool freezePins;
    /// <summary>
    /// When this is true and a ball is selected, the return from the pindeck in Update starts the
    /// ball-return animation and sound.
    /// </summary>
    [HideInInspector]
    public bool ballInHole;
    /// <summary>
    /// Turned off while the player is choosing at the ball returner (selectBall) and back on once a
    /// ball is chosen.
    /// </summary>
    public GameObject ballReturnerCollider;
    /// <summary>
    /// Upper bound for the upward launch speed Vz computed in ReleaseBall.
    /// </summary>
    public float maxVelocityZ;
    public InfoScreenManager infoManager;
    /// <summary>
    /// changeBall copies its argument here. When it is true, chooseBall resets only the ball
    /// physics and the dragger instead of running a full Reset, and then clears the flag.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// Hack :(
    /// </summary>
    public bool dontResetInSelectBall;
    /// <summary>
    /// The state of a kegs.
    /// </summary>
    int[] kegs = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
    /// <summary>
    /// After first throught state.
    /// </summary>
    int[] afterFirstUP;
    public SelectCameraManager selectManager;
    /// <summary>
    /// Per-lane text fields indexed by RoadChanger.getCurrentLaneGame(). They show "FOUL" instead
    /// of a value when the throw crossed the foul line.
    /// </summary>
    public Text[] speed;
    public Text[] rpm;
    public RoadChanger roadChanger;
    /// <summary>
    /// While this camera is active, a practice demonstration is on screen. playReplayAdditional,
    /// changeBall and toSmallScreenMonitor check activeInHierarchy to know they must close it
    /// first.
    /// </summary>
    public Camera backStateCamera;
    /// <summary>
    /// Shown by PlayFoulSound during a live foul throw and hidden when the app pauses or a replay
    /// crossed the foul line.
    /// </summary>
    public GameObject skipbutton;
    /// <summary>
    /// Shown when a preset practice position starts its demonstration replay in delegateUnhadnled.
    /// </summary>
    public GameObject JasonButton;
    /// <summary>
    /// Set the first time the ball passes grabliGoDown, so the pinsetter sweep and the global
    /// timeout start only once per throw. ResetParams clears it.
    /// </summary>
    [HideInInspector]
    public bool grabliWentDown;
    /// <summary>
    /// Pins higth to go down.
    /// </summary>
    public float grabliGoDown = 18f;
    /// <summary>
    /// Kegels rotation bits.
    /// </summary>
    [SerializeField]
    int pinSectorCount = 16;
    /// <summary>
    /// The rezinka.
    /// </summary>
    public GameObject rezinka;
    /// <summary>
    /// Captured in Start, then restored by placeKegs and disablePhysObjects so the rezinka body
    /// returns to its scene pose after every throw.
    /// </summary>
    Vector3 rezinkaPos;
    /// <summary>
    /// Restored together with rezinkaPos.
    /// </summary>
    Quaternion rezinkaRotation;
    /// <summary>
    /// Rotation of ball.
    /// </summary>
    [HideInInspector]
    public Vector3 velocityRotation = Vector3.zero;

    /// <summary>
    /// The before foul stop.
    /// </summary>
    public float beforeFoulStop = 0.05f;
    /// <summary>
    /// Placement coefficient.
    /// </summary>
    public float ball_x_allowence = 0.76f;
    [SerializeField]
    Camera mainCamera;
    [SerializeField]
    Camera mainOrthoCamera;
    [SerializeField]
    Canvas mainOrthoCanvas;
    [SerializeField]
    OrthoManager orthoMan;
    /// <summary>
    /// Pin center mass coordinates.
    /// </summary>
    public Vector3 pinCenterMass = new Vector3(0, 0, 0.1498f);
    /// <summary>
    /// Pin tensor inertia.
    /// </summary>
    public Vector3 pinInertiaTensor = new Vector3(0.01393415f, 0.01393415f, 0.001914853f);
    /// <summary>
    /// When false, a mid-frame throw leaves the standing kegs where they are (noPinCollection)
    /// instead of running the pinsetter. ShowReplayInterface also leaves physics objects active in
    /// that case.
    /// </summary>
    public bool doPinCollection = true;
    /// <summary>
    /// Cached in Awake and used for Update's return animation. Other methods fetch the same
    /// component through GetComponent on each call.
    /// </summary>
    Animation _animation;
    #region Methods

    /// <summary>
    /// Raised at the very end of endThrought with the number of kegs still standing.
    /// </summary>
    public static event Action<int> throughtEndEvent;
    /// <summary>
    /// Raised from endPlayingThrought when a replay started by playQuickReplayInScene finishes.
    /// </summary>
    public static event System.Action endQuick;
    /// <summary>
    /// Raised by placeKegs in FUN, TUTORIAL and COMPETE with the kegs array itself, so listeners
    /// see later changes to it, including the mirror swap.
    /// </summary>
    public static event System.Action<int[]> kegsupdate;

    public bool isReadyForEndSession()
    {
        return !multiplayerReplay.isPlaying();
    }

    /// <summary>
    /// A new turn may start only while no multiplayer replay is playing and the player is either at
    /// the start position or watching the pindeck.
    /// </summary>
    public bool isReadyForATurn()
    {
        return !multiplayerReplay.isPlaying() && (GameParams.playerLocation == PLAYER_STATE.START_POS || GameParams.playerLocation == PLAYER_STATE.ON_PINDECK);
    }

    public bool isReadyForNewReplay()
    {
        return !multiplayerReplay.isPlaying();
    }

    /// <summary>
    /// Acts only while the practice back-state camera is up. It restores the main view, then
    /// replays the current practice position's demonstration at slow factor 6 until release.
    /// </summary>
    public void playReplayAdditional()
    {
        if (backStateCamera.gameObject.activeInHierarchy)
        {
            mainCamera.enabled = true;
            setSizeOfMain(FULL_SIZE, false);
            backStateCamera.gameObject.SetActive(false);
            int num = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion].number;
            // playReplayInScene overwrites _cashedFov with the current field of view. Saving the
            // value here and restoring it afterwards keeps the field of view from before the first
            // replay, which endPlayingThrought writes back.
            float timeLasting = _cashedFov;
            playReplayInScene(OfflinePracticeInfo.getReplayPathById(num), true);
            multiplayerReplay.setSlowFactor(6);
            multiplayerReplay.slowUntilRelease = true;
            _cashedFov = timeLasting;
        }
    }

    /// <summary>
    /// Replays the last recorded throw named by infoManager as a real multiplayer replay at slow
    /// factor 2. It returns false when there is no name or the bytes fail to load. Because it goes
    /// through playMultiplayerReplay with realMultiplayer true, the data is also passed to
    /// infoManager.saveMultiplayerReplay.
    /// </summary>
    public bool playQuickReplayInScene()
    {
        string lastReplayName = infoManager.getLastReplayName();
        float releaseHight = 16.5f;
        if (!string.IsNullOrEmpty(lastReplayName))
        {
            byte[] recordData = ReplayManager.loadRecordToByteArray(lastReplayName, false);
            if (recordData != null)
            {
                playMultiplayerReplay(recordData, true);
                multiplayerReplay.setSlowFactor(2);
                // If the recorded ball ends beyond releaseHight in y, playback starts at the frame
                // where the ball reaches that y. Otherwise it starts at the first frame after the
                // foul.
                if (multiplayerReplay.getObjectPosition((multiplayerReplay.getFrameCount() - 1), multiplayerReplay.velocitySaveID).y > releaseHight)
                {
                    multiplayerReplay.rewindTo(multiplayerReplay.getObjectFrameByPos(new Vector3(0, releaseHight, 0), multiplayerReplay.velocitySaveID));
                }
                else
                {
                    multiplayerReplay.rewindTo(multiplayerReplay.firstFrameAfterFoul);
                }
                // Makes endPlayingThrought raise endQuick and run resetAfterMultiplayerReplay when
                // this replay ends. ResetParams clears it.
                _quickReplay = true;
                return true;
            }
            return false;
        }
        return false;
    }

    bool _quickReplay = false;
    /// <summary>
    /// Set by ShowReplayInterface. HideReplayInterface reads it to reopen the floating menu instead
    /// of calling delegateUnhadnled.
    /// </summary>
    bool _fromLobby = false;
    /// <summary>
    /// DragManager on ballDrag, fetched in Awake. Every method that clears drag points or resets
    /// the drag relies on Awake having run.
    /// </summary>
    DragManager _dragManager;
    /// <summary>
    /// Plays a stored practice demonstration through multiplayerReplay, not as real multiplayer,
    /// and loads the same bytes into replayPractice for endPlayingThrought to replay afterwards.
    /// _positionPlayed records the current practice position, so delegateUnhadnled does not show
    /// the demonstration again for that position.
    /// </summary>
    public void playReplayInScene(string name, bool customSpin = false, SpinType spn = SpinType.NONE)
    {
        _positionPlayed = OfflinePracticeInfo.currentPostion;
        byte[] replayData = ReplayManager.loadRecordToByteArray(name, true);
        playMultiplayerReplay(replayData, false, false, -1, customSpin, spn);
        replayPractice.Clear();
        replayPractice.loadRecord(replayData);
    }

    /// <summary>
    /// Set to -1 by switchToPractice, so the first preset position always differs from it and its
    /// demonstration plays.
    /// </summary>
    int _positionPlayed = 0;
    /// <summary>
    /// Both events start with an empty delegate, so they can be invoked without a null check.
    /// </summary>
    public static event Action playMultiplayerStart = delegate { };
    public static event Action playMultiplayerEnd = delegate { };
    /// <summary>
    /// The realMultiplayer flag of the last playMultiplayerReplay call. When it is false,
    /// endPlayingThrought runs the practice follow-up replay. changeBall and toSmallScreenMonitor
    /// set it to true before ending a practice view, so that follow-up is skipped.
    /// </summary>
    bool _cashedState = false;
    /// <summary>
    /// Field of view of moveCamera1 captured when a replay starts and written back in
    /// endPlayingThrought.
    /// </summary>
    float _cashedFov = 0.0f;
    public void playMultiplayerReplay(byte[] replayData, bool realMultiplayer, bool shouldOverridePins = false, int ballOverrideId = -1, bool customSpin = false, SpinType spn = SpinType.NONE)
    {
        // Listeners are told before any scene state changes.
        playMultiplayerStart();
        _cashedState = realMultiplayer;
        // From the small screens, the top screen is restored first so the replay plays in the lane
        // view.
        if (GameParams.playerLocation == PLAYER_STATE.BALL_RETURNER || GameParams.playerLocation == PLAYER_STATE.BUTTOM_MONITOR)
        {
            switchToTopScreenFromSmall();
        }
        // reset objects
        DebugOnScreen.Log("Playing replay");
        ResetAnimation();
        // Shows every kegel renderer and hides the pindeck copies, so the replayed transforms
        // drive the visible kegs.
        for (int i = 0; i < InventaryData._instance.kegels_renderers.Length; i++)
        {
            InventaryData._instance.kegels_renderers[i].SetActive(true);
            InventaryData._instance.pindeckJalmeriaRenderer[i].SetActiveRecursively(false);
        }
        ResetSounds();
        ResetPindeckAndPinsetter();
        // Parks the live physics kegs far off the lane and disables the sphere, so they cannot
        // collide with the replayed renderers.
        disablePhysObjects();
        // Cleared before loading, so frames from an earlier replay cannot mix with the new record.
        multiplayerReplay.Clear();
        multiplayerReplay.loadRecord(replayData);
        // customSpin replaces the recorded spin type. The spin type then picks the shoe model, the
        // glove model and the glove bones below.
        if (customSpin)
        {
            multiplayerReplay.ballSpinType = spn;
        }
        // For a real multiplayer replay, a recorded oil map replaces the selected oil slot
        // (OIL_SELECTED is 1-based, hence the -1), and the bytes go to infoManager to be saved.
        if (realMultiplayer)
        {
            if (multiplayerReplay.m_oil_map != null)
            {
                GameParams.oilMaps[GameParams.OIL_SELECTED - 1].m_oil_map_oil = multiplayerReplay.m_oil_map;
            }
            infoManager.saveMultiplayerReplay(multiplayerReplay, replayData);
        }

        InventaryData._instance.deactivateShoes();
        // Shoes come from the recorded shoe id. updateIsRight gets the opposite of the recorded
        // isLeftHand.
        mdl_Shop_Item_Shoes shoes = (mdl_Shop_Item_Shoes)ClientItemManager.getShopItemById(multiplayerReplay.getShoesId(), multiplayerReplay.getGameMode(), multiplayerReplay.getGameSubMode());
        InventaryData._instance.shoesModel[(int)multiplayerReplay.ballSpinType].SetActive(true);
        InventaryData._instance.shoesModel[(int)multiplayerReplay.ballSpinType].GetComponent<UpdateAnimationPosition>().updateIsRight(!multiplayerReplay.isLeftHand);
        InventaryData._instance.manageShoesRenderer(shoes, multiplayerReplay.ballSpinType, true);


        InventaryData.deactivateBallRenderers();
        bool isCurrentAvailibleBall = false;
        // The override replaces the recorded ball only when ballOverrideId is non-negative and the
        // recorded ball number resolves to a shop item.
        if (ballOverrideId >= 0)
        {
            mdl_Shop_Item_Ball __oball = (mdl_Shop_Item_Ball)ClientItemManager.getShopItemById(multiplayerReplay.getBallNumber(), multiplayerReplay.getGameMode(), multiplayerReplay.getGameSubMode());
            isCurrentAvailibleBall = __oball != null;
        }
        int ballId = isCurrentAvailibleBall ? ballOverrideId : multiplayerReplay.getBallNumber();
        // shouldOverridePins swaps the recorded pin set for the player's current one.
        int pinId = shouldOverridePins ? ClientItemManager.getCurrentPins().item_id : multiplayerReplay.getPinNumber();
        int gloveId = multiplayerReplay.getGloveNumber();
        // A ball id of -1 falls back to 0.
        if (ballId == -1)
        {
            ballId = 0;
        }
        mdl_Shop_Item_Ball ball = (mdl_Shop_Item_Ball)ClientItemManager.getShopItemById(ballId, multiplayerReplay.getGameMode(), multiplayerReplay.getGameSubMode());
        mdl_Shop_Item_Pins pin = (mdl_Shop_Item_Pins)ClientItemManager.getShopItemById(pinId, multiplayerReplay.getGameMode(), multiplayerReplay.getGameSubMode());
        mdl_Shop_Item_Gloves glove = (mdl_Shop_Item_Gloves)ClientItemManager.getShopItemById(gloveId, multiplayerReplay.getGameMode(), multiplayerReplay.getGameSubMode());
        GameObject _ballRenderer = InventaryData._instance.ballRenderer;

        _ballRenderer.SetActiveRecursively(true);
        InventaryData._instance.mirrorRenderer.SetActive(true);
        InventaryData._instance.prepareBallRenderer(_ballRenderer, ball);
        InventaryData._instance.prepareBallRenderer(InventaryData._instance.mirrorRenderer, ball);
        InventaryData._instance.preparePinRenderer(pin);
        InventaryData._instance.prepareGloveRenderer(getCurrentGlove().model[(int)multiplayerReplay.ballSpinType], glove);

        // The indication marks on the ball and on its mirror copy take the recorded drilling, axis
        // and center-of-mass rotations.
        BallDescription.prepareIndication(_ballRenderer, multiplayerReplay.drillingsRotation, multiplayerReplay.angularVelocityRotation, multiplayerReplay.centerMassRotation);
        BallDescription.prepareIndication(InventaryData._instance.mirrorRenderer, multiplayerReplay.drillingsRotation, multiplayerReplay.angularVelocityRotation, multiplayerReplay.centerMassRotation);
        InventaryData.downBumpers();
        InventaryData.deactivateGloves();
        // The glove comes from the recorded glove id. Its bones are posed from the recorded
        // rotations only when both bones exist for this spin type.
        Glove gl = InventaryData._instance.getGloveByID(multiplayerReplay.getGloveId());
        GameObject gloveRenderer = gl.model[(int)multiplayerReplay.ballSpinType];
        gloveRenderer.SetActive(true);
        gloveRenderer.GetComponent<UpdateAnimationPosition>().updateIsRight(!multiplayerReplay.isLeftHand);
        if (gl.buttomBone[(int)multiplayerReplay.ballSpinType] != null && gl.topBone[(int)multiplayerReplay.ballSpinType] != null)
        {
            gl.buttomBone[(int)multiplayerReplay.ballSpinType].transform.localRotation = Quaternion.Euler(multiplayerReplay.gloveRotationButtom);
            gl.topBone[(int)multiplayerReplay.ballSpinType].transform.localRotation = Quaternion.Euler(multiplayerReplay.gloveRotationUpper);
        }
        // The replay moves the glove renderer and the visible ball through these objects_play
        // slots, so they must be bound before playRecorded.
        multiplayerReplay.setGloveObject(gl);
        multiplayerReplay.objects_play[multiplayerReplay.gloveRender] = gloveRenderer.transform;
        multiplayerReplay.objects_play[multiplayerReplay.velocitySaveID] = _ballRenderer.transform;
        multiplayerReplay.setSlowFactor(1);
        // endPlayingThrought runs when playback reaches its end. skipMultiplayerReplay detaches it
        // and calls it directly instead.
        multiplayerReplay.endReplay = endPlayingThrought;
        multiplayerReplay.setStopOnLast(false);
        multiplayerReplay.playRecorded();

        // backToScene(true) snaps to the lane view and sets START_POS. The next line replaces that
        // with REPLAYER, so Update and FixedUpdate treat the scene as a replay.
        backToScene(true);
        GameParams.playerLocation = PLAYER_STATE.REPLAYER;
        // One manual tick puts the replayed objects on their first frame at once.
        multiplayerReplay.FixedUpdateCall();
        _cashedFov = moveCamera1.GetComponent<Camera>().fieldOfView;
        // Real multiplayer replays follow the ball with moveCamera1 and moveCameraX. Practice
        // demonstrations use practiceCamera instead.
        if (realMultiplayer)
        {
            moveCamera1.enabled = true;
            practiceCamera.enabled = false;
            moveCameraX.enabled = true;
            moveCamera1.target = _ballRenderer.transform;
            moveCamera1.ResetCam(false);
        }
        else
        {
            moveCamera1.enabled = false;
            practiceCamera.enabled = true;
            moveCameraX.enabled = false;
            practiceCamera.target = _ballRenderer.transform;
        }

        // playerLocation was just set to REPLAYER, so this hides the skip button whenever the
        // record crossed the foul line.
        if (multiplayerReplay.crossedFoul && GameParams.playerLocation != PLAYER_STATE.THROWING)
        {
            skipbutton.SetActive(false);
        }
        if (!multiplayerReplay.crossedFoul)
        {
            // Converts omega in rad/s to rpm with the factor 60/2π and drops the sign. For
            // example, -31.4 rad/s rounds to -300 and is shown as "300 rpm".
            rpm[RoadChanger.getCurrentLaneGame()].text = Mathf.Abs(Mathf.RoundToInt(multiplayerReplay.getCurFrameOmega() * 60f / 2f / Mathf.PI)).ToString("0") + " rpm";
        }
        else
        {
            rpm[RoadChanger.getCurrentLaneGame()].text = "FOUL";
        }
        if (!multiplayerReplay.crossedFoul)
        {
            // Recorded speed in m/s times GameParams.ms_mph, shown with one decimal.
            speed[RoadChanger.getCurrentLaneGame()].text = (multiplayerReplay.getCurFrameVel() * GameParams.ms_mph).ToString("0.0") + " mph";
        }
        else
        {
            speed[RoadChanger.getCurrentLaneGame()].text = "FOUL";
        }
        // Real multiplayer replays move to the recorded lane and redraw the oil, which may just
        // have been replaced from the record.
        if (realMultiplayer)
        {
            roadChanger.shiftToLaneNumber(multiplayerReplay.laneID);
            oilGenerator.reDrawOil();
        }
    }

    public void skipMultiplayerReplay()
    {
        Debug.Log(multiplayerReplay.getCurFrame());
        // Frame 1 is left alone. Any other frame stops playback and finishes as if the replay had
        // ended, with the callback detached so the finishing work runs only through the direct
        // call.
        if (multiplayerReplay.getCurFrame() != 1)
        {
            multiplayerReplay.endReplay = null;
            multiplayerReplay.stopRecorded(false);
            endPlayingThrought();
        }
    }

    /// <summary>
    /// Restores the live cameras and the cached field of view, silences the replay renderers,
    /// returns to the upper screen and hides balls and gloves. After a practice demonstration
    /// (_cashedState false) it runs the full-rack pinsetter, shows the next position's kegs on the
    /// pinsetter copies and starts replayPractice. After a quick replay it raises endQuick and
    /// resets the scene.
    /// </summary>
    public void endPlayingThrought()
    {
        moveCamera1.enabled = true;
        practiceCamera.enabled = false;
        moveCameraX.enabled = true;
        moveCamera1.GetComponent<Camera>().fieldOfView = _cashedFov;
        manReplayInterface.deactivateSoundsInBallRenderers();
        manReplayInterface.deactivateSoundsInPinRenderers();
        Debug.Log("End of replay");
        toUpperScreen(true);
        InventaryData.deactivateBallRenderers();
        InventaryData.deactivateGloves();

        if (!_cashedState)
        {
            if (InventaryData._instance.grabli_model)
                InventaryData._instance.grabli_model.GetComponent<PinSetterManager>().runPinsetter(true, null, null);
            // Each pinsetter copy is shown or hidden to match the next practice position, keg by
            // keg.
            var nextPos = OfflinePracticeInfo.positions[OfflinePracticeInfo.nextPosition];
            for (int i = 0; i < 10; i++)
            {
                InventaryData._instance.pinseterJalmeriaRenderer[i].SetActiveRecursively(nextPos.kegs[i]);
            }
            // replayPractice plays offset by 60 along x, silent, from the frame where its ball
            // reaches a fixed height, at slow factor 8.
            replayPractice.setReplayShift(new UnityEngine.Vector3(60, 0, 0));
            replayPractice.playSound = false;
            replayPractice.rewindTo(replayPractice.getObjectFrameByPos(new Vector3(0f, 17.15f, 0f), replayPractice.velocitySaveID));
            replayPractice.setSlowFactor(8);
            replayPractice.playRecorded();
            replayPractice.setStopOnLast(true);
        }
        if (_quickReplay)
        {
            if (endQuick != null)
            {
                endQuick();
            }
            resetAfterMultiplayerReplay();
            UnityEngine.Debug.Log("Reset after playing remote replays");
        }
        // Raised after all the cleanup, as the counterpart of playMultiplayerStart.
        playMultiplayerEnd();
    }

    public void manageLightsOverPindeck()
    {
        lightIndication.manageLightsOverPindeck(infoManager.curAttemptsCount, infoManager.attemptsCount);
    }

    /// <summary>
    /// Tears down a remote or quick replay and returns the scene to a throwable state. It stops and
    /// clears multiplayerReplay, drops the ball selection, re-dresses the shoes, runs Reset without
    /// ball selection or glove update, goes to the upper screen, and clears the release flags and
    /// drag points last.
    /// </summary>
    public void resetAfterMultiplayerReplay()
    {
        multiplayerReplay.endReplay = null;
        multiplayerReplay.stopRecorded(false);
        multiplayerReplay.Clear();
        ClientItemManager.selectedBallID = -1;
        manReplayInterface.deactivateSoundsInBallRenderers();
        manReplayInterface.deactivateSoundsInPinRenderers();
        updateShoes();
        InventaryData.deactivateBallRenderers();
        curTime2ShowMenu = 0f;
        moveCamera1.target = null;
        dontResetInSelectBall = false;
        // Reset places a fresh rack and sets START_POS. toUpperScreen then replaces that position
        // with UPPER_SCREEN.
        Reset(false, false, false);
        toUpperScreen(true);
        delegateUnhadnled();
        releaseBall = false;
        crossedStart = false;
        startLerp = false;
        _dragManager.ClearAllPoints();
    }

    /// <summary>
    /// Clean pins setup sequence to make next fall.
    /// </summary>
    public void cleanPins()
    {
        // afterFirstUP holds the 1-based numbers of standing kegs, with 0 for a gone keg, so a
        // full rack is {1,2,...,10}.
        int[] cleanPinsArray = new int[10];
        for (int i = 0; i < 10; i++)
        {
            cleanPinsArray[i] = i + 1;
        }
        afterFirstUP = cleanPinsArray;
    }

    /// <summary>
    /// Awake runs before Start, so _dragManager and _animation are ready for everything Start
    /// calls.
    /// </summary>
    private void Awake()
    {
        _dragManager = ballDrag.GetComponent<DragManager>();
        _animation = GetComponent<Animation>();
    }

    /// <summary>
    /// Returns the live array, not a copy. skipGutters passes it to ProcessThrow as the standing
    /// kegs.
    /// </summary>
    public int[] getAfterFirstUp()
    {
        return afterFirstUP;
    }

    Vector2 HALF_SIZE = new Vector2(0f, 0.4f);
    Vector2 FULL_SIZE = new Vector2(0f, 0f);

    public void startToUpperAnim()
    {
        setSizeOfMain(FULL_SIZE, false);
    }

    public void throughtBallDeactivateCam()
    {
        setSizeOfMain(FULL_SIZE, false);
    }

    public void backToApprouchAnim()
    {
        setSizeOfMain(HALF_SIZE, true);
    }

    void setSizeOfMain(Vector2 size, bool enableOrtho)
    {
    }

    /// <summary>
    /// Runs once per throw, after the ball crosses the foul line (crossedFall) and before
    /// playedFallSound is set. During THROWING it shows the skip button and, in tutorial step 1,
    /// clears the result. In other positions it hides the button. The sound is logged to the last
    /// recorded frame before it plays, so replays reproduce it.
    /// </summary>
    public void PlayFoulSound()
    {
        if (crossedFall && !playedFallSound)
        {
            if (GameParams.playerLocation == PLAYER_STATE.THROWING)
            {
                if (GameParams.getGameMode() == GameModes.TUTORIAL && GameParams.getGameSubMode() == GameSubMode.TUTORIAL_1)
                {
                    infoManager.SetNullResult();
                }
                skipbutton.SetActive(true);
            }
            else
            {
                skipbutton.SetActive(false);
            }
            replayManager.addSoundEventToLastFrame(sphere, SoundEvent.ObjType.BALL, SoundEvent.SndEvtType.PLAY, GetComponent<AudioSource>().clip.name);
            GetComponent<AudioSource>().Play();
            playedFallSound = true;
        }
    }

    /// <summary>
    /// Returns to the start position on the lane. With instant false, backFromUpper plays from its
    /// beginning. With instant true, the clip is sampled once at its last frame and then disabled,
    /// which snaps to the end pose without animating.
    /// </summary>
    public void backToScene(bool instant)
    {
        ballDrag.SetActive(true);
        GameParams.playerLocation = PLAYER_STATE.START_POS;
        GetComponent<Animation>().Stop();
        if (!instant)
        {
            GetComponent<Animation>()["backFromUpper"].normalizedTime = 0f;
            GetComponent<Animation>().Play("backFromUpper");
        }
        else
        {
            GetComponent<Animation>().Stop();
            GetComponent<Animation>()["backFromUpper"].enabled = true;
            GetComponent<Animation>()["backFromUpper"].weight = 1f;
            GetComponent<Animation>()["backFromUpper"].normalizedTime = 1f;
            GetComponent<Animation>().Sample();
            GetComponent<Animation>()["backFromUpper"].enabled = false;
        }
    }

    /// <summary>
    /// inUpperScreenAfterFail makes the next START_POS tap in delegateUnhadnled go to ball
    /// selection.
    /// </summary>
    public void reachedStart()
    {
        ClientItemManager.selectedBallID = -1;
        inUpperScreenAfterFail = true;
        toUpperScreen(true);
    }

    /// <summary>
    /// Every switchTo method follows the same order: set mode and submode, apply all settings,
    /// rebuild the balls on the returner, swap light maps, lane textures and keg textures for the
    /// mode, then prepare the current pin renderer.
    /// </summary>
    public void switchToOnlineH2H()
    {
        GameParams.setGameModeSubmode(GameModes.COMPETE, GameSubMode.MODE1);
        applySettings();
        InventaryData._instance.initBallsOnReturner(false);
        lightMapMan.switchLightMapTo(GameModes.COMPETE);
        textureMan.switchTextureTo(GameModes.COMPETE);
        InventaryData._instance.applyTexturePins(GameModes.COMPETE);
        ClientItemManager.selectedBallID = -1;
        mdl_Shop_Item_Pins _pin = (mdl_Shop_Item_Pins)ClientItemManager.getShopItem(ClientItemManager.getCurrentPins());
        InventaryData._instance.preparePinRenderer(_pin);

    }


    /// <summary>
    /// Uses mode NONE with COMPETE as the previous mode, so the scene is dressed as COMPETE while
    /// gameplay checks see NONE.
    /// </summary>
    public void switchToOnlineTourney()
    {
        toTopScreenFromAny();
        GameParams.setGameModeSubmode(GameModes.NONE, GameSubMode.MODE1);
        GameParams.setPrevGameMode(GameModes.COMPETE);
        applySettings();
        InventaryData._instance.initBallsOnReturner(false);
        lightMapMan.switchLightMapTo(GameModes.COMPETE);
        textureMan.switchTextureTo(GameModes.COMPETE);
        InventaryData._instance.applyTexturePins(GameModes.COMPETE);
        mdl_Shop_Item_Pins _pin = (mdl_Shop_Item_Pins)ClientItemManager.getShopItem(ClientItemManager.getCurrentPins());
        InventaryData._instance.preparePinRenderer(_pin);

    }

    /// <summary>
    /// The tutorial uses FUN visuals, looks up the pin item under TUTORIAL, restarts the game with
    /// a cleared session on lane 1, and then turns off trajectory lines and ball info. Those two
    /// calls come after applySettings, so they win over the stored values.
    /// </summary>
    public void switchToTutorial(GameSubMode submode)
    {
        GameParams.setGameModeSubmode(GameModes.TUTORIAL, submode);
        applySettings();
        InventaryData._instance.initBallsOnReturner(false);
        lightMapMan.switchLightMapTo(GameModes.FUN);
        textureMan.switchTextureTo(GameModes.FUN);
        InventaryData._instance.applyTexturePins(GameModes.FUN);
        mdl_Shop_Item_Pins _pin = (mdl_Shop_Item_Pins)ClientItemManager.getShopItemById(ClientItemManager.getCurrentPins().item_id, GameModes.TUTORIAL, GameSubMode.MODE1);
        InventaryData._instance.preparePinRenderer(_pin);
        restartGame(true);
        roadChanger.shiftToLaneNumber(1);
        applySetting(SettingType.G_SHOW_TRAJECTORY, 0);
        applySetting(SettingType.G_SHOW_BALLINFO, 0);
    }

    /// <summary>
    /// online selects MODE2 and offline selects MODE1. startFun uses the same mapping when it
    /// compares submodes.
    /// </summary>
    public void switchToFun(bool online = true)
    {
        if (online)
        {
            GameParams.setGameModeSubmode(GameModes.FUN, GameSubMode.MODE2);
        }
        else
        {
            GameParams.setGameModeSubmode(GameModes.FUN, GameSubMode.MODE1);
        }
        applySettings();
        InventaryData._instance.initBallsOnReturner(false);
        lightMapMan.switchLightMapTo(GameModes.FUN);
        textureMan.switchTextureTo(GameModes.FUN);
        InventaryData._instance.applyTexturePins(GameModes.FUN);
        mdl_Shop_Item_Pins _pin = (mdl_Shop_Item_Pins)ClientItemManager.getShopItem(ClientItemManager.getCurrentPins());
        InventaryData._instance.preparePinRenderer(_pin);

    }

    public void switchToNone()
    {
        // Saves the current mode as the previous one before switching. ShowReplayInterface reads
        // it to choose the replay layout while in NONE. Only G_ settings are applied.
        GameParams.setPrevGameMode(GameParams.getGameMode());
        GameParams.setGameModeSubmode(GameModes.NONE, GameSubMode.MODE1);
        applyGlobalSettings();
        textureMan.switchTextureTo(GameModes.NONE);
    }

    public void switchToHotSplits()
    {
        GameParams.setGameModeSubmode(GameModes.HOTSPLITS, GameSubMode.MODE1);
        applySettings();
        InventaryData._instance.initBallsOnReturner(false);
        lightMapMan.switchLightMapTo(GameModes.HOTSPLITS);
        textureMan.switchTextureTo(GameModes.HOTSPLITS);
        InventaryData._instance.applyTexturePins(GameModes.HOTSPLITS);
        mdl_Shop_Item_Pins _pin = (mdl_Shop_Item_Pins)ClientItemManager.getShopItem(ClientItemManager.getCurrentPins());
        InventaryData._instance.preparePinRenderer(_pin);

    }

    /// <summary>
    /// _positionPlayed -1 makes the first preset position's demonstration play.
    /// </summary>
    public void switchToPractice()
    {
        _positionPlayed = -1;
        GameParams.setGameModeSubmode(GameModes.TRAIN, GameSubMode.MODE1);
        applySettings();
        InventaryData._instance.initBallsOnReturner(false);
        lightMapMan.switchLightMapTo(GameModes.TRAIN);
        textureMan.switchTextureTo(GameModes.TRAIN);
        InventaryData._instance.applyTexturePins(GameModes.TRAIN);
        mdl_Shop_Item_Pins _pin = (mdl_Shop_Item_Pins)ClientItemManager.getShopItem(ClientItemManager.getCurrentPins());
        InventaryData._instance.preparePinRenderer(_pin);
    }

    /// <summary>
    /// Chooses settings by enum name: only members whose name starts with "G_" are read from
    /// GameParams and applied.
    /// </summary>
    public void applyGlobalSettings()
    {
        foreach (SettingType val in Enum.GetValues(typeof(SettingType)))
        {
            if (val.ToString().StartsWith("G_"))
            {
                int _val = GameParams.GetSetting(val);
                applySetting(val, _val);
            }
        }
    }

    /// <summary>
    /// Applies every SettingType in enum order, including CHANGE_LANE and CHANGE_OIL, which move
    /// the lane and redraw the oil.
    /// </summary>
    public void applySettings()
    {
        foreach (SettingType val in Enum.GetValues(typeof(SettingType)))
        {

            int _val = GameParams.GetSetting(val);
            applySetting(val, _val);
        }
    }

    /// <summary>
    /// Non-animated overload, so bumpers snap into place.
    /// </summary>
    public void applySetting(SettingType s, int val)
    {
        applySetting(s, val, false);
    }

    /// <summary>
    /// Maps one stored setting value onto the scene. The on/off settings treat only 1 as on; any
    /// other value counts as off. Values outside a case's list change nothing.
    /// </summary>
    public void applySetting(SettingType s, int val, bool animated)
    {
        switch (s)
        {
            case SettingType.CHANGE_LANE:
                roadChanger.shiftToLaneNumber(val);
            break;
            // OIL_SELECTED is set before reDrawOil so the redraw uses the new slot.
            case SettingType.CHANGE_OIL:
            GameParams.OIL_SELECTED = val;
            oilGenerator.reDrawOil();
            break;
            case SettingType.G_SOUNDS:
                manageSound(val);
            break;
            // All bumpers are lowered first. Then only the current lane's bumper manager, if there
            // is one, raises or lowers its walls. Its second argument is true when not animated.
            case SettingType.LIFT_BUMPERS:
            bool _val = false;
            if (val == 1)
            {
                _val = true;
            }
            InventaryData.downBumpers();
            if (InventaryData._instance.bumperManager[RoadChanger.getCurrentLaneGame()] != null)
                InventaryData._instance.bumperManager[RoadChanger.getCurrentLaneGame()].RiseWalls(_val, !animated);
            break;
            case SettingType.OFF_CROSSOVER:
            bool __val = false;
            if (val == 1)
            {
                __val = true;
            }
            disableFoul = __val;
            break;
            case SettingType.SHOW_OIL_PATTERN:
            bool ___val = false;
            if (val == 1)
            {
                ___val = true;
            }
            oilGenerator.showOilOnLane(___val);
            break;
            case SettingType.CORE_STATE:
            break;
            // 0 hides both lines. 1 and 2 pick index val-1 in lineMaterials and lineWidth for both
            // lines.
            case SettingType.G_SHOW_TRAJECTORY:
            switch (val)
            {
                case 0:
                {
                    InventaryData._instance.lineThrought.gameObject.SetActive(false);
                    InventaryData._instance.lineBall.gameObject.SetActive(false);
                }
                break;
                case 1:
                case 2:
                {
                    InventaryData._instance.lineThrought.gameObject.SetActive(true);
                    InventaryData._instance.lineBall.gameObject.SetActive(true);
                    InventaryData._instance.lineThrought.GetComponent<Renderer>().material = InventaryData._instance.lineMaterials[val - 1];
                    InventaryData._instance.lineBall.GetComponent<Renderer>().material = InventaryData._instance.lineMaterials[val - 1];
                    InventaryData._instance.lineThrought.startWidth = InventaryData._instance.lineWidth[val - 1];
                    InventaryData._instance.lineThrought.endWidth = InventaryData._instance.lineWidth[val - 1];
                    InventaryData._instance.lineBall.startWidth = InventaryData._instance.lineWidth[val - 1];
                    InventaryData._instance.lineBall.endWidth = InventaryData._instance.lineWidth[val - 1];
                }
                break;
            }
            break;
            // 0 hides the projection and leaves the circles' own state untouched. 1 shows it with
            // circles. 2 shows it without circles.
            case SettingType.G_SHOW_BALLINFO:
            switch (val)
            {
                case 0:
                InventaryData._instance.manageProjection.SetActive(false);
                break;
                case 1:
                InventaryData._instance.manageProjection.SetActive(true);
                InventaryData._instance.manageProjectionCircles.SetActive(true);
                break;
                case 2:
                InventaryData._instance.manageProjection.SetActive(true);
                InventaryData._instance.manageProjectionCircles.SetActive(false);
                break;
            }
            break;
        }
    }

    /// <summary>
    /// 1 sets the global volume to full and 0 mutes it. Other values leave the volume unchanged.
    /// </summary>
    public void manageSound(int val)
    {
        if (val == 1)
        {
            AudioListener.volume = 1f;
        }
        else if (val == 0)
        {
            AudioListener.volume = 0;
        }
    }

    public void initTutorialBall()
    {
    }

    public void updateShoes()
    {
        updateShoes(ClientItemManager.selectedBallID);
    }

    /// <summary>
    /// Deactivates every shoe model and activates one. It uses the model for the ball's spin type,
    /// or model 0 with STROKER when ballID resolves to no ball, as with -1.
    /// </summary>
    public void updateShoes(int ballID)
    {
        InventaryData._instance.deactivateShoes();
        InventaryData._instance.deactivateShoesSecond();
        mdl_Item_Shoes shoes = ClientItemManager.getCurrentShoes();
        mdl_Shop_Item_Shoes shop_shoes = (mdl_Shop_Item_Shoes)ClientItemManager.getShopItem(shoes);
        mdl_Item_Ball ball = (mdl_Item_Ball)ClientItemManager.getItem(ballID);
        bool rightHand = true;
        // The second player in FUN gets the renderer for the other hand, while the animation side
        // follows the G_LEFT_HAND setting.
        if (GameParams.getGameMode() == GameModes.FUN && !infoManager.isFirstPlayer)
        {
            rightHand = false;
        }
        if (ball == null)
        {
            InventaryData._instance.shoesModel[0].SetActive(true);
            InventaryData._instance.manageShoesRenderer(shop_shoes, SpinType.STROKER, rightHand);
            if (GameParams.GetSetting(SettingType.G_LEFT_HAND) == 0)
            {
                InventaryData._instance.shoesModel[0].GetComponent<UpdateAnimationPosition>().updateIsRight(true);
            }
            else
            {
                InventaryData._instance.shoesModel[0].GetComponent<UpdateAnimationPosition>().updateIsRight(false);
            }
        }
        else
        {
            InventaryData._instance.shoesModel[(int)ball.spinType].SetActive(true);
            InventaryData._instance.manageShoesRenderer(shop_shoes, ball.spinType, rightHand);
            if (GameParams.GetSetting(SettingType.G_LEFT_HAND) == 0)
            {
                InventaryData._instance.shoesModel[(int)ball.spinType].GetComponent<UpdateAnimationPosition>().updateIsRight(true);
            }
            else
            {
                InventaryData._instance.shoesModel[(int)ball.spinType].GetComponent<UpdateAnimationPosition>().updateIsRight(false);
            }
        }
        // The dragger copies receive the opposite hand from the main shoes.
        for (int i = 0; i < draggerBallSelect.Length; i++)
        {
            InventaryData._instance.manageShoesRenderer(shop_shoes, draggerBallSelect[i].transform.parent.gameObject, !rightHand);
        }
    }

    /// <summary>
    /// Runs only when a current ball exists. It poses glove 1 for that ball's spin type away from
    /// the release point, with zero velocity.
    /// </summary>
    public void updateGloves()
    {
        mdl_Item_Ball ball = ClientItemManager.getCurrentBall();
        if (ball != null)
        {
            updateGloves(InventaryData._instance.ballRenderer, getCurrentGlove(), ball.angularRotationGloveZC[(int)ball.spinType], ball.angularRotationGloveYC[(int)ball.spinType], false, 0f, ball.spinType, sphere);
        }
    }

    /// <summary>
    /// Shows the glove model for spinType, poses its two bones when both exist, and parents the
    /// ball renderer to the glove's attach point with that spin's initial offset and rotation. Each
    /// scale axis is forced positive. The physics sphere is then moved onto the renderer's world
    /// pose, so the throw starts from the hand.
    /// </summary>
    public static void updateGloves(GameObject ballRenderer, Glove sh, Vector3 angularRotationGloveZC, Vector3 angularRotationGloveYC, bool atReleasePoint, float velocity, SpinType spinType, GameObject physSphere)
    {
        InventaryData.deactivateGloves();
        sh.model[(int)spinType].SetActive(true);
        if (sh.buttomBone[(int)spinType] != null && sh.topBone[(int)spinType] != null)
        {
            sh.buttomBone[(int)spinType].transform.localRotation = Quaternion.Euler(angularRotationGloveZC);
            sh.topBone[(int)spinType].transform.localRotation = Quaternion.Euler(angularRotationGloveYC);
        }
        ballRenderer.transform.parent = sh.attachTo[(int)spinType].transform;
        ballRenderer.transform.localPosition = sh.initialBallTransition[(int)spinType];
        ballRenderer.transform.localRotation = Quaternion.Euler(sh.initialBallRotation[(int)spinType]);
        ballRenderer.transform.localScale = new Vector3(Mathf.Abs(ballRenderer.transform.localScale.x), Mathf.Abs(ballRenderer.transform.localScale.y), Mathf.Abs(ballRenderer.transform.localScale.z));
        Transform holes = ballRenderer.transform.Find("ball_holes");
        Quaternion ballRotation = ballRenderer.transform.localRotation;
        Quaternion holesRotation = Quaternion.identity;
        if (holes)
        {
            holesRotation = holes.localRotation;
        }
        // Multiplying by the inverse of the ball_holes child's local rotation means the holes end
        // up at exactly initialBallRotation relative to the attach point: initial·h⁻¹·h = initial.
        // With no holes child the rotation is left unchanged.
        holesRotation = Quaternion.Inverse(holesRotation);
        ballRotation *= holesRotation;
        ballRenderer.transform.localRotation = ballRotation;
        physSphere.transform.position = ballRenderer.transform.position;
        physSphere.transform.rotation = ballRenderer.transform.rotation;
        GameObject gloveModel = sh.model[(int)spinType];
        gloveModel.GetComponent<UpdateAnimationPosition>().ForceUpdate(atReleasePoint, velocity);
        if (GameParams.GetSetting(SettingType.G_LEFT_HAND) == 0)
        {
            gloveModel.GetComponent<UpdateAnimationPosition>().updateIsRight(true);
        }
        else
        {
            gloveModel.GetComponent<UpdateAnimationPosition>().updateIsRight(false);
        }
    }

    /// <summary>
    /// Turns on every model of every glove. Start calls it once.
    /// </summary>
    public static void activateGloves()
    {
        foreach (Glove gl in InventaryData._instance.gloves)
        {
            for (int i = 0; i < gl.model.Length; i++)
            {
                gl.model[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Rebuilds afterFirstUP from the current frame of the loaded session and re-places kegs when
    /// the frame is part-played. A standing keg i becomes i+1 and a down keg becomes 0, so
    /// {true,false,true,...} gives {1,0,3,...}. If neither case applies, afterFirstUP stays null.
    /// </summary>
    public void updateAfterLoadSession(bool isPlayer1, bool doLoadOil)
    {
        afterFirstUP = null;
        FrameClass current;
        if (isPlayer1)
        {
            current = infoManager.session_pl1.getLastGame().frames[infoManager.session_pl1.getLastGame().curFrame];
        }
        else
        {
            current = infoManager.session_pl2.getLastGame().frames[infoManager.session_pl2.getLastGame().curFrame];
        }
        // Only the first ball has been thrown and it was not a foul, so the rack is the one left
        // after ball one. This case and the next exclude each other, because the next one needs
        // isThrough[1].
        if (current.frameModel.isThrough[0] && !current.frameModel.isThrough[1] && !current.frameModel.isFoul[0])
        {
            bool[] throughtField = current.frameModel.kegsUpAfterThrough[0].kegsUp;
            afterFirstUP = new int[10];
            for (int i = 0; i < throughtField.Length; i++)
            {
                if (throughtField[i])
                {
                    afterFirstUP[i] = i + 1;
                }
                else
                {
                    afterFirstUP[i] = 0;
                }
            }
            placeKegs(false, true);
        }
        // The second ball has been thrown but not a third, so the rack is the one left after ball
        // two.
        if (current.frameModel.isThrough[1] && !current.frameModel.isThrough[2])
        {
            bool[] throughtField = current.frameModel.kegsUpAfterThrough[1].kegsUp;
            afterFirstUP = new int[10];
            for (int i = 0; i < throughtField.Length; i++)
            {
                if (throughtField[i])
                {
                    afterFirstUP[i] = i + 1;
                }
                else
                {
                    afterFirstUP[i] = 0;
                }
            }
            placeKegs(false, true);
        }
        lightIndication.manageLightsOverPindeck(infoManager.curAttemptsCount, infoManager.attemptsCount);
        ClientItemManager.selectedBallID = -1;

        // doLoadOil also reloads the session's oil pattern.
        if (doLoadOil)
        {
            oilGenerator.loadCurrentOil();
        }
    }

    /// <summary>
    /// Moves to the upper screen. The animation is stopped first, then either played from its start
    /// or sampled at its last frame and disabled, as in backToScene. The dragger is hidden in both
    /// cases.
    /// </summary>
    public void toUpperScreen(bool instant)
    {
        GameParams.playerLocation = PLAYER_STATE.UPPER_SCREEN;
        GetComponent<Animation>().Stop();
        if (!instant)
        {
            GetComponent<Animation>()["toUpperScreen"].normalizedTime = 0f;
            GetComponent<Animation>().Play("toUpperScreen");
        }
        else
        {
            GetComponent<Animation>()["toUpperScreen"].enabled = true;
            GetComponent<Animation>()["toUpperScreen"].weight = 1f;
            GetComponent<Animation>()["toUpperScreen"].normalizedTime = 1f;
            GetComponent<Animation>().Sample();
            GetComponent<Animation>()["toUpperScreen"].enabled = false;
        }
        ballDrag.SetActive(false);
    }

    /// <summary>
    /// Activate top screen replay.
    /// </summary>
    public void ShowReplayInterface(bool fromLobby = false)
    {
        // Collects the arguments for the replay screen. It uses the last game index of player
        // one's session and, while the game is running, the current frame of whoever's turn it is.
        // After the game has ended, the frame is 0.
        _fromLobby = fromLobby;
        ClientItemManager.selectedBallID = -1;
        int maxGame = infoManager.session_pl1.Count() - 1;
        int maxFrame;
        if (!infoManager.endOfGame())
        {
            Debug.Log("Not end of game");
            if (infoManager.isFirstPlayer)
            {
                maxFrame = infoManager.session_pl1.getLastGame().curFrame;
            }
            else
            {
                maxFrame = infoManager.session_pl2.getLastGame().curFrame;
            }
        }
        else
        {
            Debug.Log("End of game");
            maxFrame = 0;
        }
        ShowReplayInterface(infoManager.session_pl1, infoManager.session_pl2, maxGame, maxFrame);
    }

    /// <summary>
    /// Acts only at START_POS. It hides the lane path and the rolling balls, resets the pinsetter,
    /// sounds and pindeck copies, and switches off the main camera and its audio listener. It then
    /// starts the replay cameras and chooses the interface layout by game mode, or by the previous
    /// mode while in NONE.
    /// </summary>
    public void ShowReplayInterface(GameSession s1, GameSession s2, int curGame, int frID)
    {
        if (GameParams.playerLocation == PLAYER_STATE.START_POS)
        {
            ballDrag.SetActive(true);
            manReplayInterface.gameObject.SetActive(true);
            InventaryData._instance.path.SetActive(false);
            ballVikatManager.deactivateBalls();
            // reset objects
            ResetAnimation();
            for (int i = 0; i < InventaryData._instance.kegels_renderers.Length; i++)
            {
                InventaryData._instance.kegels_renderers[i].SetActive(true);
                InventaryData._instance.pindeckJalmeriaRenderer[i].SetActiveRecursively(false);
            }
            ResetSounds();
            ResetPindeckAndPinsetter();
            mainCamera.enabled = false;
            setSizeOfMain(FULL_SIZE, false);
            GetComponent<AudioListener>().enabled = false;
            manReplayInterface.replayCamera2.SetActive(true);
            // Start is called by hand to reinitialize the follow cameras every time the interface
            // opens, since Unity calls Start on its own only once per component.
            manReplayInterface.replayCamera2.GetComponent<MoveWithBall>().Start();
            manReplayInterface.replayCamera2Second.SetActive(true);
            manReplayInterface.replayCamera2Second.GetComponent<MoveWithBall>().Start();
            manReplayInterface.wholeCamera2.SetActive(true);
            manReplayInterface.wholeCamera2.GetComponent<MoveWithTwoBall>().Start();
            guiCamera.SetActive(true);
            GameParams.playerLocation = PLAYER_STATE.REPLAYER;

            switch (GameParams.getGameMode())
            {
                case GameModes.FUN:
                case GameModes.COMPETE:
                manReplayInterface.ActivatedInterfaceSimple(s1, s2, frID, curGame);
                break;
                case GameModes.TRAIN:
                // TRAIN opens at the last played split. From NONE, the practice and hot-splits
                // views open at index 0.
                manReplayInterface.ActivatedInterfaceSimple(OfflinePracticeInfo.practiceInfo, OfflinePracticeInfo.practiceInfo.allSplitsPlayed.Count - 1);
                break;
                case GameModes.HOTSPLITS:
                manReplayInterface.ActivatedInterfaceSimple(HotSplitsInfo.splitInfo, HotSplitsInfo.CurrentSplit, HotSplitsInfo.currentWave - 1);
                break;
                case GameModes.NONE:
                switch (GameParams.getPrevGameMode())
                {
                    case GameModes.FUN:
                    case GameModes.COMPETE:
                    manReplayInterface.ActivatedInterfaceSimple(s1, s2, frID, curGame);
                    break;
                    case GameModes.TRAIN:
                    manReplayInterface.ActivatedInterfaceSimple(OfflinePracticeInfo.practiceInfo, 0);
                    break;
                    case GameModes.HOTSPLITS:
                    manReplayInterface.ActivatedInterfaceSimple(HotSplitsInfo.splitInfo, 0, 0);
                    break;
                }
                break;
            }
            // Physics kegs and the sphere are parked only when pin collection is on. High-poly
            // pins are enabled in both cases.
            if (doPinCollection)
            {
                disablePhysObjects();
            }
            InventaryData._instance.enableHighpolyPins();
        }
    }

    /// <summary>
    /// Parks all kegs upright in the rack layout but at z -200, far from the lane surface, with
    /// rigidbodies reset, pin mass properties restored and put to sleep. It also restores rezinka
    /// and disables the sphere.
    /// </summary>
    public void disablePhysObjects()
    {
        // Rack spacing: columns step cos60°·d in x and rows step sin60°·d in y. For example, with
        // d = 0.3048 the x step is 0.1524 and the y step is about 0.264, so keg 6 sits at (0.457,
        // 0.792) before keg_first_dist is added.
        float pin_x_dist = Mathf.Cos((float)Math.PI / 3) * GameParams.keg_centers_dist;
        float pin_y_dist = Mathf.Sin((float)Math.PI / 3) * GameParams.keg_centers_dist;
        Vector3[] kegPosition = new Vector3[10] { new Vector3(0, 0, 0), new Vector3(pin_x_dist, pin_y_dist, 0), new Vector3(-pin_x_dist, pin_y_dist, 0), new Vector3(2 * pin_x_dist, 2 * pin_y_dist, 0), new Vector3(0, 2 * pin_y_dist, 0), new Vector3(-2 * pin_x_dist, 2 * pin_y_dist, 0), new Vector3(3 * pin_x_dist, 3 * pin_y_dist, 0), new Vector3(pin_x_dist, 3 * pin_y_dist, 0), new Vector3(-pin_x_dist, 3 * pin_y_dist, 0), new Vector3(-3 * pin_x_dist, 3 * pin_y_dist, 0) };
        for (int i = 0; i < InventaryData._instance.kegels.Length; i++)
        {
            kegPosition[i].y += GameParams.keg_first_dist;
            kegPosition[i].z = -200f;
            InventaryData._instance.kegels[i].transform.position = kegPosition[i];
            InventaryData._instance.kegels[i].transform.rotation = Quaternion.identity;
            InventaryData.resetRigidBodyLight(InventaryData._instance.kegels[i]);
            InventaryData._instance.kegels[i].GetComponent<Rigidbody>().centerOfMass = pinCenterMass;
            InventaryData._instance.kegels[i].GetComponent<Rigidbody>().inertiaTensor = pinInertiaTensor;
            InventaryData._instance.kegels[i].GetComponent<Rigidbody>().inertiaTensorRotation = Quaternion.identity;
            InventaryData._instance.kegels[i].GetComponent<Rigidbody>().Sleep();
        }
        InventaryData.resetRigidBodyLight(rezinka);
        rezinka.transform.position = rezinkaPos;
        rezinka.transform.rotation = rezinkaRotation;
        sphere.SetActive(false);
    }

    public void enablePhysObjects()
    {
        sphere.SetActive(true);
    }

    /// <summary>
    /// Undoes ShowReplayInterface. It restores the saved lane and the bumpers, turns off the replay
    /// cameras and clears their targets, re-enables the main camera and its listener, re-dresses
    /// shoes and oil, removes second-lane objects and clones, and goes to the upper screen. NONE
    /// and COMPETE reopen the floating menu. Other modes call delegateUnhadnled, unless the
    /// interface was opened from the lobby.
    /// </summary>
    public void HideReplayInterface()
    {
        manReplayInterface.gameObject.SetActive(false);
        roadChanger.shiftToLaneNumber(RoadChanger.getCurrentLaneSaved());
        applySetting(SettingType.LIFT_BUMPERS, GameParams.GetSetting(SettingType.LIFT_BUMPERS));
        manReplayInterface.replayCamera1.SetActive(false);
        manReplayInterface.replayCamera2.SetActive(false);
        manReplayInterface.replayCamera2.GetComponent<MoveWithBall>().target = null;
        manReplayInterface.replayCamera1Second.SetActive(false);
        manReplayInterface.replayCamera2Second.SetActive(false);
        manReplayInterface.replayCamera2Second.GetComponent<MoveWithBall>().target = null;
        manReplayInterface.wholeCamera1.SetActive(false);
        manReplayInterface.wholeCamera2.SetActive(false);
        manReplayInterface.wholeCamera2.GetComponent<MoveWithTwoBall>().target1 = null;
        manReplayInterface.wholeCamera2.GetComponent<MoveWithTwoBall>().target2 = null;
        guiCamera.SetActive(false);
        mainCamera.enabled = true;
        setSizeOfMain(FULL_SIZE, false);
        GetComponent<AudioListener>().enabled = true;
        updateShoes();
        oilGenerator.showOilOnLane(oilGenerator.isActive());
        InventaryData.deactivateBallRenderers();
        InventaryData.deactivateGloves();
        curTime2ShowMenu = 0f;
        moveCamera1.target = null;
        InventaryData._instance.enableLowpolyPins();
        InventaryData._instance.deactivateSecondPins();
        InventaryData._instance.deactivateSecondLane();
        InventaryData.deactivateFoulLineSecond();
        InventaryData.deactivateFoulLine();
        InventaryData.deactivateBumpersSecond();
        manReplayInterface.clearClones();
        switch (GameParams.getGameMode())
        {
            case GameModes.NONE:
            toUpperScreen(true);
            floatingMenuManager.activateFloatingMenu(true);
            break;
            case GameModes.COMPETE:
            toUpperScreen(true);
            floatingMenuManager.activateFloatingMenu(true);
            break;
            default:
            toUpperScreen(true);
            if (!_fromLobby)
            {
                delegateUnhadnled();
            }
            else
            {
                floatingMenuManager.activateFloatingMenu(true);
            }
            break;
        }
    }

    /// <summary>
    /// Rotates dragger back.
    /// </summary>
    public void rotateDraggerBack()
    {
        // Sets the dragger's z rotation back to 0, undoing the 90 or 270 that rotateDragger
        // applies, and hides both dragger copies.
        ballDrag.SetActive(true);
        Vector3 _angle = ballDrag.transform.localEulerAngles;
        _angle.z = 0;
        ballDrag.transform.localEulerAngles = _angle;
        draggerBallSelect[0].SetActive(false);
        draggerBallSelect[1].SetActive(false);
    }

    /// <summary>
    /// Schedules a Reset through resetTimer after a failed throw, stopping and clearing the
    /// recording. nextFrame false arms the full waiteForReset delay, and only when no reset is
    /// pending. nextFrame true shortens any pending delay to 0.001 s, so 0.6 s left becomes 0.001.
    /// Update's end checks wait while resetTimer is not zero.
    /// </summary>
    public void toUpperScreenFail(bool nextFrame)
    {
        if (!nextFrame)
        {
            if (resetTimer == 0f)
            {
                replayManager.Clear();
                replayManager.stopRecord();
                resetTimer = waiteForReset;
            }
        }
        else if (resetTimer == 0f || resetTimer > 0.001f)
        {
            replayManager.Clear();
            replayManager.stopRecord();
            resetTimer = 0.001f;
        }
    }

    public Glove getCurrentGlove()
    {
        // Always glove id 1, whatever glove item is equipped.
        var _glove = InventaryData._instance.getGloveByID(1);
        return _glove;
    }

    /// <summary>
    /// Delegates unhandled message to appropriative place.
    /// </summary>
    public void delegateUnhadnled()
    {
        delegateUnhadnled(false);
    }
    /// <summary>
    /// Decides the next step after a tap or a finished sequence. Nothing happens while dragging, at
    /// the ball returner, or in any position other than START_POS and REPLAYER. In REPLAYER it only
    /// skips a playing multiplayer replay. At START_POS each mode chooses between ball selection
    /// (changeBall), going back to the lane with the selected ball (backToScene with momentally as
    /// instant), or a mode-specific step.
    /// </summary>
    public void delegateUnhadnled(bool momentally)
    {
        if (DragManager.dragging)
            return;
        if (GameParams.playerLocation != PLAYER_STATE.BALL_RETURNER)
        {
            if (GameParams.playerLocation != PLAYER_STATE.REPLAYER)
            {
                if (GameParams.playerLocation == PLAYER_STATE.START_POS)
                {
                    switch (GameParams.getGameMode())
                    {
                        case GameModes.FUN:
                        // restartGameComplite runs first. Once a game has ended it sets FreezeTap,
                        // which blocks the rest of this branch until a later tap, more than
                        // TapDelay seconds on, restarts the game.
                        restartGameComplite();
                        if (!FreezeTap)
                        {
                            // After a finished throw the player goes to ball selection. If a ball
                            // is already chosen, the camera x is reset and the player returns
                            // straight to the lane. Otherwise the player goes to selection.
                            if (inUpperScreenAfterFail)
                            {
                                GetComponent<Animation>().Stop();
                                draggable = true;
                                changeBall(false);
                            }
                            else if (ClientItemManager.selectedBallID != -1)
                            {
                                moveCameraX.setPosition(0, moveCamera1.getIntialX());
                                backToScene(momentally);
                            }
                            else
                            {
                                changeBall(false);
                            }
                        }
                        break;
                        case GameModes.COMPETE:
                        bool isEndOfGame = false;
                        // Reads the end-of-game flag from the session matching our player number.
                        // Turns go ahead only when H2HManager allows a throw. When it does not and
                        // the match is over, the view goes up and the selection is dropped.
                        if (H2HManager.ourPlayerNumber == 1)
                        {
                            isEndOfGame = infoManager.session_pl1.getLastGame().endOfGame;
                        }
                        else
                        {
                            isEndOfGame = infoManager.session_pl2.getLastGame().endOfGame;
                        }
                        if (H2HManager.allowedToThrough && !isEndOfGame)
                        {
                            if (inUpperScreenAfterFail)
                            {
                                GetComponent<Animation>().Stop();
                                draggable = true;
                                changeBall(false);
                            }
                            else if (ClientItemManager.selectedBallID != -1)
                            {
                                moveCameraX.setPosition(0, moveCamera1.getIntialX());
                                backToScene(momentally);
                            }
                            else
                            {
                                changeBall(false);
                            }
                        }
                        else
                        {
                            if (H2HManager.endOfGame)
                            {
                                GetComponent<Animation>().Stop();
                                draggable = true;
                                toUpperScreen(true);
                                ClientItemManager.selectedBallID = -1;
                            }
                        }
                        break;
                        case GameModes.TRAIN:
                        restartGameComplite();
                        if (inUpperScreenAfterFail)
                        {
                            GetComponent<Animation>().Stop();
                            draggable = true;
                            // Position -1 means practice has no position left, so the flow leaves
                            // to NONE.
                            if (OfflinePracticeInfo.currentPostion == -1)
                            {
                                toUpperScreen(true);
                                switchToNone();
                            }
                            else
                            {
                                switch (OfflinePracticeInfo.practiceState)
                                {
                                    case OfflinePracticeInfo.PracticeStates.BEFORE_THROUGHT:
                                    switch (OfflinePracticeInfo.prType)
                                    {
                                        case OfflinePracticeInfo.PracticeType.MANUAL:
                                        changeBall(false);
                                        break;
                                        case OfflinePracticeInfo.PracticeType.PRESET:
                                        case OfflinePracticeInfo.PracticeType.PRESET_SELTENOR:
                                        // A preset position whose demonstration has not played yet
                                        // draws its trajectory and plays the demonstration at slow
                                        // factor 6 until release. Once it has played, the practice
                                        // replay is stopped and the player selects a ball.
                                        if (_positionPlayed != OfflinePracticeInfo.currentPostion)
                                        {
                                            int num = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion].number;
                                            JasonButton.SetActive(true);
                                            KegsAwailable kegs = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion];
                                            InventaryData._instance.path.GetComponent<PathClassDraw>().Draw(GameParams.trajectoryDef[kegs.number], ForCalculations.res[kegs.number], true);

                                            playReplayInScene(OfflinePracticeInfo.getReplayPathById(num), true);
                                            multiplayerReplay.setSlowFactor(6);
                                            multiplayerReplay.slowUntilRelease = true;
                                        }
                                        else
                                        {
                                            replayPractice.endReplay = null;
                                            replayPractice.stopRecorded(false);
                                            infoManager.updateTopScreenGUI(true);
                                            changeBall(false);
                                        }
                                        break;
                                    }
                                    break;
                                    case OfflinePracticeInfo.PracticeStates.AFTER_THROUGHT:
                                    toUpperScreen(true);
                                    // After a throw, practice moves on to the next position and
                                    // updates the pins on the drawn path without a new
                                    // demonstration.
                                    OfflinePracticeInfo.switchToNewPositionID();
                                    infoManager.updateTopScreenGUI(true);
                                    if (OfflinePracticeInfo.currentPostion != -1)
                                    {

                                        KegsAwailable kegs = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion];
                                        InventaryData._instance.path.GetComponent<PathClassDraw>().UpdatePins(ForCalculations.res[kegs.number], true);
                                    }
                                    break;
                                }
                            }
                        }
                        else if (ClientItemManager.selectedBallID != -1)
                        {
                            moveCameraX.setPosition(0, moveCamera1.getIntialX());
                            backToScene(momentally);
                        }
                        else
                        {
                            switch (OfflinePracticeInfo.prType)
                            {
                                case OfflinePracticeInfo.PracticeType.MANUAL:
                                changeBall(false);
                                break;
                                case OfflinePracticeInfo.PracticeType.PRESET:
                                case OfflinePracticeInfo.PracticeType.PRESET_SELTENOR:
                                if (_positionPlayed != OfflinePracticeInfo.currentPostion)
                                {
                                    int num = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion].number;
                                    JasonButton.SetActive(true);
                                    KegsAwailable kegs = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion];
                                    InventaryData._instance.path.GetComponent<PathClassDraw>().Draw(GameParams.trajectoryDef[kegs.number], ForCalculations.res[kegs.number], true);

                                    playReplayInScene(OfflinePracticeInfo.getReplayPathById(num), true);
                                    multiplayerReplay.setSlowFactor(6);
                                    multiplayerReplay.slowUntilRelease = true;
                                }
                                else
                                {
                                    replayPractice.endReplay = null;
                                    replayPractice.stopRecorded(false);
                                    infoManager.updateTopScreenGUI(true);
                                    changeBall(false);
                                }
                                break;
                            }
                        }
                        break;
                        case GameModes.HOTSPLITS:
                        break;
                        case GameModes.NONE:
                        // In NONE, the player is parked on the upper screen and the small-screen
                        // monitor opens.
                        GetComponent<Animation>().Stop();
                        draggable = true;
                        toUpperScreen(true);
                        ClientItemManager.selectedBallID = -1;
                        toSmallScreenMonitor();
                        break;
                        case GameModes.TUTORIAL:
                        Debug.LogError(GameParams.getGameSubMode());
                        Debug.LogError(TutorialManager._instance.currentStep.typeOfStep);
                        // The tutorial step is checked first. STRIKE_LINE1 opens ball selection,
                        // picks the returner ball with a fixed item_id, jumps to POCKET and
                        // returns early. Otherwise each submode check in order moves the tutorial
                        // to a later submode or step.
                        if (TutorialManager._instance.currentStep.typeOfStep == TutorialManager.TutorialSteps.STRIKE_LINE3)
                        {
                            TutorialManager._instance.ApplyState();
                        }
                        if (TutorialManager._instance.currentStep.typeOfStep == TutorialManager.TutorialSteps.STRIKE_LINE1)
                        {
                            TutorialManager._instance.ApplyState();
                            selectBall();
                            Models.mdl_Item ball1 = null;
                            foreach (KeyValuePair<int, Models.mdl_Item> _ball in ClientItemManager.getBallsOnReturner())
                            {
                                if (_ball.Value.item_id == 55)
                                {
                                    ball1 = _ball.Value;
                                }
                            }
                            chooseBall(ball1.base_ide);
                            TutorialManager._instance.SetStep(TutorialManager.TutorialSteps.POCKET);
                            return;
                        }
                        if (GameParams.getGameSubMode() == GameSubMode.TUTORIAL_1)
                        {
                            GameParams.setGameModeSubmode(GameModes.TUTORIAL, GameSubMode.TUTORIAL_3);
                            floatingMenuManager.activateFloatingMenu(true);
                            TutorialManager._instance.SetStep(TutorialManager.TutorialSteps.NEW_LEVEL);
                        }
                        if (GameParams.getGameSubMode() == GameSubMode.TUTORIAL_2)
                        {
                            TutorialManager._instance.SetStep(TutorialManager.TutorialSteps.POCKET);
                            TutorialManager._instance.ApplyState();
                        }
                        if (GameParams.getGameSubMode() == GameSubMode.TUTORIAL_TRYRELEASE_2)
                        {
                            TutorialManager._instance.CloseStep();
                            TutorialManager._instance.SetStep(TutorialManager.TutorialSteps.ONE_TO_ONE_SELECT);
                            GameParams.setGameModeSubmode(GameModes.TUTORIAL, GameSubMode.TUTORIAL_4);
                            floatingMenuManager.activateFloatingMenu(true);
                        }
                        break;
                    }
                }
            }
            else
            {
                if (multiplayerReplay.isPlaying())
                {
                    skipMultiplayerReplay();
                }
            }
        }
    }

    /// <summary>
    /// Plays the second player's throws while it is not the first player's turn, repeating every
    /// second through BetterInvoke until both games have ended, then hands control to
    /// delegateUnhadnled. The new int[10] lists no standing kegs.
    /// </summary>
    public void tutorialBotTurn()
    {
        Debug.Log("Bot throught invoke");
        if (!infoManager.isFirstPlayer)
        {
            bool endOfGame = false;
            int old_score = infoManager.session_pl1.getLastGame().getScore();
            int noob_score = infoManager.session_pl2.getLastGame().getScore();
            // The bot's count comes from Random.Range(0, min(5, floor(lead/2))), whose int form
            // excludes the upper bound. A 10-point lead gives 0 to 4. A lead of 0 or 1 gives
            // Range(0,0), which returns 0.
            int newFoul = UnityEngine.Random.Range(0, Mathf.Min(5, Mathf.FloorToInt((old_score - noob_score) / 2f)));
            Debug.Log("Make throught");
            uint finalScore = 0;
            infoManager.ProcessThrow(newFoul, crossedFall, new int[10], replayManager, infoManager.isFirstPlayer, ref endOfGame, ref finalScore);
            infoManager.ifSwitchNeeded(endOfGame);
            infoManager.updateTopScreenGUI(infoManager.isFirstPlayer);
            if (!endOfGame && (!infoManager.session_pl1.getLastGame().endOfGame || !infoManager.session_pl2.getLastGame().endOfGame))
            {
                this.BetterInvoke(() => tutorialBotTurn(), 1.0f);
            }
            else
            {
                delegateUnhadnled();
            }
        }
    }

    /// <summary>
    /// Throught the ball using practice program.
    /// </summary>
    public void throughtBallPracticeComplete()
    {
        // Makes a computer throw for the current practice position. It uses the selected ball, or
        // the reference ball when none is selected, and goes through ball selection when the
        // player is elsewhere. Then it resets, dresses glove and shoes, and sets ComputerThrought
        // before the throw.
        int backUpBall = ClientItemManager.REFERENCE_BALL_ID;
        if (ClientItemManager.selectedBallID != -1)
        {
            backUpBall = ClientItemManager.selectedBallID;
        }
        switch (GameParams.playerLocation)
        {
            case PLAYER_STATE.BUTTOM_MONITOR:
            case PLAYER_STATE.BALL_RETURNER:
            chooseBall(backUpBall);
            break;
            case PLAYER_STATE.UPPER_SCREEN:
            case PLAYER_STATE.START_POS:
            case PLAYER_STATE.THROWING:
            case PLAYER_STATE.ON_PINDECK:
            case PLAYER_STATE.REPLAYER:
            selectBall();
            chooseBall(backUpBall);
            break;
        }
        OfflinePracticeInfo.ComputerThrought = true;
        Reset(false, false, false);
        this.updateGloves();
        updateShoes();
        moveCamera1.ResetCam(false);
        var position = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion];
        Debug.Log(position.number);
        TrajectoryDefinition traj;
        if (position.number == -1)
        {
            // Position number -1 falls back to trajectory definition 0.
            traj = GameParams.trajectoryDef[0];
        }
        else
        {
            traj = GameParams.trajectoryDef[position.number];
        }
        // Builds the lane line through (startX, 0) and (endX, endY) and finds where it crosses
        // start_line. For example, startX 0, endX 1, endY 18 gives slope 18 and intercept 0, and
        // start_line -2 gives x ≈ -0.111. A vertical line gives slope 0 and keeps x = startX.
        Vector3 start = new Vector3(traj.startX, 0, ballRadius);
        Vector3 finish = new Vector3(traj.endX, traj.endY, ballRadius);
        Vector3 velocity = maxVelocitySound / 3.6f * (finish - start).normalized;
        float slope;
        if (traj.startX - traj.endX != 0)
        {
            slope = (-traj.endY) / (traj.startX - traj.endX);
        }
        else
        {
            slope = 0f;
        }
        float intercept = -slope * traj.startX;
        float b_pos_x;
        if (slope != 0)
        {
            b_pos_x = (start_line - intercept) / slope;
        }
        else
        {
            b_pos_x = traj.startX;
        }

        Vector3 beginPosition = new Vector3(b_pos_x, start_line, ballRadius);
        mdl_Item_Ball ball = (mdl_Item_Ball)ClientItemManager.getItem(backUpBall);
        mdl_Shop_Item_Ball shop_ball = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(ball);
        // The speed passed is 0.5·maxVelMeasured, because the maxVelocitySound factors cancel
        // whenever it is not zero. Both points are shifted by the same constant in x, and
        // recording starts right after with glove 1 bound.
        ballDrag.GetComponent<MoveUntilPosition>().startDraggerMoveTest(0.5f * (maxVelocitySound * maxVelMeasured / maxVelocitySound), beginPosition - new Vector3(-0.1277274f, 0, 0), start - new Vector3(-0.1277274f, 0, 0));
        Glove gl = getCurrentGlove();
        replayManager.objects[replayManager.gloveRender] = gl.model[(int)ball.spinType].transform;
        replayManager.startRecord();
    }

    public void setBallPhysParams()
    {
        // Does nothing when no ball is selected (-1).
        if (ClientItemManager.selectedBallID != -1)
            setBallPhysParams(ClientItemManager.selectedBallID);
    }

    /// <summary>
    /// Sets the sphere's center of mass and inertia tensor from the ball item and its shop data. An
    /// identity tensor rotation keeps the tensor's axes on the body axes.
    /// </summary>
    public void setBallPhysParams(int ballID)
    {
        mdl_Item_Ball ball = (mdl_Item_Ball)ClientItemManager.getItem(ballID);
        mdl_Shop_Item_Ball shop_ball = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(ball);
        Vector3 center = BallDescription.getCenterMass(ball, shop_ball);
        sphere.GetComponent<Rigidbody>().centerOfMass = center;
        sphere.GetComponent<Rigidbody>().inertiaTensor = BallDescription.getInertia(ball, shop_ball);
        sphere.GetComponent<Rigidbody>().inertiaTensorRotation = Quaternion.identity;
    }

    /// <summary>
    /// Resets ball physics.
    /// </summary>
    public void ResetBallPhysics()
    {
        // Puts the sphere over the ball slot of the current lane, raised by initialBallHeight,
        // with identity rotation, and makes it kinematic until the launch or ballFallOnTheLane.
        // The slot x is (slot-1)·one_desc + one_desc/2 - road_width/2. For example, one_desc
        // 0.027, width 1.054 and slot 20 give 0.513 + 0.0135 - 0.527 = -0.0005.
        Quaternion _q = Quaternion.identity;
        sphere.transform.position = new Vector3((ball_position[RoadChanger.getCurrentLaneGame()] - 1) * GameParams.one_desc + GameParams.one_desc / 2f - GameParams.m_road_width / 2f, ball_y, ballRadius + initialBallHeight);
        sphere.transform.rotation = _q;
        if (sphere_render)
        {
            sphere_render.transform.position = sphere.transform.position;
            sphere_render.transform.rotation = _q;
        }
        InventaryData.resetRigidBody(sphere);
        setBallPhysParams();
        sphere.GetComponent<Rigidbody>().isKinematic = true;
    }

    /// <summary>
    /// Clears every per-throw flag so the next throw starts clean: foul state, mirror flag, end
    /// detection, sound flags, resetTimer, pinsetter flag and release state. The tags on the
    /// dragger and on all glove models go back to "Y" after FixedUpdate set the dragger to "N", and
    /// foot colliders come back on after setDistAndVVVV turned them off.
    /// </summary>
    public void ResetParams()
    {
        noPinCollection = false;
        man.resetBallParams();
        man.ballFallOnApprouch = false;
        man.ballFirstFall = false;
        _quickReplay = false;
        BallSoundManager.currentThrough = null;
        over_foul = 0;
        crossedFall = false;
        draggable = true;
        InventaryData.deactivateFoulLine();
        isMirroredThrough = false;

        end = false;
        startLerp = false;
        madeEndLevelAction = false;
        ballDrag.tag = "Y";
        foreach (Glove gl in InventaryData._instance.gloves)
        {
            for (int i = 0; i < gl.model.Length; i++)
            {
                gl.model[i].tag = "Y";
            }
        }
        foreach (GameObject go in foot_colliders)
        {
            go.SetActiveRecursively(true);
        }
        inUpperScreenAfterFail = false;
        playedFallSound = false;
        BallOnReturner.firstCollision = false;
        BallOnReturner.secondCollision = false;
        ballInHole = false;
        resetTimer = 0f;
        grabliWentDown = false;
        // Lane friction is zeroed on each reset.
        man.road_material.dynamicFriction = 0f;
        man.road_material.staticFriction = 0f;
        velocityRotation = Vector3.zero;
        releaseBall = false;
    }

    public void ResetSounds()
    {
        foreach (AudioFader af in toStop)
        {
            af.FadeOut();
        }
    }

    /// <summary>
    /// Ball physics first, then flags, then the dragger at its saved or default spot.
    /// </summary>
    public void ResetBall()
    {
        ResetBallPhysics();
        ResetParams();
        ResetDragger(false);
    }
    /// <summary>
    /// Resets sounds and pindeck and pinsetter renderers.
    /// </summary>
    public void ResetPindeckAndPinsetter()
    {
        // Hides every pinsetter copy and every pindeck copy. Null entries are skipped.
        foreach (GameObject go in InventaryData._instance.pinseterJalmeriaRenderer)
        {
            if (go)
                go.SetActiveRecursively(false);
        }
        foreach (GameObject go in InventaryData._instance.pindeckJalmeriaRenderer)
        {
            if (go)
                go.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Places the dragger at its start x. A strike position saved for the current ball is used only
    /// when there is a ball, the saved position is non-zero, initial is false, the mode is not
    /// TUTORIAL, and a subscription service item sets player_traction_flag. Otherwise it uses the
    /// slot x minus ballXDisplacement, or a fixed x in the first-login tutorial step.
    /// </summary>
    public void ResetDragger(bool initial)
    {
        Vector3 pos;
        Models.mdl_Item_Ball ball = ClientItemManager.getCurrentBall();
        Vector3 position = Vector3.zero;
        if (ball != null)
            position = PositionSave.getSavedPosition(0, ClientItemManager.selectedBallID, ball);
        // traction stays true, which selects the default position, unless some subscribed
        // service's shop item has player_traction_flag set.
        bool traction = true;
        mdl_Services service = null;
        if (ItemManager.player_inventory != null && ItemManager.player_inventory.services != null)
        {
            if (ItemManager.player_inventory.services.TryGetValue(OfferType.Subscription, out service))
            {
                if (service.service != null)
                {
                    foreach (KeyValuePair<ServiceType, mdl_Item_Service> actSer in service.service)
                    {
                        mdl_Shop_Item_Service actualService = (mdl_Shop_Item_Service)ClientItemManager.getShopItemById(actSer.Value.item_id, GameModes.COMPETE, GameSubMode.MODE1);
                        if (actualService != null && actualService.player_traction_flag)
                        {
                            traction = false;
                            break;
                        }
                    }
                }
            }
        }
        if (traction || ball == null || position == Vector3.zero || initial || GameParams.getGameMode() == GameModes.TUTORIAL)
        {
            pos = new Vector3((ball_position[RoadChanger.getCurrentLaneGame()] - 1) * GameParams.one_desc + GameParams.one_desc / 2f - GameParams.m_road_width / 2f - ballXDisplacement, ball_y, 0);
            if (GameParams.getGameMode() == GameModes.TUTORIAL && TutorialManager._instance.currentStep.typeOfStep == TutorialManager.TutorialSteps.FIRST_LOGIN_WITHIN_BALL)
            {
                pos.x = -0.53f;
            }
            // positionStart stays zero for a default placement, so a strike thrown from here is
            // saved as the zero vector.
            positionStart = Vector3.zero;
        }
        else
        {
            pos = new Vector3(position.x, ball_y, 0);
            positionStart = pos;
        }
        // DragManager may adjust x before the dragger is moved.
        _dragManager.checkPositionX(ref pos);
        ballDrag.transform.position = pos;
    }

    public void ResetAnimation()
    {
        if (InventaryData._instance.grabli_model)
            InventaryData._instance.grabli_model.GetComponent<PinSetterManager>().ResetPinsetter();
    }

    /// <summary>
    /// doSelectBall true only opens ball selection and skips the rest. Otherwise kegs are placed,
    /// then ball, dragger, flags, pinsetter and recording are reset, and the player ends at
    /// START_POS.
    /// </summary>
    public void Reset(bool doSelectBall, bool doNotDropKegs, bool doGloveUpdate)
    {
        ResetSounds();
        if (doSelectBall)
        {
            selectBall();
        }
        else
        {
            enablePhysObjects();
            // doNotDropKegs false recomputes a fresh layout from mode state. true keeps the kegs
            // array and only mirrors it for a mirrored throw. With noPinCollection the kegs are
            // left where they are and the next FixedUpdate stops them.
            if (!noPinCollection)
            {
                if (!doNotDropKegs)
                {
                    placeKegs(false, true);
                }
                else
                {
                    placeKegs(isMirroredThrough, false);
                }
            }
            else
            {
                freezePins = true;
            }
            // placeKegs runs before ResetParams because it reads isMirroredThrough, which
            // ResetParams clears.
            ResetBallPhysics();
            ResetDragger(false);
            ResetParams();
            ResetAnimation();
            ResetPindeckAndPinsetter();

            replayManager.Clear();
            replayManager.stopRecord();
            if (doGloveUpdate)
            {
                this.updateGloves();
            }
            moveCamera1.ResetCam(true);
            GameParams.playerLocation = PLAYER_STATE.START_POS;
        }
    }

    /// <summary>
    /// Moves the player to the ball returner. It turns the dragger toward this lane's return with
    /// the select camera, hides glove, foul line and ball renderers, and disables the main camera.
    /// A previously selected ball rolls back onto the returner and the oil map is reloaded and
    /// saved. Otherwise all returner balls are shown.
    /// </summary>
    public void selectBall()
    {
        ballDrag.SetActive(true);
        rotateDragger(RoadChanger.getCurrentLaneGame(), true);
        updateShoes();
        InventaryData.deactivateGloves();
        InventaryData.deactivateFoulLine();
        InventaryData.deactivateBallRenderers();
        GameParams.playerLocation = PLAYER_STATE.BALL_RETURNER;
        mainCamera.GetComponent<Animation>().Stop();
        mainCamera.enabled = false;
        setSizeOfMain(FULL_SIZE, false);
        if (ClientItemManager.selectedBallID != -1)
        {
            ballInBascet.Play();
            InventaryData._instance.roolOutCurBallReturner(vikatPosition.transform.position);
            oilGenerator.reloadCurrentOilMap();
            oilGenerator.saveCurrentOilMap();
        }
        else
        {
            InventaryData._instance.activateAllOnReturner();
        }
        ballReturnerCollider.SetActiveRecursively(false);
        infoManager.UpdateSelectedLane();
    }

    /// <summary>
    /// Behaves like rotateDragger(RoadChanger.getCurrentLaneGame(), false), apart from the log
    /// line: the select camera is never turned on.
    /// </summary>
    public void rotateDragger()
    {
        Vector3 lookingAngle = ballDrag.transform.localEulerAngles;
        switch (RoadChanger.getCurrentLaneGame())
        {
            case 0:
            lookingAngle.z = 270;
            ballDrag.transform.localEulerAngles = lookingAngle;
            ballDrag.transform.position = new Vector3(footSelectPosition[0].position.x, footSelectPosition[0].position.y, ballDrag.transform.position.z);
            if (GameParams.getGameMode() == GameModes.FUN)
            {
                switch (infoManager.getGameType())
                {
                    case GameType.ONE_PLAYER:
                    if (draggerBallSelect[0].activeSelf)
                    {
                        draggerBallSelect[0].SetActive(false);
                        draggerBallSelect[1].SetActive(false);
                    }
                    break;
                    case GameType.TWO_PLAYER:
                    lookingAngle.z = 90;
                    if (draggerBallSelect[0].activeSelf)
                    {
                        draggerBallSelect[0].SetActive(false);
                        draggerBallSelect[1].SetActive(true);
                    }
                    draggerBallSelect[1].transform.localEulerAngles = lookingAngle;
                    draggerBallSelect[1].transform.position = new Vector3(footSelectPosition[1].position.x, footSelectPosition[1].position.y, ballDrag.transform.position.z);
                    break;
                }
            }
            else
            {
                if (draggerBallSelect[0].activeSelf)
                {
                    draggerBallSelect[0].SetActive(false);
                    draggerBallSelect[1].SetActive(false);
                }
            }
            break;
            case 1:
            lookingAngle.z = 90;
            ballDrag.transform.localEulerAngles = lookingAngle;
            ballDrag.transform.position = new Vector3(footSelectPosition[1].position.x, footSelectPosition[1].position.y, ballDrag.transform.position.z);
            if (GameParams.getGameMode() == GameModes.FUN)
            {
                switch (infoManager.getGameType())
                {
                    case GameType.ONE_PLAYER:
                    if (draggerBallSelect[0].activeSelf)
                    {
                        draggerBallSelect[0].SetActive(false);
                        draggerBallSelect[1].SetActive(false);
                    }
                    break;
                    case GameType.TWO_PLAYER:
                    lookingAngle.z = 270;
                    if (!draggerBallSelect[0].activeSelf)
                    {
                        draggerBallSelect[0].SetActive(true);
                        draggerBallSelect[1].SetActive(false);
                    }
                    draggerBallSelect[0].transform.localEulerAngles = lookingAngle;
                    draggerBallSelect[0].transform.position = new Vector3(footSelectPosition[0].position.x, footSelectPosition[0].position.y, ballDrag.transform.position.z);
                    break;
                }
            }
            else
            {
                if (draggerBallSelect[0].activeSelf)
                {
                    draggerBallSelect[0].SetActive(false);
                    draggerBallSelect[1].SetActive(false);
                }
            }
            break;
        }
    }

    /// <summary>
    /// Lane 0 turns the dragger to 270° at footSelectPosition[0], and lane 1 turns it to 90° at
    /// footSelectPosition[1]. Other values of line change nothing. In two-player FUN the copy at
    /// the other foot position is posed facing the other way.
    /// </summary>
    public void rotateDragger(int line, bool activateCamera = true)
    {
        Debug.Log("Rotate");
        Vector3 lookingAngle = ballDrag.transform.localEulerAngles;
        switch (line)
        {
            case 0:
            lookingAngle.z = 270;
            ballDrag.transform.localEulerAngles = lookingAngle;
            ballDrag.transform.position = new Vector3(footSelectPosition[0].position.x, footSelectPosition[0].position.y, ballDrag.transform.position.z);
            if (GameParams.getGameMode() == GameModes.FUN)
            {
                switch (infoManager.getGameType())
                {
                    case GameType.ONE_PLAYER:
                    if (draggerBallSelect[0].activeSelf)
                    {
                        draggerBallSelect[0].SetActive(false);
                        draggerBallSelect[1].SetActive(false);
                    }
                    if (activateCamera)
                        cameraSelect.SetActive(true);
                    break;
                    case GameType.TWO_PLAYER:
                    // The angle changes after the dragger's own rotation was applied, so only the
                    // copy receives it.
                    lookingAngle.z = 90;
                    if (draggerBallSelect[0].activeSelf)
                    {
                        draggerBallSelect[0].SetActive(false);
                        draggerBallSelect[1].SetActive(true);
                    }
                    draggerBallSelect[1].transform.localEulerAngles = lookingAngle;
                    draggerBallSelect[1].transform.position = new Vector3(footSelectPosition[1].position.x, footSelectPosition[1].position.y, ballDrag.transform.position.z);
                    if (activateCamera)
                        cameraSelect.SetActive(true);

                    break;
                }
            }
            else
            {
                if (draggerBallSelect[0].activeSelf)
                {
                    draggerBallSelect[0].SetActive(false);
                    draggerBallSelect[1].SetActive(false);
                }
                if (activateCamera)
                    cameraSelect.SetActive(true);
            }
            break;
            case 1:
            lookingAngle.z = 90;
            ballDrag.transform.localEulerAngles = lookingAngle;
            ballDrag.transform.position = new Vector3(footSelectPosition[1].position.x, footSelectPosition[1].position.y, ballDrag.transform.position.z);
            if (GameParams.getGameMode() == GameModes.FUN)
            {
                switch (infoManager.getGameType())
                {
                    case GameType.ONE_PLAYER:
                    if (draggerBallSelect[0].activeSelf)
                    {
                        draggerBallSelect[0].SetActive(false);
                        draggerBallSelect[1].SetActive(false);
                    }
                    if (activateCamera)
                        cameraSelect.SetActive(true);

                    break;
                    case GameType.TWO_PLAYER:
                    lookingAngle.z = 270;
                    if (!draggerBallSelect[0].activeSelf)
                    {
                        draggerBallSelect[0].SetActive(true);
                        draggerBallSelect[1].SetActive(false);
                    }
                    draggerBallSelect[0].transform.localEulerAngles = lookingAngle;
                    draggerBallSelect[0].transform.position = new Vector3(footSelectPosition[0].position.x, footSelectPosition[0].position.y, ballDrag.transform.position.z);
                    if (activateCamera)
                        cameraSelect.SetActive(true);
                    break;
                }
            }
            else
            {
                if (draggerBallSelect[0].activeSelf)
                {
                    draggerBallSelect[0].SetActive(false);
                    draggerBallSelect[1].SetActive(false);
                }
                if (activateCamera)
                    cameraSelect.SetActive(true);
            }
            break;
        }
    }

    /// <summary>
    /// Resets afterFirstUP to a full rack. It restarts the session when doClear is true, or when
    /// the saved game's frame count no longer matches the FRAME_COUNT setting. Then it clears the
    /// selection and refreshes lights and shoes.
    /// </summary>
    public void restartGame(bool doClear = true)
    {
        cleanPins();
        if (doClear)
            infoManager.reStart();
        else
        {
            if (infoManager.session_pl1.getLastGame().FRAME_COUNT != GameParams.GetSetting(SettingType.FRAME_COUNT))
                infoManager.reStart();
        }
        ClientItemManager.selectedBallID = -1;
        manageLightsOverPindeck();
        updateShoes();

        dontResetInSelectBall = false;
    }

    /// <summary>
    /// Two-tap restart for a finished game. The first tap sets FreezeTap and stamps the time. A tap
    /// more than TapDelay later restarts the game and clears the flag, and a tap before that
    /// changes nothing. Taps at 10.0 s and 12.0 s only arm; a third at 13.5 s restarts. While the
    /// game runs, FreezeTap is just cleared.
    /// </summary>
    public void restartGameComplite()
    {
        if(infoManager.endOfGame())
        {
            // A finished game drops to 30 fps with vsync off; startFun sets 60 again.
            Application.targetFrameRate = 30;
            QualitySettings.vSyncCount = 0;
            if (!FreezeTap)
            {
                FreezeTap = true;
                LastTapTime = Time.realtimeSinceStartup;
            }
            else
            {
                if (CheckFreezeDelay())
                {
                    FreezeTap = false;
                    LastTapTime = Time.realtimeSinceStartup;
                    restartGame(true);
                }
            }
        }
        else
        {
            FreezeTap = false;
        }
    }

    /// <summary>
    /// Refreshes the indication marks on the ball and its mirror only when the selected ball and
    /// its shop data both resolve.
    /// </summary>
    public void prepareIndicationBall()
    {
        if (ClientItemManager.selectedBallID != -1)
        {
            mdl_Item_Ball ball = (mdl_Item_Ball)ClientItemManager.getItem(ClientItemManager.selectedBallID);

            if (ball != null)
            {
                mdl_Shop_Item_Ball shopBall = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(ball);
                if (shopBall != null)
                {
                    BallDescription.prepareIndication(InventaryData._instance.ballRenderer, ball.drillingRotationC[(int)ball.spinType], ball.angularVelocityRotationC[(int)ball.spinType], shopBall.centerMassRotation[(int)ball.spinType]);
                    BallDescription.prepareIndication(InventaryData._instance.mirrorRenderer, ball.drillingRotationC[(int)ball.spinType], ball.angularVelocityRotationC[(int)ball.spinType], shopBall.centerMassRotation[(int)ball.spinType]);
                }
            }
        }
    }

    /// <summary>
    /// Dresses the in-hand ball for the selected ball. It hides other renderers and this ball on
    /// the returner, prepares the ball, mirror, pin and glove renderers, puts the ball renderer on
    /// the sphere's pose, makes it sphere_render for Update and ReleaseBall, sets the sphere mass,
    /// and points the camera at it.
    /// </summary>
    void updateBallAfterSelection()
    {
        InventaryData.deactivateBallRenderers();
        InventaryData._instance.deactivateBallOnReturner(ClientItemManager.selectedBallID);
        mdl_Item_Ball ball = (mdl_Item_Ball)ClientItemManager.getItem(ClientItemManager.selectedBallID);
        mdl_Shop_Item_Ball shop_ball = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(ball);
        mdl_Shop_Item_Pins pins = (mdl_Shop_Item_Pins)ClientItemManager.getShopItem(ClientItemManager.getCurrentPins());
        mdl_Shop_Item_Gloves gloves = (mdl_Shop_Item_Gloves)ClientItemManager.getShopItem(ClientItemManager.getCurrenGlove());

        InventaryData._instance.ballRenderer.SetActive(true);
        InventaryData._instance.mirrorRenderer.SetActive(true);
        InventaryData._instance.ballRenderer.transform.rotation = Quaternion.identity;
        InventaryData._instance.prepareBallRenderer(InventaryData._instance.ballRenderer, shop_ball);
        InventaryData._instance.prepareBallRenderer(InventaryData._instance.mirrorRenderer, shop_ball);
        InventaryData._instance.preparePinRenderer(pins);
        InventaryData._instance.prepareGloveRenderer(getCurrentGlove().model[(int)ball.spinType], gloves);

        BallDescription.prepareIndication(InventaryData._instance.ballRenderer, ball.drillingRotationC[(int)ball.spinType], ball.angularVelocityRotationC[(int)ball.spinType], shop_ball.centerMassRotation[(int)ball.spinType]);
        BallDescription.prepareIndication(InventaryData._instance.mirrorRenderer, ball.drillingRotationC[(int)ball.spinType], ball.angularVelocityRotationC[(int)ball.spinType], shop_ball.centerMassRotation[(int)ball.spinType]);
        InventaryData._instance.ballRenderer.transform.position = sphere.transform.position;
        InventaryData._instance.ballRenderer.transform.rotation = sphere.transform.rotation;
        sphere_render = InventaryData._instance.ballRenderer;
        sphere.GetComponent<Rigidbody>().mass = BallDescription.getMass(shop_ball, ball);
        moveCamera1.target = sphere_render.transform;
    }

    internal void applyMassToBall()
    {
        mdl_Item_Ball ball = (mdl_Item_Ball)ClientItemManager.getItem(ClientItemManager.selectedBallID);
        mdl_Shop_Item_Ball shop_ball = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(ball);
        sphere.GetComponent<Rigidbody>().mass = BallDescription.getMass(shop_ball, ball);
    }

    /// <summary>
    /// Acts only at the ball returner. It selects idd, restores the main camera and the dragger,
    /// and sets the drag range from the ball's own and shop hook combined with its condition ratio,
    /// floored. It resets fully, or lightly when dontResetInSelectBall is set, then loads the saved
    /// release and ball trajectories into the two lines, or empties them.
    /// </summary>
    public void chooseBall(int idd)
    {
        if (GameParams.playerLocation == PLAYER_STATE.BALL_RETURNER)
        {
            infoManager.UpdateSelectedLane();
            ballVikatManager.deactivateBalls();
            ClientItemManager.selectedBallID = idd;
            cameraSelect.SetActiveRecursively(false);
            mainCamera.enabled = true;
            updateBallAfterSelection();
            rotateDraggerBack();
            InventaryData._instance.freezeOnReturnerObjects();
            ballReturnerCollider.SetActiveRecursively(true);
            Models.mdl_Item_Ball _t = ClientItemManager.getCurrentBall();
            Models.mdl_Shop_Item_Ball _gameBall = (Models.mdl_Shop_Item_Ball)ClientItemManager.getShopItemById(_t.item_id, GameModes.COMPETE, GameSubMode.MODE1);

            float ballHookForTrailings = _t.hook + _gameBall.hook;
            float trailingAngle = GameParams.getBallValueDurability(ballHookForTrailings, _t.conditionCurrent / _t.conditionMax);
                
            _dragManager.UpdateRangeForBallHook(Mathf.FloorToInt(trailingAngle));
            if (!dontResetInSelectBall)
            {
                Reset(false, false, false);
                this.updateGloves();
                updateShoes();
            }
            else
            {
                dontResetInSelectBall = false;
                ResetBallPhysics();
                ResetDragger(false);
                this.updateGloves();
                updateShoes();
            }
            moveCamera1.ResetCam(false);
            GameParams.playerLocation = PLAYER_STATE.START_POS;
            setSizeOfMain(HALF_SIZE, true);
            List<Vector3> releaseTraj = GameParams.loadTrajectory(TRAJECTORY_TYPE.RELEASE, ClientItemManager.selectedBallID);
            List<Vector3> ballTraj = GameParams.loadTrajectory(TRAJECTORY_TYPE.BALL, ClientItemManager.selectedBallID);
            if (releaseTraj != null && ballTraj != null)
            {
                InventaryData._instance.lineBall.positionCount = ballTraj.Count;
                InventaryData._instance.lineBall.SetPositions(ballTraj.ToArray());
                InventaryData._instance.lineThrought.positionCount = releaseTraj.Count;
                InventaryData._instance.lineThrought.SetPositions(releaseTraj.ToArray());
            }
            else
            {
                InventaryData._instance.lineBall.positionCount = 0;
                InventaryData._instance.lineThrought.positionCount = 0;
            }
            // In tutorial step STRIKE_LINE3 the lines are replaced with fixed two-point guides and
            // turned on.
            if (TutorialManager._instance.currentStep.typeOfStep == TutorialManager.TutorialSteps.STRIKE_LINE3)
            {
                InventaryData._instance.lineThrought.gameObject.SetActive(true);
                InventaryData._instance.lineBall.gameObject.SetActive(true);
                InventaryData._instance.lineThrought.positionCount = 2;
                InventaryData._instance.lineBall.positionCount = 2;
                InventaryData._instance.lineThrought.SetPositions(new Vector3[] { new Vector3(-0.149f, GameParams.trajStart, 0), new Vector3(-0.143f, 0, 0) });
                InventaryData._instance.lineBall.SetPositions(new Vector3[] { new Vector3(-0.143f, 0, 0), new Vector3(-0.111f, 18.38f, 0) });
                applySetting(SettingType.G_SHOW_TRAJECTORY, 1);
            }
        }
    }

    /// <summary>
    /// Puts ball and dragger back in place and re-dresses glove and shoes without touching kegs or
    /// recording.
    /// </summary>
    public void switchAfterBallRelease()
    {
        ResetBallPhysics();
        ResetDragger(false);
        this.updateGloves();
        updateShoes();
        moveCamera1.ResetCam(false);
    }

    /// <summary>
    /// Switches to the top screen from small.
    /// </summary>
    public void switchToTopScreenFromSmall()
    {
        // Leaves the returner or monitor view. It sets Connector.doReconnect, drops the selection,
        // turns the select camera's Camera on but its GameObject off, re-enables the main camera,
        // resets ball and dragger, goes to the upper screen and rebuilds the returner balls.
        floatingMenuManager.deactivateFloatingMenuScript(false);
        Connector.doReconnect = true;
        ClientItemManager.selectedBallID = -1;
        cameraSelect.GetComponent<Camera>().enabled = true;
        cameraSelect.SetActiveRecursively(false);
        mainCamera.enabled = true;
        setSizeOfMain(FULL_SIZE, false);
        rotateDraggerBack();
        ResetBallPhysics();
        ResetDragger(false);
        this.updateGloves();
        toUpperScreen(true);

        ballReturnerCollider.SetActiveRecursively(true);
        dontResetInSelectBall = false;
        InventaryData._instance.initBallsOnReturner(false);
    }

    /// <summary>
    /// Sets which kegs stand and puts them on the lane. Standing kegs go to the triangle at z
    /// -0.0005 with a random turn; removed kegs go to z -200. doRecalc rebuilds kegs for the mode
    /// before placing; otherwise the current kegs array is reused.
    /// </summary>
    void placeKegs(bool doMirror, bool doRecalc)
    {
        if (doRecalc)
        {
            for (int i = 0; i < InventaryData._instance.kegels_renderers.Length; i++)
            {
                InventaryData._instance.kegels_renderers[i].SetActive(true);
            }
            switch (GameParams.getGameMode())
            {
                case GameModes.FUN:
                case GameModes.TUTORIAL:
                InventaryData._instance.path.SetActive(false);
                // Equal counts mean the first throw of the frame, since endThrought derives
                // throughid as attemptsCount - curAttemptsCount + 1. That gives a full rack;
                // otherwise the rack comes from afterFirstUP.
                if (infoManager.curAttemptsCount == infoManager.attemptsCount)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        kegs[i] = 1;
                    }
                }
                else
                {
                    for (int i = 0; i < kegs.Length; i++)
                    {
                        kegs[i] = 0;
                    }
                    // afterFirstUP holds 1-based numbers, with 0 for gone. {1,0,3,0,...} sets
                    // kegs[0] and kegs[2]. A null afterFirstUP leaves every keg removed.
                    if (afterFirstUP != null)
                    {
                        for (int i = 0; i < afterFirstUP.Length; i++)
                        {
                            if (afterFirstUP[i] != 0)
                            {
                                kegs[afterFirstUP[i] - 1] = 1;
                            }
                        }
                    }
                }
                if (kegsupdate != null)
                {
                    kegsupdate(kegs);

                }
                break;
                case GameModes.COMPETE:
                InventaryData._instance.path.SetActive(false);
                if (infoManager.curAttemptsCount == infoManager.attemptsCount)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        kegs[i] = 1;
                    }
                }
                else
                {
                    for (int i = 0; i < kegs.Length; i++)
                    {
                        kegs[i] = 0;
                    }
                    if (afterFirstUP != null)
                    {
                        for (int i = 0; i < afterFirstUP.Length; i++)
                        {
                            if (afterFirstUP[i] != 0)
                            {
                                kegs[afterFirstUP[i] - 1] = 1;
                            }
                        }
                    }
                }
                if (kegsupdate != null)
                {
                    kegsupdate(kegs);

                }
                break;
                case GameModes.TRAIN:
                // A practice position is used only when one is set and PlaceFull is off. Each
                // position is added to playedPostions once.
                if (OfflinePracticeInfo.currentPostion != -1 && !OfflinePracticeInfo.PlaceFull)
                {
                    KegsAwailable kegs = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion];
                    switch (OfflinePracticeInfo.prType)
                    {
                        case OfflinePracticeInfo.PracticeType.MANUAL:
                        InventaryData._instance.path.SetActive(false);
                        break;
                        case OfflinePracticeInfo.PracticeType.PRESET:
                        case OfflinePracticeInfo.PracticeType.PRESET_SELTENOR:
                        InventaryData._instance.path.SetActive(true);
                        InventaryData._instance.path.GetComponent<PathClassDraw>().Draw(GameParams.trajectoryDef[kegs.number], ForCalculations.res[kegs.number], true);
                        break;
                    }
                    for (int i = 0; i < 10; i++)
                    {
                        if (kegs.kegs[i])
                        {
                            this.kegs[i] = 1;
                        }
                        else
                        {
                            this.kegs[i] = 0;
                        }
                    }
                    if (!OfflinePracticeInfo.playedPostions.Contains(kegs))
                    {
                        OfflinePracticeInfo.playedPostions.Add(kegs);
                    }
                }
                else
                {
                    for (int i = 0; i < 10; i++)
                    {
                        kegs[i] = 1;
                    }
                }
                break;
                case GameModes.HOTSPLITS:
                InventaryData._instance.path.SetActive(false);
                if (HotSplitsInfo.gameContinues)
                {
                    KegsAwailable kegs = ClientSideManager.dailyCash[HotSplitsInfo.splitID[HotSplitsInfo.CurrentSplit].id];
                    for (int i = 0; i < 10; i++)
                    {
                        if (kegs.kegs[i])
                        {
                            this.kegs[i] = 1;
                        }
                        else
                        {
                            this.kegs[i] = 0;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 10; i++)
                    {
                        kegs[i] = 1;
                    }
                }
                break;
            }
        }
        // Before records the layout as computed, ahead of the mirror swap below.
        for (int i = 0; i < kegs.Length; i++)
        {
            mdl_ShootCurrentData.CurrentData.Before[i] = Convert.ToBoolean(kegs[i]);
        }
        float pin_x_dist = Mathf.Cos((float)Math.PI / 3) * GameParams.keg_centers_dist;
        float pin_y_dist = Mathf.Sin((float)Math.PI / 3) * GameParams.keg_centers_dist;
        // Mirroring swaps kegs across x = 0: 1↔2, 3↔5, 6↔9 and 7↔8 (0-based), matching the x signs
        // in kegPosition, while 0 and 4 stay. The swap writes into kegs itself.
        if (doMirror)
        {
            int swap = kegs[1];
            kegs[1] = kegs[2];
            kegs[2] = swap;

            swap = kegs[3];
            kegs[3] = kegs[5];
            kegs[5] = swap;

            swap = kegs[6];
            kegs[6] = kegs[9];
            kegs[9] = swap;

            swap = kegs[7];
            kegs[7] = kegs[8];
            kegs[8] = swap;
        }
        Vector3[] kegPosition = new Vector3[10] { new Vector3(0, 0, 0), new Vector3(pin_x_dist, pin_y_dist, 0), new Vector3(-pin_x_dist, pin_y_dist, 0), new Vector3(2 * pin_x_dist, 2 * pin_y_dist, 0), new Vector3(0, 2 * pin_y_dist, 0), new Vector3(-2 * pin_x_dist, 2 * pin_y_dist, 0), new Vector3(3 * pin_x_dist, 3 * pin_y_dist, 0), new Vector3(pin_x_dist, 3 * pin_y_dist, 0), new Vector3(-pin_x_dist, 3 * pin_y_dist, 0), new Vector3(-3 * pin_x_dist, 3 * pin_y_dist, 0) };
        InventaryData._instance.placePinSpots();
        for (int i = 0; i < InventaryData._instance.kegels.Length; i++)
        {
            InventaryData._instance.kegels[i].GetComponent<JalmeriaSoundManager>().enabledSound = true;
            if (kegs[i] == 1)
            {
                kegPosition[i].y += GameParams.keg_first_dist;
                kegPosition[i].z = -0.0005f;
            }
            else
            {
                kegPosition[i].z = -200f;
            }
            InventaryData._instance.kegels[i].transform.position = kegPosition[i];
            // Each keg is turned about z by a multiple of 360/pinSectorCount. With 16 sectors that
            // is a multiple of 22.5°, from 0 to 15 steps, because the int Random.Range excludes
            // its maximum.
            InventaryData._instance.kegels[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(0, pinSectorCount) * 360f / pinSectorCount));
            InventaryData.resetRigidBodyLight(InventaryData._instance.kegels[i]);
            InventaryData._instance.kegels[i].GetComponent<Rigidbody>().centerOfMass = pinCenterMass;
            InventaryData._instance.kegels[i].GetComponent<Rigidbody>().inertiaTensor = pinInertiaTensor;
            InventaryData._instance.kegels[i].GetComponent<Rigidbody>().inertiaTensorRotation = Quaternion.identity;
            InventaryData._instance.kegels[i].GetComponent<Rigidbody>().Sleep();
            // Renderers snap here only when not mirrored; Update copies the mirrored poses every
            // frame.
            if (!doMirror)
            {
                InventaryData._instance.kegels_renderers[i].transform.position = kegPosition[i];
                InventaryData._instance.kegels_renderers[i].transform.rotation = Quaternion.identity;
            }
        }
        InventaryData.resetRigidBodyLight(rezinka);
        rezinka.transform.position = rezinkaPos;
        rezinka.transform.rotation = rezinkaRotation;

        // The monitor texture is rendered once so it shows the new layout.
        if (renderToTexMonitor)
        {
            renderToTexMonitor.renderOnce();
        }
    }

    public void changeBall()
    {
        // Blocked in TUTORIAL_1, and in COMPETE when a throw is not allowed. If a practice
        // demonstration view is up, it is ended first with _cashedState true, so the practice
        // follow-up is skipped, and the ball selection is kept. Otherwise selection opens and the
        // current ball is dropped.
        if (GameParams.getGameSubMode() != GameSubMode.TUTORIAL_1 && (GameParams.getGameMode() != GameModes.COMPETE || H2HManager.allowedToThrough))
        {
            if (backStateCamera.gameObject.activeInHierarchy)
            {
                backStateCamera.gameObject.SetActive(false);
                _cashedState = true;
                endPlayingThrought();
                replayPractice.endReplay = null;
                replayPractice.stopRecorded(false);
                infoManager.updateTopScreenGUI(true);
                changeBall(false);
            }
            else
            {
                changeBall(true);
            }
        }
    }

    public void toSmallScreen()
    {
        changeBall(true);
        selectManager.toSmallScreen(true, true);
    }

    /// <summary>
    /// Same as changeBall, but it also opens the small-screen monitor through selectManager.
    /// </summary>
    public void toSmallScreenMonitor()
    {
        if (backStateCamera.gameObject.activeInHierarchy)
        {
            backStateCamera.gameObject.SetActive(false);
            _cashedState = true;
            endPlayingThrought();
            replayPractice.endReplay = null;
            replayPractice.stopRecorded(false);
            infoManager.updateTopScreenGUI(true);
            changeBall(false);
            selectManager.toSmallScreen(true, false);
        }
        else
        {
            changeBall(true);
            selectManager.toSmallScreen(true, false);
        }
    }

    /// <summary>
    /// Acts only while draggable. toScreenBackwards is sampled at its last frame, disabled and
    /// rewound to 0, so a later Play starts from the beginning. dontResetBallSelect true clears the
    /// selected ball and is copied to dontResetInSelectBall for chooseBall. A fresh rack is placed
    /// before selection opens.
    /// </summary>
    public void changeBall(bool dontResetBallSelect)
    {
        if (draggable)
        {
            GetComponent<Animation>()["toScreenBackwards"].enabled = true;
            GetComponent<Animation>()["toScreenBackwards"].weight = 1f;
            GetComponent<Animation>()["toScreenBackwards"].normalizedTime = 1f;
            GetComponent<Animation>().Sample();
            GetComponent<Animation>()["toScreenBackwards"].enabled = false;
            GetComponent<Animation>()["toScreenBackwards"].normalizedTime = 0f;
            ResetSounds();
            if (dontResetBallSelect)
            {
                ClientItemManager.selectedBallID = -1;
            }
            dontResetInSelectBall = dontResetBallSelect;
            placeKegs(false, true);
            selectBall();
        }
    }

    public void showLoadWindow(string hash)
    {
        manReplayInterface.sharedReplay(hash);
        ShowReplayInterface(false);
    }

    /// <summary>
    /// Opens a shared replay by hash after switching to online FUN. It first leaves the small
    /// screens when needed, and does nothing during THROWING or ON_PINDECK.
    /// </summary>
    public void openReplayLoader(string hash)
    {
        switchToFun(true);
        if (GameParams.getGameMode() != GameModes.COMPETE)
        {
            switch (GameParams.playerLocation)
            {
                case PLAYER_STATE.BALL_RETURNER:
                case PLAYER_STATE.BUTTOM_MONITOR:
                switchToTopScreenFromSmall();
                showLoadWindow(hash);
                break;
                case PLAYER_STATE.ON_PINDECK:
                    break;
                case PLAYER_STATE.REPLAYER:
                showLoadWindow(hash);
                break;
                case PLAYER_STATE.START_POS:
                showLoadWindow(hash);
                break;
                case PLAYER_STATE.THROWING:
                    break;
                case PLAYER_STATE.UPPER_SCREEN:
                showLoadWindow(hash);
                break;
            }
        }
    }

    #region Application life cycle methods

    public void checkAppLaunchURL()
    {
    }

    /// <summary>
    /// Unity calls this with true on pause and false on resume. Pausing hides the skip button,
    /// saves trajectory prefs and notifies analytics. Resuming lets analytics check for a new
    /// session.
    /// </summary>
    public void OnApplicationPause(bool state)
    {
        if (state)
        {
            skipbutton.SetActive(false);
        }
        if (state)
        {
            GameParams.saveTrajectoryPrefs();
            ClientAnalitics.wasPaused();
        }
        else
        {
            ClientAnalitics.checkSessionStart();
        }
    }

    public void OnDestroy()
    {
        // Trajectory prefs are also saved when the component is destroyed.
        GameParams.saveTrajectoryPrefs();
    }

    #endregion

    /// <summary>
    /// Outside replays, a running pindeck wait is cut to 0.01 s so Update goes upward on the next
    /// frame. A zero wait means none is running and is left alone. In replays it skips a playing
    /// multiplayer replay.
    /// </summary>
    public void tapToSkipPinspotterAnim()
    {
        if (GameParams.playerLocation != PLAYER_STATE.REPLAYER)
        {
            if (curTime2ShowMenu != 0f)
            {
                curTime2ShowMenu = 0.01f;
            }
        }
        else
        {
            if (multiplayerReplay.isPlaying())
            {
                skipMultiplayerReplay();
            }
        }
    }

    public void ShowOilLogic(bool status)
    {
        // Stores the toggle as 1 or 0 before applying it, so the setting survives and
        // pressOnOilMachine can read it back.
        int param = 0;
        if (status)
        {
            param = 1;
        }
        GameParams.SetSetting(SettingType.SHOW_OIL_PATTERN, param);
        applySetting(SettingType.SHOW_OIL_PATTERN, param);
    }

    public void pressOnOilMachine()
    {
        // Toggles the oil view, but only while the ball can be dragged.
        if (draggable)
        {
            if (GameParams.GetSetting(SettingType.SHOW_OIL_PATTERN) == 1)
            {
                ShowOilLogic(false);
            }
            else
            {
                ShowOilLogic(true);
            }
        }
    }

    /// <summary>
    /// Scores a throw with zero kegs and no foul, keeping the current standing set, then schedules
    /// a delayed reset with the kegs left as they are.
    /// </summary>
    public void skipGutters()
    {
        bool endofGame = false;
        uint finalScore = 0;
        infoManager.ProcessThrow(0, false, getAfterFirstUp(), replayManager, infoManager.isFirstPlayer, ref endofGame, ref finalScore);
        infoManager.ifSwitchNeeded(endofGame);
        infoManager.updateTopScreenGUI(infoManager.isFirstPlayer);
        toUpperScreenFail(false);

    }

    public void updateAllMirror()
    {
        // Null entries in mirrorRenderer are skipped.
        foreach (MirrorObjects mir in mirrorRenderer)
        {
            if (mir)
                mir.UpdateCall();
        }
    }

    #region Unity methods

    void Update()
    {

        #region Lane translation methods

        // While the ball is in play (not draggable, not lerping) and not in a replay, the visible
        // ball copies the sphere. For a mirrored throw x is negated and the quaternion's x and w
        // are negated, which is the same rotation as negating y and z, a reflection across the
        // plane x = 0.
        if (!draggable && !startLerp)
        {
            if (GameParams.playerLocation != PLAYER_STATE.REPLAYER)
            {
                if (!isMirroredThrough)
                {
                    sphere_render.transform.position = sphere.transform.position;
                    sphere_render.transform.rotation = sphere.transform.rotation;
                }
                else
                {
                    sphere_render.transform.position = new Vector3(-sphere.transform.position.x, sphere.transform.position.y, sphere.transform.position.z);
                    sphere_render.transform.rotation = new Quaternion(-sphere.transform.rotation.x, sphere.transform.rotation.y, sphere.transform.rotation.z, -sphere.transform.rotation.w);
                }
            }
        }
        #endregion

        // Pindeck wait: curTime2ShowMenu counts down. Once it reaches zero with the floating menu
        // closed, toScreenBackwards plays, the player moves to UPPER_SCREEN, the dragger goes to
        // its default spot, and the ball return starts if the ball went in the hole.
        if (GameParams.playerLocation == PLAYER_STATE.ON_PINDECK && curTime2ShowMenu > 0f)
        {
            curTime2ShowMenu -= Time.deltaTime;
            if (!FloatingMenu.isShow && curTime2ShowMenu <= 0f)
            {
                curTime2ShowMenu = 0f;
                _animation.enabled = true;
                _animation.Play("toScreenBackwards");
                GameParams.playerLocation = PLAYER_STATE.UPPER_SCREEN;
                ballDrag.SetActive(false);
                inUpperScreenAfterFail = true;
                ResetDragger(true);
                moveCamera1.target = null;
                if (ClientItemManager.selectedBallID != -1 && ballInHole)
                {
                    ballVikatManager.startBallVikat(ClientItemManager.selectedBallID);
                    ball_return_sequence.Play();
                }
                // delegateUnhadnled is only called when no drag is in progress.
                if (!DragManager.dragging)
                {
                    delegateUnhadnled();
                }
            }
        }

        updateAllMirror();
        // Counts down the delay armed by toUpperScreenFail. At zero, Reset keeps the kegs
        // (doNotDropKegs) and updates gloves, and the ball renderer is shown again.
        if (resetTimer > 0f)
        {
            resetTimer -= Time.deltaTime;
            if (resetTimer <= 0f)
            {
                Reset(false, true, true);
                InventaryData._instance.ballRenderer.SetActive(true);
            }
        }

        #region pins condition check

        // Kegel renderers follow the physics kegs every frame, mirrored as for the ball. The
        // follow camera ticks only at the start position or while throwing, or during replays
        // while a player is running.
        if (GameParams.playerLocation != PLAYER_STATE.REPLAYER)
        {
            if (!isMirroredThrough)
            {
                for (int i = 0; i < InventaryData._instance.kegels_renderers.Length; i++)
                {
                    InventaryData._instance.kegels_renderers[i].transform.position = InventaryData._instance.kegels[i].transform.position;
                    InventaryData._instance.kegels_renderers[i].transform.rotation = InventaryData._instance.kegels[i].transform.rotation;
                }
            }
            else
            {
                for (int i = 0; i < InventaryData._instance.kegels_renderers.Length; i++)
                {
                    InventaryData._instance.kegels_renderers[i].transform.position = new Vector3(-InventaryData._instance.kegels[i].transform.position.x, InventaryData._instance.kegels[i].transform.position.y, InventaryData._instance.kegels[i].transform.position.z);
                    InventaryData._instance.kegels_renderers[i].transform.rotation = new Quaternion(-InventaryData._instance.kegels[i].transform.rotation.x, InventaryData._instance.kegels[i].transform.rotation.y, InventaryData._instance.kegels[i].transform.rotation.z, -InventaryData._instance.kegels[i].transform.rotation.w);
                }
            }
            if (GameParams.playerLocation == PLAYER_STATE.START_POS || GameParams.playerLocation == PLAYER_STATE.THROWING)
            {
                moveCamera1.UpdateCall();
            }
        }
        else
        {
            if (multiplayerReplay.isPlaying())
            {
                moveCamera1.UpdateCall();
            }
            if (replayManager.isPlaying())
            {
                moveCamera1.UpdateCall();
            }
        }

        #endregion

        #region end lvl timeout calculations

        // End detection runs only after the launch impulse is applied, before the throw is scored,
        // outside replays, and with no reset pending.
        if (addForceInFirstFixedUpdate == AddForceType.NONE && !madeEndLevelAction && GameParams.playerLocation != PLAYER_STATE.REPLAYER && resetTimer == 0f)
        {
            bool pinUpFlag = false;
            bool waitUpFlag = true;
            bool ballStillMove = false;
            bool waitDownFlag = true;
            Rigidbody rb = sphere.GetComponent<Rigidbody>();
            Vector3 vec = rb.worldCenterOfMass;
            // Early fails apply only before the ball touches the first keg, and only while it is
            // in play below y 5. They cover the ball leaving ±ball_x_allowence, moving backwards
            // in y, or falling under minVelocity/3.6/2. The /3.6 treats minVelocity as km/h, so 20
            // gives 2.78 m/s.
            if (sphere.transform.position.x > ball_x_allowence || sphere.transform.position.x < -ball_x_allowence)
            {
                if (man.notCollidedWithFirst())
                {
                    if (sphere.transform.position.y < 5f && !draggable && !startLerp)
                    {
                        toUpperScreenFail(true);
                    }
                }
            }
            if (rb.velocity.y < 0f && man.notCollidedWithFirst())
            {
                if (sphere.transform.position.y < 5f && !draggable && !startLerp)
                {
                    toUpperScreenFail(true);
                }
            }
            if (Mathf.Abs(rb.velocity.magnitude) < minVelocity / 3.6f / 2f && man.notCollidedWithFirst())
            {
                if (sphere.transform.position.y < 5f && !draggable && !startLerp)
                {
                    toUpperScreenFail(true);
                }
            }
            // Also a fail: the dragger has passed ballStartMoving while the ball sits within two
            // radii of the surface.
            if (!draggable && !startLerp)
            {
                if (ballDrag.transform.position.y < ballStartMoving)
                {
                    if (sphere.transform.position.z < 2 * ballRadius)
                    {
                        toUpperScreenFail(true);
                    }
                }
            }
            // The first time the ball passes grabliGoDown in y, the pinsetter sweep starts, the
            // top UI canvas returns and the global timeout begins.
            if (sphere.transform.position.y > grabliGoDown && !grabliWentDown)
            {
                if (InventaryData._instance.grabli_model != null)
                {
                    InventaryData._instance.grabli_model.GetComponent<PinSetterManager>().runPinsetterGrabli();
                }
                infoManager.topUIMan.enableCanvas();
                infoManager.topUIMan.disableCanvasTimer();
                grabliWentDown = true;
                curGlobalTimeout = globalTimeout;
            }
            // The ball still counts as moving while faster than sleepVelocity with its center of
            // mass above the surface or before the lane end, and always while dragging or lerping.
            // Once the pinsetter has started, a ball beyond half the lane width counts as stopped.
            if (((vec.z > 0f || sphere.transform.position.y < GameParams.roadLenght) && rb.velocity.magnitude > sleepVelocity) || draggable || startLerp)
            {
                ballStillMove = true;
            }
            if (grabliWentDown)
            {
                if (vec.x > GameParams.m_road_width / 2f || vec.x < -GameParams.m_road_width / 2f)
                {
                    ballStillMove = false;
                }
            }
            // After the first collision, a keg above z 0 sets pinUpFlag. A keg above z 0 that is
            // neither slow and within about 11° of upright (forward.z > 0.98) nor asleep clears
            // waitUpFlag. A keg above z 0 within about 46° of upright (forward.z > 0.7) clears
            // waitDownFlag.
            if (!man.notCollidedWithFirst())
            {
                for (int i = 0; i < 10; i++)
                {
                    Rigidbody port = InventaryData._instance.kegels[i].GetComponent<Rigidbody>();
                    Vector3 portV = port.worldCenterOfMass;
                    if (portV.z > 0f)
                    {
                        pinUpFlag = true;
                    }
                    Vector3 velocityPort = port.angularVelocity;
                    velocityPort.z = 0;
                    if (port.velocity.magnitude < sleepVelocity &&
                        InventaryData._instance.kegels[i].transform.forward.z > 0.98f)
                    {

                    }
                    else if (!port.IsSleeping() && portV.z > 0f)
                    {
                        waitUpFlag = false;
                    }
                    if (portV.z > 0f)
                    {
                        if (InventaryData._instance.kegels[i].transform.forward.z > 0.7f)
                        {
                            waitDownFlag = false;
                        }
                    }
                }
            }
            else
            {
                waitDownFlag = false;
                pinUpFlag = true;
            }


            // The countdown starts once when every keg is down, or when kegs stand but the ball
            // has stopped and all kegs are still. While the ball or kegs move, it is cancelled and
            // curTimeout is zeroed.
            if (waitDownFlag)
            {
                if (!end)
                {
                    end = true;
                    curTimeout = timeout;
                }
            }
            else
            {
                if (pinUpFlag)
                {
                    if (!ballStillMove && waitUpFlag)
                    {
                        if (!end)
                        {
                            end = true;
                            curTimeout = timeout;
                        }
                    }
                    else
                    {
                        end = false;
                        curTimeout = 0f;
                    }
                }
                else
                {
                    if (!end)
                    {
                        end = true;
                        curTimeout = timeout;
                    }
                }
            }
            if (end)
            {
                curTimeout -= Time.deltaTime;
            }
            // The global timeout runs only after first contact and forces the end even while kegs
            // still wobble.
            if (!man.notCollidedWithFirst() && curGlobalTimeout > 0f)
            {
                curGlobalTimeout -= Time.deltaTime;
                if (curGlobalTimeout <= 0f)
                {
                    end = true;
                    curTimeout = -1f;
                }
            }
            // endThrought(true) runs the pinsetter. madeEndLevelAction then keeps this block from
            // scoring the throw again.
            if (end && curTimeout < 0f)
            {
                endThrought(true);
            }
        }

        #endregion

        // The practice replay stops itself once its current frame shows every keg down, and the
        // top screen refreshes.
        if (replayPractice.isPlaying() && replayPractice.allDownCurFrame())
        {
            replayPractice.stopRecorded(false);
            infoManager.updateTopScreenGUI(true);
        }


    }

    /// <summary>
    /// Scores a throw that timed out. Standing kegs go into afterFoul, mirror-mapped and 1-based,
    /// and ProcessThrow receives 0 as the first argument and no replay. Afterwards the rack is full
    /// again, the selection is dropped, the view returns up from wherever the player is, and the
    /// dragger goes to its default spot.
    /// </summary>
    public void endThroughtByTimeout()
    {
        _dragManager.resetDrag();
        int foulKegs = 0;
        int[] afterFoul = new int[10];
        int afterFoulCount = 0;
        for (int i = 0; i < afterFoul.Length; i++)
        {
            afterFoul[i] = 0;
        }
        for (int i = 0; i < 10; i++)
        {
            // A keg is down when it sits below z -0.05 or leans more than about 18° (forward.z <
            // 0.95).
            if (InventaryData._instance.kegels[i].transform.position.z < -0.05f || InventaryData._instance.kegels[i].transform.forward.z < 0.95f)
            {
                if (kegs[i] == 1)
                {
                    foulKegs++;
                }
            }
            else
            {
                // For a mirrored throw, physics keg i stands for the opposite-side keg, so its
                // number is swapped back (1↔2, 3↔5, 6↔9, 7↔8; 0 and 4 unchanged) before it is
                // stored 1-based.
                int mirrorNumber = 0;
                if (isMirroredThrough)
                {
                    switch (i)
                    {
                        case 0:
                        mirrorNumber = 0;
                        break;
                        case 1:
                        mirrorNumber = 2;
                        break;
                        case 2:
                        mirrorNumber = 1;
                        break;
                        case 3:
                        mirrorNumber = 5;
                        break;
                        case 4:
                        mirrorNumber = 4;
                        break;
                        case 5:
                        mirrorNumber = 3;
                        break;
                        case 6:
                        mirrorNumber = 9;
                        break;
                        case 7:
                        mirrorNumber = 8;
                        break;
                        case 8:
                        mirrorNumber = 7;
                        break;
                        case 9:
                        mirrorNumber = 6;
                        break;
                    }
                }
                else
                {
                    mirrorNumber = i;
                }
                afterFoul[afterFoulCount] = mirrorNumber + 1;
                afterFoulCount++;
            }
        }
        replayManager.stopRecord();
        replayManager.Clear();
        foulKegs = 0;
        bool endOfGame = false;
        uint finalscore = 0;
        infoManager.ProcessThrow(foulKegs, false, afterFoul, null, infoManager.isFirstPlayer, ref endOfGame, ref finalscore);
        infoManager.ifSwitchNeeded(endOfGame);
        infoManager.updateTopScreenGUI(infoManager.isFirstPlayer);
        manageLightsOverPindeck();
        InventaryData._instance.manageBallsOnReturner(vikatPosition.transform.position);
        // When curAttemptsCount equals attemptsCount after scoring, any replay or small screen is
        // closed and Reset places a new rack.
        if (infoManager.curAttemptsCount == infoManager.attemptsCount)
        {
            if (GameParams.playerLocation == PLAYER_STATE.REPLAYER)
            {
                endPlayingThrought();
            }
            if (GameParams.playerLocation == PLAYER_STATE.BUTTOM_MONITOR || GameParams.playerLocation == PLAYER_STATE.BALL_RETURNER)
            {
                switchToTopScreenFromSmall();
            }
            Reset(false, false, true);
        }
        int[] cleanPins = new int[10];
        for (int i = 0; i < 10; i++)
        {
            cleanPins[i] = i + 1;
        }
        afterFirstUP = cleanPins;
        ClientItemManager.selectedBallID = -1;
        switch (GameParams.playerLocation)
        {
            case PLAYER_STATE.BUTTOM_MONITOR:
            case PLAYER_STATE.BALL_RETURNER:
            switchToTopScreenFromSmall();
            break;
            case PLAYER_STATE.THROWING:
            case PLAYER_STATE.ON_PINDECK:
            Reset(false, true, true);
            toUpperScreen(true);
            break;
            case PLAYER_STATE.START_POS:
            toUpperScreen(true);
            break;
            case PLAYER_STATE.UPPER_SCREEN:
            break;
        }
        ResetDragger(true);

    }

    /// <summary>
    /// Scores the finished throw. It counts fallen kegs that were standing before (foulKegs) and
    /// lists standing ones in afterFoul (mirror-mapped) and kegFell (physics index), both 1-based,
    /// with kkkk as their count. Then, once per throw, it moves to ON_PINDECK, passes the result to
    /// the mode's scorer and sets up the next rack and pinsetter.
    /// </summary>
    public void endThrought(bool runPinspotter)
    {
        curTimeout = 0f;
        end = false;
        curGlobalTimeout = 0f;
        int foulKegs = 0;
        int[] afterFoul = new int[10];
        int[] kegFell = new int[10];
        int kkkk = 0;
        for (int i = 0; i < afterFoul.Length; i++)
        {
            afterFoul[i] = 0;
            kegFell[i] = 0;
        }
        for (int i = 0; i < 10; i++)
        {

            // Down means any of these: below z -0.05, leaning more than about 18°, more than 0.1
            // in front of the front keg row or behind the back row at 3·sin60°·keg_centers_dist,
            // or a NaN or infinite y.
            if (InventaryData._instance.kegels[i].transform.position.z < -0.05f || InventaryData._instance.kegels[i].transform.forward.z < 0.95f || InventaryData._instance.kegels[i].transform.position.y < GameParams.keg_first_dist - 0.1f || InventaryData._instance.kegels[i].transform.position.y > GameParams.keg_first_dist + 3 * Mathf.Sin((float)Math.PI / 3f) * GameParams.keg_centers_dist + 0.1f || float.IsNaN(InventaryData._instance.kegels[i].transform.position.y) || float.IsInfinity(InventaryData._instance.kegels[i].transform.position.y))
            {
                // A fallen keg counts only if it was placed and, when afterFirstUP is set, its
                // number i+1 appears there. With {1,0,3,0,...}, a fallen keg at index 2 counts.
                if (kegs[i] == 1)
                {
                    if (afterFirstUP != null)
                    {
                        for (int j = 0; j < afterFirstUP.Length; j++)
                        {
                            if (afterFirstUP[j] == i + 1)
                            {
                                foulKegs++;
                            }
                        }
                    }
                    else
                    {
                        foulKegs++;
                    }
                }
            }
            else
            {
                int mirrorNumber = 0;
                if (isMirroredThrough)
                {
                    switch (i)
                    {
                        case 0:
                        mirrorNumber = 0;
                        break;
                        case 1:
                        mirrorNumber = 2;
                        break;
                        case 2:
                        mirrorNumber = 1;
                        break;
                        case 3:
                        mirrorNumber = 5;
                        break;
                        case 4:
                        mirrorNumber = 4;
                        break;
                        case 5:
                        mirrorNumber = 3;
                        break;
                        case 6:
                        mirrorNumber = 9;
                        break;
                        case 7:
                        mirrorNumber = 8;
                        break;
                        case 8:
                        mirrorNumber = 7;
                        break;
                        case 9:
                        mirrorNumber = 6;
                        break;
                    }
                }
                else
                {
                    mirrorNumber = i;
                }
                afterFoul[kkkk] = (mirrorNumber + 1);
                kegFell[kkkk] = (i + 1);
                kkkk++;
            }
        }
        if (!madeEndLevelAction)
        {
            replayManager.stopRecord();
            // Without a foul or gutter, a throw that leaves kegs standing while the ball's y is
            // not above 0 is not scored; the scene resets with the kegs kept.
            if (!(crossedFall || man.gutterBall))
            {
                if (kkkk != 0)
                {
                    if (sphere.transform.position.y > 0)
                    {
                        GameParams.playerLocation = PLAYER_STATE.ON_PINDECK;
                        curTime2ShowMenu = time2ShowMenuGrabli;
                        madeEndLevelAction = true;
                    }
                    else
                    {
                        Reset(false, true, true);
                        return;
                    }
                }
                else
                {
                    GameParams.playerLocation = PLAYER_STATE.ON_PINDECK;
                    curTime2ShowMenu = time2ShowMenuGrabli;
                    madeEndLevelAction = true;
                }
            }
            else
            {
                GameParams.playerLocation = PLAYER_STATE.ON_PINDECK;
                curTime2ShowMenu = time2ShowMenuGrabli;
                madeEndLevelAction = true;
            }
            // Fouls and gutter balls score zero kegs.
            if (crossedFall || man.gutterBall)
            {
                foulKegs = 0;
            }
            bool endOfGame = false;
            Models.mdl_Frame _frame = null;
            // Previos takes the layout recorded at placement and Current is rebuilt from
            // afterFoul. throughid is 1 on the frame's first ball, when the two counts are equal.
            mdl_ShootCurrentData.CurrentData.Previos = mdl_ShootCurrentData.CurrentData.Before;
            mdl_ShootCurrentData.CurrentData.Current = Game.makeUpKegs(afterFoul);
            mdl_ShootCurrentData.CurrentData.throughid = infoManager.attemptsCount - infoManager.curAttemptsCount + 1;
            // Counts consecutive fouls; any clean throw sets it back to 0.
            if (crossedFall)
            {
                ShoesPopupManagers.FoulCount++;
            }
            else
            {
                ShoesPopupManagers.FoulCount = 0;
            }
            uint finalScore = 0;
            int[] pinsBefore = Game.makeUpKegs(mdl_ShootCurrentData.CurrentData.Previos);
            // TUTORIAL, FUN and COMPETE go through ProcessThrow. FUN also wears the ball, and
            // COMPETE passes the result on to SendThrowData. HOTSPLITS and TRAIN save the replay
            // bytes and report the standing count, and endOfGame stays false for them.
            switch (GameParams.getGameMode())
            {
                case GameModes.TUTORIAL:
                _frame = infoManager.ProcessThrow(foulKegs, crossedFall, afterFoul, replayManager, infoManager.isFirstPlayer, ref endOfGame, ref finalScore);
                infoManager.processedReplay = null;
                break;
                case GameModes.FUN:
                _frame = infoManager.ProcessThrow(foulKegs, crossedFall, afterFoul, replayManager, infoManager.isFirstPlayer, ref endOfGame, ref finalScore);
                infoManager.processedReplay = null;
                infoManager.wearBallOffline();
                break;
                case GameModes.COMPETE:
                _frame = infoManager.ProcessThrow(foulKegs, crossedFall, afterFoul, replayManager, infoManager.isFirstPlayer, ref endOfGame, ref finalScore);
                infoManager.SendThrowData(foulKegs, _frame, crossedFall, afterFoul, pinsBefore, infoManager.processedReplay, infoManager.isFirstPlayer, finalScore);
                infoManager.processedReplay = null;
                break;
                case GameModes.HOTSPLITS:
                HotSplitsInfo.AddReplayRecord(replayManager.saveRecord(), afterFoul, crossedFall);
                HotSplitsInfo.reportSplitsState(kkkk, crossedFall);
                break;
                case GameModes.TRAIN:
                OfflinePracticeInfo.AddReplayRecord(replayManager.saveRecord(), afterFoul, crossedFall, OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion]);
                OfflinePracticeInfo.reportSplitsState(kkkk, crossedFall, OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion]);
                OfflinePracticeInfo.calcNewOfflinePositionID();
                break;
            }
            infoManager.ifSwitchNeeded(endOfGame);
            if (GameParams.getGameMode() != GameModes.COMPETE)
            {
                infoManager.updateTopScreenGUI(infoManager.isFirstPlayer);
            }
            H2HManager.notReadyForATurn();
            BowlingGameManager.recivedTurn = false;
            // Ten fallen kegs outside the tutorial save positionStart as this ball's strike
            // position, which ResetDragger reads back later.
            if (foulKegs == Mathf.FloorToInt(10f) && GameParams.getGameMode() != GameModes.TUTORIAL)
            {
                Models.mdl_Item_Ball _t = ClientItemManager.getCurrentBall();
                Models.mdl_Shop_Item_Ball _gameBall = (Models.mdl_Shop_Item_Ball)ClientItemManager.getShopItem(_t);
                Debug.Log("Strike " + positionStart + " saving " + ClientItemManager.selectedBallID + " " + _t.spinType);
                PositionSave.addSavedPosition(positionStart, 0, ClientItemManager.selectedBallID, _t);
            }
            switch (GameParams.getGameMode())
            {
                case GameModes.FUN:
                case GameModes.COMPETE:
                case GameModes.TUTORIAL:
                // At the end of a frame or after a foul: the full-rack pinsetter runs, or with
                // runPinspotter false the pindeck wait is cut to 0.01 s. All pinsetter copies are
                // shown and afterFirstUP resets to a full rack.
                if (infoManager.curAttemptsCount == infoManager.attemptsCount || crossedFall)
                {
                    if (runPinspotter)
                    {

                            if (InventaryData._instance.grabli_model)
                                InventaryData._instance.grabli_model.GetComponent<PinSetterManager>().runPinsetter(true, null, null);
                        }
                    else
                    {
                        curTime2ShowMenu = 0.01f;
                    }
                    int[] cleanPins = new int[10];
                    for (int i = 0; i < 10; i++)
                    {
                        if (InventaryData._instance.pinseterJalmeriaRenderer[i])
                            InventaryData._instance.pinseterJalmeriaRenderer[i].SetActiveRecursively(true);
                    }

                    for (int i = 0; i < 10; i++)
                    {
                        cleanPins[i] = i + 1;
                    }
                    afterFirstUP = cleanPins;
                }
                else
                {
                    // Mid-frame, the standing kegs become afterFirstUP. With pin collection, the
                    // pinsetter gets the standing and fallen lists and the longer wait, and fallen
                    // kegs are muted. Without it, they stay on the lane and noPinCollection makes
                    // the next Reset freeze them.
                    if (doPinCollection)
                    {
                        if (runPinspotter)
                        {
                            curTime2ShowMenu = time2ShowMenuGrabliSecond;
                            if (InventaryData._instance.grabli_model)
                                InventaryData._instance.grabli_model.GetComponent<PinSetterManager>().runPinsetter(false, afterFoul, kegFell);
                        }
                        else
                        {
                            curTime2ShowMenu = 0.01f;
                        }
                        afterFirstUP = afterFoul;
                        for (int i = 0; i < kegFell.Length; i++)
                        {
                            if (kegFell[i] != 0)
                            {
                                InventaryData._instance.kegels[kegFell[i] - 1].GetComponent<JalmeriaSoundManager>().enabledSound = false;
                            }
                        }
                    }
                    else
                    {
                        afterFirstUP = afterFoul;
                        noPinCollection = true;
                        curTime2ShowMenu = 0.01f;
                    }

                }
                InventaryData.deactivateGloves();
                break;
                case GameModes.HOTSPLITS:
                if (InventaryData._instance.grabli_model)
                    InventaryData._instance.grabli_model.GetComponent<PinSetterManager>().runPinsetter(true, null, null);

                // Shows the next split's layout on the pinsetter copies. After the last split,
                // afterFirstUP becomes all zeros, an empty rack.
                if (HotSplitsInfo.CurrentSplit < HotSplitsInfo.splitID.Count - 1)
                {
                    KegsAwailable nextPos = ClientSideManager.dailyCash[HotSplitsInfo.splitID[HotSplitsInfo.CurrentSplit + 1].id];
                    for (int i = 0; i < 10; i++)
                    {
                        InventaryData._instance.pinseterJalmeriaRenderer[i].SetActiveRecursively(nextPos.kegs[i]);
                    }
                    afterFirstUP = afterFoul;
                }
                else
                {
                    int[] cleanPins = new int[10];
                    for (int i = 0; i < 10; i++)
                    {
                        if (InventaryData._instance.pinseterJalmeriaRenderer[i])
                            InventaryData._instance.pinseterJalmeriaRenderer[i].SetActive(false);
                    }
                    for (int i = 0; i < 10; i++)
                    {
                        cleanPins[i] = 0;
                    }
                    afterFirstUP = cleanPins;
                }
                InventaryData.deactivateGloves();
                break;
                case GameModes.TRAIN:
                switch (OfflinePracticeInfo.prType)
                {
                    // MANUAL shows the current position again and resets at once. Preset types
                    // show the next position and its path, or a full rack when there is no next
                    // position.
                    case OfflinePracticeInfo.PracticeType.MANUAL:
                    KegsAwailable _nextPos = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion];
                    for (int i = 0; i < 10; i++)
                    {
                        InventaryData._instance.pinseterJalmeriaRenderer[i].SetActive(_nextPos.kegs[i]);
                    }
                    afterFirstUP = afterFoul;
                    updateBallAfterSelection();
                    Reset(false, false, false);
                    this.updateGloves();
                    updateShoes();
                    break;
                    case OfflinePracticeInfo.PracticeType.PRESET:
                    case OfflinePracticeInfo.PracticeType.PRESET_SELTENOR:
                    if (OfflinePracticeInfo.nextPosition != -1)
                    {
                        if (InventaryData._instance.grabli_model)
                            InventaryData._instance.grabli_model.GetComponent<PinSetterManager>().runPinsetter(true, null, null);

                        _nextPos = OfflinePracticeInfo.positions[OfflinePracticeInfo.nextPosition];
                        for (int i = 0; i < 10; i++)
                        {
                            InventaryData._instance.pinseterJalmeriaRenderer[i].SetActive(_nextPos.kegs[i]);
                        }
                        afterFirstUP = afterFoul;
                        InventaryData._instance.path.GetComponent<PathClassDraw>().Draw(GameParams.trajectoryDef[_nextPos.number], ForCalculations.res[_nextPos.number], false);
                    }
                    else
                    {
                        if (InventaryData._instance.grabli_model)
                            InventaryData._instance.grabli_model.GetComponent<PinSetterManager>().runPinsetter(true, null, null);

                        int[] cleanPins = new int[10];
                        for (int i = 0; i < 10; i++)
                        {
                            if (InventaryData._instance.pinseterJalmeriaRenderer[i])
                                InventaryData._instance.pinseterJalmeriaRenderer[i].SetActiveRecursively(true);
                        }
                        for (int i = 0; i < 10; i++)
                        {
                            cleanPins[i] = i + 1;
                        }
                        afterFirstUP = cleanPins;
                    }
                    break;
                }
                break;
            }
            // Shared tail: lights, returner balls, and the dragger turned toward the return
            // without the select camera. Then the monitor render, the simulator and
            // throughtEndEvent with the standing count.
            manageLightsOverPindeck();
            InventaryData._instance.manageBallsOnReturner(vikatPosition.transform.position);
            rotateDragger(RoadChanger.getCurrentLaneGame(),false);
            if (renderToTexMonitor)
            {
                renderToTexMonitor.renderOnce();
            }
            if (throughtSimulator != null)
            {
                throughtSimulator.saveThroughtDataEndThrought(this);
            }
            if (throughtEndEvent != null)
            {
                throughtEndEvent(kkkk);
            }

        }
    }

    /// <summary>
    /// Runs when the swipe lets go (releaseBall set). Normally it computes the launch and queues it
    /// for FixedUpdate as COMPUTE, writes the throw's equipment and settings into the replay
    /// header, and orients the sphere and renderer along the launch direction. In tutorial steps
    /// STRIKE_LINE and STRIKE_LINE1 it plays a stored record from its release frame instead.
    /// </summary>
    public void ReleaseBall()
    {
        if (releaseBall)
        {
            if (GameParams.getGameMode() != GameModes.TUTORIAL || (TutorialManager._instance.currentStep.typeOfStep != TutorialManager.TutorialSteps.STRIKE_LINE && TutorialManager._instance.currentStep.typeOfStep != TutorialManager.TutorialSteps.STRIKE_LINE1))
            {
                startLerp = false;
                if (crossedFall)
                {
                    InventaryData._instance.foulLine[RoadChanger.getCurrentLaneGame()].active = true;
                }
                crossedStart = false;
                _dragManager.ClearAllPoints();

                // Interpolates by release y from maxFlyDistance at ballStartMoving to
                // minFlyDistance at noThroughtLine. With the defaults, a release at y -1.245 is
                // halfway, (1.255/2.51 = 0.5), giving 0.667 - 0.333·0.5 = 0.5.
                float coeffByHeight = maxFlyDistance - (maxFlyDistance - minFlyDistance) * (sphere_render.transform.position.y - ballStartMoving) / (noThroughtLine - ballStartMoving);

                Vz = 0f;
                // Only for a release behind noThroughtLine: t is the time to cover
                // foulDistance·(coeff+1) at the swipe's y speed. Vz solves h + Vz·t + g·t²/2 = 0,
                // where h is the height above ballRadius, so g -9.81, t 0.2 and h 0.1 give Vz =
                // 0.48. Vz is then clamped to [0, maxVelocityZ].
                if (sphere_render.transform.position.y < noThroughtLine)
                {
                    float foulDistance = foul_line - sphere_render.transform.position.y;
                    float t = foulDistance * (coeffByHeight + 1) / (vvvvv * dist.normalized).y;
                    Vz = -(Physics.gravity.z * t * t / 2f + (sphere_render.transform.position.z - ballRadius)) / t;
                }
                if (Vz > maxVelocityZ)
                {
                    Vz = maxVelocityZ;
                }
                if (Vz < 0f)
                {
                    Vz = 0f;
                }
                isMirroredThrough = false;
                // Only the current lane's side object is enabled.
                if (RoadChanger.getCurrentLaneGame() == 0)
                {
                    if (zagarodka_left && zagarodka_right)
                    {
                        (zagarodka_left as GameObject).active = true;
                        (zagarodka_right as GameObject).active = false;
                    }
                }
                else
                {
                    if (zagarodka_left && zagarodka_right)
                    {
                        (zagarodka_left as GameObject).active = false;
                        (zagarodka_right as GameObject).active = true;
                    }
                }
                // The ball snaps to the dragger's x so it leaves along the dragger line.
                sphere_render.transform.position = new Vector3(ballDrag.transform.position.x, sphere_render.transform.position.y, sphere_render.transform.position.z);
                sphere.transform.position = sphere_render.transform.position;
                addForceInFirstFixedUpdate = AddForceType.COMPUTE;
                // Swipe speed along the swipe direction, with z replaced by the computed Vz.
                velocity2Add = vvvvv * dist.normalized;
                velocity2Add.z = Vz;

                mdl_Item_Ball _t = ClientItemManager.getCurrentBall();
                mdl_Item_Pins _p = ClientItemManager.getCurrentPins();
                mdl_Item_Gloves _g = ClientItemManager.getCurrenGlove();
                mdl_Shop_Item_Ball sh = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(_t);

                replayManager.setMirror(isMirroredThrough);
                replayManager.setBallMass(sphere.GetComponent<Rigidbody>().mass);
                replayManager.setBallNumber(_t.item_id);
                if (_p != null)
                {
                    replayManager.setPinNumber(_p.item_id);
                }
                if (_g != null)
                {
                    replayManager.setGloveNumber(_g.item_id);
                }
                if (GameParams.GetSetting(SettingType.G_LEFT_HAND) == 0)
                {
                    replayManager.isLeftHand = false;
                }
                else
                {
                    replayManager.isLeftHand = true;
                }
                replayManager.setGameMode(GameParams.getGameMode(), GameParams.getGameSubMode());
                replayManager.crossedFoul = crossedFall;

                Models.mdl_Item_Shoes currentShoes = ClientItemManager.getCurrentShoes();
                replayManager.setShoesId(currentShoes.item_id);
                Glove gl = getCurrentGlove();
                replayManager.setGloveId(gl.id);
                replayManager.ballSpinType = _t.spinType;
                replayManager.centerMassRotation = sh.centerMassRotation[(int)_t.spinType];
                replayManager.angularVelocityRotation = _t.angularVelocityRotationC[(int)_t.spinType];
                replayManager.drillingsRotation = _t.drillingRotationC[(int)_t.spinType];
                replayManager.polishingID = (int)_t.polishingC;
                replayManager.ballDirty = _t.conditionCurrent;
                replayManager.ballDamage = _t.conditionMax;
                replayManager.oilID = GameParams.OIL_SELECTED;
                replayManager.laneID = RoadChanger.getCurrentLaneGame();
                replayManager.gloveRotationUpper = _t.angularRotationGloveYC[(int)_t.spinType];
                replayManager.gloveRotationButtom = _t.angularRotationGloveZC[(int)_t.spinType];

                // The current frame count marks the release frame; the tutorial path rewinds to
                // the same marker.
                replayManager.setThrougthTime(replayManager.getFrameCount());

                replayManager.wallsRisen = BumperManager.getRisen();

                // The ball renderer is unparented from the glove so it moves freely, and its scale
                // is reset to 1.
                sphere_render.transform.parent = null;
                sphere.transform.position = sphere_render.transform.position;
                sphere.transform.rotation = sphere_render.transform.rotation;
                sphere_render.transform.localScale = Vector3.one;

                StyleDescription sd = InventaryData._instance.getStyleDescription(_t.spinType);
                // The up axis turns to the launch direction, then a 90° pitch, then axisRotation
                // and axisTilt. Left-handed play flips both signs.
                if (GameParams.GetSetting(SettingType.G_LEFT_HAND) == 0)
                {
                    sphere.transform.rotation = Quaternion.FromToRotation(Vector3.up, velocity2Add) * Quaternion.Euler(90, 0, 0) * Quaternion.Euler(0, -_t.axisRotation, _t.axisTilt);
                    sphere_render.transform.rotation = Quaternion.FromToRotation(Vector3.up, velocity2Add) * Quaternion.Euler(90, 0, 0) * Quaternion.Euler(0, -_t.axisRotation, _t.axisTilt);
                }
                else
                {
                    sphere.transform.rotation = Quaternion.FromToRotation(Vector3.up, velocity2Add) * Quaternion.Euler(90, 0, 0) * Quaternion.Euler(0, _t.axisRotation, -_t.axisTilt);
                    sphere_render.transform.rotation = Quaternion.FromToRotation(Vector3.up, velocity2Add) * Quaternion.Euler(90, 0, 0) * Quaternion.Euler(0, _t.axisRotation, -_t.axisTilt);
                }
                rotation = BallDescription.getAngularVelocity(_t);
            }
            else
            {
                // Tutorial strike: the live throw is dropped, and a stored record plays from its
                // release frame on the current ball and glove. endPlayingThroughtTutorial handles
                // its end.
                startLerp = false;
                crossedStart = false;
                _dragManager.ClearAllPoints();
                replayManager.stopRecord();
                replayManager.Clear();
                Debug.Log("Throught strike");
                if (TutorialManager._instance.currentStep.typeOfStep == TutorialManager.TutorialSteps.STRIKE_LINE)
                {
                    replayManager.loadRecord("replay", true);
                }
                if (TutorialManager._instance.currentStep.typeOfStep == TutorialManager.TutorialSteps.STRIKE_LINE1)
                {
                    replayManager.loadRecord("replay3", true);
                }

                replayManager.setStopOnLast(false);
                sphere_render.transform.parent = null;
                mdl_Item_Ball _t = ClientItemManager.getCurrentBall();
                replayManager.objects_play[replayManager.velocitySaveID] = sphere_render.transform;
                replayManager.objects_play[replayManager.gloveRender] = getCurrentGlove().model[(int)_t.spinType].transform;
                replayManager.rewindTo(replayManager.getThrougthTime());
                replayManager.playRecorded();
                GameParams.playerLocation = PLAYER_STATE.REPLAYER;
                crossedFall = false;
                replayManager.endReplay = endPlayingThroughtTutorial;
                if (!replayManager.crossedFoul)
                {
                    rpm[RoadChanger.getCurrentLaneGame()].text = Mathf.Abs(Mathf.RoundToInt(replayManager.getCurFrameOmega() * 60f / 2f / Mathf.PI)).ToString("0") + " rpm";
                }
                else
                {
                    rpm[RoadChanger.getCurrentLaneGame()].text = "FOUL";
                }
                if (!replayManager.crossedFoul)
                {
                    speed[RoadChanger.getCurrentLaneGame()].text = (replayManager.getCurFrameVel() * GameParams.ms_mph).ToString("0.0") + " mph";
                }
                else
                {
                    speed[RoadChanger.getCurrentLaneGame()].text = "FOUL";
                }
            }
        }
    }

    /// <summary>
    /// Called when the tutorial record ends. It scores it as ten kegs with none standing for player
    /// one, then tears down the replay and returns to the upper screen with the default dragger,
    /// glove and shoes.
    /// </summary>
    public void endPlayingThroughtTutorial()
    {
        int[] cleanPins = new int[10];
        for (int i = 0; i < cleanPins.Length; i++)
        {
            cleanPins[i] = 0;
        }
        bool endOfGame = false;
        uint finalScore = 0;
        infoManager.ProcessThrow(10, false, cleanPins, replayManager, true, ref endOfGame, ref finalScore);
        infoManager.ifSwitchNeeded(endOfGame);
        infoManager.updateTopScreenGUI(infoManager.isFirstPlayer);

        DebugOnScreen.Log("Reset after playing remote replays");
        replayManager.endReplay = null;
        replayManager.stopRecorded(false);
        replayManager.Clear();
        manReplayInterface.deactivateSoundsInBallRenderers();
        manReplayInterface.deactivateSoundsInPinRenderers();
        updateShoes();
        InventaryData.deactivateBallRenderers();
        curTime2ShowMenu = 0f;
        moveCamera1.target = null;
        draggable = true;
        toUpperScreen(true);
        ResetDragger(true);
        updateShoes();
        this.updateGloves();
        ClientItemManager.selectedBallID = -1;
        releaseBall = false;
        crossedStart = false;
        startLerp = false;
        delegateUnhadnled();

    }

    /// <summary>
    /// Launches a given ball from releasePoint with a given velocity, bypassing the swipe. It
    /// dresses ball, glove and shoes as updateBallAfterSelection does, and sets READY so
    /// FixedUpdate applies the velocity unchanged. The dragger sits 0.3 further along x than the
    /// release point.
    /// </summary>
    public void ThroughtBallPractice(Vector3 releasePoint, Vector3 velocity, int ballID)
    {
        ClientItemManager.selectedBallID = ballID;
        ballDrag.transform.position = releasePoint + new Vector3(0.3f, 0, 0);
        updateShoes(ballID);
        mdl_Item_Ball ball = (mdl_Item_Ball)ClientItemManager.getItem(ballID);
        mdl_Shop_Item_Ball shop_ball = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(ball);
        mdl_Shop_Item_Pins pin = (mdl_Shop_Item_Pins)ClientItemManager.getShopItem(ClientItemManager.getCurrentPins());
        mdl_Shop_Item_Gloves gloves = (mdl_Shop_Item_Gloves)ClientItemManager.getShopItem(ClientItemManager.getCurrenGlove());
        InventaryData._instance.shoesModel[(int)ball.spinType].GetComponent<UpdateAnimationPosition>().ForceUpdate();
        InventaryData.deactivateBallRenderers();
        InventaryData._instance.ballRenderer.SetActive(true);
        InventaryData._instance.mirrorRenderer.SetActive(true);
        InventaryData._instance.ballRenderer.transform.rotation = Quaternion.identity;
        InventaryData._instance.prepareBallRenderer(InventaryData._instance.ballRenderer, shop_ball);
        InventaryData._instance.prepareBallRenderer(InventaryData._instance.mirrorRenderer, shop_ball);
        InventaryData._instance.preparePinRenderer(pin);
        InventaryData._instance.prepareGloveRenderer(getCurrentGlove().model[(int)ball.spinType], gloves);
        BallDescription.prepareIndication(InventaryData._instance.ballRenderer, ball.drillingRotationC[(int)ball.spinType], ball.angularVelocityRotationC[(int)ball.spinType], shop_ball.centerMassRotation[(int)ball.spinType]);
        BallDescription.prepareIndication(InventaryData._instance.mirrorRenderer, ball.drillingRotationC[(int)ball.spinType], ball.angularVelocityRotationC[(int)ball.spinType], shop_ball.centerMassRotation[(int)ball.spinType]);
        InventaryData._instance.ballRenderer.transform.position = sphere.transform.position;
        InventaryData._instance.ballRenderer.transform.rotation = sphere.transform.rotation;
        sphere_render = InventaryData._instance.ballRenderer;
        sphere.GetComponent<Rigidbody>().mass = BallDescription.getMass(shop_ball, ball);
        rotateDraggerBack();
        updateGloves(InventaryData._instance.ballRenderer, getCurrentGlove(), ball.angularRotationGloveZC[(int)ball.spinType], ball.angularRotationGloveYC[(int)ball.spinType], false, 0f, ball.spinType, sphere);
        startLerp = false;
        crossedFall = false;
        crossedStart = false;
        _dragManager.ClearAllPoints();
        draggable = false;
        isMirroredThrough = false;
        if (RoadChanger.getCurrentLaneGame() == 0)
        {
            zagarodka_left.active = true;
            zagarodka_right.active = false;
        }
        else
        {
            zagarodka_left.active = false;
            zagarodka_right.active = true;
        }
        sphere.transform.position = sphere_render.transform.position;
        addForceInFirstFixedUpdate = AddForceType.READY;
        velocity2Add = velocity;

        sphere_render.transform.parent = null;
        sphere.transform.position = releasePoint;
        // Sphere and renderer point their up axis along the velocity, with no tilt applied.
        sphere.transform.rotation = Quaternion.FromToRotation(Vector3.up, velocity);
        sphere_render.transform.localScale = Vector3.one;
        sphere_render.transform.position = releasePoint;
        sphere_render.transform.rotation = Quaternion.FromToRotation(Vector3.up, velocity);
        Vector3 rr = BallDescription.getAngularVelocity(ball);

        moveCamera1.target = sphere_render.transform;
        moveCamera1.ResetCam(true);
        rotation = rr;
    }

    /// <summary>
    /// Cancels each awake keg's linear and angular velocity with equal and opposite VelocityChange
    /// impulses. Sleeping or motionless kegs are left alone.
    /// </summary>
    public void freezePinsAction()
    {
        for (int i = 0; i < InventaryData._instance.kegels.Length; i++)
        {
            Vector3 _lv = InventaryData._instance.kegels[i].GetComponent<Rigidbody>().velocity;
            Vector3 _la = InventaryData._instance.kegels[i].GetComponent<Rigidbody>().angularVelocity;
            if (_lv != Vector3.zero || _la != Vector3.zero)
                if (!InventaryData._instance.kegels[i].GetComponent<Rigidbody>().IsSleeping())
                {
                    InventaryData._instance.kegels[i].GetComponent<Rigidbody>().AddForce(-_lv, ForceMode.VelocityChange);
                    InventaryData._instance.kegels[i].GetComponent<Rigidbody>().AddTorque(-_la, ForceMode.VelocityChange);
                }
        }

    }

    /// <summary>
    /// The launch happens on the first physics step after a release. The rigidbody is reset, ball
    /// params are reapplied, velocity and spin are added as velocity changes, and the flag returns
    /// to NONE so this runs once. Other steps tick the recording or, in replays, the players while
    /// the interface is hidden.
    /// </summary>
    public void FixedUpdate()
    {
        if (freezePins)
        {
            freezePinsAction();
            if (renderToTexMonitor)
            {
                renderToTexMonitor.renderOnce();
            }
            freezePins = false;
        }
        if (addForceInFirstFixedUpdate != AddForceType.NONE)
        {
            mdl_Item_Ball ball = ClientItemManager.getCurrentBall();
            mdl_Shop_Item_Ball sh = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(ball);
            if (addForceInFirstFixedUpdate == AddForceType.COMPUTE)
            {
                // With the defaults (foul_line 0.02, throughtToMinOmega -2), this branch takes
                // releases below y 2.02 and cuts speed and spin by velocityOmegaRandom, 2.5%.
                if (foul_line - sphere_render.transform.position.y > throughtToMinOmega)
                {
                    rotation = rotation.normalized * rotation.magnitude * (1f - velocityOmegaRandom);
                    velocity2Add = velocity2Add.normalized * velocity2Add.magnitude * (1f - velocityOmegaRandom);
                }
                else if (sphere_render.transform.position.y < noThroughtLine)
                {
                    rotation = rotation.normalized * rotation.magnitude * (1f - velocityOmegaRandom * Mathf.Abs(foul_line - sphere_render.transform.position.y) / throughtToMinOmega);
                    velocity2Add = velocity2Add.normalized * velocity2Add.magnitude * (1f - velocityOmegaRandom * Mathf.Abs(foul_line - sphere_render.transform.position.y) / throughtToMinOmega);
                }
                // over_foul, capped at 10, adds a proportional cut: 4 removes 0.025·4/10 = 1%
                // more.
                if (over_foul > 0f)
                {
                    float maxOmega = 10f;
                    if (over_foul > maxOmega)
                    {
                        over_foul = maxOmega;
                    }
                    rotation = rotation.normalized * rotation.magnitude * (1f - velocityOmegaRandom * over_foul / maxOmega);
                    velocity2Add = velocity2Add.normalized * velocity2Add.magnitude * (1f - velocityOmegaRandom * over_foul / maxOmega);
                }
                InventaryData.resetRigidBody(sphere);
                setBallPhysParams();
            }
            else
            {
                InventaryData.resetRigidBody(sphere);
                setBallPhysParams();
            }

            sphere.GetComponent<Rigidbody>().AddForce(velocity2Add, ForceMode.VelocityChange);
            mdl_ShootCurrentData.CurrentData.ballId = ball.item_id;
            // rotation is in rpm here, so its magnitude is shown directly. A foul shows "FOUL" and
            // leaves the shot data unrecorded.
            if (!crossedFall)
            {
                mdl_ShootCurrentData.CurrentData.RpM = rotation.magnitude;
                if (rpm[RoadChanger.getCurrentLaneGame()])
                    rpm[RoadChanger.getCurrentLaneGame()].text = rotation.magnitude.ToString("0") + " rpm";
            }
            else
            {
                if (rpm[RoadChanger.getCurrentLaneGame()])
                    rpm[RoadChanger.getCurrentLaneGame()].text = "FOUL";
            }
            if (!crossedFall)
            {
                mdl_ShootCurrentData.CurrentData.speed = velocity2Add.magnitude * GameParams.ms_mph;
                if (speed[RoadChanger.getCurrentLaneGame()])
                    speed[RoadChanger.getCurrentLaneGame()].text = (velocity2Add.magnitude * GameParams.ms_mph).ToString("0.0") + " mph";
            }
            else
            {
                if (speed[RoadChanger.getCurrentLaneGame()])
                    speed[RoadChanger.getCurrentLaneGame()].text = "FOUL";
            }

            // Mirrored throws flip the y and z spin components, which is how an angular velocity
            // transforms under the x reflection used for positions.
            if (isMirroredThrough)
            {
                rotation.y = -rotation.y;
                rotation.z = -rotation.z;
            }
            // rpm·2π/60 gives rad/s, so 300 rpm becomes about 31.4 rad/s.
            sphere.GetComponent<Rigidbody>().AddTorque(rotation * (2 * Mathf.PI / 60), ForceMode.VelocityChange);

            addForceInFirstFixedUpdate = AddForceType.NONE;
            if (GameParams.playerLocation != PLAYER_STATE.REPLAYER)
            {
                replayManager.FixedUpdateCall();
            }
            // The dragger is tagged "N" after launch; ResetParams restores "Y".
            ballDrag.tag = "N";
        }
        else
        {
            if (GameParams.playerLocation != PLAYER_STATE.REPLAYER)
            {
                replayManager.FixedUpdateCall();
            }
            else
            {
                if (manReplayInterface.isHiddenInterface() && multiplayerReplay.isPlaying())
                {
                    multiplayerReplay.FixedUpdateCall();
                }
                if (manReplayInterface.isHiddenInterface() && replayManager.isPlaying())
                {
                    replayManager.FixedUpdateCall();
                }
            }
            replayPractice.FixedUpdateCall();
        }
    }

    #endregion

    /// <summary>
    /// Ballv the fall on the lane.
    /// </summary>
    public void ballFallOnTheLane()
    {
        // Drops the held ball. The sphere takes the renderer's pose, becomes non-kinematic with a
        // small downward z speed and sits 0.01 lower, and all drag and release state ends.
        sphere.transform.position = sphere_render.transform.position;
        sphere.transform.rotation = sphere_render.transform.rotation;
        sphere.GetComponent<Rigidbody>().isKinematic = false;
        sphere.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, -0.1f);
        sphere.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        sphere.GetComponent<Rigidbody>().position = sphere.transform.position - new Vector3(0f, 0f, 0.01f);
        draggable = false;
        startLerp = false;
        releaseBall = false;
        _dragManager.ClearAllPoints();
        crossedStart = false;
    }

    /// <summary>
    /// Sets the distance and projection on the floor vector.
    /// </summary>
    /// <param name="_dist">Swype distance.</param>
    /// <param name="_vvvv">Swype force.</param>
    public void setDistAndVVVV(Vector3 _dist, float _vvvv)
    {
        // Stores the swipe for ReleaseBall, which uses dist's direction with vvvvv as the speed.
        // Foot colliders stay off until ResetParams turns them back on.
        foreach (GameObject go in foot_colliders)
        {
            go.SetActiveRecursively(false);
        }
        dist = _dist;
        vvvvv = _vvvv;
    }

    /// <summary>
    /// Captures rezinka's pose for later restores, marks glove 1 available and saves it, then
    /// starts offline FUN with force. After that it refreshes lights and shoes, turns on all glove
    /// models, sets up the floating menu and the offline popup, and loads trajectory prefs.
    /// </summary>
    private void Start()
    {
        rezinkaPos = rezinka.transform.position;
        rezinkaRotation = rezinka.transform.rotation;
        InventaryData._instance.placePinSpots();
        Glove _g = InventaryData._instance.getGloveByID(1);
        _g.isAvailable = true;
        _g.saveState();
        startFun(false, true);
        manageLightsOverPindeck();
        updateShoes();
        DebugOnScreen.Log("ANTIALIASING " + QualitySettings.antiAliasing + "x");
        string appVers = PlayerPrefs.GetString("c_version", string.Empty);
        if (appVers != currentVersion)
        {
            PlayerPrefs.SetString("c_version", currentVersion);
        }
        activateGloves();
        checkAppLaunchURL();
        floatingMenuManager.deactivateFloatingMenuScript(false);
        floatingMenuManager.activateFloatingMenu(false);
        Bowling.GUI.PopupOffline.state = ConnectingWindowState.ConnectingFirst;
        Debug.Log("log");
        ((PopupOffline)floatingMenuManager.getWindow(typeof(PopupOffline))).updateWindow();
        GameParams.loadTrajectoryPrefs();
    }

    /// <summary>
    /// Leaves the small screens or the start position, switches to practice at BEFORE_THROUGHT with
    /// player one, reloads the oil, resets with a fresh rack, and ends on the upper screen.
    /// </summary>
    public void startOfflinePractice()
    {
        ClientItemManager.selectedBallID = -1;
        switch (GameParams.playerLocation)
        {
            case PLAYER_STATE.BUTTOM_MONITOR:
            case PLAYER_STATE.BALL_RETURNER:
            switchToTopScreenFromSmall();
            break;
            case PLAYER_STATE.START_POS:
            toUpperScreen(true);
            break;
        }
        switchToPractice();
        OfflinePracticeInfo.practiceState = OfflinePracticeInfo.PracticeStates.BEFORE_THROUGHT;
        OfflinePracticeInfo.ComputerThrought = false;
        OfflinePracticeInfo.ballHitPin = Vector3.zero;
        oilGenerator.reloadAndRedrawOil();
        infoManager.isFirstPlayer = true;
        infoManager.updateTopScreenGUI(infoManager.isFirstPlayer);
        Reset(false, false, false);
        toUpperScreen(true);
    }

    public void toTopScreenFromAny()
    {
        // Only the small screens and START_POS need work; other positions are left as they are.
        switch (GameParams.playerLocation)
        {
            case PLAYER_STATE.BUTTOM_MONITOR:
            case PLAYER_STATE.BALL_RETURNER:
            switchToTopScreenFromSmall();
            break;
            case PLAYER_STATE.START_POS:
            toUpperScreen(true);
            break;
        }
    }

    /// <summary>
    /// Starts the fun.
    /// </summary>
    /// <param name="online">If set to <c>true</c> is online fun game.</param>
    /// <param name="force">If set to <c>true</c> force.</param>
    public void startFun(bool online = true, bool force = true)
    {
        // Sets 60 fps. A full restart runs when the mode is not FUN, when FUN has a different
        // online submode, or when force is true; otherwise it only re-applies the mode and passes
        // a START_POS tap on.
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;

        GameSubMode submode = GameSubMode.MODE1;
        if (online)
        {
            submode = GameSubMode.MODE2;
        }
        if (GameParams.getGameMode() != GameModes.FUN || (GameParams.getGameMode() == GameModes.FUN && GameParams.getGameSubMode() != submode || force))
        {
            switchToFun(online);
            ClientItemManager.selectedBallID = -1;
            toTopScreenFromAny();
            infoManager.loadLocalSession();
            infoManager.framesmanager.UpdateIndication(0.0f, 0.0f);
            Reset(false, false, false);
            // Runs after Reset, so the loaded session's part-played rack replaces the fresh one
            // Reset placed.
            updateAfterLoadSession(infoManager.isFirstPlayer, true);
            toUpperScreen(true);
            delegateUnhadnled();
        }
        else
        {
            switchToFun(online);
            if (GameParams.playerLocation == PLAYER_STATE.START_POS)
            {
                delegateUnhadnled();
            }
        }
        manReplayInterface.clearClones();
    }

    /// <summary>
    /// Starts the hot splits.
    /// </summary>
    public void startHotSplits()
    {
        // Switches to hot splits, clears the selection, reloads the oil, sets player one, resets
        // with the split's rack, and ends on the upper screen.
        switchToHotSplits();
        ClientItemManager.selectedBallID = -1;
        oilGenerator.reloadAndRedrawOil();
        infoManager.isFirstPlayer = true;
        infoManager.updateTopScreenGUI(infoManager.isFirstPlayer);
        Reset(false, false, false);
        toUpperScreen(true);
    }

    #endregion

}
