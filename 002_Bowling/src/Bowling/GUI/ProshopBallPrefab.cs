/*
 * Holds references to a ball row's UI parts and raises static events for its item, buy and lock
 * buttons, passing id and itemObject. Because the events are static, each one serves every
 * instance, so listeners must tell rows apart by the payload and unsubscribe themselves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class ProshopBallPrefab : MonoBehaviour
    {
        public static event Action<int, object> Click;
        public static event Action<int, object> ClickItem;

        public DrillingDots power;
        public DrillingDots lenght;
        public Text capibiliy;
        public DrillingDots hook;
        public Text nameLabel;
        public Text price;
        public GameObject buyButton;
        public GameObject lockButton;
        public Text lockButtonText;
        public Image chips;
        public Image coins;

        public LoadDLCIconuGUI[] icons;
        public Image stopSign;

        /// <summary>
        /// Set by whatever fills the row, and sent with each event.
        /// </summary>
        [HideInInspector]
        public int id;
        public object itemObject;
        public UnityEngine.UI.Extensions.UILineRenderer trajectory;

        /// <summary>
        /// Each raise method does nothing when no handler is subscribed.
        /// </summary>
        public void itemClick()
        {
            if (ClickItem != null)
            {
                ClickItem(id, itemObject);
            }
        }

        public void click()
        {
            if (Click != null)
            {
                Click(id, itemObject);
            }
        }

        public static event Action<int, object> LockClick;

        public void lockClick()
        {
            if (LockClick != null)
            {
                LockClick(id, itemObject);
            }
        }
    }
}
