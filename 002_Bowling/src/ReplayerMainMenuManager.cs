/*
 * Main replay screen controls. The share button shows only while Everyplay reports it is ready to
 * record. Pointer input swaps the full-screen and play/pause buttons, and frame toggles are passed
 * on through the selectedFrame event.
 */
using System.Collections.Generic;
using Bowling.GUI;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;

public class ReplayerMainMenuManager : MonoBehaviour
{
    public Button facebookbutton;

    public GameObject PanelRight, PanelShot, PanelLeft, PlayPauseButton, Fullscreen;
    public StateButton Speed, SCamera, PlayOnOf, Shot;
    public GameObject ShotBtn;

    public Slider ReplaySlider;

    public ReplayerFramesSelect[] frameSelect;
    public List<TopUIFrame> frames;

    public Text Position, Target, Breakpoint, MPH, RPM;

    public GameObject H2H;

	public void OnReadyForRecording(bool enabled)
	{
		if (enabled)
			facebookbutton.gameObject.SetActive(true);
		else
			facebookbutton.gameObject.SetActive(false);
	}


    public void OnDrag()
    {
        Fullscreen.gameObject.SetActive(false);
        PlayPauseButton.gameObject.SetActive(true);
    }

    public void OnPointerUp()
    {
        Fullscreen.gameObject.SetActive(true);
        PlayPauseButton.gameObject.SetActive(false);
    }

    public void OnPointerDown()
    {
        Fullscreen.gameObject.SetActive(false);
        PlayPauseButton.gameObject.SetActive(true);
    }

    public void Start()
    {
        // Hidden until the first ReadyForRecording callback; OnDestroy unhooks this static
        // Everyplay event.
        facebookbutton.gameObject.SetActive(false);
        Everyplay.ReadyForRecording += OnReadyForRecording;
    }

    public void OnDestroy()
    {
        Everyplay.ReadyForRecording -= OnReadyForRecording;
    }

    /// <summary>
    /// Raises selectedFrame with the toggle index; with no subscribers, nothing happens.
    /// </summary>
    public void NotifyToogle(int ID)
    {
		if (selectedFrame != null)
			selectedFrame (ID);
    }

    public void SetActiveFrame(int ID)
    {
        foreach (ReplayerFramesSelect frame in frameSelect)
        {
            frame.Disable();
        }

        // Only the selector at ID stays enabled; ID must be within frameSelect.
        frameSelect[ID].Enable();
    }

    public void SetFrame(int ID, bool state)
    {
        foreach (ReplayerFramesSelect frame in frameSelect)
        {
            frame.Disable();
        }
        // Passes state unchanged to SetButtonEnable after every selector has been disabled.
        frameSelect[ID].SetButtonEnable(state);
    }


	public event System.Action<int> selectedFrame;
}
