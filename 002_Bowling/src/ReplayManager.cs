/*
 * Records, stores and replays a bowling throw as a list of per-physics-step frames holding object
 * ids, poses and sound events. While recording, FixedUpdateCall stores a full frame of all objects
 * every 75 frames and otherwise only moving ones, and addBallParams marks frame indices such as
 * the foul-line crossing, the breakpoint and the aim-point crossing. saveRecord smooths the
 * dragger and glove tracks, writes a 139-byte header, an oil map and the frames, then compresses
 * the result; loadRecord decompresses it and picks a reader by the leading version byte. Playback
 * also runs in FixedUpdateCall, interpolating between frames for slow motion and mirroring poses
 * after release, while rewindTo jumps by reapplying frames from the nearest earlier full frame.
 * The frames list and curFrame are shared by all of this, so a list must exist (startRecord, Clear
 * or loadRecord) before any query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ReplayManager : MonoBehaviour
{
    /// <summary>
    /// Written as the first byte of every saved replay. loadRecord only has readers for versions 0
    /// to 3, so raising this without adding a matching reader leaves new files unread, because the
    /// switch in loadRecord has no default case.
    /// </summary>
    static public byte REPLAY_VERSION = 3;

    /// <summary>
    /// Optional. When set, playback and rewind parent the ball to this glove's attach point before
    /// the release frame and unparent it from the release frame on.
    /// </summary>
    Glove gloveObject;

    /// <summary>
    /// Number of playback steps spent on each recorded frame; poses are interpolated across those
    /// steps, so 1 shows one recorded frame per step and 4 stretches each frame over four steps.
    /// </summary>
    private int slowFactor = 1;
    /// <summary>
    /// How many playback steps run inside one FixedUpdateCall; 2 plays twice as fast. loadRecordV3
    /// resets it to 1.
    /// </summary>
    private int fastenFactor = 1;

    /// <summary>
    /// When true, playback sets slowFactor back to 1 on the first ball frame at or after
    /// releaseFrameNum and clears this flag, so only the approach plays slowed. loadRecordV3 clears
    /// it.
    /// </summary>
    public bool slowUntilRelease = false;

    /// <summary>
    /// Scene objects sampled while recording. The array index is the object id written into each
    /// frame, so the order must match objects_play, and ids are stored as bytes.
    /// </summary>
    public Transform[] objects;
    /// <summary>
    /// Objects moved during playback, indexed by the same ids as objects. A frame counts as full
    /// only when it holds objects_play.Length entries, which findFirstFullFame depends on.
    /// </summary>
    public Transform[] objects_play;
    /// <summary>
    /// Read by addBallParams: entries 0 and 1 define the direction used for the frameAfterTriangles
    /// test, and entry 1's y is the first gate the ball must pass.
    /// </summary>
    public Transform[] aim_points;

    /// <summary>
    /// Recording stores a full frame when the frame count is a multiple of this, so frames 0, 75,
    /// 150 and so on hold every object; rewindTo and the backward searches in getObjectPositionRec
    /// rely on those frames.
    /// </summary>
    private int addFullFrameEvery = 75;

    /// <summary>
    /// Object id of the ball. addFrameIncrement never skips it, poses for it are mirrored after
    /// release, and its Rigidbody supplies the velocity data stored by addBallParams.
    /// </summary>
    public int velocitySaveID;
    
    /// <summary>
    /// Indices checked by doMirror. Callers pass the object id, not the slot index inside a frame.
    /// </summary>
    public int[] dontDoMirror;

    /// <summary>
    /// Lookup tables used to turn a sound name and object into the byte ids stored in a frame's
    /// sound events, and back again during playback.
    /// </summary>
    public SoundDescription[] sndDescriptions;
    public SoundObject[] sndObjects;
    
    [HideInInspector]
    public int firstCollisionFrameID = -1;

    [HideInInspector]
    public int firstFrameAfterFoul = -1;

    [HideInInspector]
    public int frameAfterAimPoints = -1;

    [HideInInspector]
    public int frameAfterTriangles = -1;

    [HideInInspector]
    public int frameBreakPoint = -1;

    /// <summary>
    /// The recording itself; null until Clear or loadRecord(string, bool) assigns a list, so every
    /// frame query before that throws.
    /// </summary>
    private List<OneFrame> frames = null;

    private bool start_Record = false;
    private bool play_Record = false;

    /// <summary>
    /// Index of the frame playback shows next. It reaches frames.Count after the last frame is
    /// shown, which is why the readers below clamp it to the last index.
    /// </summary>
    private int curFrame = 0;

    /// <summary>
    /// Steps left before playback advances past the current frame; it counts down from slowFactor
    /// to 0 and drives the interpolation weight.
    /// </summary>
    private int curSlowFactor;

    /// <summary>
    /// When set, poses at or after releaseFrameNum get x negated. Playback and rewind skip ids
    /// listed in dontDoMirror; the ball getters mirror without that check.
    /// </summary>
    private bool isMirror = false;
    /// <summary>
    /// Set by playFromPositionOneFrame so FixedUpdateCall shows a single frame at full weight and
    /// then stops playback.
    /// </summary>
    private bool onlyOneFrame = false;

    //Ball params
    private float mass;
    private int ballNumber;
    private int pinNumber;
    /// <summary>
    /// Saved with its sign carrying isLeftHand: saveRecord negates it for a left hand and
    /// loadRecordV3 turns a negative value back into a positive number with isLeftHand set.
    /// </summary>
    private int gloveNumber;
    public bool isLeftHand;
    private int score;

    public ReplayEnd endReplay;

    /// <summary>
    /// Frame index at which the ball leaves the glove. Before it the ball follows the glove during
    /// playback; from it on the ball is placed from its recorded pose and mirroring applies.
    /// </summary>
    private int releaseFrameNum;

    [HideInInspector]
    public bool crossedFoul = false;

    /// <summary>
    /// Packs two values into one saved int: the shoe id in the high 16 bits and th * 100 + frame in
    /// the low 16 bits.
    /// </summary>
    [HideInInspector]
    private int shoesID = 0;
    /// <summary>
    /// Packs three values into one saved int: the glove id in the high 16 bits, the game mode in
    /// bits 0 to 7 and the submode in bits 8 to 15.
    /// </summary>
    [HideInInspector]
    private int gloveID = 0;

    [HideInInspector]
    public Vector3 gloveRotationUpper;
    [HideInInspector]
    public Vector3 gloveRotationButtom;

    [HideInInspector]
    public Vector3 centerMassRotation;
    [HideInInspector]
    public Vector3 angularVelocityRotation;

    [HideInInspector]
    public Vector3 drillingsRotation;
    [HideInInspector]
    public int polishingID;
    [HideInInspector]
    public float ballDirty;
    [HideInInspector]
    public float ballDamage;
    [HideInInspector]
    public SpinType ballSpinType;

    [HideInInspector]
    public int oilID;
    [HideInInspector]
    public int laneID;

    [HideInInspector]
    public bool wallsRisen;

    /// <summary>
    /// Supplies foul_line, beforeFoulStop and oilGenerator, which recording, the flatten methods,
    /// saving and the version 2 and 3 loaders read; it must be assigned before any of them runs.
    /// </summary>
    public RunPsycsTest test;

    /// <summary>
    /// Object id of the dragger, whose recorded positions are smoothed by flattenDraggerMove before
    /// saving and whose y at release chooses the smoothing mode for the glove as well.
    /// </summary>
    public int draggerID;

    /// <summary>
    /// Object id whose recorded position.x holds the glove animation's normalized time instead of a
    /// world position; its rotation is always stored as identity.
    /// </summary>
    public int gloveRender = 12;

    /// <summary>
    /// When true, running past the last frame restarts playback at frame 0 for a single frame, then
    /// stops and fires endReplay; when false, playback stops at the end and fires endReplay
    /// straight away.
    /// </summary>
    private bool stopOnLast = true;
    
    /// <summary>
    /// Sentinel returned when a frame has no entry for an object. Callers compare it by value, so a
    /// real pose that happened to equal it would also be read as missing.
    /// </summary>
    private Vector3 dummy = new Vector3(1000f, 1000f, 1000f);
    /// <summary>
    /// Sign of the ball's x velocity last seen by addBallParams; 0 means no sample yet, and it
    /// returns to 0 once the breakpoint is found.
    /// </summary>
    private float velocitySign = 0;

    /// <summary>
    /// Oil map filled by the version 2 and 3 loaders from the saved bytes; loadRecordV1 sets it to
    /// null because that format has no oil map.
    /// </summary>
    [HideInInspector]
    public float[,] m_oil_map;

    public bool playSound = false;

    /// <summary>
    /// When true, frames before firstCollisionFrameID, or all frames if no collision is marked,
    /// play at one step per frame; slowFactor only takes effect from the collision on.
    /// </summary>
    public bool slowOnPindeck = false;

    /// <summary>
    /// Offset added to every position applied in playback, rewind and setPositionRotation; stored
    /// frames are never shifted.
    /// </summary>
    private Vector3 shiftAllBy = Vector3.zero;

    public void setFastenFactor(int factor)
    {
        // Read by the playback loop in FixedUpdateCall as the number of steps per call; values
        // below 1 stop playback from advancing.
        fastenFactor = factor;
    }

    public void setReplayShift(Vector3 vec)
    {
        shiftAllBy = vec;
    }

    public void setGloveObject(Glove g)
    {
        gloveObject = g;
    }

    /// <summary>
    /// Rewrites only the low 16 bits of shoesID and keeps the shoe id in the high half. For frame 7
    /// and th 3 the stored value is 3 * 100 + 7 = 307, which getFrameThrought splits back into 7
    /// and 3.
    /// </summary>
    public void setFrameThrought(int frame, int th)
    {
        short hh = (short) (shoesID >> 16);
        short ll = (short) (shoesID & 0xffff);
        int a = th * 100 + frame;
        shoesID = (hh << 16) | ((int) (a & 0xffff));
    }

    /// <summary>
    /// Reverses setFrameThrought: the low half is split by % 100 and / 100, so frame comes out in 0
    /// to 99 and th carries the hundreds.
    /// </summary>
    public void getFrameThrought(ref int frame, ref int th)
    {
        short hh = (short)(shoesID >> 16);
        short ll = (short)(shoesID & 0xffff);
        frame = ll % 100;
        th = ll / 100;
    }

    /// <summary>
    /// Returns the high 16 bits of shoesID; the short cast makes ids of 32768 and above come back
    /// negative.
    /// </summary>
    public int getShoesId()
    {
        short hh = (short) (shoesID >> 16);
        short ll = (short) (shoesID & 0xffff);
        return hh;
    }
    
    /// <summary>
    /// Replaces the high half with id and keeps the frame and th value stored in the low half.
    /// </summary>
    public void setShoesId(int id)
    {
        short hh = (short)(shoesID >> 16);
        short ll = (short)(shoesID & 0xffff);
        shoesID = (id << 16) | ((int)ll & 0xffff);
    }

    /// <summary>
    /// Replaces the high half with id and keeps the packed game mode and submode in the low half.
    /// </summary>
    public void setGloveId(int id)
    {
        short hh = (short) (gloveID >> 16);
        short ll = (short) (gloveID & 0xffff);
        gloveID= (id << 16) | ((int)ll & 0xffff);
    }

    /// <summary>
    /// Returns the high 16 bits of gloveID as a signed short; loaders set this half to 1 at the
    /// end.
    /// </summary>
    public int getGloveId()
    {
        short hh = (short)(gloveID >> 16);
        short ll = (short)(gloveID & 0xffff);
        return hh;
    }

    /// <summary>
    /// Only the low 8 bits of each enum value are kept. For mode 2 and submode 5 the low half
    /// becomes 2 | (5 &lt;&lt; 8) = 0x0502, and the glove id in the high half is untouched.
    /// </summary>
    public void setGameMode(GameModes mode, GameSubMode submode)
    {
        int temp = (((int)mode) & 0xff) | ((((int)submode) & 0xff) << 8);
        short hh = (short)(gloveID >> 16);
        short ll = (short)(gloveID & 0xffff);
        gloveID = (hh << 16) | ((int)temp & 0xffff);
    }
    
    /// <summary>
    /// Reads bits 0 to 7 of gloveID, the value setGameMode stored from mode.
    /// </summary>
    public GameModes getGameMode()
    {
        short hh = (short)(gloveID >> 16);
        short ll = (short)(gloveID & 0xffff);
        ll = (short) (ll & 0xff);
        return (GameModes) ll;
    }

    /// <summary>
    /// Reads bits 8 to 15 of gloveID, the value setGameMode stored from submode.
    /// </summary>
    public GameSubMode getGameSubMode()
    {
        short hh = (short)(gloveID >> 16);
        short ll = (short)(gloveID & 0xffff);
        ll = (short) (ll >> 8);
        return (GameSubMode)ll;
    }

    public void setStopOnLast(bool onLast)
    {
        stopOnLast = onLast;
    }

    /// <summary>
    /// Lays out x, y and z as 4-byte floats at offsets 0, 4 and 8 in BitConverter's machine byte
    /// order; vector3Deserialize reads the same layout and ignores any bytes past 12.
    /// </summary>
    public static byte[] serializeVector3(Vector3 v)
    {
        byte[] result = new byte[12];
        byte[] xx = BitConverter.GetBytes(v.x);
        byte[] yy = BitConverter.GetBytes(v.y);
        byte[] zz = BitConverter.GetBytes(v.z);
        Array.Copy(xx, 0, result, 0, xx.Length);
        Array.Copy(yy, 0, result, 4, yy.Length);
        Array.Copy(zz, 0, result, 8, zz.Length);
        return result;
    }

    public static Vector3 vector3Deserialize(byte[] vec)
    {
        byte[] xx = new byte[4];
        byte[] yy = new byte[4];
        byte[] zz = new byte[4];
        Array.Copy(vec, 0, xx, 0, xx.Length);
        Array.Copy(vec, 4, yy, 0, yy.Length);
        Array.Copy(vec, 8, zz, 0, zz.Length);
        float x = BitConverter.ToSingle(xx, 0);
        float y = BitConverter.ToSingle(yy, 0);
        float z = BitConverter.ToSingle(zz, 0);
        Vector3 v = new Vector3(x, y, z);
        return v;
    }

    /// <summary>
    /// Same scheme as serializeVector3 with w added at offset 12, giving 16 bytes;
    /// quaternionDeserialize reads it back in the same order.
    /// </summary>
    public static byte[] serializeQuaternion(Quaternion q)
    {
        byte[] result = new byte[16];
        byte[] xx = BitConverter.GetBytes(q.x);
        byte[] yy = BitConverter.GetBytes(q.y);
        byte[] zz = BitConverter.GetBytes(q.z);
        byte[] ww = BitConverter.GetBytes(q.w);
        Array.Copy(xx, 0, result, 0, xx.Length);
        Array.Copy(yy, 0, result, 4, yy.Length);
        Array.Copy(zz, 0, result, 8, zz.Length);
        Array.Copy(ww, 0, result, 12, ww.Length);
        return result;
    }

    public static Quaternion quaternionDeserialize(byte[] vec)
    {
        byte[] xx = new byte[4];
        byte[] yy = new byte[4];
        byte[] zz = new byte[4];
        byte[] ww = new byte[4];
        Array.Copy(vec, 0, xx, 0, xx.Length);
        Array.Copy(vec, 4, yy, 0, yy.Length);
        Array.Copy(vec, 8, zz, 0, zz.Length);
        Array.Copy(vec, 12, ww, 0, ww.Length);
        float x = BitConverter.ToSingle(xx, 0);
        float y = BitConverter.ToSingle(yy, 0);
        float z = BitConverter.ToSingle(zz, 0);
        float w = BitConverter.ToSingle(ww, 0);
        Quaternion q = new Quaternion(x, y, z, w);
        return q;
    }

    public int getCurFrame()
    {
        return curFrame;
    }

    /// <summary>
    /// Marks the newest recorded frame as the first collision. Called with no frames it stores -1,
    /// which every reader treats as no collision.
    /// </summary>
    public void firstCollision()
    {
        firstCollisionFrameID = frames.Count - 1;
    }

    public void setMirror(bool mirror)
    {
        isMirror = mirror;
    }

    /// <summary>
    /// Starts a fresh frame list and resets score, mirroring and every frame marker.
    /// releaseFrameNum, the ball parameters and curFrame are left as they were.
    /// </summary>
    public void Clear()
    {
        frames = new List<OneFrame>();
        score = 0;
        firstCollisionFrameID = -1;
        isMirror = false;
        crossedFoul = false;
        firstFrameAfterFoul = -1;
        frameAfterAimPoints = -1;
        frameAfterTriangles = -1;
        frameBreakPoint = -1;
        velocitySign = 0;
    }

    /// <summary>
    /// Throws if frames is still null, as do the other frame readers.
    /// </summary>
    public int getFrameCount()
    {
        return frames.Count;
    }

    public void setThrougthTime(int frame)
    {
        releaseFrameNum = frame;
    }

    public int getThrougthTime()
    {
        return releaseFrameNum;
    }

    public bool getMirror()
    {
        return isMirror;
    }

    public void setBallNumber(int num)
    {
        ballNumber = num;
    }

    public void setPinNumber(int num)
    {
        pinNumber = num;
    }

    public void setGloveNumber(int num)
    {
        gloveNumber = num;
    }

    public void setScore(int s)
    {
        score = s;
    }

    public int getScore()
    {
        return score;
    }

    internal int getPinNumber()
    {
        return pinNumber;
    }

    internal int getGloveNumber()
    {
        return gloveNumber;
    }

    public int getBallNumber()
    {
        return ballNumber;
    }

    public float getBallMass()
    {
        return mass;
    }

    public void setBallMass (float m)
    {
        mass = m;
    }

    /// <summary>
    /// Places g at the ball's recorded pose for frame fr, mirrored after release when isMirror is
    /// set, and offset by shiftAllBy.
    /// </summary>
    public void setPositionRotation(GameObject g, int fr)
    {
        g.transform.position = getBallPositionFrame(fr) + shiftAllBy;
        g.transform.rotation = getBallRotationFrame(fr);
    }

    /// <summary>
    /// Speed readout for the current frame, clamped to the last frame once playback has run past
    /// the end.
    /// </summary>
    public float getCurFrameVel()
    {
        int ps = curFrame;
        if (ps >= frames.Count)
        {
            ps = frames.Count - 1;
        }

        // After the first collision the value is an average: if the first frame after frame 0 with
        // non-zero velocity and spin moves at 8 and the collision frame at 6, the method returns 7
        // no matter how far past the collision the replay is.
        if ((firstCollisionFrameID != -1)&&(ps>firstCollisionFrameID))
        {
            OneFrame nZ = findNoZeroVelOmega(0);
            OneFrame f = frames[firstCollisionFrameID];
            return (nZ.ball_velocty.magnitude + f.ball_velocty.magnitude)/2f;
        }

        OneFrame t = frames[ps];
        // A frame at rest, such as before the throw, borrows the speed of the next frame where
        // both velocity and spin are non-zero.
        if ((t.ball_velocty.magnitude == 0) && (t.ball_omega.magnitude == 0))
        {
            t = findNoZeroVelOmega(ps);
        }

        return t.ball_velocty.magnitude;
    }

    /// <summary>
    /// Searches strictly after start for a frame where both stored ball velocity and spin are
    /// non-zero; if none exists it returns the last frame, and an empty list throws.
    /// </summary>
    public OneFrame findNoZeroVelOmega(int start)
    {
        for (int i=start+1; i<frames.Count; i++)
        {
            OneFrame t = frames[i];
            if ((t.ball_velocty.magnitude != 0) && (t.ball_omega.magnitude != 0))
            {
                return t;
            }
        }
        return frames[frames.Count-1];
    }

    /// <summary>
    /// Uses an angle threshold of 0.1 instead of the default 0.95, so a pin counts as standing
    /// while its forward axis keeps a z component of at least 0.1, about 84 degrees of tilt, and it
    /// is no lower than z -0.05.
    /// </summary>
    public bool allDownCurFrame()
    {
        bool[] pins = getUpPinsFrame(curFrame, 0.1f);
        foreach (bool b in pins)
        {
            if (b)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Clamps curFrame to the last frame, because playback leaves it at frames.Count after the
    /// final frame.
    /// </summary>
    public UnityEngine.Vector3 getBallPosition()
    {
        int ps = curFrame;
        if (ps >= frames.Count)
        {
            ps = frames.Count - 1;
        }

        return getBallPositionFrame(ps);
    }

    /// <summary>
    /// Finds the ball by velocitySaveID in the frame's id list. Frames recorded here always hold
    /// the ball, so Vector3.zero only comes back for frames that lack it, such as edited or loaded
    /// ones.
    /// </summary>
    public UnityEngine.Vector3 getBallPositionFrame(int cc)
    {
        OneFrame t = frames[cc];
        for (int i = 0; i < t.obj_id.Count; i++)
        {
            if (t.obj_id[i] == velocitySaveID)
            {
                UnityEngine.Vector3 res = t.positions[i];
                // Mirroring applies only from releaseFrameNum on, so the approach before release
                // keeps its recorded side.
                if (isMirror && cc >= releaseFrameNum)
                {
                    res.x = -res.x;
                }
                return res;
            }
        }
        return UnityEngine.Vector3.zero;
    }

    /// <summary>
    /// Same lookup as getBallPositionFrame, returning identity when the ball is absent.
    /// </summary>
    public Quaternion getBallRotationFrame(int cc)
    {
        OneFrame t = frames[cc];
        for (int i = 0; i < t.obj_id.Count; i++)
        {
            if (t.obj_id[i] == velocitySaveID)
            {
                Quaternion res = t.rotations[i];
                // Negating x and w gives the same rotation as negating y and z, because q and -q
                // describe one rotation; this reflects the rotation across the plane x = 0 to
                // match the negated position.
                if (isMirror && cc >= releaseFrameNum)
                {
                    res.x = -res.x;
                    res.w = -res.w;
                }
                return res;
            }
        }
        return Quaternion.identity;
    }

    /// <summary>
    /// Finds the frame where object id reaches position.y with getObjectFrameByPos, then rewinds
    /// all objects to it.
    /// </summary>
    public void MoveToPosition(UnityEngine.Vector3 position, int id)
    {
        int ps = getObjectFrameByPos(position, id);
        rewindTo(ps);
    }

    /// <summary>
    /// Returns Vector3.zero when no foul-line frame was marked, so callers cannot tell that case
    /// from a real pose at the origin.
    /// </summary>
    public UnityEngine.Vector3 getBallPositionFoul()
    {
        if (firstFrameAfterFoul != -1)
        {
            return getBallPositionFrame(firstFrameAfterFoul);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Returns Vector3.zero when frameAfterTriangles was never set.
    /// </summary>
    public UnityEngine.Vector3 getBallPositionTarget()
    {
        if (frameAfterTriangles != -1)
        {
            return getBallPositionFrame(frameAfterTriangles);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Returns Vector3.zero when no breakpoint was found.
    /// </summary>
    public UnityEngine.Vector3 getBallPositionBreakPoint()
    {
        if (frameBreakPoint != -1)
        {
            return getBallPositionFrame(frameBreakPoint);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Spin readout that mirrors getCurFrameVel step for step, using the magnitude of the stored
    /// angular velocity instead of the linear one.
    /// </summary>
    public float getCurFrameOmega()
    {
        int ps = curFrame;
        if (ps >= frames.Count)
        {
            ps = frames.Count - 1;
        }

        if ((firstCollisionFrameID != -1) && (ps > firstCollisionFrameID))
        {
            OneFrame nZ = findNoZeroVelOmega(0);
            OneFrame f = frames[firstCollisionFrameID];
            return (nZ.ball_omega.magnitude + f.ball_omega.magnitude) / 2f;
        }

        OneFrame t = frames[ps];
        if ((t.ball_velocty.magnitude == 0) && (t.ball_omega.magnitude == 0))
        {
            t = findNoZeroVelOmega(ps);
        }

        return t.ball_omega.magnitude;
    }

    /// <summary>
    /// Clears old data before enabling recording, so markers such as firstCollisionFrameID never
    /// refer to a previous throw; frames are then added by FixedUpdateCall.
    /// </summary>
    public void startRecord()
    {
        Clear();
        start_Record = true;
    }

    /// <summary>
    /// Leaves the frames in place so they can be saved or played.
    /// </summary>
    public void stopRecord()
    {
        start_Record = false;
    }

    public bool notEmpty()
    {
        if ((frames != null) && (frames.Count > 0))
            return true;
        return false;
    }

    /// <summary>
    /// Fraction of the replay already shown: with 101 frames and curFrame 50 it is 50 / 100 = 0.5.
    /// Once curFrame reaches frames.Count the ratio passes 1 and is capped.
    /// </summary>
    public float getCurProgress()
    {
        float res = ((float)curFrame);
        res /= ((float)(frames.Count - 1));
        if (res > 1)
        {
            res = 1;
        }
        return res;
    }

    public OneFrame getFrame(int id)
    {
        return frames[id];
    }

    public void setSlowFactor(int factor)
    {
        slowFactor = factor;
    }

    /// <summary>
    /// Narrows a window [m1, m2) over frames, assuming object id's y grows with the frame index.
    /// With five frames at y 0 to 4 and pos.y 2.5 the probes go 3, then 2 and 1, then 2, ending at
    /// m1 = 2, the last frame not beyond pos.
    /// </summary>
    public int getObjectFrameByPos(Vector3 pos, int id)
    {
        int m1 = 0;
        int m2 = frames.Count;
        while (m2 - m1 >= 2)
        {
            // A frame lacking the object returns dummy, whose y of 1000 passes this test and moves
            // the upper bound down.
            if (pos.y <= getObjectPosition(m2-(m2-m1)/2, id).y)
            {
                m2 -= ((m2 - m1) / 2);
            }
            else if (pos.y >= getObjectPosition(m1 + (m2 - m1) / 2, id).y)
            {
                m1 += ((m2 - m1) / 2);
            }
            else
            {
                // Stops when pos.y lies strictly between the two probes, which can only happen
                // when the window is odd and the probes differ; m1 is returned as it stands.
                break;
            }
        }
       return m1;
    }

    /// <summary>
    /// Walks back from frameId until a frame holds the object, so a delta frame reports the last
    /// recorded position. The walk ends at a full frame; an id missing from frame 0 as well runs
    /// past index 0 and throws.
    /// </summary>
    public Vector3 getObjectPositionRec(int frameId, int id)
    {
        int dfId = frameId;
        Vector3 res = dummy;
        while (res == dummy)
        {
           res = getObjectPosition(dfId, id);
           dfId--;
        }
        return res;
    }

    /// <summary>
    /// Same backward walk as getObjectPositionRec, returning Euler angles in degrees.
    /// </summary>
    public Vector3 getObjectRotationRec(int frameId, int id)
    {
        int dfId = frameId;
        Vector3 res = dummy;
        while (res == dummy)
        {
           res = getObjectRotation(dfId, id);
           dfId--;
        }
        return res;
    }

    /// <summary>
    /// Returns dummy, not an exception, when the frame has no entry for the object.
    /// </summary>
    public UnityEngine.Vector3 getObjectPosition(int frameID, int id)
    {
        OneFrame t = frames[frameID];
        for (int i = 0; i < t.obj_id.Count; i++)
        {
            if (t.obj_id[i] == id)
            {
                UnityEngine.Vector3 res = t.positions[i];
                return res;
            }
        }
        return dummy;
    }

    /// <summary>
    /// Converts the stored quaternion to Euler angles; callers turn it back with Quaternion.Euler,
    /// which may give a different but equivalent quaternion.
    /// </summary>
    public Vector3 getObjectRotation(int frameID, int id)
    {
        OneFrame t = frames[frameID];
        for (int i = 0; i < t.obj_id.Count; i++)
        {
            if (t.obj_id[i] == id)
            {
                return t.rotations[i].eulerAngles;
            }
        }
        return dummy;
    }

    /// <summary>
    /// Overwrites the entry for id, or appends one with identity rotation so the three per-frame
    /// lists stay the same length.
    /// </summary>
    public void setObjectPosition(int frameID, UnityEngine.Vector3 pos, byte id)
    {
        OneFrame t = frames[frameID];
        bool found = false;
        for (int i = 0; i < t.obj_id.Count; i++)
        {
            if (t.obj_id[i] == id)
            {
                t.positions[i] = pos;
                found = true;
                break;
            }
        }

        if (!found)
        {
            t.obj_id.Add(id);
            t.positions.Add(pos);
            t.rotations.Add(UnityEngine.Quaternion.identity);
        }
    }

    /// <summary>
    /// Like setObjectPosition but writes rotation as well, appending a new entry when the frame has
    /// none for id.
    /// </summary>
    public void setObjectPositionRotation(int frameID, UnityEngine.Vector3 pos, UnityEngine.Quaternion q, byte id)
    {
        OneFrame t = frames[frameID];
        bool found = false;
        for (int i = 0; i < t.obj_id.Count; i++)
        {
            if (t.obj_id[i] == id)
            {
                t.positions[i] = pos;
                t.rotations[i] = q;
                found = true;
                break;
            }
        }

        if (!found)
        {
            t.obj_id.Add(id);
            t.positions.Add(pos);
            t.rotations.Add(q);
        }
    }

    /// <summary>
    /// Fills only the frames strictly between begFrame and endFrame by linear interpolation. With
    /// begFrame 0 and endFrame 4, frames 1, 2 and 3 get t = 0.25, 0.5 and 0.75; equal or adjacent
    /// frames change nothing.
    /// </summary>
    public void flatObjectPosition(UnityEngine.Vector3 beg, int begFrame, 
        UnityEngine.Vector3 end, int endFrame, byte id)
    {
        for(int i=begFrame+1; i<endFrame; i++)
        {
            float t = i - begFrame;
            t = t / (((float)(endFrame - begFrame)));
            UnityEngine.Vector3 res = UnityEngine.Vector3.Lerp(beg, end, t);
            setObjectPosition(i, res, id);
        }
    }

    /// <summary>
    /// Interpolates by square root of the frame index, so motion is fast early and slows toward
    /// endFrame. With begFrame 0 and endFrame 4, frames 1, 2 and 3 get t = 1/2, 1.414/2 = 0.71 and
    /// 1.732/2 = 0.87.
    /// </summary>
    public void flatObjectPositionSqr(UnityEngine.Vector3 beg, int begFrame,
        UnityEngine.Vector3 end, int endFrame, byte id)
    {
        for (int i = begFrame + 1; i < endFrame; i++)
        {
            float t = Mathf.Sqrt(i) - Mathf.Sqrt(begFrame);
            t = t / (Mathf.Sqrt(endFrame) - Mathf.Sqrt(begFrame));
            UnityEngine.Vector3 res = UnityEngine.Vector3.Lerp(beg, end, t);
            setObjectPosition(i, res, id);
        }
    }

    /// <summary>
    /// Linear position interpolation plus Quaternion.Lerp for rotation with the same t for each
    /// in-between frame.
    /// </summary>
    public void flatObjectPositionRotation(UnityEngine.Vector3 beg, UnityEngine.Quaternion begR, int begFrame,
        UnityEngine.Vector3 end, UnityEngine.Quaternion endR, int endFrame, byte id)
    {
        for (int i = begFrame + 1; i < endFrame; i++)
        {
            float t = i - begFrame;
            t = t / (((float)(endFrame - begFrame)));
            UnityEngine.Vector3 res = UnityEngine.Vector3.Lerp(beg, end, t);
            UnityEngine.Quaternion qq = UnityEngine.Quaternion.Lerp(begR, endR, t);
            setObjectPositionRotation(i, res, qq, id);
        }
    }

    /// <summary>
    /// Smooths the dragger's track from frame 0 to the release frame. If at release it stands
    /// within beforeFoulStop of the foul line or beyond, one straight line replaces the whole run;
    /// otherwise each stretch between frames where its recorded position changes is filled
    /// linearly.
    /// </summary>
    public void flattenDraggerMove()
    {
        UnityEngine.Vector3 lastP = getObjectPosition(0, draggerID);
        int lastFr = 0;
        UnityEngine.Vector3 lastPR = getObjectPosition(releaseFrameNum, draggerID);
        if (lastPR.y >= test.foul_line-test.beforeFoulStop)
        {
            flatObjectPosition(lastP, lastFr, lastPR, releaseFrameNum, (byte)draggerID);
        }
        else
        {
            for (int i = lastFr + 1; i <= releaseFrameNum; i++)
            {
                UnityEngine.Vector3 curP = getObjectPosition(i, draggerID);
                // Frames without a dragger entry return dummy and are skipped here, so the next
                // recorded change is joined to the last one and the gap receives interpolated
                // entries.
                if ((curP != lastP) && (curP != dummy))
                {
                    flatObjectPosition(lastP, lastFr, curP, i, (byte)draggerID);
                    lastP = curP;
                    lastFr = i;
                }
            }
        }
    }

    /// <summary>
    /// Like the piecewise branch of flattenDraggerMove, for the ball: every stretch between changed
    /// positions up to release gets interpolated position and rotation, with rotations rebuilt from
    /// stored Euler angles.
    /// </summary>
    public void flattenBallMove()
    {
        UnityEngine.Vector3 lastP = getObjectPosition(0, velocitySaveID);
        UnityEngine.Vector3 lastPR = getObjectRotation(0, velocitySaveID);
        int lastFr = 0;
        for (int i = lastFr + 1; i <= releaseFrameNum; i++)
        {
            UnityEngine.Vector3 curP = getObjectPosition(i, velocitySaveID);
            if ((curP != lastP) && (curP != dummy))
            {
                UnityEngine.Vector3 curPR = getObjectRotation(i, velocitySaveID);
                flatObjectPositionRotation(lastP, Quaternion.Euler(lastPR), lastFr, 
                    curP, Quaternion.Euler(curPR), i, (byte)velocitySaveID);
                lastP = curP;
                lastPR = curPR;
                lastFr = i;
            }
        }
    }

    /// <summary>
    /// The branch is chosen by the dragger's y at release, not the glove's. In the straight case
    /// the glove's animation time is eased with the square-root curve from frame 0 to release;
    /// otherwise each changed stretch is filled linearly.
    /// </summary>
    public void flattenGloveMove()
    {
        UnityEngine.Vector3 lastP = getObjectPosition(0, gloveRender);
        int lastFr = 0;
        UnityEngine.Vector3 lastPR = getObjectPosition(releaseFrameNum, draggerID);
        if (lastPR.y >= test.foul_line - test.beforeFoulStop)
        {
            // For the glove, position.x is the animation's normalized time, so the interpolation
            // eases animation progress rather than a world position.
            lastPR = getObjectPosition(releaseFrameNum, gloveRender);
            flatObjectPositionSqr(lastP, lastFr, lastPR, releaseFrameNum, (byte)gloveRender);
        }
        else
        {
            for (int i = lastFr + 1; i <= releaseFrameNum; i++)
            {
                UnityEngine.Vector3 curP = getObjectPosition(i, gloveRender);
                if ((curP != lastP) && (curP != dummy))
                {
                    flatObjectPosition(lastP, lastFr, curP, i, (byte)gloveRender);
                    lastP = curP;
                    lastFr = i;
                }
            }
        }
    }

    /// <summary>
    /// Writes under Application.persistentDataPath; nothing is written when there are no frames,
    /// since saveRecord() then returns an empty array.
    /// </summary>
    public void saveRecord(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName;
        byte[] res = saveRecord();
        if ((res != null) && res.Length > 0)
        {
            File.WriteAllBytes(path, res);
        }
    }

    /// <summary>
    /// Writes an already serialized replay under the persistent data path; a null array writes
    /// nothing.
    /// </summary>
    public static void saveRecordArray(string fileName, byte[] all_array)
    {
        string path = Application.persistentDataPath + "/" + fileName;
        if (all_array != null)
        {
            File.WriteAllBytes(path, all_array);
        }
    }

    /// <summary>
    /// Uses fileName as the full path, unlike saveRecordArray.
    /// </summary>
    public static void saveRecordArrayEditor(string fileName, byte[] all_array)
    {
        string path = fileName;
        if (all_array != null)
        {
            File.WriteAllBytes(path, all_array);
        }
    }

    /// <summary>
    /// Serializes the recording. It smooths the dragger and glove tracks in place first, so the
    /// live frames change as well, and an empty recording returns an empty array without touching
    /// anything.
    /// </summary>
    public byte[] saveRecord()
    {
        if (frames.Count > 0)
        {
            flattenDraggerMove();
            flattenGloveMove();

            int framesLen = 0;
            foreach (OneFrame frame in frames)
            {
                // The frame sizes are summed before allocation, so getSizeBytes must agree with
                // the length GetAsByteArray returns, or the copy loop below overruns or leaves a
                // zero-filled tail.
                framesLen += frame.getSizeBytes();
            }

            // 1) 1 byte -> version
            byte[] verBytes = new byte[1];
            verBytes[0] = REPLAY_VERSION;

            // 2) 4 bytes -> mass
            byte[] massBytes = BitConverter.GetBytes(mass);

            // 3) 4 bytes -> ball num
            byte[] ballBytes = BitConverter.GetBytes(ballNumber);

            // 4) 4 bytes -> pin num
            byte[] pinBytes = BitConverter.GetBytes(pinNumber);

            // 5) 4 bytes -> glove num
            int gn = gloveNumber;
            // The hand is carried by the sign of the glove number; a glove number of 0 cannot
            // carry it, since negating 0 leaves 0.
            if (isLeftHand)
            {
                gn *= -1;
            }
            byte[] gloveBytes = BitConverter.GetBytes(gn);

            // 6) 4 bytes -> score
            byte[] scoreBytes = BitConverter.GetBytes(score);

            // 7) 4 bytes -> releaseFrameNum
            byte[] relFr = BitConverter.GetBytes(releaseFrameNum);

            // 8) 4 bytes -> firstCollisionFrameID
            byte[] firCol = BitConverter.GetBytes(firstCollisionFrameID);

            // 9) 1 byte -> crossedFoul
            byte[] crossedFoulBytes = BitConverter.GetBytes(crossedFoul);

            // 10) 4 bytes -> firstFrameAfterFoul
            byte[] framesftfBytes = BitConverter.GetBytes(firstFrameAfterFoul);

            // 11) 4 bytes -> frameAfterAimPoints
            byte[] frameaftBytes = BitConverter.GetBytes(frameAfterAimPoints);

            // 12) 4 bytes -> frameAfterTriangles
            byte[] frmAftTriBytes = BitConverter.GetBytes(frameAfterTriangles);

            // 13) 4 bytes -> frameBreakPoint
            byte[] frmBrPtBytes = BitConverter.GetBytes(frameBreakPoint);

            // 14) 4 bytes -> shoesID
            byte[] shoesIDbytes = BitConverter.GetBytes(shoesID);

            // 15) 4 bytes -> gloveID
            byte[] gloveIDbytes = BitConverter.GetBytes(gloveID);

            // 16) 12 bytes -> centerMassRotation
            byte[] centerMassBytes = serializeVector3(centerMassRotation);
            
            // 17) 12 bytes -> angularVelocityRotation
            byte[] angularVelBytes = serializeVector3(angularVelocityRotation);

            // 18) 12 bytes -> drillingsRotation
            byte[] drillingsBytes = serializeVector3(drillingsRotation);

            // 19) 4 bytes -> polishingID
            byte[] polishingIDbytes = BitConverter.GetBytes(polishingID);

            // 20) 4 bytes -> ball dirty
            byte[] dirtyBytes = BitConverter.GetBytes(ballDirty);

            // 21) 4 bytes -> ball damage
            byte[] damageBytes = BitConverter.GetBytes(ballDamage);

            // 22) 4 bytes -> ball_oil_id
            byte[] olBytes = BitConverter.GetBytes(oilID);

            // 23) 4 bytes -> ball_lane_id
            byte[] lnBytes = BitConverter.GetBytes(laneID);

            // 24) 12 bytes -> gloveRotUpper
            byte[] grUpp = serializeVector3(gloveRotationUpper);

            // 25) 12 bytes -> gloveRotBottom
            byte[] grBtm = serializeVector3(gloveRotationButtom);

            // 26) 4 bytes -> ball spin type
            byte[] spnBytes = BitConverter.GetBytes((int) ballSpinType);

            // 27) 1 byte -> wallsRisenBytes
            byte[] wlrs = BitConverter.GetBytes(wallsRisen);

            // The oil map for the selected oil setting is stored after the header; loadRecordV3
            // expects it to be exactly OilMapGenerator.getOilSize() bytes long.
            byte[] oilMapBytes = test.oilGenerator.oilMapToByteArray(GameParams.OIL_SELECTED-1);
            // Header size: the fields above sum to 139 bytes, matching the offset at which the oil
            // map is copied, plus the oil map length.
            int oilMapBytesUsed = 1 + 4 + 4 + 4 + 4 + 4 + 4 + 4 + 1 + 4 + 4 + 4 + 4 + 4 + 4 + 12 + 12 + 12 + 4 + 4 + 4 + 4 + 4 + 12 + 12 + 4 + 1 + oilMapBytes.Length;

            //Create full array
            byte[] all_array = new byte[oilMapBytesUsed + framesLen];

            // 1) 1 byte -> version
            Array.Copy(verBytes, 0, all_array, 0, verBytes.Length);

            // 2) 4 bytes -> Mass
            Array.Copy(massBytes, 0, all_array, 1, massBytes.Length);

            // 3) 4 bytes -> Ball id
            Array.Copy(ballBytes, 0, all_array, 5, ballBytes.Length);

            // 4) 4 bytes -> Pin Number
            Array.Copy(pinBytes, 0, all_array, 9, pinBytes.Length);

            // 5) 4 bytes -> Glove Number
            Array.Copy(gloveBytes, 0, all_array, 13, gloveBytes.Length);

            // 6) 4 bytes -> score
            Array.Copy(scoreBytes, 0, all_array, 17, scoreBytes.Length);

            // 7) 4 bytes -> releaseFrameNum
            Array.Copy(relFr, 0, all_array, 21, relFr.Length);

            // 8) 4 bytes -> firstCollisionFrameID
            Array.Copy(firCol, 0, all_array, 25, firCol.Length);

            // 9) 1 byte -> crossedFoul
            Array.Copy(crossedFoulBytes, 0, all_array, 29, crossedFoulBytes.Length);

            // 10) 4 bytes -> firstFrameAfterFoul
            Array.Copy(framesftfBytes, 0, all_array, 30, framesftfBytes.Length);

            // 11) 4 bytes -> frameAfterAimPoints
            Array.Copy(frameaftBytes, 0, all_array, 34, frameaftBytes.Length);

            // 12) 4 bytes -> frameAfterTriangles
            Array.Copy(frmAftTriBytes, 0, all_array, 38, frmAftTriBytes.Length);

            // 13) 4 bytes -> frameBreakPoint
            Array.Copy(frmBrPtBytes, 0, all_array, 42, frmBrPtBytes.Length);

            // 14) 4 bytes -> shoesID
            Array.Copy(shoesIDbytes, 0, all_array, 46, shoesIDbytes.Length);

            // 15) 4 bytes -> gloveID
            Array.Copy(gloveIDbytes, 0, all_array, 50, gloveIDbytes.Length);

            // 16) 12 bytes -> centerMassRotation
            Array.Copy(centerMassBytes, 0, all_array, 54, centerMassBytes.Length);

            // 17) 12 bytes -> angularVelocityRotation
            Array.Copy(angularVelBytes, 0, all_array, 66, angularVelBytes.Length);

            // 18) 12 bytes -> drillingsRotation
            Array.Copy(drillingsBytes, 0, all_array, 78, drillingsBytes.Length);

            // 19) 4 bytes -> polishingID
            Array.Copy(polishingIDbytes, 0, all_array, 90, polishingIDbytes.Length);

            // 20) 4 bytes -> dirty
            Array.Copy(dirtyBytes, 0, all_array, 94, dirtyBytes.Length);

            // 21) 4 bytes -> damage
            Array.Copy(damageBytes, 0, all_array, 98, damageBytes.Length);

            // 22) 4 bytes -> oilID
            Array.Copy(olBytes, 0, all_array, 102, olBytes.Length);

            // 23) 4 bytes -> laneID
            Array.Copy(lnBytes, 0, all_array, 106, lnBytes.Length);

            // 24) 12 bytes -> grUpp
            Array.Copy(grUpp, 0, all_array, 110, grUpp.Length);

            // 25) 12 bytes -> grBtm
            Array.Copy(grBtm, 0, all_array, 122, grBtm.Length);

            // 26) 4 bytes -> spin type
            Array.Copy(spnBytes, 0, all_array, 134, spnBytes.Length);

            // 27) 1 bytes -> walls risen bytes
            Array.Copy(wlrs, 0, all_array, 138, 1);

            // 28) XX bytes -> oilMap
            Array.Copy(oilMapBytes, 0, all_array, 139, oilMapBytes.Length);

            // Same sum as oilMapBytesUsed, giving the offset of the first frame; both must change
            // together with the header layout.
            int pls = 1 + 4 + 4 + 4 + 4 + 4 + 4 + 4 + 1 + 4 + 4 + 4 + 4 + 4 + 4 + 12 + 12 + 12 + 4 + 4 + 4 + 4 + 4 + 12 + 12 + 4 + 1 + oilMapBytes.Length;

            // Frames are written back to back with no count or index; each frame's leading length
            // and skip bytes are what the loaders use to find the next one.
            foreach (OneFrame f in frames)
            {
                byte[] tmp = f.GetAsByteArray();
                Array.Copy(tmp, 0, all_array, pls, tmp.Length);
                pls += tmp.Length;
            }

            // The whole buffer, header included, passes through CLZF2.Compress, and loadRecord
            // runs CLZF2.Decompress before reading the version byte.
            all_array = CLZF2.Compress(all_array);
            return all_array;
        }
        return new byte[0];
    }

    public static bool existsReplay(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName;
        if (File.Exists(path))
        {
            return true;
        }
        return false;
    }

    public static void deleteReplay(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public void loadRecord(byte[] all_array)
    {
        // The version is read from the decompressed data, so every reader below works on
        // uncompressed bytes.
        all_array = CLZF2.Decompress(all_array);

        byte[] ver = new byte[1];
        Array.Copy(all_array, 0, ver, 0, ver.Length);

        // Versions 0 and 1 share one reader, which also takes the version byte as the mirror flag;
        // any other version is ignored and the frame list stays as it was.
        switch (ver[0])
        {
            case 0:
            case 1:
                loadRecordV1(all_array);
                break;
            case 2:
                loadRecordV2(all_array);
                break;
            case 3:
                loadRecordV3(all_array);
                break;
        }
    }

    /// <summary>
    /// Reads the current format: the header written by saveRecord, the oil map from offset 139,
    /// then frames until the data ends. Frames are appended to the existing list, so it should be
    /// empty beforehand.
    /// </summary>
    private void loadRecordV3(byte[] all_array)
    {
        // Playback speed settings from a previous replay are reset, so a loaded replay starts at
        // normal speed.
        fastenFactor = 1;
        slowUntilRelease = false;
        slowOnPindeck = false;
        // 1) byte -> version
        byte[] ver = new byte[1];

        //Ball loader
        // 2) 4 bytes -> mass
        byte[] massBytes = new byte[4];

        // 3) 4 bytes -> id
        byte[] idBytes = new byte[4];

        // 4) 4 bytes -> pin number
        byte[] pinNum = new byte[4];

        // 5) 4 bytes -> glove number
        byte[] gloveNum = new byte[4];

        // 6) 4 bytes -> score
        byte[] scoreBytes = new byte[4];

        // 7) 4 bytes -> releaseFrameNum
        byte[] relR = new byte[4];

        // 8) 4 bytes -> firstCollisionFrameID
        byte[] firCol = new byte[4];

        // 9) 1 byte -> crossed foul
        byte[] crossFObyte = new byte[1];

        // 10) 4 bytes -> firstFrameAfterFoul
        byte[] firstFF = new byte[4];

        // 11) 4 bytes -> frameAfterAimPoints
        byte[] frmaftrAim = new byte[4];

        // 12) 4 bytes -> frameAfterTriangles
        byte[] frmatriAg = new byte[4];

        // 13) 4 bytes -> frameBreakPoint
        byte[] frmbrPt = new byte[4];

        // 14) 4 bytes -> shoesID
        byte[] shoesIDbytes = new byte[4];

        // 15) 4 bytes -> gloveID
        byte[] gloveIDbytes = new byte[4];

        // 16) 12 bytes -> centerMassRotation
        byte[] centerMassBytes = new byte[12];
        
        // 17) 12 bytes -> angularVelocityRotation
        byte[] angularVelBytes = new byte[12];

        // 18) 12 bytes -> drillingsRotation
        byte[] drillingsBytes = new byte[12];

        // 19) 4 bytes -> polishingID
        byte[] polishingIDbytes = new byte[4];

        // 20) 4 bytes -> ball dirty
        byte[] dirtyBin = new byte[4];

        // 21) 4 bytes -> ball damage
        byte[] damageBin = new byte[4];

        // 22) 4 bytes -> ball_oil_id
        byte[] olBin = new byte[4];

        // 23) 4 bytes -> ball_lane_id
        byte[] lnBin = new byte[4];

        // 24) 12 bytes -> gloveRotUpper
        byte[] grUpp = new byte[12];

        // 25) 12 bytes -> gloveRotBottom
        byte[] grBtm = new byte[12];

        // 26) 4 bytes -> ball spin type
        byte[] spnBytes = new byte[4];

        // 27) 1 byte -> wallsRisenBytes
        byte[] wlrs = new byte[1];

        //OilMap
        byte[] oilMap = new byte[OilMapGenerator.getOilSize()];

        // Array copying
        // 1)
        Array.Copy(all_array, 0, ver, 0, ver.Length);

        // 2)
        Array.Copy(all_array, 1, massBytes, 0, massBytes.Length);

        // 3)
        Array.Copy(all_array, 5, idBytes, 0, idBytes.Length);

        // 4) 
        Array.Copy(all_array, 9, pinNum, 0, pinNum.Length);

        // 5) 
        Array.Copy(all_array, 13, gloveNum, 0, gloveNum.Length);

        // 6)
        Array.Copy(all_array, 17, scoreBytes, 0, scoreBytes.Length);

        // 7)
        Array.Copy(all_array, 21, relR, 0, relR.Length);

        // 8)
        Array.Copy(all_array, 25, firCol, 0, firCol.Length);

        // 9)
        Array.Copy(all_array, 29, crossFObyte, 0, crossFObyte.Length);

        // 10)
        Array.Copy(all_array, 30, firstFF, 0, firstFF.Length);

        // 11)
        Array.Copy(all_array, 34, frmaftrAim, 0, frmaftrAim.Length);

        // 12)
        Array.Copy(all_array, 38, frmatriAg, 0, frmatriAg.Length);

        // 13)
        Array.Copy(all_array, 42, frmbrPt, 0, frmbrPt.Length);

        // 14)
        Array.Copy(all_array, 46, shoesIDbytes, 0, shoesIDbytes.Length);

        // 15)
        Array.Copy(all_array, 50, gloveIDbytes, 0, gloveIDbytes.Length);

        // 16)
        Array.Copy(all_array, 54, centerMassBytes, 0, centerMassBytes.Length);

        // 17)
        Array.Copy(all_array, 66, angularVelBytes, 0, angularVelBytes.Length);

        // 18)
        Array.Copy(all_array, 78, drillingsBytes, 0, drillingsBytes.Length);

        // 19)
        Array.Copy(all_array, 90, polishingIDbytes, 0, polishingIDbytes.Length);

        // 20)
        Array.Copy(all_array, 94, dirtyBin, 0, dirtyBin.Length);

        // 21)
        Array.Copy(all_array, 98, damageBin, 0, damageBin.Length);

        // 22)
        Array.Copy(all_array, 102, olBin, 0, olBin.Length);

        // 23)
        Array.Copy(all_array, 106, lnBin, 0, lnBin.Length);

        // 24)
        Array.Copy(all_array, 110, grUpp, 0, grUpp.Length);

        // 25)
        Array.Copy(all_array, 122, grBtm, 0, grBtm.Length);

        // 26)
        Array.Copy(all_array, 134, spnBytes, 0, spnBytes.Length);

        //27)
        Array.Copy(all_array, 138, wlrs, 0, wlrs.Length);

        // 28)
        Array.Copy(all_array, 139, oilMap, 0, oilMap.Length);

        // Offsets in this reader must match saveRecord exactly; pin and glove numbers at offsets 9
        // and 13 shift everything after the ball id by 8 bytes compared with versions 1 and 2.
        wallsRisen = BitConverter.ToBoolean(wlrs, 0);
        ballSpinType = (SpinType) BitConverter.ToInt32(spnBytes, 0);
        crossedFoul = BitConverter.ToBoolean(crossFObyte, 0);
        firstFrameAfterFoul = BitConverter.ToInt32(firstFF, 0);
        frameAfterAimPoints = BitConverter.ToInt32(frmaftrAim, 0);
        frameAfterTriangles = BitConverter.ToInt32(frmatriAg, 0);
        frameBreakPoint = BitConverter.ToInt32(frmbrPt, 0);
        shoesID = BitConverter.ToInt32(shoesIDbytes, 0);
        gloveID = BitConverter.ToInt32(gloveIDbytes, 0);
        centerMassRotation = vector3Deserialize(centerMassBytes);
        angularVelocityRotation = vector3Deserialize(angularVelBytes);
        drillingsRotation = vector3Deserialize(drillingsBytes);

        gloveRotationUpper = vector3Deserialize(grUpp);
        gloveRotationButtom = vector3Deserialize(grBtm);

        // 19)
        polishingID = BitConverter.ToInt32(polishingIDbytes, 0);

        // 20)
        ballDirty = BitConverter.ToSingle(dirtyBin, 0);

        // 21)
        ballDamage = BitConverter.ToSingle(damageBin, 0);

        // 22)
        oilID = BitConverter.ToInt32(olBin, 0);

        // 23)
        laneID = BitConverter.ToInt32(lnBin, 0);


        // Saved replays are stored unmirrored; mirroring is only set afterwards through setMirror.
        isMirror = false;
        mass = BitConverter.ToSingle(massBytes, 0);
        ballNumber = BitConverter.ToInt32(idBytes, 0);
        pinNumber = BitConverter.ToInt32(pinNum, 0);
        gloveNumber = BitConverter.ToInt32(gloveNum, 0);

        isLeftHand = false;
        // Undoes the sign trick from saveRecord: -3 becomes glove 3 with isLeftHand true.
        if (gloveNumber < 0)
        {
            gloveNumber = Mathf.Abs(gloveNumber);
            isLeftHand = true;
        }

        score = BitConverter.ToInt32(scoreBytes, 0);
        releaseFrameNum = BitConverter.ToInt32(relR, 0);
        firstCollisionFrameID = BitConverter.ToInt32(firCol, 0);

        // A new map is allocated for each load and filled by the test's oil generator from the
        // saved bytes.
        m_oil_map = new float[GameParams.OIL_MAP_WIDTH, GameParams.OIL_MAP_LENGTH];

        test.oilGenerator.oilFromByteArray(oilMap, m_oil_map);

        // Frames start right after the oil map, so reading depends on getOilSize() matching the
        // size that was written.
        int our = 139 + OilMapGenerator.getOilSize();

        // Each frame begins with a length byte and a skip byte; OneFrame.getSizeInBytes turns them
        // into the full frame size, which gives the start of the next frame.
        while (true)
        {
            byte[] bLen = new byte[1];
            byte[] bSkip = new byte[1];

            Array.Copy(all_array, our, bLen, 0, bLen.Length);
            Array.Copy(all_array, our + 1, bSkip, 0, bSkip.Length);

            int len = bLen[0];
            int skip = bSkip[0];

            int szb = OneFrame.getSizeInBytes(len, skip);

            byte[] temp = new byte[szb];
            Array.Copy(all_array, our, temp, 0, temp.Length);

            OneFrame f = new OneFrame(temp);
            frames.Add(f);
            our += szb;
            // Ends only when the offset lands exactly on the end of the data; a size that
            // overshoots makes Array.Copy throw instead of stopping.
            if (our == all_array.Length)
            {
                break;
            }
        }
        curFrame = 0;
        // The high half of gloveID becomes 1 after loading, while the game mode and submode in the
        // low half come from the file.
        setGloveId(1);
    }

    /// <summary>
    /// Reads version 2: the same fields as version 3 without pin and glove numbers, so fields after
    /// the score sit 8 bytes earlier and the oil map starts at offset 131.
    /// </summary>
    public void loadRecordV2(byte[] all_array)
    {
        // 1) byte -> version
        byte[] ver = new byte[1];

        //Ball loader
        // 2) 4 bytes -> mass
        byte[] massBytes = new byte[4];

        // 3) 4 bytes -> id
        byte[] idBytes = new byte[4];

        // 4) 4 bytes -> score
        byte[] scoreBytes = new byte[4];

        // 5) 4 bytes -> releaseFrameNum
        byte[] relR = new byte[4];

        // 6) 4 bytes -> firstCollisionFrameID
        byte[] firCol = new byte[4];

        // 7) 1 byte -> crossed foul
        byte[] crossFObyte = new byte[1];

        // 8) 4 bytes -> firstFrameAfterFoul
        byte[] firstFF = new byte[4];

        // 9) 4 bytes -> frameAfterAimPoints
        byte[] frmaftrAim = new byte[4];

        // 10) 4 bytes -> frameAfterTriangles
        byte[] frmatriAg = new byte[4];

        // 11) 4 bytes -> frameBreakPoint
        byte[] frmbrPt = new byte[4];

        // 12) 4 bytes -> shoesID
        byte[] shoesIDbytes = new byte[4];

        // 13) 4 bytes -> gloveID
        byte[] gloveIDbytes = new byte[4];

        // 14) 12 bytes -> centerMassRotation
        byte[] centerMassBytes = new byte[12];
        
        // 15) 12 bytes -> angularVelocityRotation
        byte[] angularVelBytes = new byte[12];

        // 16) 12 bytes -> drillingsRotation
        byte[] drillingsBytes = new byte[12];

        // 17) 4 bytes -> polishingID
        byte[] polishingIDbytes = new byte[4];

        // 18) 4 bytes -> ball dirty
        byte[] dirtyBin = new byte[4];

        // 19) 4 bytes -> ball damage
        byte[] damageBin = new byte[4];

        // 20) 4 bytes -> ball_oil_id
        byte[] olBin = new byte[4];

        // 21) 4 bytes -> ball_lane_id
        byte[] lnBin = new byte[4];

        // 22) 12 bytes -> gloveRotUpper
        byte[] grUpp = new byte[12];

        // 23) 12 bytes -> gloveRotBottom
        byte[] grBtm = new byte[12];

        // 24) 4 bytes -> ball spin type
        byte[] spnBytes = new byte[4];

        // 25) 1 byte -> wallsRisenBytes
        byte[] wlrs = new byte[1];

        //OilMap
        byte[] oilMap = new byte[OilMapGenerator.getOilSize()];

        // Array copying
        // 1)
        Array.Copy(all_array, 0, ver, 0, ver.Length);

        // 2)
        Array.Copy(all_array, 1, massBytes, 0, massBytes.Length);

        // 3)
        Array.Copy(all_array, 5, idBytes, 0, idBytes.Length);

        // 4) 
        Array.Copy(all_array, 9, scoreBytes, 0, scoreBytes.Length);

        // 5)
        Array.Copy(all_array, 13, relR, 0, relR.Length);

        // 6)
        Array.Copy(all_array, 17, firCol, 0, firCol.Length);

        // 7)
        Array.Copy(all_array, 21, crossFObyte, 0, crossFObyte.Length);

        // 8)
        Array.Copy(all_array, 22, firstFF, 0, firstFF.Length);

        // 9)
        Array.Copy(all_array, 26, frmaftrAim, 0, frmaftrAim.Length);

        // 10)
        Array.Copy(all_array, 30, frmatriAg, 0, frmatriAg.Length);

        // 11)
        Array.Copy(all_array, 34, frmbrPt, 0, frmbrPt.Length);

        // 12)
        Array.Copy(all_array, 38, shoesIDbytes, 0, shoesIDbytes.Length);

        // 13)
        Array.Copy(all_array, 42, gloveIDbytes, 0, gloveIDbytes.Length);

        // 14)
        Array.Copy(all_array, 46, centerMassBytes, 0, centerMassBytes.Length);

        // 15)
        Array.Copy(all_array, 58, angularVelBytes, 0, angularVelBytes.Length);

        // 16)
        Array.Copy(all_array, 70, drillingsBytes, 0, drillingsBytes.Length);

        // 17)
        Array.Copy(all_array, 82, polishingIDbytes, 0, polishingIDbytes.Length);

        // 18)
        Array.Copy(all_array, 86, dirtyBin, 0, dirtyBin.Length);

        // 19)
        Array.Copy(all_array, 90, damageBin, 0, damageBin.Length);

        // 20)
        Array.Copy(all_array, 94, olBin, 0, olBin.Length);

        // 21)
        Array.Copy(all_array, 98, lnBin, 0, lnBin.Length);

        // 22)
        Array.Copy(all_array, 102, grUpp, 0, grUpp.Length);

        // 23)
        Array.Copy(all_array, 114, grBtm, 0, grBtm.Length);

        // 24)
        Array.Copy(all_array, 126, spnBytes, 0, spnBytes.Length);

        //25)
        Array.Copy(all_array, 130, wlrs, 0, wlrs.Length);

        // 26)
        Array.Copy(all_array, 131, oilMap, 0, oilMap.Length);

        wallsRisen = BitConverter.ToBoolean(wlrs, 0);
        ballSpinType = (SpinType)BitConverter.ToInt32(spnBytes, 0);
        crossedFoul = BitConverter.ToBoolean(crossFObyte, 0);
        firstFrameAfterFoul = BitConverter.ToInt32(firstFF, 0);
        frameAfterAimPoints = BitConverter.ToInt32(frmaftrAim, 0);
        frameAfterTriangles = BitConverter.ToInt32(frmatriAg, 0);
        frameBreakPoint = BitConverter.ToInt32(frmbrPt, 0);
        shoesID = BitConverter.ToInt32(shoesIDbytes, 0);
        gloveID = BitConverter.ToInt32(gloveIDbytes, 0);
        centerMassRotation = vector3Deserialize(centerMassBytes);
        angularVelocityRotation = vector3Deserialize(angularVelBytes);
        drillingsRotation = vector3Deserialize(drillingsBytes);

        gloveRotationUpper = vector3Deserialize(grUpp);
        gloveRotationButtom = vector3Deserialize(grBtm);

        // 17)
        polishingID = BitConverter.ToInt32(polishingIDbytes, 0);

        // 18)
        ballDirty = BitConverter.ToSingle(dirtyBin, 0);

        // 19)
        ballDamage = BitConverter.ToSingle(damageBin, 0);

        // 20)
        oilID = BitConverter.ToInt32(olBin, 0);

        // 21)
        laneID = BitConverter.ToInt32(lnBin, 0);

        
        isMirror = false;
        mass = BitConverter.ToSingle(massBytes, 0);
        ballNumber = BitConverter.ToInt32(idBytes, 0);
        // This format has no pin or glove numbers, so both become 0 and isLeftHand keeps whatever
        // value it had.
        pinNumber = 0;
        gloveNumber = 0;
        score = BitConverter.ToInt32(scoreBytes, 0);
        releaseFrameNum = BitConverter.ToInt32(relR, 0);
        firstCollisionFrameID = BitConverter.ToInt32(firCol, 0);

        m_oil_map = new float[GameParams.OIL_MAP_WIDTH, GameParams.OIL_MAP_LENGTH];

        test.oilGenerator.oilFromByteArray(oilMap, m_oil_map);

        // Frames start after the 131-byte header and the oil map.
        int our = 131+OilMapGenerator.getOilSize();

        while (true)
        {
            byte[] bLen = new byte[1];
            byte[] bSkip = new byte[1];

            Array.Copy(all_array, our, bLen, 0, bLen.Length);
            Array.Copy(all_array, our + 1, bSkip, 0, bSkip.Length);

            int len = bLen[0];
            int skip = bSkip[0];

            int szb = OneFrame.getSizeInBytes(len, skip);

            byte[] temp = new byte[szb];
            Array.Copy(all_array, our, temp, 0, temp.Length);

            OneFrame f = new OneFrame(temp);
            frames.Add(f);
            our += szb;
            if (our == all_array.Length)
            {
                break;
            }
        }
        curFrame = 0;
        setGloveId(1);
    }

    /// <summary>
    /// Reads versions 0 and 1: the version 2 header with no oil map, so frames start at offset 131
    /// and pin and glove numbers and isLeftHand keep their current values.
    /// </summary>
    public void loadRecordV1(byte[] all_array)
    {
        // 1) byte -> version
        byte[] ver = new byte[1];

        //Ball loader
        // 2) 4 bytes -> mass
        byte[] massBytes = new byte[4];

        // 3) 4 bytes -> id
        byte[] idBytes = new byte[4];

        // 4) 4 bytes -> score
        byte[] scoreBytes = new byte[4];

        // 5) 4 bytes -> releaseFrameNum
        byte[] relR = new byte[4];

        // 6) 4 bytes -> firstCollisionFrameID
        byte[] firCol = new byte[4];

        // 7) 1 byte -> crossed foul
        byte[] crossFObyte = new byte[1];

        // 8) 4 bytes -> firstFrameAfterFoul
        byte[] firstFF = new byte[4];

        // 9) 4 bytes -> frameAfterAimPoints
        byte[] frmaftrAim = new byte[4];

        // 10) 4 bytes -> frameAfterTriangles
        byte[] frmatriAg = new byte[4];

        // 11) 4 bytes -> frameBreakPoint
        byte[] frmbrPt = new byte[4];

        // 12) 4 bytes -> shoesID
        byte[] shoesIDbytes = new byte[4];

        // 13) 4 bytes -> gloveID
        byte[] gloveIDbytes = new byte[4];

        // 14) 12 bytes -> centerMassRotation
        byte[] centerMassBytes = new byte[12];
        
        // 15) 12 bytes -> angularVelocityRotation
        byte[] angularVelBytes = new byte[12];

        // 16) 12 bytes -> drillingsRotation
        byte[] drillingsBytes = new byte[12];

        // 17) 4 bytes -> polishingID
        byte[] polishingIDbytes = new byte[4];

        // 18) 4 bytes -> ball dirty
        byte[] dirtyBin = new byte[4];

        // 19) 4 bytes -> ball damage
        byte[] damageBin = new byte[4];

        // 20) 4 bytes -> ball_oil_id
        byte[] olBin = new byte[4];

        // 21) 4 bytes -> ball_lane_id
        byte[] lnBin = new byte[4];

        // 22) 12 bytes -> gloveRotUpper
        byte[] grUpp = new byte[12];

        // 23) 12 bytes -> gloveRotBottom
        byte[] grBtm = new byte[12];

        // 24) 4 bytes -> ball spin type
        byte[] spnBytes = new byte[4];

        // 25) 1 byte -> wallsRisenBytes
        byte[] wlrs = new byte[1];

        // Array copying
        // 1)
        Array.Copy(all_array, 0, ver, 0, ver.Length);

        // 2)
        Array.Copy(all_array, 1, massBytes, 0, massBytes.Length);

        // 3)
        Array.Copy(all_array, 5, idBytes, 0, idBytes.Length);

        // 4) 
        Array.Copy(all_array, 9, scoreBytes, 0, scoreBytes.Length);

        // 5)
        Array.Copy(all_array, 13, relR, 0, relR.Length);

        // 6)
        Array.Copy(all_array, 17, firCol, 0, firCol.Length);

        // 7)
        Array.Copy(all_array, 21, crossFObyte, 0, crossFObyte.Length);

        // 8)
        Array.Copy(all_array, 22, firstFF, 0, firstFF.Length);

        // 9)
        Array.Copy(all_array, 26, frmaftrAim, 0, frmaftrAim.Length);

        // 10)
        Array.Copy(all_array, 30, frmatriAg, 0, frmatriAg.Length);

        // 11)
        Array.Copy(all_array, 34, frmbrPt, 0, frmbrPt.Length);

        // 12)
        Array.Copy(all_array, 38, shoesIDbytes, 0, shoesIDbytes.Length);

        // 13)
        Array.Copy(all_array, 42, gloveIDbytes, 0, gloveIDbytes.Length);

        // 14)
        Array.Copy(all_array, 46, centerMassBytes, 0, centerMassBytes.Length);

        // 15)
        Array.Copy(all_array, 58, angularVelBytes, 0, angularVelBytes.Length);

        // 16)
        Array.Copy(all_array, 70, drillingsBytes, 0, drillingsBytes.Length);

        // 17)
        Array.Copy(all_array, 82, polishingIDbytes, 0, polishingIDbytes.Length);

        // 18)
        Array.Copy(all_array, 86, dirtyBin, 0, dirtyBin.Length);

        // 19)
        Array.Copy(all_array, 90, damageBin, 0, damageBin.Length);

        // 20) 
        Array.Copy(all_array, 94, olBin, 0, olBin.Length);

        // 21)
        Array.Copy(all_array, 98, lnBin, 0, lnBin.Length);

        // 22)
        Array.Copy(all_array, 102, grUpp, 0, grUpp.Length);

        // 23)
        Array.Copy(all_array, 114, grBtm, 0, grBtm.Length);

        // 24)
        Array.Copy(all_array, 126, spnBytes, 0, spnBytes.Length);

        //25)
        Array.Copy(all_array, 130, wlrs, 0, wlrs.Length);

        wallsRisen = BitConverter.ToBoolean(wlrs, 0);
        ballSpinType = (SpinType)BitConverter.ToInt32(spnBytes, 0);
        crossedFoul = BitConverter.ToBoolean(crossFObyte, 0);
        firstFrameAfterFoul = BitConverter.ToInt32(firstFF, 0);
        frameAfterAimPoints = BitConverter.ToInt32(frmaftrAim, 0);
        frameAfterTriangles = BitConverter.ToInt32(frmatriAg, 0);
        frameBreakPoint = BitConverter.ToInt32(frmbrPt, 0);
        shoesID = BitConverter.ToInt32(shoesIDbytes, 0);
        gloveID = BitConverter.ToInt32(gloveIDbytes, 0);
        centerMassRotation = vector3Deserialize(centerMassBytes);
        angularVelocityRotation = vector3Deserialize(angularVelBytes);
        drillingsRotation = vector3Deserialize(drillingsBytes);

        gloveRotationUpper = vector3Deserialize(grUpp);
        gloveRotationButtom = vector3Deserialize(grBtm);

        // 17)
        polishingID = BitConverter.ToInt32(polishingIDbytes, 0);

        // 18)
        ballDirty = BitConverter.ToSingle(dirtyBin, 0);

        // 19)
        ballDamage = BitConverter.ToSingle(damageBin, 0);

        // 20)
        oilID = BitConverter.ToInt32(olBin, 0);

        // 21)
        laneID = BitConverter.ToInt32(lnBin, 0);

        // The version byte doubles as the mirror flag: 1 yields a mirrored replay and 0 an
        // unmirrored one.
        isMirror = BitConverter.ToBoolean(ver, 0);
        mass = BitConverter.ToSingle(massBytes, 0);
        ballNumber = BitConverter.ToInt32(idBytes, 0);
        score = BitConverter.ToInt32(scoreBytes, 0);
        releaseFrameNum = BitConverter.ToInt32(relR, 0);
        firstCollisionFrameID = BitConverter.ToInt32(firCol, 0);

        int our = 131;

        while (true)
        {
            byte[] bLen = new byte[1];
            byte[] bSkip = new byte[1];

            Array.Copy(all_array, our, bLen, 0, bLen.Length);
            Array.Copy(all_array, our + 1, bSkip, 0, bSkip.Length);

            int len = bLen[0];
            int skip = bSkip[0];

            int szb = OneFrame.getSizeInBytes(len, skip);

            byte[] temp = new byte[szb];
            Array.Copy(all_array, our, temp, 0, temp.Length);

            OneFrame f = new OneFrame(temp);
            frames.Add(f);
            our += szb;
            if (our == all_array.Length)
            {
                break;
            }
        }
        curFrame = 0;
        // No oil map is stored in this format, so any map from an earlier load is dropped.
        m_oil_map = null;
        setGloveId(1);
    }

    public void loadRecord(string fileName, bool fromResources)
    {
        // A fresh list is made first, so a missing file leaves an empty recording rather than the
        // previous one.
        frames = new List<OneFrame>();
        byte[] all_array = loadRecordToByteArray(fileName, fromResources);
        if (all_array != null)
        {
            loadRecord(all_array);
        }

    }

    /// <summary>
    /// Reads from the persistent data path, or from a Unity Resources TextAsset when fromResources
    /// is true; returns null if the file or asset is missing, and the bytes are still compressed.
    /// </summary>
    public static byte[] loadRecordToByteArray(string fileName, bool fromResources)
    {
        string path;
        byte[] all_array = null;
        if (!fromResources)
        {
            path = Application.persistentDataPath + "/" + fileName;
            if (false == File.Exists(path))
            {
                return null;
            }
            all_array = File.ReadAllBytes(path);
        }
        else
        {
            TextAsset t1 = (TextAsset)Resources.Load(fileName);
            if (t1 == null)
            {
                return null;
            }
            all_array = t1.bytes;
        }
        return all_array;
    }

    /// <summary>
    /// pos is a fraction of the replay: with 101 frames, 0.5 starts at frame (int)(100 * 0.5) = 50;
    /// the cast truncates.
    /// </summary>
    public void playFromPosition(float pos)
    {
        float first = ((float) (frames.Count - 1)) * pos;
        curFrame = (int) first;
        playRecorded();
    }

    /// <summary>
    /// Shows one frame and stops: onlyOneFrame forces full interpolation weight and FixedUpdateCall
    /// calls stopRecorded right after that frame.
    /// </summary>
    public void playFromPositionOneFrame(float pos)
    {
        curSlowFactor = 0;
        onlyOneFrame = true;
        float first = ((float)(frames.Count - 1)) * pos;
        curFrame = (int)first;
        playRecorded();
    }

    /// <summary>
    /// Turns a 0 to 1 fraction into a frame index the same way as playFromPosition, then rewinds to
    /// it.
    /// </summary>
    public void rewindTo(float progress)
    {
        float first = ((float)(frames.Count - 1)) * progress;
        int frame = (int) first;
        rewindTo(frame);
    }

    public void rewindTo(int frame)
    {
        // Out-of-range targets are clamped to the first or last frame.
        if (frame < 0)
        {
            frame = 0;
        }
        if (frame >= frames.Count)
        {
            frame = frames.Count - 1;
        }

        //Finding first frame in the file, that contains all objects
        int firstFullFrame = findFirstFullFame(frame);

        //Rewind from full-frame to destination frame
        rewindFromTo(firstFullFrame, frame);
    }

    /// <summary>
    /// Takes an object id, not a frame slot index.
    /// </summary>
    public bool doMirror(int id)
    {
        // Ids listed in dontDoMirror keep their recorded x and rotation even in a mirrored replay;
        // every other id is mirrored.
        for (int i = 0; i < dontDoMirror.Length; i++)
		{
            if (dontDoMirror[i] == id)
            {
                return false;
            }
		}
        return true;
    }

    /// <summary>
    /// Applies every frame from fullFrame to destFrame in order, so objects missing from later
    /// delta frames keep the pose of the last frame that held them; starting at a full frame makes
    /// every object get a pose.
    /// </summary>
    public void rewindFromTo(int fullFrame, int destFrame)
    {
        for (int i = fullFrame; i <= destFrame; i++)
        {
            OneFrame f = frames[i];
            for (int j = 0; j < f.obj_id.Count; j++)
            {
                int id = f.obj_id[j];
                UnityEngine.Vector3 position = f.positions[j];
                UnityEngine.Quaternion rotation = f.rotations[j];
                // Entries whose play object slot is null are skipped, which lets a replay carry
                // ids with no matching scene object.
                if (objects_play[id] != null)
                {
                    if (id == velocitySaveID)
                    {
                        // From release on the ball is placed from its recorded pose; before
                        // release it is instead attached to the glove, so recorded ball poses
                        // during the approach are not used here.
                        if (i >= releaseFrameNum)
                        {
                            if (isMirror && (i >= releaseFrameNum) && doMirror(id))
                            {
                                position.x = -position.x;
                                rotation.x = -rotation.x;
                                rotation.w = -rotation.w;
                            }
                            objects_play[id].position = position + shiftAllBy;
                            objects_play[id].rotation = rotation;
                            // Detaching the ball from the glove hierarchy is needed once it is
                            // released, since the pre-release branch parents it to the glove.
                            if (gloveObject != null)
                            {
                                objects_play[id].parent = null;
                            }
                        }
                        else
                        {
                            // The glove's arrays are indexed by the spin type; a spin type outside
                            // them raises IndexOutOfRangeException, which is swallowed and leaves
                            // the ball where it was.
                            try
                            {
                                if (gloveObject != null)
                                {
                                    Glove g = gloveObject;
                                    GameObject go = ((Component) this.objects_play[id]).gameObject;
                                    go.transform.parent = g.attachTo[(int)ballSpinType].transform;
                                    go.transform.localPosition = g.initialBallTransition[(int)ballSpinType];
                                    go.transform.localRotation = Quaternion.Euler(g.initialBallRotation[(int)ballSpinType]);
                                    Transform hole = go.transform.Find("ball_holes");
                                    Quaternion temp = go.transform.localRotation;
                                    Quaternion ball_hole_q = Quaternion.identity;
                                    if (hole)
                                    {
                                        ball_hole_q = ((Component)hole).transform.localRotation;
                                    }
                                    // The inverse of the ball_holes child's local rotation is
                                    // applied so that the finger holes, not the ball root, take
                                    // the glove's stored orientation; without that child, identity
                                    // is used and nothing changes.
                                    ball_hole_q = Quaternion.Inverse(ball_hole_q);
                                    temp *= ball_hole_q;
                                    go.transform.localRotation = temp;
                                }
                            }
                            catch (IndexOutOfRangeException)
                            {
                            }
                        }
                    }
                    else if (id == (gloveRender))
                    {
                        // The glove's pose is rebuilt by sampling the clip at the recorded
                        // normalized time; the clip is disabled again after Sample so it does not
                        // advance on its own.
                        if ((bool)((Component)this.objects_play[id]).GetComponent<Animation>())
                        {
                            ((Component)this.objects_play[id]).GetComponent<Animation>()["Take 001"].enabled = true;
                            ((Component)this.objects_play[id]).GetComponent<Animation>()["Take 001"].weight = 1f;
                            ((Component)this.objects_play[id]).GetComponent<Animation>()["Take 001"].normalizedTime = position.x;
                            ((Component)this.objects_play[id]).GetComponent<Animation>().Sample();
                            ((Component)this.objects_play[id]).GetComponent<Animation>()["Take 001"].enabled = false;
                        }
                    }
                    else
                    {
                        if (isMirror && (i >= releaseFrameNum) && doMirror(id))
                        {
                            position.x = -position.x;
                            rotation.x = -rotation.x;
                            rotation.w = -rotation.w;
                        }
                        objects_play[id].position = position + shiftAllBy;
                        objects_play[id].rotation = rotation;
                    }
                }
            }
        }
        // curFrame is set even if the loop ran no frames, so playback resumes from destFrame.
        curFrame = destFrame;
    }

    /// <summary>
    /// Walks back from frame to the nearest frame holding as many entries as objects_play has;
    /// recording makes frame 0 full, and without a full frame the walk passes index 0 and throws.
    /// </summary>
    public int findFirstFullFame(int frame)
    {
        while (true)
        {
            OneFrame f = frames[frame];
            if (f.obj_id.Count == objects_play.Length) {
                break;
            }
            frame--;
        }
        return frame;
    }

    /// <summary>
    /// Starts or resumes playback at curFrame with the countdown set to slowFactor.
    /// </summary>
    public void playRecorded()
    {
        curSlowFactor = slowFactor;
        play_Record = true;
    }

    public bool isPlaying()
    {
        return play_Record;
    }

    /// <summary>
    /// endReplay fires only when ignoreFrame is true or curFrame is 1. With stopOnLast, the end of
    /// the replay restarts a single frame at 0; after it curFrame is 1, so the callback fires once
    /// frame 0 is on screen.
    /// </summary>
    public void stopRecorded(bool ignoreFrame)
    {
        onlyOneFrame = false;
        play_Record = false;
        if (endReplay != null)
        {
            if ((curFrame == 1)||(ignoreFrame))
            {
                endReplay();
            }
        }
    }

    /// <summary>
    /// Only works while recording and attaches the event to the newest frame; with no frames yet,
    /// or no matching sound object, the event is dropped.
    /// </summary>
    public void addSoundEventToLastFrame(GameObject obj, SoundEvent.ObjType type, SoundEvent.SndEvtType sndType, String snd_name)
    {
        if (start_Record)
        {
            SoundObject sndObj = SoundObject.find(sndObjects, type, obj);
            SoundDescription sndDesc = SoundDescription.find(sndDescriptions, type, snd_name);
            if ((sndObj != null)&&(frames.Count > 0))
            {
                SoundEvent evt = new SoundEvent();
                evt.objType = sndObj.objType;
                evt.obj_id = (byte)sndObj.obj_id;
                evt.type = sndType;
                evt.sound_id = (byte)sndDesc.sound_id;
                OneFrame of = frames[frames.Count - 1];
                of.sndEvents.Add(evt);
            }
        }
    }

    /// <summary>
    /// Sounds play only at normal speed; slowed playback stays silent.
    /// </summary>
    public void playSoundFrame(OneFrame frame)
    {
        if (playSound && (slowFactor == 1))
        {
            List<SoundEvent> evts = frame.sndEvents;
            foreach (SoundEvent se in evts)
            {
                SoundObject sndObj = SoundObject.find(sndObjects, se.objType, se.obj_id);
                SoundDescription sndDesc = SoundDescription.find(sndDescriptions, se.objType, se.sound_id);
                GameObject audioObj;
                if (sndObj.objType == SoundEvent.ObjType.BALL) 
                {
                    // Ball sounds are played on the Sounds child of the replay ball itself, while
                    // other objects use the play object their SoundObject names.
                    audioObj = objects_play[velocitySaveID].transform.Find("Sounds").Find(sndDesc.soundObjName).gameObject;
                }
                else
                {
                    audioObj = sndObj.playObj.transform.Find("Sounds").Find(sndDesc.soundObjName).gameObject;
                }
                // A disabled AudioSource is enabled first, since Play has no effect on a disabled
                // source.
                AudioSource s = audioObj.GetComponent<AudioSource>();
                if (!s.enabled)
                {
                    s.enabled = true;
                }
                switch (se.type)
                {
                    case SoundEvent.SndEvtType.PLAY:
                        s.Play();
                        break;
                    case SoundEvent.SndEvtType.STOP:
                        s.Stop();
                        break;
                }
            }
        }
    }

    public void FixedUpdateCall()
    {
        // Recording takes one frame per call; frames 0, 75, 150 and so on are full frames and all
        // others hold only objects addFrameIncrement finds moving.
        if (start_Record)
        {
            if (frames.Count == 0)
            {
                addFirstFrame();
            }
            else if ((frames.Count % addFullFrameEvery) == 0)
            {
                addFirstFrame();
            }
            else
            {
                addFrameIncrement();
            }
        }
        else if (play_Record)
        {
            // fastenFactor steps run per call, so with 2 two recorded steps are consumed per
            // physics update.
            for (int jj = 0; jj < fastenFactor; jj++)
            {
                if (curFrame < frames.Count)
                {
                    // The interpolation weight below is (slowFactor - curSlowFactor) / slowFactor.
                    // With slowFactor 3 the countdown goes 2, 1, 0, giving 1/3, 2/3 and 1, and
                    // then the frame advances; with slowFactor 1 the weight is 1 at once.
                    curSlowFactor--;
                    if ((curSlowFactor < 0))
                    {
                        curSlowFactor = 0;
                    }

                    if (onlyOneFrame)
                    {
                        curSlowFactor = 0;
                    }

                    // Before the first collision, or always when none is marked, the countdown is
                    // forced to 0, so the approach plays at one step per frame.
                    if (slowOnPindeck)
                    {
                        if ((curFrame < firstCollisionFrameID)||(firstCollisionFrameID == -1))
                        {
                            curSlowFactor = 0;
                        }
                    }

                    OneFrame f = frames[curFrame];
                    if (slowFactor == 1)
                    {
                        playSoundFrame(f);
                    }
                    for (int i = 0; i < f.obj_id.Count; i++)
                    {
                        int id = f.obj_id[i];
                        Vector3 position = f.positions[i];
                        Vector3 positionNext;

                        Quaternion rotation = f.rotations[i];
                        Quaternion rotationNext;



                        // The target of the interpolation is the same object's pose in the next
                        // frame; the last frame and objects missing from the next frame hold their
                        // current pose.
                        if (curFrame == (frames.Count - 1))
                        {
                            positionNext = position;
                            rotationNext = rotation;
                        }
                        else
                        {
                            positionNext = getObjectPosition(curFrame + 1, id);
                            if (positionNext != dummy)
                            {
                                // The next rotation goes through Euler angles and back, while the
                                // current one is used as stored.
                                rotationNext = Quaternion.Euler(getObjectRotation(curFrame + 1, id));
                            }
                            else
                            {
                                positionNext = position;
                                rotationNext = rotation;
                            }
                        }
                        if (objects_play[id] != null)
                        {
                            if (id == velocitySaveID)
                            {
                                if (curFrame >= releaseFrameNum)
                                {
                                    // On the first ball step at or after release, slow motion is
                                    // switched off; curSlowFactor still counts down from the old
                                    // value until this frame advances.
                                    if (slowUntilRelease)
                                    {
                                        slowUntilRelease = false;
                                        setSlowFactor(1);
                                    }

                                    // Current and next poses are mirrored together so the
                                    // interpolation stays on the mirrored side.
                                    if (isMirror && (curFrame >= releaseFrameNum) && doMirror(id))
                                    {
                                        position.x = -position.x;
                                        rotation.x = -rotation.x;
                                        rotation.w = -rotation.w;
                                        positionNext.x = -positionNext.x;
                                        rotationNext.x = -rotationNext.x;
                                        rotationNext.w = -rotationNext.w;
                                    }
                                    // At weight 1 the ball is placed on the next frame's pose, so
                                    // each recorded frame ends showing the pose of the frame after
                                    // it.
                                    objects_play[id].position = (Vector3.Lerp(position, positionNext, ((float)(slowFactor - curSlowFactor))/((float)(slowFactor)))) + shiftAllBy;
                                    objects_play[id].rotation = (Quaternion.Lerp(rotation, rotationNext, ((float)(slowFactor - curSlowFactor))/((float)(slowFactor))));
                                    if (gloveObject != null)
                                    {
                                        objects_play[id].parent = null;
                                    }
                                }
                                else
                                {
                                    // Same glove attachment as in rewindFromTo; a spin type
                                    // outside the glove's arrays leaves the ball where it is.
                                    try
                                    {
                                            if (gloveObject != null)
                                            {
                                                Glove g = gloveObject;
                                                GameObject go = ((Component)this.objects_play[id]).gameObject;
                                                go.transform.parent = g.attachTo[(int)ballSpinType].transform;
                                                go.transform.localPosition = g.initialBallTransition[(int)ballSpinType];
                                                go.transform.localRotation = Quaternion.Euler(g.initialBallRotation[(int)ballSpinType]);
                                                Transform hole = go.transform.Find("ball_holes");
                                                Quaternion temp = go.transform.localRotation;
                                                Quaternion ball_hole_q = Quaternion.identity;
                                                if (hole)
                                                {
                                                    ball_hole_q = ((Component)hole).transform.localRotation;
                                                }
                                                ball_hole_q = Quaternion.Inverse(ball_hole_q);
                                                temp *= ball_hole_q;
                                                go.transform.localRotation = temp;
                                            }
                                    }
                                    catch (IndexOutOfRangeException)
                                    {
                                    }
                                }
                            }
                            else if (id == (gloveRender))
                            {
                                // The glove animation time is interpolated like a position and
                                // sampled, so slow motion also slows the glove animation.
                                if ((bool)((Component)this.objects_play[id]).GetComponent<Animation>())
                                {
                                    ((Component)this.objects_play[id]).GetComponent<Animation>()["Take 001"].enabled = true;
                                    ((Component)this.objects_play[id]).GetComponent<Animation>()["Take 001"].weight = 1f;
                                    ((Component)this.objects_play[id]).GetComponent<Animation>()["Take 001"].normalizedTime = (Vector3.Lerp(position, positionNext, ((float)(slowFactor - curSlowFactor))/((float)slowFactor))).x;
                                    ((Component)this.objects_play[id]).GetComponent<Animation>().Sample();
                                    ((Component)this.objects_play[id]).GetComponent<Animation>()["Take 001"].enabled = false;
                                }
                            }
                            else
                            {
                                if (isMirror && (curFrame >= releaseFrameNum) && doMirror(id))
                                {
                                    position.x = -position.x;
                                    rotation.x = -rotation.x;
                                    rotation.w = -rotation.w;
                                    positionNext.x = -positionNext.x;
                                    rotationNext.x = -rotationNext.x;
                                    rotationNext.w = -rotationNext.w;
                                }
                                objects_play[id].position = (Vector3.Lerp(position, positionNext, ((float)(slowFactor - curSlowFactor))/((float)slowFactor))) + shiftAllBy;
                                objects_play[id].rotation = (Quaternion.Lerp(rotation, rotationNext, ((float)(slowFactor - curSlowFactor))/((float)slowFactor)));
                            }
                        }
                    }
                    // A frame is left only when the countdown reaches 0; the countdown restarts
                    // from the current slowFactor, which may have been reset to 1 at release.
                    if (curSlowFactor == 0)
                    {
                        curFrame++;
                        curSlowFactor = slowFactor;
                    }

                    // A single-frame request stops right after the frame is shown; stopRecorded
                    // runs before the flag clears.
                    if (onlyOneFrame)
                    {
                        stopRecorded(false);
                        onlyOneFrame = false;
                    }
                }
                else
                {
                    // Reached when curFrame has run past the last frame.
                    if (stopOnLast)
                    {
                        playFromPositionOneFrame(0f);
                    }
                    else
                    {
                        stopRecorded(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Records every object, including still ones, so this frame can serve as a rewind start;
    /// objects are indexed by a byte loop, so ids stay in 0 to 255.
    /// </summary>
    private void addFirstFrame()
    {
        OneFrame f = new OneFrame();
        for (byte i = 0; i < objects.Length; i++)
        {
            // The glove is stored as its animation's normalized time in x with identity rotation,
            // matching how playback and rewind read it.
            if (i != gloveRender)
            {
                f.positions.Add(objects[i].transform.position);
                f.rotations.Add(objects[i].transform.rotation);
                f.obj_id.Add(i);
            }
            else
            {
                f.positions.Add(new Vector3(((Component)this.objects[i]).GetComponent<Animation>()["Take 001"].normalizedTime, 0f, 0f));
                f.rotations.Add(Quaternion.identity);
                f.obj_id.Add(i);
            }
        }
        // Ball markers are computed before the frame is added, so frames.Count equals the index
        // this frame is about to get.
        addBallParams(f);
        frames.Add(f);
    }

    /// <summary>
    /// Standing pins in the last recorded frame with the default tilt threshold.
    /// </summary>
    public bool[] getUpPinsAfter()
    {
        return getUpPinsFrame(frames.Count - 1);
    }

    /// <summary>
    /// Treats object ids 0 to 9 as the ten pins. A pin is standing when its z is at least -0.05 and
    /// its forward axis keeps a world z component of at least angle; the default 0.95 allows about
    /// 18 degrees of tilt.
    /// </summary>
    public bool[] getUpPinsFrame(int frame, float angle = 0.95f)
    {
        bool[] upPins = new bool[10];
        for (int i = 0; i < upPins.Length; i++)
        {
            // The Rec lookups walk back to the last frame holding the pin, since delta frames omit
            // pins that are not moving.
            Vector3 pos = getObjectPositionRec(frame, i);
            Vector3 rots = getObjectRotationRec(frame, i);
            Vector3 forw = Quaternion.Euler(rots)*Vector3.forward;


            if ((pos.z < -0.05f)||(forw.z<angle))
            {
                upPins[i] = false;
            }
            else
            {
                upPins[i] = true;
            }
        }
        return upPins;
    }

    /// <summary>
    /// Pins standing at the start, except that a full rack of ten is reported as ten false values.
    /// </summary>
    public bool[] getUpPinsBefore()
    {
        bool[] res = getUpPins();
        bool allUp = true;
        foreach (bool v in res)
        {
            if (v == false)
            {
                allUp = false;
            }
        }

        if (allUp)
        {
            for (int i=0; i<res.Length; i++)
            {
                res[i] = false;
            }
        }

        return res;
    }

    /// <summary>
    /// Reads frame 0 only, which holds every object; a pin counts as standing when its z is at
    /// least -0.1.
    /// </summary>
    public bool[] getUpPins()
    {
        bool[] upPins = new bool[10];
        for (int i = 0; i < upPins.Length; i++)
        {
            if (getObjectPosition(0, i).z >= -0.1f)
            {
                upPins[i] = true;
            }
            else
            {
                upPins[i] = false;
            }
        }
        return upPins;
    }

    /// <summary>
    /// Records only objects that are moving: an object not tagged Y is skipped when it has no
    /// Rigidbody, its body sleeps or is kinematic, or its z is -5 or lower. Objects tagged Y and
    /// the ball are always recorded.
    /// </summary>
    private void addFrameIncrement()
    {
        OneFrame f = new OneFrame();
        for (byte i = 0; i < objects.Length; i++)
        {
            if (!(((Component)this.objects[i]).tag == "Y"))
            {
                if (!(bool)((Component)this.objects[i]).GetComponent<Rigidbody>() || ((Component)this.objects[i]).GetComponent<Rigidbody>().IsSleeping() || ((Component)this.objects[i]).GetComponent<Rigidbody>().isKinematic || !(((Component)this.objects[i]).transform.position.z > -5f))
                {
                    if (i != velocitySaveID) {
                        continue;
                    }
                }
            }

            // The glove entry holds animation time in x, like in addFirstFrame.
            if (i != gloveRender)
            {
                f.positions.Add(objects[i].transform.position);
                f.rotations.Add(objects[i].transform.rotation);
                f.obj_id.Add(i);
            }
            else
            {
                f.positions.Add(new Vector3(((Component)this.objects[i]).GetComponent<Animation>()["Take 001"].normalizedTime, 0f, 0f));
                f.rotations.Add(Quaternion.identity);
                f.obj_id.Add(i);
            }
        }
        addBallParams(f);
        frames.Add(f);
    }

    /// <summary>
    /// Updates the frame markers from the ball's live state and copies its velocity and angular
    /// velocity into frame; each marker is set once, the first time its test passes after Clear.
    /// </summary>
    public void addBallParams(OneFrame frame)
    {
        //find front foul

        if (firstFrameAfterFoul == -1)
        {
            // Marks the first frame in which the ball's y is at or past the foul line.
            if (objects[velocitySaveID].position.y >= test.foul_line)
            {
                firstFrameAfterFoul = frames.Count;
            }
        }

        //find breakpoint
        if ((frameBreakPoint == -1)&&(firstCollisionFrameID == -1))
        {
            // Only tracked before any collision and while the ball's speed is above 1; the first
            // change in the sign of its x velocity marks the breakpoint.
            if ((((Component)this.objects[(int)velocitySaveID]).GetComponent<Rigidbody>().velocity.sqrMagnitude > 1f))
            {
                // Mathf.Sign returns 1 for 0, so a sideways velocity of exactly 0 counts as
                // positive.
                float val = Mathf.Sign(((Component)this.objects[velocitySaveID]).GetComponent<Rigidbody>().velocity.x);
                if (velocitySign == 0)
                {
                    velocitySign = val;
                }
                else if (velocitySign != val)
                {
                    velocitySign = 0f;
                    frameBreakPoint = frames.Count;
                }
            }
        }

        //find after Targets
        if (frameAfterTriangles == -1)
        {
            // Once the ball is past aim_points[1] in y, the threshold point lies along the
            // direction from aim_points[0] to aim_points[1], at a distance from aim_points[0]
            // equal to the ball's absolute x; the marker is set when the ball's y reaches that
            // point's y.
            if (objects[velocitySaveID].position.y > aim_points[1].position.y)
            {
                Vector3 triangle_3 = (aim_points[1].position - aim_points[0].position);
                triangle_3 = triangle_3.normalized*Mathf.Abs(objects[velocitySaveID].position.x);
                triangle_3 = aim_points[0].position + triangle_3;
                if (objects[velocitySaveID].position.y >= triangle_3.y)
                {
                    frameAfterTriangles = frames.Count;
                }
            }
        }

        //find AfterPoints
        if (frameAfterAimPoints == -1)
        {
            // Marks the first frame in which the ball's y reaches GameParams.m_aim_points.
            if (objects[velocitySaveID].position.y >= GameParams.m_aim_points)
            {
                frameAfterAimPoints = frames.Count;
            }
        }

        // These stored values feed getCurFrameVel, getCurFrameOmega and findNoZeroVelOmega during
        // playback.
        frame.ball_velocty = ((Component)this.objects[(int)velocitySaveID]).GetComponent<Rigidbody>().velocity;
        frame.ball_omega = ((Component)this.objects[(int)velocitySaveID]).GetComponent<Rigidbody>().angularVelocity;
    }
}
