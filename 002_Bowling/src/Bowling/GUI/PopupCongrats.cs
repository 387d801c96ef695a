/*
 * Popup component whose Start and Update are empty, so it adds nothing.
 */
using UnityEngine;

namespace Bowling.GUI
{
    public class PopupCongrats : IPopup
    {

        void Start()
        {
          
        }

        void Update()
        {
        }

    }
}
