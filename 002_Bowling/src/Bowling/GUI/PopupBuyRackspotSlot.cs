/*
 * Shows a localized message with yes/no captions and a price block for the given item, and wires
 * Yes to purchase that item.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;




namespace Bowling.GUI
{
    public class PopupBuyRackspotSlot : IPopup
    {
        public Text txt;
        public Button btnYes;
        public Button btnNo;
        public Image Chips;
        public Image Coins;
        public Text priceLabel;

        /// <summary>
        /// This field is static, so the ball from the latest Init is shared by every instance and
        /// kept after the popup closes until the next Init overwrites it.
        /// </summary>
        public static mdl_Shop_Item ballToEquip;

        public void Init(mdl_Shop_Item item, mdl_Shop_Item ball)
        {
            ballToEquip = ball;
            string resTxt = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_69");
            txt.text = resTxt;
            btnYes.GetComponentInChildren<Text>().text = SpriteTextHelper.GetTextFromXMLByKey("popup_button_yes");
            btnNo.GetComponentInChildren<Text>().text = SpriteTextHelper.GetTextFromXMLByKey("popup_button_no");
            UGUIHelper.managePriceBlock(Chips, Coins, priceLabel, item);


            this.btnYes.onClick.AddListener(() =>
            {               
                ItemBuyHelper._instance.purchaiseItem(item, item.cost_type, SpinType.STROKER);
            });
        }
    }
}
