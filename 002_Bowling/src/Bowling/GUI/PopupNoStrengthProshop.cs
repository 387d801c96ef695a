/*
 * Shows the same power-versus-strength display as the other strength popup, but writes the gap
 * into the top label's own text at its [00] marker.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;
using Managers;



namespace Bowling.GUI
{
    public class PopupNoStrengthProshop : IPopup
    {

        public Button btnYes;
        public Button btnNo;
        public Text BallLvl;
        public Text YouLvl;
        public Image Fill;
        public DrillingDots power;
        public Text top;
        public string toptxt;

        /// <summary>
        /// Caches the current text of top as the template that Init substitutes into, so Init needs
        /// OnEnable to have run first.
        /// </summary>
        public void OnEnable()
        {
            toptxt = top.text;
        }

        public void Init(mdl_Shop_Item item)
        {
            mdl_Shop_Item_Ball ball = (mdl_Shop_Item_Ball)item;
            power.ApplyState(ball.power, false);
            BallLvl.text = ball.power + " / 10";
            YouLvl.text = PlayerManager.getCurrentStrength() + " / 10";
            Fill.fillAmount = PlayerManager.getCurrentStrength() / 10f;
            top.text = toptxt.Replace("[00]", (ball.power - PlayerManager.getCurrentStrength()).ToString());
        }

    }
}
