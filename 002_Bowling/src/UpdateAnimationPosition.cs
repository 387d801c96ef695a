/*
 * Poses an object by sampling an Animation clip at computed normalized times instead of letting it
 * play, applying optional corrective rotation and position offsets at each sample. The clip is
 * chosen by indexing animNameList with the current ball's spinType, or with defaultType when there
 * is none. In tracking mode FixedUpdate maps obj's height between yStart and yEnd to a clip time
 * up to normalizedTimePlay; after playUntilRel or ForceUpdate(true, v) it instead advances the
 * clip by vel each fixed step, triggers test.ReleaseBall once the release time is reached, and
 * returns to tracking when the clip ends. updateIsRight selects right- or left-side scale, x
 * position and shift values.
 */
using UnityEngine;

public class UpdateAnimationPosition : MonoBehaviour
{
    /// <summary>
    /// Right and left scale and local x that updateIsRight applies.
    /// </summary>
    public Vector3 rightScale;
    public Vector3 leftScale;
    public float posXRight;
    public float posXLeft;
    /// <summary>
    /// Height range of obj mapped onto clip time; yEnd - yStart is used as a divisor, so the two
    /// must differ.
    /// </summary>
    public float yStart;
    public float yEnd;
    public Transform obj;

    /// <summary>
    /// Indexed by the integer value of a SpinType, so it needs an entry for every spin type value
    /// in use.
    /// </summary>
    public string[] animNameList;
    public string[] animReleaseList;
    public SpinType defaultType;
    /// <summary>
    /// Supplies releaseBall, draggable, velocityRotation and ReleaseBall to this component.
    /// </summary>
    public RunPsycsTest test;
    public bool resetRotation = false;
    public bool animateInReplayerMode = false;
    public bool rotateObject = true;

    /// <summary>
    /// True while the clip is advanced by time through vel rather than by obj's height.
    /// </summary>
    private bool playUntilRelease;
    /// <summary>
    /// Last sampled height; its large starting value differs from ordinary heights, so the first
    /// tracking step samples even if obj has not moved.
    /// </summary>
    private float prevY = 10000;
    /// <summary>
    /// Amount added to normalizedTime per second of fixed time while playUntilRelease is set.
    /// </summary>
    private float vel;

    /// <summary>
    /// Clip time at which release happens; tracking mode never samples beyond it.
    /// </summary>
    public float normalizedTimePlay;
    public bool linearRegression = false;
    /// <summary>
    /// rotStart[0] and rotStart[1] are the rotation endpoints applied to correct over the first
    /// `time` of the clip.
    /// </summary>
    public Vector3[] rotStart;
    public float time;
    public GameObject correct;
    public bool useCorrect = false;
    /// <summary>
    /// posStartZ[0] and posStartZ[1] are the local z endpoints applied to correctZ over the first
    /// timeZ of the clip.
    /// </summary>
    public float[] posStartZ;
    public float timeZ;
    public GameObject correctZ;
    public bool useCorrectZ = false;

    public Vector3 startLocalPositionEnd;
    public float endCorrectBegin = 0;
    public bool useCorrectAtTheEnd = false;


    /// <summary>
    /// Current side's x shift and starting local x, copied from the R or L pair by updateIsRight
    /// and read by the useCorrectAtTheEndX correction.
    /// </summary>
    public float shiftX;
    public float startLocalPositionShiftX;

    public float shiftXR;
    public float startLocalPositionShiftXR;

    public float shiftXL;
    public float startLocalPositionShiftXL;

    public float shiftXBegin;
    public bool useCorrectAtTheEndX = false;



    /// <summary>
    /// Local rotation captured in Start and restored before each rotation step when resetRotation
    /// is set.
    /// </summary>
    Quaternion rotation = Quaternion.identity;

    public void playUntilRel(float t, bool secondPart)
    {
        playUntilRelease = true;
        // Picks the clip for the current ball's spin type, falling back to defaultType.
        var spinAnimName = animNameList[(int)defaultType];
        var currentBall = ClientItemManager.getCurrentBall();
        if (currentBall != null)
        {
            spinAnimName = animNameList[(int)currentBall.spinType];
        }
        if (!secondPart)
        {
            vel = normalizedTimePlay - GetComponent<Animation>()[spinAnimName].normalizedTime;
            // Spreads the clip time still needed to reach release over t seconds: current time
            // 0.2, normalizedTimePlay 0.6 and t 0.5 give vel = 0.4 / 0.5 = 0.8 per second.
            vel = vel / t;
        }
        else
        {
            // Same formula as ForceUpdate(true, v): the given value divided by the height range.
            vel = t / (yEnd - yStart);
        }
    }


