/*
 * Displays one settings toggle by switching which of up to three child objects is active: on, off
 * or middle. It also records the current state in a field. The settings panels call Set with the
 * ints they store, cast to STATE.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Bowling.GUI
{
    public class Setting : MonoBehaviour
    {
        /// <summary>
        /// The numeric values match the ints stored in GameParams: 0 off, 1 on, 2 middle.
        /// Reordering these values would change what every stored setting displays.
        /// </summary>
        public enum STATE{
            ON = 1,
            OFF = 0,
            MIDDLLE =2
        }

        public STATE currentState;

        public Button btn;

        public GameObject onstate;

        public GameObject offstate;

        public GameObject middle;

        /// <summary>
        /// The middle object is hidden first, when present, so moving from the middle state to ON
        /// or OFF does not leave it visible. Toggles without a middle state can leave that field
        /// null and use only ON and OFF.
        /// </summary>
        public void Set(STATE t)
        {
            if(middle != null)
            {
                middle.SetActive(false);
            }
            currentState = t;
            switch (t)
            {
                case STATE.ON:
                    onstate.SetActive(true);
                    offstate.SetActive(false);
                    break;
                case STATE.OFF:
                    onstate.SetActive(false);
                    offstate.SetActive(true);
                    break;
                case STATE.MIDDLLE:
                    onstate.SetActive(false);
                    offstate.SetActive(false);
                    middle.SetActive(true);
                    break;
            }
        }
    }
}
