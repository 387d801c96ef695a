/*
 * Shows the head-to-head result and closes itself. Each enable raises HTHPostGamePopups.showTOPUI,
 * shows the object matching H2HManager.gameResult, and starts a two-second timer. Close lowers the
 * flag and invokes evt so its listeners handle what comes next.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using Models;
using Bowling.GUI;


namespace Bowling.GUI
{
    public class PopupHTHResult : IPopup
    {

        public GameObject Win;
        public GameObject Loouse;
        public GameObject Draw;

        public UnityEvent evt;

        public void OnEnable()
        {
            HTHPostGamePopups.showTOPUI = true;
            // There is no default case, so any other result leaves the three objects as they were.
            switch (H2HManager.gameResult)
            {
                case GameResult.WIN:
                    Win.gameObject.SetActive(true);
                    Loouse.gameObject.SetActive(false);
                    Draw.gameObject.SetActive(false);
                    break;
                case GameResult.LOOSE:
                    Loouse.gameObject.SetActive(true);
                    Win.gameObject.SetActive(false);
                    Draw.gameObject.SetActive(false);
                    break;
                case GameResult.DRAW:
                    Loouse.gameObject.SetActive(false);
                    Win.gameObject.SetActive(false);
                    Draw.gameObject.SetActive(true);
                    break;
            }

            StartCoroutine(InumClose());
        }

        public IEnumerator InumClose()
        {
            // This is a real-time wait, so a changed Time.timeScale does not stretch it, and the
            // coroutine stops if the object is deactivated first.
            yield return new WaitForSecondsRealtime(2f);
            Close();
        }

        public void Close()
        {
            HTHPostGamePopups.showTOPUI = false;
            this.evt.Invoke();
        }
    }
}
