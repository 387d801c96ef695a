/*
 * Runs a batch of test throws and records where each ball curves. ThroughtSimulator walks a list
 * of ThroughtData by currentThrought; a parallel CurveData list at the same index receives each
 * throw's break point and pocket point when the throw ends. After the last throw, Simulate returns
 * false and every CurveData row is written as text to test_data.csv. CurveData's text form
 * separates fields with ';' and writes each vector as "(x,y,z)".
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Core;
using System.IO;
using System.Globalization;

public class CurveData
{
    public int ballId;
    public SpinType styleId;
    public Vector3 velocity;
    public Vector3 drillingRotation;
    public Vector3 handRotation;
    public Vector3 startPoint;
    public Vector3 breakPoint;
    public Vector3 pocketPoint;

    public static string serializeVector3(Vector3 vec)
    {
        // Floats are formatted with the invariant culture so the ',' split in deserializeVector3
        // always sees '.' as the decimal mark; writer and reader must share that culture.
        return "(" + vec.x.ToString(CultureInfo.InvariantCulture) + "," + vec.y.ToString(CultureInfo.InvariantCulture) + "," + vec.z.ToString(CultureInfo.InvariantCulture) + ")";
    }

    /// <summary>
    /// Strips the parentheses and splits on ','. For example, "(1.5,0,-2)" becomes (1.5, 0, -2).
    /// Any other shape, or fewer than three parts, throws.
    /// </summary>
    public static Vector3 deserializeVector3(string s)
    {
        Vector3 result = new Vector3();
        s = s.Replace("(", string.Empty);
        s = s.Replace(")", string.Empty);
        string[] vals = s.Split(new char[] { ',' });
        result.x = float.Parse(vals[0], CultureInfo.InvariantCulture);
        result.y = float.Parse(vals[1], CultureInfo.InvariantCulture);
        result.z = float.Parse(vals[2], CultureInfo.InvariantCulture);
        return result;
    }

    /// <summary>
    /// Field order here fixes the indices that deserialize reads, 0 to 7; the last field has no
    /// trailing ';'.
    /// </summary>
    public string serialize()
    {
        string s = string.Empty;
        s += this.ballId + ";";
        s += (int)this.styleId + ";";
        s += serializeVector3(this.velocity) + ";";
        s += serializeVector3(this.drillingRotation) + ";";
        s += serializeVector3(this.handRotation) + ";";
        s += serializeVector3(this.startPoint) + ";";
        s += serializeVector3(this.breakPoint) + ";";
        s += serializeVector3(this.pocketPoint);
        return s;
    }

    /// <summary>
    /// A line with fewer than eight ';'-separated parts throws IndexOutOfRangeException.
    /// </summary>
    public static CurveData deserialize(string val)
    {
        CurveData result = new CurveData();
        string[] splited = val.Split(new char[] { ';' });
        result.ballId = int.Parse(splited[0]);
        result.styleId = (SpinType)int.Parse(splited[1]);
        result.velocity = deserializeVector3(splited[2]);
        result.drillingRotation = deserializeVector3(splited[3]);
        result.handRotation = deserializeVector3(splited[4]);
        result.startPoint = deserializeVector3(splited[5]);
        result.breakPoint = deserializeVector3(splited[6]);
        result.pocketPoint = deserializeVector3(splited[7]);
        return result;
    }
}


public class ThroughtSimulator : MonoBehaviour
                                 , IThroughtSimulator
{
    
    public Vector3 startPoint;
    public float deckCountVelocity;
    public float velocityMagnitude;
    public float pocketDistance;

    private List<ThroughtData> throughtData;
    private List<CurveData> curveData;
    public GameObject experementalBall;

    private int currentThrought;
    public bool simulate = true;
    private bool moreThroughts = true;

    public int[] ballNumbers;
    public SpinType[] spinTypes;
    public int pointForEachSpan = 3;

    /// <summary>
    /// Starts from the style's rpmMax along the forward axis. It rotates that vector by the ball's
    /// Euler angles for this spin type (the spin type's int is used as the array index), converts
    /// it into world space using experementalBall's transform, and finally negates it.
    /// </summary>
    public Vector3 getAngularVelocity(BallDescription bd,SpinType spinType)
    {
        float magnitude = 0;
        Vector3 euler = bd.angularVelocityRotation[(int)spinType];
        StyleDescription sd = InventaryData._instance.getStyleDescription(spinType);
        magnitude = sd.rpmMax;

        Vector3 angularVelocity = Vector3.forward * magnitude;

        Quaternion quat = Quaternion.Euler(euler);

        angularVelocity = quat * angularVelocity;
        angularVelocity = experementalBall.transform.TransformDirection(angularVelocity);
        angularVelocity = -angularVelocity;

        return angularVelocity;
    }

    /// <summary>
    /// Linear search; an empty ballNumbers array allows no ball.
    /// </summary>
    public bool isAllowed(int id)
    {
        for(int i=0; i<ballNumbers.Length; i++)
        {
            if (ballNumbers[i] == id)
                return true;
        }
        return false;
    }

    public bool isAllowedSpin(SpinType s)
    {
        for(int i=0; i<spinTypes.Length; i++)
        {
            if (spinTypes[i] == s)
                return true;
        }
        return false;
    }

    public void Init()
    {
    }

    /// <summary>
    /// True only while simulation is enabled and throws remain; saveThroughtDataEndThrought clears
    /// moreThroughts after the last throw.
    /// </summary>
    public bool Simulate()
    {
        return simulate && moreThroughts;
    }

    public ThroughtData getNextThrought()
    {
        if (throughtData == null)
            Init();

        ThroughtData nextThrought = throughtData[currentThrought];

        return nextThrought;
    }

    public int getOilForTh(ThroughtData th)
    {
        return 0;
    }

    public int getCurrentBallID()
    {
        ThroughtData nextThrought = throughtData[currentThrought];
        return nextThrought.ballID;
    }

    public void saveThroughtDataRelease(RunPsycsTest data)
    {
        if (simulate)
        {
            // When simulating, sets every pin's z to -200 at ball release; x and y are kept.
            for (int i = 0; i < InventaryData._instance.kegels.Length; i++)
            {
                Vector3 newPos = InventaryData._instance.kegels[i].transform.position;
                newPos.z = -200.0f;
                InventaryData._instance.kegels[i].transform.position = newPos;
            }
        }
    }

    public void saveThroughtDataEndThrought(RunPsycsTest data)
    {
        if (simulate)
        {
            CurveData cs = curveData[currentThrought];

            data.replayManager.getBallPositionBreakPoint();

            cs.breakPoint = data.replayManager.getBallPositionBreakPoint();
            cs.pocketPoint = Vector3.zero;

            // Scans from the break-point frame for the first frame whose y reaches pocketDistance,
            // then interpolates along the segment from the previous frame. For example, with prev
            // (0,9,0), current (2,11,0) and pocketDistance 10, the direction is (0.707,0.707,0)
            // and the step is 1/0.707 = 1.414, giving (1,10,0). If no frame reaches it,
            // pocketPoint stays zero.
            for (int i = data.replayManager.frameBreakPoint;
                     i < data.replayManager.getFrameCount();
                     i++)
            {
                Vector3 currentPos = data.replayManager.getBallPositionFrame(i);
                if (currentPos.y >= pocketDistance)
                {
                    Vector3 prevPos = data.replayManager.getBallPositionFrame(i - 1);
                    cs.pocketPoint = prevPos + 
                        (currentPos - prevPos).normalized *
                        (pocketDistance - prevPos.y) /
                        ((currentPos - prevPos).normalized).y;
                    break;
                }
            }


            // The index is shared by both lists, so it must advance only here, after the curve row
            // for this throw is filled in.
            currentThrought++;
            if (currentThrought >= throughtData.Count)
            {
                moreThroughts = false;

                string allData = string.Empty;

                foreach (CurveData data1 in curveData)
                {
                    allData += data1.serialize() + "\n";
                }

                // Writes one serialized row per line to a path relative to the working directory,
                // replacing any existing file.
                File.WriteAllText("test_data.csv", allData);
            }
        }
    }
}
