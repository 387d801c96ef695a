/*
 * References to coin and chip objects, a price text and a button.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Bowling.GUI
{
    public class PopupGift : IPopup
    {

        public GameObject coins;
        public GameObject chips;
        public Text price;
        public Button btn;
    }
}
