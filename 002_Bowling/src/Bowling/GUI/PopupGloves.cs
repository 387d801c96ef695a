/*
 * Shows a glove icon and a row of ball icons, each loaded by numeric id. Init logs every id, hides
 * all ball holders, then activates one holder per id in list order.
 */
using UnityEngine;
using Models;
using Bowling.GUI;
using UnityEngine.UI;
using System.Collections.Generic;



namespace Bowling.GUI
{
    public class PopupGloves : IPopup
    {

        public List<LoadDLCIconuGUI> balls;
        public LoadDLCIconuGUI glove;
        public Button btnYes;
        public Button btnNo;

        public void Init(List<int> list, int dlc)
        {
            
            foreach (var item in list)
            {
                Debug.Log(item);
            }
            Debug.Log(dlc);
            this.glove.loadIconForID(dlc);
            foreach (LoadDLCIconuGUI ball in balls)
            {
                ball.gameObject.SetActive(false);
            }
            // The list must not be longer than balls, or indexing throws; for example, two ids
            // with four holders shows holders 0 and 1 only.
            for (int i = 0; i < list.Count; i++)
            {
                this.balls[i].gameObject.SetActive(true);
                this.balls[i].loadIconForID(list[i]);

            }
           
        }
    }
}
