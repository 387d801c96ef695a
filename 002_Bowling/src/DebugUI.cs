using UnityEngine;
using UnityEngine.UI;
using System.Collections;


/// <summary>
/// On-screen FPS readout. Init shows or hides the Canvas, and when it shows it, starts a loop that
/// samples frames over each frequency-second window. The loop writes the rate, the target frame
/// rate and the vSync count into a Text.
/// </summary>
public class DebugUI : Singleton<DebugUI>
{
    [SerializeField]
    private Text _fpsCaunter;

    public float frequency = 0.5f;

    public void Init(bool value)
    {
        GetComponent<Canvas>().enabled = value;
        if (value)
    	     StartCoroutine(FPS());
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Stops the sampling loop together with the object.
        StopAllCoroutines();
    }

    public int FramesPerSec { get; protected set; }

    private IEnumerator FPS()
    {
        for (;;)
        {
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            // The divisor is the real elapsed time rather than frequency, so a longer wait does
            // not inflate the rate. For example, 31 frames over 0.52 s gives 60 fps.
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Display it
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            _fpsCaunter.text = FramesPerSec.ToString() + " fps " + Application.targetFrameRate + " " + QualitySettings.vSyncCount;
        }
    }
}
