/*
 * Runs the pinsetter's animation sequences on this object's Animation and on a mirrored copy, with
 * the matching sounds, as a state machine polled in Update. runPinsetter starts one of two
 * sequences. The first is goDown followed by goUp. The other runs goDownTakePins, then
 * goDownPlaceKegs, then goUpSecond. Each time a clip finishes, Update moves to the next stage and
 * shifts pins between the pinsetter, pindeck and base pin sets held by InventaryData.
 * ResetPinsetter snaps both rigs to their start pose. Every frame, the mirror pins copy the
 * pinsetter pins' active state.
 */
using UnityEngine;

public class PinSetterManager : MonoBehaviour
{
    public RunPsycsTest test;

    /// <summary>
    /// True while Update must wait for the current clip to end and then advance.
    /// </summary>
    private bool started;
    /// <summary>
    /// Selects the short goDown/goUp sequence instead of the take-and-place one.
    /// </summary>
    private bool firstSequence;


    public Animation mirrorAnimation;

    /// <summary>
    /// True from the start of goDownTakePins until the pins are placed.
    /// </summary>
    bool firstPartAnimation;
    /// <summary>
    /// Parallel arrays of 1-based pin numbers, where 0 skips an entry. upKegs indexes the pinsetter
    /// set and upKegs_ indexes the base pin set.
    /// </summary>
    int[] upKegs;
    int[] upKegs_;

    public GameObject[] mirrorOnPinsetter;


    public AudioFader conveyor_loop;
    public AudioFader pin_setter_sequence_long;
    public AudioFader pin_setter_sequence_short;
    public AudioFader rake_down;

    public Collider grabliCollider;

    /// <summary>
    /// Parallel to playbackSpeed, which must be at least as long.
    /// </summary>
    public string[] animationNames;
    public float[] playbackSpeed;

    public void setAnimationSpeed(string name)
    {
        // Speed is 1 when no name matches. If a name appears twice, the last match wins. With
        // names {goUp, goDown} and speeds {2, 0.5}, goDown plays at 0.5 and grabliDown at 1.
        float speed = 1f;

        if (animationNames != null && animationNames.Length > 0)
        {
            for (int i = 0; i < animationNames.Length; i++)
            {
                if (animationNames[i] == name)
                {
                    speed = playbackSpeed[i];
                }
            }
        }

        gameObject.GetComponent<Animation>()[name].speed = speed;
        mirrorAnimation[name].speed = speed;
    }

    public void runPinsetter(bool fs, int[] up, int[] up_)
    {

        // The collider is touched only when it is assigned.
        if (grabliCollider)
            grabliCollider.enabled = true;

        firstSequence = fs;

        if (firstSequence)
        {
            pin_setter_sequence_short.FadeIn();
            setAnimationSpeed("goDown");
            gameObject.GetComponent<Animation>().Play("goDown");
            mirrorAnimation.Play("goDown");
        }
        else
        {
            pin_setter_sequence_long.FadeIn();
            setAnimationSpeed("goDownTakePins");
            gameObject.GetComponent<Animation>().Play("goDownTakePins");
            mirrorAnimation.Play("goDownTakePins");

            // Only the take-and-place sequence uses the intermediate stage.
            firstPartAnimation = true;
        }

        conveyor_loop.FadeIn();

        started = true;

        // Both arrays are stored and read later, when goDownTakePins finishes.
        upKegs = up;
        upKegs_ = up_;
    }

    public void runPinsetterGrabli()
    {
        // The rake always plays at speed 4, bypassing the configured speed table. It leaves
        // started unchanged, so Update's idle branch fades out the conveyor once the clip stops.
        gameObject.GetComponent<Animation>()["grabliDown"].speed = 4;
        gameObject.GetComponent<Animation>().Play("grabliDown");

        mirrorAnimation["grabliDown"].speed = 4;
        mirrorAnimation.Play("grabliDown");
        rake_down.FadeIn();

        conveyor_loop.FadeIn();

        if (grabliCollider)
            grabliCollider.enabled = true;
    }

    public void ResetPinsetter()
    {

        if (grabliCollider)
            grabliCollider.enabled = false;

        // Stops and disables every sequence clip so none of them keeps affecting the pose.
        gameObject.GetComponent<Animation>().Stop();

        gameObject.GetComponent<Animation>()["goUp"].enabled = false;
        gameObject.GetComponent<Animation>()["goDown"].enabled = false;
        gameObject.GetComponent<Animation>()["goDownTakePins"].enabled = false;
        gameObject.GetComponent<Animation>()["goDownPlaceKegs"].enabled = false;
        gameObject.GetComponent<Animation>()["goUpSecond"].enabled = false;


        // The clip is enabled at full weight and time 0, sampled so its first frame is applied at
        // once, then disabled so it does not play. grabliDown gets the same treatment below.
        gameObject.GetComponent<Animation>()["goDown"].enabled = true;
        gameObject.GetComponent<Animation>()["goDown"].weight = 1f;
        gameObject.GetComponent<Animation>()["goDown"].normalizedTime = 0f;
        gameObject.GetComponent<Animation>().Sample();
        gameObject.GetComponent<Animation>()["goDown"].enabled = false;

        gameObject.GetComponent<Animation>()["grabliDown"].enabled = true;
        gameObject.GetComponent<Animation>()["grabliDown"].weight = 1f;
        gameObject.GetComponent<Animation>()["grabliDown"].normalizedTime = 0f;
        gameObject.GetComponent<Animation>().Sample();
        gameObject.GetComponent<Animation>()["grabliDown"].enabled = false;


        // Clearing started keeps Update from advancing a sequence that was cut off.
        started = false;
        conveyor_loop.FadeOut();
        pin_setter_sequence_long.FadeOut();
        pin_setter_sequence_short.FadeOut();
        rake_down.FadeOut();

        mirrorAnimation.Stop();

        mirrorAnimation["goUp"].enabled = false;
        mirrorAnimation["goDown"].enabled = false;
        mirrorAnimation["goDownTakePins"].enabled = false;
        mirrorAnimation["goDownPlaceKegs"].enabled = false;
        mirrorAnimation["goUpSecond"].enabled = false;


        mirrorAnimation["goDown"].enabled = true;
        mirrorAnimation["goDown"].weight = 1f;
        mirrorAnimation["goDown"].normalizedTime = 0f;
        mirrorAnimation.Sample();
        mirrorAnimation["goDown"].enabled = false;


        mirrorAnimation["grabliDown"].enabled = true;
        mirrorAnimation["grabliDown"].weight = 1f;
        mirrorAnimation["grabliDown"].normalizedTime = 0f;
        mirrorAnimation.Sample();
        mirrorAnimation["grabliDown"].enabled = false;


        updateMirroredKegs();
    }

