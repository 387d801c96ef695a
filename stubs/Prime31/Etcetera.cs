// Stand-in for Prime31 Etcetera (Android native dialogs): the alert is logged; no button is ever pressed.
using System;
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void showAlert(string title, string message, string positiveButton)
        {
            Debug.Log("Alert: " + title + " / " + message + " [" + positiveButton + "]");
        }
    }

    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;
    }
}
