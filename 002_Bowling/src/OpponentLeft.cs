/*
 * Controls the opponent-left dialog by toggling its Canvas and GraphicRaycaster, not the
 * GameObject. OnClose also clears ShowOpponent, and Leave asks BowlingGameManager to exit the
 * game.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentLeft : MonoBehaviour {

    public bool ShowOpponent = false;

    public void OnOpen()
    {
        gameObject.GetComponent<Canvas>().enabled = true;
        gameObject.GetComponent<GraphicRaycaster>().enabled = true;
    }

    public void OnClose()
    {
        gameObject.GetComponent<Canvas>().enabled = false;
        gameObject.GetComponent<GraphicRaycaster>().enabled = false;
        ShowOpponent = false;
    }

    public void Leave()
    {
        Managers.Bowling.BowlingGameManager.TryExitGame();
    }
}
