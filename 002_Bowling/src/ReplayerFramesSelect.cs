/*
 * Switches a replay frame cell between highlighted and dimmed. Enable shows both player markers
 * and the frame image with a white label; Disable hides them and greys the label. The button is
 * toggled separately through SetButtonEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayerFramesSelect : MonoBehaviour {

    public Button selectButton;
    public Image FirstPlayer;
    public Image SecondPlayer;
    public Image Frame;
    public Text FrameLabel;

    Color32 Active = new Color32(255, 255, 255, 255), Inactive = new Color32(204, 204, 204, 255);
    public void Disable () {
        FirstPlayer.enabled = false;
        SecondPlayer.enabled = false;
        Frame.enabled = false;
        FrameLabel.color = Inactive;
    }
    public void SetButtonEnable(bool val) {
        selectButton.enabled = val;
    }
    public void Enable () {
        FirstPlayer.enabled = true;
        SecondPlayer.enabled = true;
        Frame.enabled = true;
        FrameLabel.color = Active;
    }
}