    public void Start()
    {
        rotation = transform.localRotation;
    }

    public void ForceUpdate()
    {
        // Resetting prevY makes the height check in FixedUpdate pass, so the tracking pose is
        // resampled immediately; while playUntilRelease is set, FixedUpdate takes the other branch
        // and this has no effect on the pose.
        prevY = 10000;
        FixedUpdate();
    }
    /// <summary>
    /// With release, jumps to the release pose: samples the clip at normalizedTimePlay, applies the
    /// same corrections as FixedUpdate, sets vel from v and marks test.releaseBall so later fixed
    /// steps play the rest of the clip without calling ReleaseBall again. Without release it
    /// behaves like ForceUpdate().
    /// </summary>
    public void ForceUpdate(bool release, float v)
    {
        if (release)
        {
            var currentBall = ClientItemManager.getCurrentBall();
            var shopBall = (Models.mdl_Shop_Item_Ball)ClientItemManager.getShopItem(currentBall);

            var spinAnimName = animNameList[(int)defaultType];
            if (currentBall != null)
            {
                spinAnimName = animNameList[(int)currentBall.spinType];
            }


            // Enabling the state at full weight, setting its time, calling Sample and disabling it
            // again poses the object at that one frame without leaving the clip playing.
            GetComponent<Animation>()[spinAnimName].enabled = true;
            GetComponent<Animation>()[spinAnimName].weight = 1;
            GetComponent<Animation>()[spinAnimName].normalizedTime = normalizedTimePlay;
            GetComponent<Animation>().Sample();
            GetComponent<Animation>()[spinAnimName].enabled = false;

            if (useCorrect)
            {
                // Vector3.Lerp clamps its factor, so once the clip passes `time` the rotation
                // stays at rotStart[1].
                var rotCorrect = Vector3.Lerp(rotStart[0], rotStart[1], normalizedTimePlay / time);
                correct.transform.localRotation = Quaternion.Euler(rotCorrect);
            }

            if (useCorrectZ)
            {
                // Mathf.Lerp clamps as well, so z holds at posStartZ[1] after timeZ.
                var posZ = Mathf.Lerp(posStartZ[0], posStartZ[1], GetComponent<Animation>()[spinAnimName].normalizedTime / timeZ);
                correctZ.transform.localPosition = new Vector3(correctZ.transform.localPosition.x, correctZ.transform.localPosition.y, posZ);
            }
            if (useCorrectAtTheEnd)
            {
                // Blends correct's x from the world position of startLocalPositionEnd, taken in
                // correct's parent space, toward obj's x, starting at clip time endCorrectBegin
                // and arriving at normalizedTimePlay; with 0.4 and 0.6 a clip time of 0.5 gives
                // the midpoint, and earlier times clamp to the start.
                var posX = Mathf.Lerp(correct.transform.parent.TransformPoint(startLocalPositionEnd).x, obj.transform.position.x, (GetComponent<Animation>()[spinAnimName].normalizedTime - endCorrectBegin) / (this.normalizedTimePlay - endCorrectBegin));
                correct.transform.position = new Vector3(posX, correct.transform.position.y, correct.transform.position.z);
            }
            if (useCorrectAtTheEndX) {
                // Slides this object's local x from startLocalPositionShiftX by shiftX between
                // clip times shiftXBegin and normalizedTimePlay.
                var posX = Mathf.Lerp(startLocalPositionShiftX, startLocalPositionShiftX + shiftX, (GetComponent<Animation>()[spinAnimName].normalizedTime - shiftXBegin) / (this.normalizedTimePlay - shiftXBegin));
                transform.localPosition = new Vector3(posX, transform.localPosition.y, transform.localPosition.z);
            }
            vel = v / (yEnd - yStart);
            playUntilRelease = true;
            // Setting releaseBall here keeps FixedUpdate from calling test.ReleaseBall when the
            // clip passes normalizedTimePlay.
            test.releaseBall = true;
        }
        else
        {
            ForceUpdate();
        }

    }

