/*
 * Builds target trajectories for training positions and can record throw outcomes. Start loads
 * expected results from a text asset in TEST mode, parses dailyCash positions if needed, places
 * pin spots and fills GameParams.trajectoryDef with one defineTrajectory result per position. In
 * TRAIN mode Update recomputes the current preset position's entry each frame.
 * HandleThroughtEndEvent marks successes in res, advances OfflinePracticeInfo.currentPostion and
 * starts the next throw with prManager.ballClick.
 */
using System;
using System.Collections.Generic;
using Client.Core;
using UnityEngine;

public class ForCalculations : MonoBehaviour {
    public enum ThroghtSimulation
    {
        SIMULATE,
        TEST
    }

    /// <summary>
    /// TEST reads SimulationResult rows from the asset and indexes them by position number;
    /// SIMULATE builds one row per position as throws happen.
    /// </summary>
    public static ThroghtSimulation mode = ThroghtSimulation.TEST;
    public static bool doSimulate = true;

    [SerializeField]
    private bool saveReplay;

    public PracticeBallManager prManager;
    public RunPsycsTest test;
    public Transform source;
    public static List<SimulationResult> res = new List<SimulationResult>();

    public class SimulationResult
    {
        public int posId;
        public int targetPin;
        public bool throughtResult;
        public bool hasTargetPin;
        public bool isMiddle;
        public float xPodgon;

        public SimulationResult(int pID)
        {
            posId = pID;
            targetPin = 0;
            throughtResult = false;
            hasTargetPin = false;
            isMiddle = false;
        }

        /// <summary>
        /// Field order posId;targetPin;throughtResult;hasTargetPin;isMiddle;xPodgon is the order
        /// fromString reads back.
        /// </summary>
        public string ToString()
        {
            return string.Empty + posId + ";" + targetPin + ";" + throughtResult + ";" + hasTargetPin + ";" + isMiddle + ";"+xPodgon;
        }

        /// <summary>
        /// Lists 1-based standing pins, pads with ';' so each row has kegs.Length pin columns, then
        /// the target pin and label. Example: kegs {true,false,true}, target 5, not middle gives
        /// "1;3;;;5 - Zone".
        /// </summary>
        public string ToStringBook()
        {
            string s = string.Empty + targetPin;
            if (isMiddle)
            {
                s += " Head-On";
            }
            else
            {
                s += " - Zone";
            }
            KegsAwailable ka = ClientSideManager.dailyCash[posId];
            string sk = string.Empty;
            int count = 0;
            for (int i = 0; i < ka.kegs.Length; i++ )
            {
                if (ka.kegs[i])
                {
                    count++;
                    sk += (i + 1) + ";";
                }
            }
            for (int i = count; i < ka.kegs.Length; i++)
            {
                sk += ";";
            }
            return sk +";" + s;
        }

        /// <summary>
        /// Needs at least five fields; the sixth, xPodgon, is optional. Malformed numbers or
        /// booleans make the Parse calls throw.
        /// </summary>
        static private SimulationResult fromString(string s)
        {
            SimulationResult res=new SimulationResult(0);
            string[] splitted=s.Split(';');
            res.posId = int.Parse(splitted[0]);
            res.targetPin = int.Parse(splitted[1]);
            res.throughtResult = bool.Parse(splitted[2]);
            res.hasTargetPin = bool.Parse(splitted[3]);
            res.isMiddle = bool.Parse(splitted[4]);
            if (splitted.Length > 5)
            {
                res.xPodgon = float.Parse(splitted[5]);
            }
            return res;
        }

        static public string listToString(List<SimulationResult> results, bool isBook)
        {
            string s = string.Empty;
            foreach (SimulationResult t in results)
            {
                if (isBook)
                {
                    s += t.ToStringBook()+"\n";
                }
                else
                {
                    s += t.ToString() + "\n";
                }
            }
            return s;
        }

