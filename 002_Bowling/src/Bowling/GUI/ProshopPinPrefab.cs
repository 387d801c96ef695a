/*
 * Holds a pin row's UI references and raises static Click and LockClick events with its id and
 * itemObject. Because the events are static, all rows share one set of listeners, which
 * ProshopPinManager adds in Init and removes in Hide.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class ProshopPinPrefab : MonoBehaviour
    {
        public static event Action<int, object> Click;
        public Text nameLabel;
        public Text price;
        public GameObject buyButton;
        public GameObject lockButton;
        public static event Action<int, object> LockClick;
        public Text lockButtonText;
        public Image chips;
        public Image coins;
        [HideInInspector]
        public int id;
        public object itemObject;
        public LoadDLCIconuGUI icon;
        public Text discription;

        public void click()
        {
            if (Click != null)
            {
                Click(id, itemObject);
            }
        }

        public void lockClick()
        {
            if (LockClick != null)
            {
                LockClick(id, itemObject);
            }
        }
    }
}