    public void FixedUpdate()
    {
        // While playerLocation is REPLAYER nothing is sampled unless animateInReplayerMode is set.
        if (animateInReplayerMode || GameParams.playerLocation != PLAYER_STATE.REPLAYER)
        {

            if (!playUntilRelease)
            {
                var posY = obj.transform.position.y;
                // Tracking resamples only when obj's height changed since the last sample.
                if (posY != prevY)
                {
                    var cB = ClientItemManager.getCurrentBall();
                    var shopBall = (Models.mdl_Shop_Item_Ball)ClientItemManager.getShopItem(cB);

                    var spinAnimName = animNameList[(int)defaultType];
                    if (cB != null)
                    {
                        spinAnimName = animNameList[(int)cB.spinType];
                    }

                    // Fraction of the way from yStart to yEnd; values below zero are clamped here
                    // and values above 1 are capped by the percent check.
                    var percentVelocity = (posY - yStart) / (yEnd - yStart);
                    if (percentVelocity < 0)
                    {
                        percentVelocity = 0;
                    }

                    // The square root makes clip time rise fastest near yStart: with
                    // normalizedTimePlay 0.6 and obj a quarter of the way up, percent = 0.6 × 0.5
                    // = 0.3.
                    var percent = normalizedTimePlay * Mathf.Sqrt(percentVelocity);

                    if (percent < 0)
                    {
                        percent = 0;
                    }
                    if (percent > normalizedTimePlay)
                    {
                        percent = normalizedTimePlay;
                    }

                    GetComponent<Animation>()[spinAnimName].enabled = true;
                    GetComponent<Animation>()[spinAnimName].weight = 1;
                    GetComponent<Animation>()[spinAnimName].normalizedTime = percent;
                    GetComponent<Animation>().Sample();

                    GetComponent<Animation>()[spinAnimName].enabled = false;

                    if (useCorrect)
                    {
                        var rotCorrect = Vector3.Lerp(rotStart[0], rotStart[1], GetComponent<Animation>()[spinAnimName].normalizedTime / time);
                        correct.transform.localRotation = Quaternion.Euler(rotCorrect);
                    }
                    if (useCorrectZ)
                    {
                        var posZ = Mathf.Lerp(posStartZ[0], posStartZ[1], GetComponent<Animation>()[spinAnimName].normalizedTime / timeZ);
                        correctZ.transform.localPosition = new Vector3(correctZ.transform.localPosition.x, correctZ.transform.localPosition.y, posZ);
                    }

                    if (useCorrectAtTheEnd)
                    {
                        var posX = Mathf.Lerp(correct.transform.parent.TransformPoint(startLocalPositionEnd).x, obj.transform.position.x, (GetComponent<Animation>()[spinAnimName].normalizedTime - endCorrectBegin) / (this.normalizedTimePlay - endCorrectBegin));
                        correct.transform.position = new Vector3(posX, correct.transform.position.y, correct.transform.position.z);
                    }
                    if (useCorrectAtTheEndX) {
                        var posX = Mathf.Lerp(startLocalPositionShiftX, startLocalPositionShiftX + shiftX, (GetComponent<Animation>()[spinAnimName].normalizedTime - shiftXBegin) / (this.normalizedTimePlay - shiftXBegin));
                        transform.localPosition = new Vector3(posX, transform.localPosition.y, transform.localPosition.z);
                    }

                    // Recorded after sampling so later steps skip work until obj moves.
                    prevY = posY;

                    // Rotation happens only on steps where the height changed, adding
                    // test.velocityRotation in world space; resetRotation first restores the Start
                    // rotation so these rotations do not accumulate.
                    if (rotateObject)
                    {
                        if (resetRotation)
                        {
                            transform.localRotation = rotation;
                        }
                        transform.Rotate(test.velocityRotation, Space.World);
                    }
                }
            }
            else
            {
                // If test becomes draggable again, timed playback is abandoned without sampling
                // and tracking resumes on the next step.
                if (test.draggable)
                {
                    playUntilRelease = false;
                    return;
                }

                var cB = ClientItemManager.getCurrentBall();
                var shopBall = (Models.mdl_Shop_Item_Ball)ClientItemManager.getShopItem(cB);

                var spinAnimName = animNameList[(int)defaultType];
                if (cB != null)
                {
                    spinAnimName = animNameList[(int)cB.spinType];
                }

                // With vel 0.8 and a 0.02 s fixed step, each step adds 0.016; the time is then
                // capped at 1, the end of the clip.
                GetComponent<Animation>()[spinAnimName].normalizedTime += Time.fixedDeltaTime * vel;
                if (GetComponent<Animation>()[spinAnimName].normalizedTime > 1)
                {
                    GetComponent<Animation>()[spinAnimName].normalizedTime = 1;
                }
                // The first step that reaches normalizedTimePlay before release snaps to exactly
                // that time, samples the release pose and calls test.ReleaseBall; setting
                // releaseBall keeps this from repeating.
                if (GetComponent<Animation>()[spinAnimName].normalizedTime >= normalizedTimePlay && !test.releaseBall)
                {
                    GetComponent<Animation>()[spinAnimName].enabled = true;
                    GetComponent<Animation>()[spinAnimName].weight = 1;
                    GetComponent<Animation>()[spinAnimName].normalizedTime = normalizedTimePlay;
                    GetComponent<Animation>().Sample();
                    GetComponent<Animation>()[spinAnimName].enabled = false;
                    test.releaseBall = true;
                    test.ReleaseBall();
                }

                // Samples the pose at the advanced time, or at the release time just set.
                GetComponent<Animation>()[spinAnimName].enabled = true;
                GetComponent<Animation>()[spinAnimName].weight = 1;
                GetComponent<Animation>().Sample();
                GetComponent<Animation>()[spinAnimName].enabled = false;

                if (useCorrect)
                {
                    var rotCorrect = Vector3.Lerp(rotStart[0], rotStart[1], GetComponent<Animation>()[spinAnimName].normalizedTime / time);
                    correct.transform.localRotation = Quaternion.Euler(rotCorrect);
                }
                if (useCorrectZ)
                {
                    var posZ = Mathf.Lerp(posStartZ[0], posStartZ[1], GetComponent<Animation>()[spinAnimName].normalizedTime / timeZ);
                    correctZ.transform.localPosition = new Vector3(correctZ.transform.localPosition.x, correctZ.transform.localPosition.y, posZ);
                }
                if (useCorrectAtTheEnd)
                {
                    var posX = Mathf.Lerp(correct.transform.parent.TransformPoint(startLocalPositionEnd).x, obj.transform.position.x, (GetComponent<Animation>()[spinAnimName].normalizedTime - endCorrectBegin) / (this.normalizedTimePlay - endCorrectBegin));
                    correct.transform.position = new Vector3(posX, correct.transform.position.y, correct.transform.position.z);
                }
                if (useCorrectAtTheEndX) {
                    var posX = Mathf.Lerp(startLocalPositionShiftX, startLocalPositionShiftX + shiftX, (GetComponent<Animation>()[spinAnimName].normalizedTime - shiftXBegin) / (this.normalizedTimePlay - shiftXBegin));
                    transform.localPosition = new Vector3(posX, transform.localPosition.y, transform.localPosition.z);
                }

                // Once the clip has reached its end after release, timed playback stops, prevY
                // takes obj's current height so tracking waits until obj moves, and the object's
                // tag becomes "N".
                if (GetComponent<Animation>()[spinAnimName].normalizedTime == 1 && test.releaseBall)
                {
                    playUntilRelease = false;
                    prevY = obj.transform.position.y;
                    gameObject.tag = "N";
                }
            }

        }
    }

    /// <summary>
    /// Right-side values apply when right is true or the game mode is TUTORIAL, left-side values
    /// otherwise; this also swaps the shift values that the useCorrectAtTheEndX correction reads.
    /// </summary>
    internal void updateIsRight(bool right)
    {
        if (right || GameParams.getGameMode() == GameModes.TUTORIAL)
        {
            transform.localScale = rightScale;
            transform.localPosition = new Vector3(posXRight, transform.localPosition.y, transform.localPosition.z);

            shiftX = shiftXR;
            startLocalPositionShiftX = startLocalPositionShiftXR;
        }
        else
        {
            transform.localScale = leftScale;
            transform.localPosition = new Vector3(posXLeft, transform.localPosition.y, transform.localPosition.z);

            shiftX = shiftXL;
            startLocalPositionShiftX = startLocalPositionShiftXL;
        }
    }
}