        /// <summary>
        /// Splitting on both CR and LF leaves empty pieces for CRLF text; those are skipped rather
        /// than parsed.
        /// </summary>
        static public List<SimulationResult> listFromString(string ss)
        {
            List<SimulationResult> res = new List<SimulationResult>();
            string[] results = ss.Split('\r', '\n');
            foreach (string s in results)
            {
                if (s != string.Empty)
                {
                    res.Add(fromString(s));
                }
            }
            return res;
        }
    }

    /// <summary>
    /// Same index in both arrays: real pin number, and the 1-based pin spot whose position is used;
    /// a negative entry mirrors x. Example: index 3 means pin 3, built from pin 2 mirrored.
    /// </summary>
    private int[] realTargetPins = { -1, 1, 2, 3, 4, 5, 6, 7, 10 };
    private int[] targetPinsForCalculations = { -1, 1, 2, -2, 4, 1, -4, 7, -7 };

    [SerializeField]
    public Transform destination;

    /// <summary>
    /// Result 0 counts as success: SIMULATE marks the newest row, TEST the row for the position's
    /// number. After the last position nothing more is started; otherwise trajectories are
    /// refreshed before ballClick starts the next throw.
    /// </summary>
    void HandleThroughtEndEvent(int obj)
    {
        if (GameParams.getGameMode() == GameModes.TRAIN && doSimulate)
        {
            if (saveReplay)
            {
                if (mode == ThroghtSimulation.SIMULATE)
                {
                    if (obj == 0) res[res.Count - 1].throughtResult = true;
                }
                else
                {
                    if (obj == 0) res[OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion].number].throughtResult = true;
                }
                if (OfflinePracticeInfo.currentPostion < OfflinePracticeInfo.positions.Count - 1)
                {
                    OfflinePracticeInfo.currentPostion++;
                    OfflinePracticeInfo.nextPosition = OfflinePracticeInfo.currentPostion;
                    if (mode == ThroghtSimulation.SIMULATE) res.Add(new SimulationResult(OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion].number));
                }
                else
                {
                    return;
                }
            }
            Update();
            prManager.ballClick();
        }
    }

    private Vector3 startPoint;

    /// <summary>
    /// placePinSpots must run before the loop because defineTrajectory reads pin_spots positions;
    /// trajectoryDef has one slot per dailyCash position.
    /// </summary>
    void Start()
    {
        RunPsycsTest.throughtEndEvent += HandleThroughtEndEvent;
        GameParams.gameModeChanged += HandlegameModeChanged;
        if (mode == ThroghtSimulation.TEST)
        {
            TextAsset ch = Director.Instance.DataObject.PositionToTest;
            res = SimulationResult.listFromString(ch.text);
        }

        if (ClientSideManager.dailyCash == null)
        {
            ClientSideManager.ParsePositions();
        }
        GameParams.trajectoryDef = new TrajectoryDefinition[ClientSideManager.dailyCash.Length];
        InventaryData._instance.placePinSpots();
        for (int i = 0; i < ClientSideManager.dailyCash.Length; i++)
        {
            GameParams.trajectoryDef[i] = defineTrajectory(i);
        }
    }

    /// <summary>
    /// Entering TRAIN in SIMULATE mode starts a fresh result list with one row for the current
    /// position.
    /// </summary>
    private void HandlegameModeChanged()
    {
        if (GameParams.getGameMode() == GameModes.TRAIN)
        {
            if (mode == ThroghtSimulation.SIMULATE)
            {
                res = new List<SimulationResult>();
                res.Add(new SimulationResult(OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion].number));
            }
        }
    }

    void OnDisable()
    {
        RunPsycsTest.throughtEndEvent -= HandleThroughtEndEvent;
        GameParams.gameModeChanged -= HandlegameModeChanged;
    }

    void Update()
    {
        if (doSimulate)
        {
            if (GameParams.getGameMode() == GameModes.TRAIN)
            {
                if (OfflinePracticeInfo.prType == OfflinePracticeInfo.PracticeType.PRESET && OfflinePracticeInfo.currentPostion != -1)
                {
                    int i = OfflinePracticeInfo.positions[OfflinePracticeInfo.currentPostion].number;
                    TrajectoryDefinition td = defineTrajectory(i);
                    GameParams.trajectoryDef[i] = td;
                }
            }
        }
    }


    /// <summary>
    /// Extra x offset for head-on targets, added to the row's own xPodgon in TEST mode.
    /// </summary>
    public float xPodgon = 0;

    /// <summary>
    /// SIMULATE takes the first standing pin but rejects it if another standing pin has the same y.
    /// Example: only pin 7 standing gives index 7, built from spot 7 unmirrored. A rejected or
    /// unlisted pin falls back to index 0.
    /// </summary>
    public TrajectoryDefinition defineTrajectory(int positionsToTestNumber)
    {
        int targetPin = -1;
        bool isMiddle = false;
        float xPod = 0;
        if (mode == ThroghtSimulation.SIMULATE)
        {
            KegsAwailable randomKegs = ClientSideManager.dailyCash[positionsToTestNumber];
            int foundOne = -1;
            for (int i = 0; i < randomKegs.kegs.Length; i++)
            {
                if (randomKegs.kegs[i])
                {
                    foundOne = i;
                    for (int j = 0; j < randomKegs.kegs.Length; j++)
                    {
                        if (randomKegs.kegs[j] && j != i)
                        {
                            if (InventaryData._instance.pin_spots[j].transform.position.y == InventaryData._instance.pin_spots[i].transform.position.y)
                            {
                                foundOne = -1;
                            }
                        }
                    }
                    break;
                }
            }
            if (foundOne != -1)
            {
                for (int i = 0; i < realTargetPins.Length; i++)
                {
                    if (realTargetPins[i] == foundOne + 1)
                    {
                        targetPin = i;
                    }
                }
                if (targetPin != -1)
                {
                    if (res.Count > 0)
                    {
                        res[res.Count - 1].hasTargetPin=true;
                        res[res.Count - 1].targetPin = foundOne + 1;
                    }
                }
                else
                {
                    targetPin = 0;
                }
            }
            else
            {
                targetPin = 0;
            }
        }
        else
        {
            // TEST reads target, head-on flag and offset from the stored row; a pin not in
            // realTargetPins leaves targetPin at -1.
            SimulationResult r = res[positionsToTestNumber];
            isMiddle = r.isMiddle;
            xPod = r.xPodgon;
            for (int i = 0; i < realTargetPins.Length; i++)
            {
                if (realTargetPins[i] == r.targetPin)
                {
                    targetPin = i;
                }
            }
        }
        // devXPins is how far the first pin spot's x lies from the source-to-destination line at
        // that spot's y; zone targets shift by it, head-on targets shift by the x offsets and down
        // by ballRadius plus a fixed amount.
        Vector3 dstart = (destination.position - source.position).normalized;
        Vector3 mainTrajectoryDirection = dstart;

        Vector3 start = source.position - mainTrajectoryDirection * source.position.y;

        Vector3 zpot = start + (InventaryData._instance.pin_spots[0].transform.localPosition.y) * mainTrajectoryDirection;
        float devXPins = InventaryData._instance.pin_spots[0].transform.localPosition.x - zpot.x;
        Vector3 end;
        if(!isMiddle)
            end = InventaryData._instance.pin_spots[Mathf.Abs(targetPinsForCalculations[targetPin]) - 1].transform.localPosition - new Vector3(devXPins, 0, 0);
        else
            end = InventaryData._instance.pin_spots[Mathf.Abs(targetPinsForCalculations[targetPin]) - 1].transform.localPosition - new Vector3(xPodgon + xPod, test.ballRadius + 0.060325f, 0);
        Vector3 endDirection = end;
        // Start steps back from the end along the main direction by a length equal to the end's y;
        // negative targets mirror both x values.
        start = endDirection - mainTrajectoryDirection * endDirection.y;
        if (targetPinsForCalculations[targetPin] < 0)
        {
            start.x = -start.x;
            endDirection.x = -endDirection.x;
        }
        return new TrajectoryDefinition { startX = start.x, endX = endDirection.x, endY = endDirection.y };
    }
}
