/*
 * Full-screen replay controls. The play/pause overlay hides while a pointer is down and reappears
 * on drag or release, and frame selectors are driven by index.
 */
using System.Collections.Generic;
using Bowling.GUI;
using UnityEngine;

public class ReplayerFullScreenMenu : MonoBehaviour
{
    public StateButton PlayStop;
    public List<TopUIFrame> frames;
    public ReplayerFramesSelect[] frameSelect;

    public GameObject PlayPause;

    public void OnDrag()
    {
        PlayPause.SetActive(true);
    }

    public void OnPointerDown()
    {
        PlayPause.SetActive(false);
    }

    public void OnPointerUp()
    {
        PlayPause.SetActive(true);
    }

    /// <summary>
    /// Disables all selectors, then enables only the one at ID; ID must be within frameSelect.
    /// </summary>
    public void SetActiveFrame(int ID)
    {
        foreach (ReplayerFramesSelect frame in frameSelect)
        {
            frame.Disable();
        }

        frameSelect[ID].Enable();
    }

    public void SetFrame(int ID, bool state)
    {
        foreach (ReplayerFramesSelect frame in frameSelect)
        {
            frame.Disable();
        }
        // Passes the inverse of state, unlike ReplayerMainMenuManager.SetFrame, which passes it as
        // given.
        frameSelect[ID].SetButtonEnable(!state);
    }
}