    void Update()
    {
        if (started)
        {
            // Advances only after the current clip has finished.
            if (!gameObject.GetComponent<Animation>().isPlaying)
            {
                if (firstSequence)
                {
                    // Copies each pinsetter pin's position, rotation and active state onto the
                    // pindeck pin at the same index, then hides the pinsetter pins. The pindeck
                    // set must be at least as long as the pinsetter set.
                    for (int i = 0; i < InventaryData._instance.pinseterJalmeriaRenderer.Length; i++)
                    {
                        InventaryData._instance.pindeckJalmeriaRenderer[i].transform.position =
                            InventaryData._instance.pinseterJalmeriaRenderer[i].transform.position;
                        InventaryData._instance.pindeckJalmeriaRenderer[i].transform.rotation =
                            InventaryData._instance.pinseterJalmeriaRenderer[i].transform.rotation;
                        InventaryData._instance.pindeckJalmeriaRenderer[i]
                            .SetActiveRecursively(InventaryData._instance.pinseterJalmeriaRenderer[i].active);
                    }

                    foreach (GameObject jalmeria in InventaryData._instance.pinseterJalmeriaRenderer)
                    {
                        jalmeria.SetActiveRecursively(false);
                    }

                    // goUp's end is not tracked, because started is cleared here.
                    started = false;
                    setAnimationSpeed("goUp");
                    gameObject.GetComponent<Animation>().Play("goUp");
                    mirrorAnimation.Play("goUp");

                    foreach (MirrorObjects mo in test.mirrorRenderer)
                    {
                        mo.UpdateCall();
                    }
                }
                else if (firstPartAnimation)
                {
                    // For up {3, 0} and up_ {5, 0}: pinsetter pin index 2 is shown, base pin index
                    // 4 is hidden, and the second entry is skipped.
                    for (int i = 0; i < upKegs.Length; i++)
                    {
                        if (upKegs[i] != 0)
                        {
                            InventaryData._instance.pinseterJalmeriaRenderer[upKegs[i] - 1].SetActiveRecursively(true);
                            InventaryData._instance.kegels_renderers[upKegs_[i] - 1].SetActive(false);
                        }
                    }

                    setAnimationSpeed("goDownPlaceKegs");
                    gameObject.GetComponent<Animation>().Play("goDownPlaceKegs");
                    mirrorAnimation.Play("goDownPlaceKegs");
                    firstPartAnimation = false;
                }
                else
                {
                    // Same transfer as the short sequence, done after the pins have been placed.
                    for (int i = 0; i < InventaryData._instance.pinseterJalmeriaRenderer.Length; i++)
                    {
                        InventaryData._instance.pindeckJalmeriaRenderer[i].transform.position =
                            InventaryData._instance.pinseterJalmeriaRenderer[i].transform.position;
                        InventaryData._instance.pindeckJalmeriaRenderer[i].transform.rotation =
                            InventaryData._instance.pinseterJalmeriaRenderer[i].transform.rotation;
                        InventaryData._instance.pindeckJalmeriaRenderer[i]
                            .SetActiveRecursively(InventaryData._instance.pinseterJalmeriaRenderer[i].active);
                    }

                    foreach (GameObject jalmeria in InventaryData._instance.pinseterJalmeriaRenderer)
                    {
                        jalmeria.SetActiveRecursively(false);
                    }

                    setAnimationSpeed("goUpSecond");
                    gameObject.GetComponent<Animation>().Play("goUpSecond");
                    mirrorAnimation.Play("goUpSecond");
                    started = false;

                    foreach (MirrorObjects mo in test.mirrorRenderer)
                    {
                        mo.UpdateCall();
                    }

                    conveyor_loop.FadeOut();
                }
            }
        }
        else if (!gameObject.GetComponent<Animation>().isPlaying && conveyor_loop.GetComponent<AudioSource>().isPlaying)
        {
            conveyor_loop.FadeOut();
        }

        // Runs on every frame, including idle ones.
        updateMirroredKegs();
    }

    public void updateMirroredKegs()
    {
        for (int i = 0; i < InventaryData._instance.pinseterJalmeriaRenderer.Length; i++)
        {
            // mirrorOnPinsetter must be at least as long as the pinsetter set.
            mirrorOnPinsetter[i].SetActiveRecursively(InventaryData._instance.pinseterJalmeriaRenderer[i].active);
        }
    }
}
