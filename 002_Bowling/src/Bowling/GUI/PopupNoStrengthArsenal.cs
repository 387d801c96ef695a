/*
 * Shows how a ball's power compares with the player's strength on a 10-point scale, and how many
 * points are missing. The item must be an mdl_Shop_Item_Ball, or the cast throws.
 */
using UnityEngine;
using UnityEngine.UI;
using Managers;
using Models;


namespace Bowling.GUI
{
    public class PopupNoStrengthArsenal : IPopup
    {

        public Text txt;
        public Text BallLvl;
        public Text YouLvl;
        public Image Fill;
        public DrillingDots power;
        public Button OKbtn;

        public void Init(mdl_Shop_Item item)
        {
            mdl_Shop_Item_Ball ball = (mdl_Shop_Item_Ball)item;
            power.ApplyState(ball.power, false);
            BallLvl.text = ball.power + " / 10";
            YouLvl.text = PlayerManager.getCurrentStrength() + " / 10";
            // Dividing by 10f keeps a fraction, so strength 7 fills 0.7; for power 8 and strength
            // 5, the text below shows 3.
            Fill.fillAmount = PlayerManager.getCurrentStrength() / 10f;
            txt.text = SpriteTextHelper.GetTextFromXMLByKey("You_need_to_Level_up").Replace("[n]", (ball.power - PlayerManager.getCurrentStrength()).ToString());
        }

    }
}
