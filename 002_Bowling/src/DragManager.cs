/*
 * Turns pointer drags into ball movement on the approach before a throw. OnBeginDrag and OnDrag
 * project the pointer onto the z = 0 plane and clamp it through checkInRange, the lock fields and
 * updateDragger, which moves the ball and starts the throw record once start_line is crossed.
 * releaseBall, reached from OnDrag on a foul or release flag or from OnEndDrag, resets the ball,
 * drops it, or turns the sampled points into a direction and speed and launches it. State is
 * shared through dataObject flags (crossedStart, releaseBall, crossedFall), the point lists, and
 * the static dragging flag mirrored by the dragchange event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Client.Core;
using Managers;
using Managers.Bowling;
using Models;
using Parser;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragManager : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler {

    /// <summary>
    /// Set true when a drag begins at the start position and false in releaseBall, resetDrag and
    /// stopReplayResetBall(true); each change is broadcast through dragchange.
    /// </summary>
    public static bool dragging = false;

    [SerializeField] private Camera _camera;
    public static event Action<bool> dragchange;

    public static int ADAPTIVE_CORRIDOR_DISABLED_LEVEL = 6;
    [SerializeField] RunPsycsTest dataObject;

    /// <summary>
    /// firstPointTime is taken when the ball first crosses start_line. prevFirstPointTime is
    /// refreshed on every other drag step and is the fallback when releaseBall would otherwise
    /// divide by zero time.
    /// </summary>
    float firstPointTime;
    Vector3 prevPoint;
    Vector3 firstPoint;
    float prevFirstPointTime;

    /// <summary>
    /// Persisted in PlayerPrefs; a missing key reads as 1, so the corridor is on by default.
    /// </summary>
    static public bool UseAdaptiveCorridor
    {
        get { return PlayerPrefs.GetInt("use_adaptive_corridor", 1) > 0; }
        set { PlayerPrefs.SetInt("use_adaptive_corridor", value ? 1 : 0); }
    }

    /// <summary>
    /// Drag positions past start_line after the crossing; releaseBall averages them. allPointsBack
    /// is assigned the same list object, not a copy, so a later Clear empties both.
    /// </summary>
    private List<Vector3> _allPoints = new List<Vector3>();
    public static List<Vector3> allPointsBack = new List<Vector3>();
    /// <summary>
    /// Points for the drawn throw line, each raised 0.02 in z; cleared at drag start and cut at a
    /// height in releaseBall.
    /// </summary>
    private List<Vector3> _allPointsPindeck = new List<Vector3>();

    /// <summary>
    /// firstLaneLeft and secondLaneRight are counted in one_desc units by checkPositionX;
    /// goBackLimit is the lowest y the ball may be dragged to.
    /// </summary>
    [SerializeField]
    private float firstLaneLeft = 1.5f;
    [SerializeField]
    private float secondLaneRight = 6f;
    [SerializeField]
    private float goBackLimit = -3.72f;
    public float drawOnZero = 1.0f;

    /// <summary>
    /// startDesc and endDesc are corridor centres as fractions of road width (0 left edge, 1 right
    /// edge) at y = goBackLimit and y = 0; rangeDesc is the corridor width as a fraction of road
    /// width.
    /// </summary>
    internal float startDesc;
    internal float endDesc;
    internal float rangeDesc;
    /// <summary>
    /// Offset between the pointer and the ball at drag start, subtracted in OnDrag so the ball
    /// keeps its offset from the finger instead of jumping under it.
    /// </summary>
    private float xAdjust;

    int throughtNumber
    {
        get { return PlayerPrefs.GetInt("throughtNumber", 0); }
        set { PlayerPrefs.SetInt("throughtNumber", value); }
    }

    public void ClearAllPoints()
    {
        _allPoints.Clear();
    }

    /// <summary>
    /// Only while adaptive and below show_line_number_distance: the corridor starts at the ball's x
    /// and ends where the line from the ball towards (0, keg_first_dist) meets y = 0. Example:
    /// width 1, ball x = -0.25 gives startDesc = 0.25.
    /// </summary>
    void UpdateCorridor(ref Vector3 position)
    {
        if (UseAdaptiveCorridor && position.y < GameParams.show_line_number_distance)
        {
            float d = GameParams.m_road_width / 2;
            Vector3 p2 = GetIntersectionPoint(position);
            startDesc = (position.x + d) / GameParams.m_road_width;
            endDesc = (p2.x + d) / GameParams.m_road_width;
        }
    }

    /// <summary>
    /// Clamps x into a band of width rangeDesc * road width centred on the line from the startDesc
    /// point to the endDesc point, evaluated at d.y. Example: width 1, both ends 0.5, rangeDesc 0.1
    /// gives centre 0 and x kept in [-0.05, 0.05]. A rangeDesc at or below 0.001 skips the clamp.
    /// </summary>
    void checkInRange(ref Vector3 d)
    {
        UpdateCorridor(ref d);

        if (rangeDesc > 0.001f)
        {
            Vector3 p1 = new Vector3(-GameParams.m_road_width / 2 + GameParams.m_road_width * startDesc, goBackLimit, 0.01f);
            Vector3 p2 = new Vector3(-GameParams.m_road_width / 2 + GameParams.m_road_width * endDesc, 0f, 0.01f);
            Vector3 center = p1 + (p2 - p1) * (d.y - p1.y) / (p2.y - p1.y);
            if (d.x < center.x - rangeDesc * GameParams.m_road_width / 2)
            {
                d.x = center.x - rangeDesc * GameParams.m_road_width / 2;
            }
            if (d.x > center.x + rangeDesc * GameParams.m_road_width / 2)
            {
                d.x = center.x + rangeDesc * GameParams.m_road_width / 2;
            }
        }
        updateZone();
    }

    /// <summary>
    /// Only with DebugUIEnable: outlines the corridor as four points (bottom left, top left, top
    /// right, bottom right); width is floored at 2% of the road so a zero range still shows.
    /// </summary>
    internal void updateZone()
    {
        if (ProjectConfiguration.Instance.ConfigurationData.DebugUIEnable)
        {
            float range = GameParams.m_road_width * Math.Max(0.02f, rangeDesc);
            float d = range / 2;
            Vector3 p1 = new Vector3(-GameParams.m_road_width / 2 + GameParams.m_road_width * startDesc, goBackLimit, 0.01f);
            Vector3 p2 = new Vector3(-GameParams.m_road_width / 2 + GameParams.m_road_width * endDesc, 0f, 0.01f);

            Vector3 p1_left = p1;
            p1_left.x -= d;
            Vector3 p1_right = p1;
            p1_right.x += d;
            Vector3 p2_left = p2;
            p2_left.x -= d;
            Vector3 p2_right = p2;
            p2_right.x += d;


            InventaryData._instance.lineZone.positionCount = 4;
            InventaryData._instance.lineZone.SetPosition(0, p1_left);
            InventaryData._instance.lineZone.SetPosition(1, p2_left);
            InventaryData._instance.lineZone.SetPosition(2, p2_right);
            InventaryData._instance.lineZone.SetPosition(3, p1_right);
            InventaryData._instance.lineZone.startWidth = 0.02f;
            InventaryData._instance.lineZone.endWidth = 0.02f;
        }
    }

    /// <summary>
    /// Lane 0 and lane 1 each get their own x limits from road width, one_desc and the serialized
    /// offsets; lane 1 also shifts by ballXDisplacement. Any other lane value leaves x unclamped.
    /// </summary>
    public void checkPositionX(ref Vector3 d)
    {
        switch (RoadChanger.getCurrentLaneGame())
        {
            case 0:
                if (d.x < -GameParams.m_road_width / 2 - GameParams.one_desc * 15)
                {
                    d.x = -GameParams.m_road_width / 2 - GameParams.one_desc * 15;
                }
                if (d.x > GameParams.m_road_width / 2 - firstLaneLeft * GameParams.one_desc + 0.02f)
                {
                    d.x = GameParams.m_road_width / 2 - firstLaneLeft * GameParams.one_desc + 0.02f;
                }
                break;
            case 1:
                if (d.x < -GameParams.m_road_width / 2 - dataObject.ballXDisplacement - secondLaneRight * GameParams.one_desc)
                {
                    d.x = -GameParams.m_road_width / 2 - dataObject.ballXDisplacement - secondLaneRight * GameParams.one_desc;
                }
                if (d.x > GameParams.m_road_width / 2 + 15 * GameParams.one_desc)
                {
                    d.x = GameParams.m_road_width / 2 + 15 * GameParams.one_desc;
                }
                break;
        }

    }


    /// <summary>
    /// Per-step pipeline: clamp x by lane and y by goBackLimit, handle the start-line crossing,
    /// check the foul line, cap y, then move the ball keeping its own z. d is a copy, so callers
    /// keep their unclamped value.
    /// </summary>
    public void updateDragger(Vector3 d)
    {
        dataObject.moveCamera1.dontCenterOnBall();
        checkPositionX(ref d);
        if (d.y < goBackLimit)
        {
            d.y = goBackLimit;
        }
        // First crossing only: the segment from the ball's current position to d is interpolated
        // where it meets start_line (a/c) and trajStart (b/c). Example: ball y = -1, start_line 0,
        // d.y = 1 gives a/c = 0.5, the midpoint. The ball is snapped to that point.
        if (d.y > dataObject.start_line && !dataObject.crossedStart)
        {
            dataObject.crossedStart = true;
            firstPointTime = Time.realtimeSinceStartup;
            prevPoint = dataObject.ballDrag.transform.position;
            float a = dataObject.start_line - prevPoint.y;
            float b = GameParams.trajStart - prevPoint.y;
            float c = d.y - prevPoint.y;
            firstPoint = prevPoint + (d - prevPoint) * (a / c);
            Vector3 trajectoryFirstPoint = prevPoint + (d - prevPoint) * (b / c);
            dataObject.positionStart = firstPoint;
            _allPointsPindeck.Add(trajectoryFirstPoint + new Vector3(0, 0, 0.02f));
            Glove gl = dataObject.getCurrentGlove();
            mdl_Item_Ball ball = ClientItemManager.getCurrentBall();
            // The glove model for the current ball's spin type is registered as the replay's glove
            // object before recording starts, so the recording uses it from its first frame.
            dataObject.replayManager.objects[dataObject.replayManager.gloveRender] = gl.model[(int)ball.spinType].transform;
            dataObject.replayManager.startRecord();
            d = firstPoint;
        }
        else
        {
            // Later steps refresh the fallback time and sample only points already beyond
            // start_line.
            prevFirstPointTime = Time.realtimeSinceStartup;
            if (d.y > dataObject.start_line)
            {
                _allPoints.Add(d);
            }
        }
        // With bal_radius at zero both foul checks use the same threshold; over_foul keeps the
        // largest overshoot seen.
        float bal_radius = 0.0f;
        if (d.y > dataObject.foul_line)
        {
            if(dataObject.over_foul< d.y - dataObject.foul_line)
            {
                dataObject.over_foul = d.y - dataObject.foul_line;
            }
            dataObject.releaseBall = true;
        }
        if (d.y > dataObject.foul_line + bal_radius)
        {
            // COMPETE fouls follow the tournament or room isFoul flag; FUN and TRAIN always foul;
            // HOTSPLITS fouls unless cached stats exist with last_level 0. disableFoul blocks all
            // of them, and other modes never set crossedFall.
            switch (GameParams.getGameMode())
            {
                case GameModes.COMPETE:
                    if(!dataObject.disableFoul)
                    {
                        if (STurnamentManager.isTurnametnPlay)
                        {
                            if (RoomParser.tur_date_dic[STurnamentManager.tur.id].isFoul)
                            {
                                dataObject.crossedFall = true;
                            }
                        }
                        else
                        {
                            if (RoomParser.room_date_dic[BowlingGameManager.MachDate.room_id].isFoul)
                            {
                                dataObject.crossedFall = true;
                            }
                        }
                    }
                    break;
                case GameModes.FUN:
                case GameModes.TRAIN:
                    if (!dataObject.disableFoul)
                    {
                        dataObject.crossedFall = true;
                    }
                    break;
                case GameModes.HOTSPLITS:
                    if(!dataObject.disableFoul)
                    {
                        if (HotSplitsInfo.statCached == null || HotSplitsInfo.statCached.last_level != 0)
                        {
                            dataObject.crossedFall = true;
                        }
                    }
                    break;
            }
            
            dataObject.releaseBall = true;
        }
        // A fouled drag may reach foot_allowence past the foul line, otherwise it stops
        // beforeFoulStop short of it. x is recomputed on the line from firstPoint so direction is
        // kept. Example: firstPoint (0,0), d (1,4), cap 2 gives x = 0.5.
        if (dataObject.crossedFall)
        {
            if (d.y > dataObject.foul_line + dataObject.foot_allowence)
            {
                Vector3 vec2 = d - firstPoint;
                d.y = dataObject.foul_line + dataObject.foot_allowence;
                d.x = firstPoint.x + vec2.x*((d.y - firstPoint.y) / (vec2.y));
            }
        }
        else
        {
            if (d.y > dataObject.foul_line - dataObject.beforeFoulStop)
            {
                Vector3 vec2 = d - firstPoint;
                d.y = dataObject.foul_line - dataObject.beforeFoulStop;
                d.x = firstPoint.x + vec2.x * ((d.y - firstPoint.y) / (vec2.y));
            }
        }
        // From ballStartMoving on, the ball is flagged to lerp and its rotation is the Euler form
        // of turning up onto the drag direction in the xy plane.
        if (d.y >= dataObject.ballStartMoving)
        {
            dataObject.startLerp = true;
            dataObject.velocityRotation = d - firstPoint;
            dataObject.velocityRotation.z = 0;
            dataObject.velocityRotation = Quaternion.FromToRotation(Vector3.up, dataObject.velocityRotation).eulerAngles;
        }
        dataObject.ballDrag.transform.position = new Vector3(d.x, d.y, dataObject.ballDrag.transform.position.z);
    }

    /// <summary>
    /// Re-clamps the current transform into the corridor, writes it back and resets the camera.
    /// </summary>
    internal void applyRange()
    {
        Vector3 d = this.transform.position;
        checkInRange(ref d);
        this.transform.position = d;
        dataObject.moveCamera1.ResetCam(false);
    }

    public void resetDrag()
    {
        dragging = false;
        if (dragchange != null)
        {
            dragchange(dragging);
        } }

    /// <summary>
    /// Clears throw state so the next start-line crossing reinitialises it; only sendDrag = true
    /// ends the drag and notifies listeners.
    /// </summary>
    public void stopReplayResetBall(bool sendDrag = false)
    {
        if (sendDrag)
        {
            dragging = false;
            if (dragchange != null)
            {
                dragchange(dragging);
            }
        }
        dataObject.moveCamera1.centerOnBall();
        dataObject.crossedStart = false;
        _allPoints.Clear();
        dataObject.replayManager.stopRecord();
        dataObject.replayManager.Clear();
        dataObject.startLerp = false;
        dataObject.velocityRotation = Vector3.zero;
    }

    /// <summary>
    /// Hook values up to 3 get a corridor 10% of road width, higher ones 15%; with the corridor
    /// off, 0 makes checkInRange skip clamping.
    /// </summary>
    public void UpdateRangeForBallHook(int hook)
    {
        if (UseAdaptiveCorridor)
        {
            if (hook <= 3)
            {
                rangeDesc = 0.1f;
            }
            else
            {
                rangeDesc = 0.15f;
            }
        }
        else
        {
            rangeDesc = 0;
        }
        
    }

    /// <summary>
    /// lockX pins x to the current position and forbids moving y back; lockY pins y and forbids
    /// moving x left; a nonzero limitX caps x. A real throw in releaseBall clears all three.
    /// </summary>
    public static bool lockX = false;
    public static bool lockY = false;
    public static float limitX = 0;


    /// <summary>
    /// Three outcomes: never crossed start_line, crossed but short of ballStartMoving, or a real
    /// throw.
    /// </summary>
    public void releaseBall()
    {
        dragging = false;
        if (dragchange != null)
        {
            dragchange(dragging);
        }
        // Without a crossing, a ball behind start_line recentres the camera and becomes the new
        // start position with no rotation.
        if (!dataObject.crossedStart)
        {
            if (dataObject.sphere_render != null)
            {
                if (dataObject.ballDrag.transform.position.y < dataObject.start_line)
                {
                    dataObject.moveCamera1.centerOnBall();
                    dataObject.positionStart = dataObject.ballDrag.transform.position;
                    dataObject.velocityRotation = Vector3.zero;
                    
                }
            }
        }
        else if ((dataObject.ballDrag.transform.position.y < dataObject.ballStartMoving))
        {
            // Short of ballStartMoving: still behind start_line resets the throw, otherwise the
            // ball is dropped onto the lane.
            if (dataObject.ballDrag.transform.position.y < dataObject.start_line)
            {
                stopReplayResetBall();
                    
            }
            else
            {
                dataObject.ballFallOnTheLane();
            }
        }
        else
        {
            lockX = false;
            lockY = false;
            limitX = 0;
            dataObject.releaseBall = false;
            // Direction is the mean of sampled points plus the current position, minus firstPoint.
            // Example: points (0,1), (0,2), current (0,3), firstPoint (0,0) give mean (0,2) and
            // dist (0,2).
            Vector3 avrg = Vector3.zero;
            allPointsBack = _allPoints;
            for (int i = 0, _count = _allPoints.Count; i < _count; i++)
            {
                avrg += _allPoints[i];
            }
            avrg += dataObject.ballDrag.transform.position;
            avrg = avrg / (_allPoints.Count + 1);
            dataObject.dist = avrg - firstPoint;
            dataObject.velocityRotation = dataObject.dist;
            dataObject.velocityRotation.z = 0;
            dataObject.velocityRotation = Quaternion.FromToRotation(Vector3.up, dataObject.velocityRotation).eulerAngles;

            dataObject.dist.z = 0;
            {
                Vector3 lengthAverage = dataObject.ballDrag.transform.position - firstPoint;
                lengthAverage.z = 0;
                // A zero direction or length falls back to the vector from the ball's position
                // before the crossing.
                if (dataObject.dist == Vector3.zero)
                {
                    dataObject.dist = dataObject.ballDrag.transform.position - prevPoint;
                }
                if (lengthAverage == Vector3.zero)
                {
                    lengthAverage = dataObject.ballDrag.transform.position - prevPoint;
                }
                // Measured speed is the straight distance from firstPoint divided by time since
                // the crossing, using the fallback time when no time has passed.
                float deltaTime = Time.realtimeSinceStartup - firstPointTime;
                if (deltaTime == 0)
                {
                    deltaTime = Time.realtimeSinceStartup - prevFirstPointTime;
                }
                float actualVelocity = lengthAverage.magnitude / deltaTime;
                dataObject.velocityAbsolute = actualVelocity;
                float max_speed = 0;
                // In the tutorial the speed stat is 10 for ball item 55 and 1 for any other ball,
                // ignoring the player's own stat.
                int speedStat = (int)(PlayerManager.getCurrentSpeed());
                if(GameParams.getGameMode()==GameModes.TUTORIAL)
                {
                    if(ClientItemManager.getCurrentBall().item_id==55)
                    {
                        speedStat = 10;
                    }
                    else
                    {
                        speedStat = 1;
                    }
                }
                max_speed = StatsParser.stats_dic[speedStat].speed;
                // Maps measured speed linearly from [0, maxVelMeasured] onto [minVelocity,
                // max_speed], then divides by 3.6, the km/h to m/s factor, capped at max_speed /
                // 3.6 and floored at 0.5. Example: min 10, max 30, measured 2 of 4 gives 20, about
                // 5.56.
                actualVelocity = (dataObject.minVelocity + actualVelocity * (max_speed - dataObject.minVelocity) / dataObject.maxVelMeasured) / (3.6f);
                if (actualVelocity * 3.6f > max_speed)
                {
                    actualVelocity = max_speed / 3.6f;
                }

                dataObject.draggable = false;
                if (actualVelocity < 0.5)
                {
                    actualVelocity = 0.5f;
                }
                // The direction is flipped if it points down the lane, so y is never negative.
                if (dataObject.dist.y < 0)
                {
                    dataObject.dist = -dataObject.dist;
                }
                dataObject.vvvvv = actualVelocity;
                foreach (GameObject item in dataObject.foot_colliders)
                {
                    item.SetActiveRecursively(false);
                }
                // The move is started with velocityAbsolute, the raw measured speed, and the
                // normalised direction; the scaled speed is kept in vvvvv.
                dataObject.ballDrag.GetComponent<MoveUntilPosition>().startDraggerMove(dataObject.velocityAbsolute, dataObject.dist.normalized);

                GameParams.playerLocation = PLAYER_STATE.THROWING;

                dataObject.throughtBallDeactivateCam();
                H2HManager.makeTurn();
            }

                // The release point is appended, then the line is cut at heightLine: the first
                // point above it is moved onto it along the previous segment, and positionCount
                // becomes that point's index, or the full count if none is above.
                _allPointsPindeck.Add(dataObject.ballDrag.transform.position + new Vector3(0, 0, 0.02f));
                float maxStats = GameParams.MAX_STATS;
                int j = 0;
                float heightLine = (goBackLimit + drawOnZero) * (1 - maxStats / GameParams.MAX_STATS);
                for (j = 0; j < _allPointsPindeck.Count; j++)
                {
                    if (_allPointsPindeck[j].y > heightLine)
                    {
                        Vector3 v = _allPointsPindeck[j];
                        if (j > 0)
                        {
                            Vector3 tD = _allPointsPindeck[j] - _allPointsPindeck[j - 1];
                            v.x = _allPointsPindeck[j - 1].x + tD.x * ((heightLine - _allPointsPindeck[j - 1].y) / tD.y);
                        }
                        v.y = heightLine;
                        _allPointsPindeck[j] = v;
                        break;
                    }
                }
                InventaryData._instance.lineThrought.positionCount = j;
                InventaryData._instance.lineThrought.SetPositions(_allPointsPindeck.ToArray());
            GameParams.saveTrajectory(_allPointsPindeck, TRAJECTORY_TYPE.RELEASE, ClientItemManager.selectedBallID);
            
        }
    }

    /// <summary>
    /// Returns where the line through p1 and (0, keg_first_dist) meets y = 0. Example: p1 (0.5,
    /// -4), keg_first_dist 18 gives x = 0.5 - 0.5 * 4/22, about 0.409.
    /// </summary>
    Vector3 GetIntersectionPoint(Vector3 p1)
    {
        const float zero = 0;
        Vector3 p2 = new Vector3(0, GameParams.keg_first_dist, p1.z);
        Vector3 p = Vector3.zero;
        p.z = p2.z;
        p.y = zero;
        p.x = (p.y - p1.y) / (p2.y - p1.y) * (p2.x - p1.x) + p1.x;
        return p;
    }


    /// <summary>
    /// Only at START_POS: pointer and ball offset are captured. checkInRange runs for its corridor
    /// and debug-zone updates; the clamped pos is not written back. dragging is set only when a
    /// camera is assigned.
    /// </summary>
    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        if (GameParams.playerLocation == PLAYER_STATE.START_POS)
        {
            _allPointsPindeck.Clear();
            if (_camera != null)
            {
                Ray ray = _camera.ScreenPointToRay(eventData.position);
                Plane plane = new Plane(Vector3.forward, Vector3.zero);
                float dist = 0;
                plane.Raycast(ray, out dist);
                Vector3 p = ray.direction * dist + ray.origin;
                Vector3 pos = transform.position;
                xAdjust = p.x - pos.x;
                checkInRange(ref pos);
                dragging = true;
                if (dragchange != null)
                {
                    dragchange(dragging);
                }
            }
        }
    }

    /// <summary>
    /// Hides the throw line by collapsing it to one far-away point.
    /// </summary>
    public void resetTrajectory()
    {
        InventaryData._instance.lineThrought.positionCount = 1;
        InventaryData._instance.lineThrought.SetPosition(0, new Vector3(1000, 1000, 1000));
    }

    /// <summary>
    /// Increments the persisted throughtNumber; both names are built from the value before the
    /// increment.
    /// </summary>
    void saveThrought()
    {
        string fileName = throughtNumber.ToString() + "_Screen.csv";
        string fileNamePindeck = throughtNumber.ToString() + "_Pindeck.csv";
        throughtNumber++;
    }

    /// <summary>
    /// Writes one "x;y" line per point to persistentDataPath, replacing any existing file of that
    /// name.
    /// </summary>
    void saveData(List<Vector2> p, string filename)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0, _count = p.Count; i < _count; i++)
        {
            sb.Append(p[i].x);
            sb.Append(";");
            sb.Append(p[i].y);
            sb.Append("\n");
        }
        File.WriteAllText(Application.persistentDataPath + "/" + filename, sb.ToString());
    }

    /// <summary>
    /// Order matters: remove the grab offset, clamp into the corridor, apply locks and limitX, then
    /// let updateDragger apply lane, foul and start-line rules.
    /// </summary>
    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if (GameParams.playerLocation == PLAYER_STATE.START_POS && _camera != null)
        {
            dataObject.moveCamera1.dontCenterOnBall();
            Ray ray = _camera.ScreenPointToRay(eventData.position);
            Plane plane = new Plane(Vector3.forward, Vector3.zero);
            float dist = 0;
            plane.Raycast(ray, out dist);
            Vector3 localpos = ray.direction * dist + ray.origin;
            localpos.x -= xAdjust;
            checkInRange(ref localpos);
            if (lockX)
            {
                localpos.x = transform.position.x;
                if (localpos.y < transform.position.y)
                {
                    localpos.y = transform.position.y;
                }
            }
            if (lockY)
            {
                localpos.y = transform.position.y;
                if (localpos.x < transform.position.x)
                {
                    localpos.x = transform.position.x;
                }
            }
            if (limitX != 0 && localpos.x >= limitX)
            {
                localpos.x = limitX;
            }
            updateDragger(localpos);

            // Uses localpos as it was before updateDragger's clamps, and only between the
            // start-line crossing and the stop point before the foul line.
            if (localpos.y <= dataObject.foul_line - dataObject.beforeFoulStop && dataObject.crossedStart)
            {
                _allPointsPindeck.Add(localpos + new Vector3(0, 0, 0.02f));
            }

            if (!dataObject.crossedStart)
            {
                // Before the crossing, a pointer within 3% of either screen edge shifts the camera
                // to the ball.
                if (eventData.position.x / Screen.width < 0.03f || eventData.position.x / Screen.width > 0.97f)
                {
                    dataObject.moveCamera1.shiftToBall();
                }
            }
            // Releases mid-drag once the foul line is crossed, without waiting for the finger to
            // lift.
            if (dataObject.releaseBall || dataObject.crossedFall)
            {
                releaseBall();
            }
        }
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (GameParams.playerLocation == PLAYER_STATE.START_POS && _camera != null)
        {
            releaseBall();
        }

    }
}
