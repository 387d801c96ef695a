/*
 * Fills a purchase question popup for a shop item: a localized question with the item name, yes/no
 * captions, a price block, and an icon or badge for the item type. The Yes button is wired to
 * ItemBuyHelper to buy the item with its own cost type. The message is built first, may be swapped
 * inside the switch, and is written to txt only at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;
using System.Collections.Generic;




namespace Bowling.GUI
{
    public class PopupBuy : IPopup
    {

        public Text txt;
        public Button btnYes;
        public Button btnNo;
        public Image Chips;
        public Image Coins;
        public Text priceLabel;
        public LoadDLCIconuGUI shoes;
        public LoadDLCIconuGUI balls;
        public LoadDLCIconuGUI gloves;
        public GameObject silver;
        public GameObject gold;
        public GameObject rackspot;
        public List<LoadDLCIconuGUI> pins;

        public void Init(mdl_Shop_Item item)
        {
            string resTxt = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_67").Replace("&N", SpriteTextHelper.GetTextFromXMLByKey(item.itm_name));
            btnYes.GetComponentInChildren<Text>().text = SpriteTextHelper.GetTextFromXMLByKey("popup_button_yes");
            btnNo.GetComponentInChildren<Text>().text = SpriteTextHelper.GetTextFromXMLByKey("popup_button_no");
            // UGUIHelper.managePriceBlock receives both currency images, the price label and the
            // item.
            UGUIHelper.managePriceBlock(Chips, Coins, priceLabel, item);


            // AddListener appends, so each Init call on the same instance registers one more
            // purchase handler, and the lambda captures this call's item.
            this.btnYes.onClick.AddListener(() =>
            {
                ItemBuyHelper._instance.purchaiseItem(item, item.cost_type, SpinType.STROKER);
            });


            // All visuals start hidden so only the matching case below shows one.
            gloves.gameObject.SetActive(false);
            shoes.gameObject.SetActive(false);
            balls.gameObject.SetActive(false);

            silver.SetActive(false);
            gold.SetActive(false);
            rackspot.SetActive(false);
            foreach (LoadDLCIconuGUI pin in pins)
            {
                pin.gameObject.SetActive(false);
            }

            switch (item.i_type)
            {
                case SHOP_ITEM_TYPE.SIT_BALL:
                    balls.gameObject.SetActive(true);
                    balls.loadIconForItem(item);
                    break;
                case SHOP_ITEM_TYPE.SIT_PINS:
                    foreach (LoadDLCIconuGUI pin in pins)
                    {
                        pin.gameObject.SetActive(true);
                        pin.loadIconForItem(item);
                    }
                    break;
                case SHOP_ITEM_TYPE.SIT_SHOES:
                    shoes.gameObject.SetActive(true);
                    shoes.loadIconForItem(item);
                    break;
                case SHOP_ITEM_TYPE.SIT_GLOVES:
                    gloves.gameObject.SetActive(true);
                    gloves.loadIconForItem(item);
                    break;
                case SHOP_ITEM_TYPE.SIT_RACKSPOT:
                    rackspot.SetActive(true);
                    // This replaces the name-filled message, and it takes effect because txt is
                    // set only after the switch.
                    resTxt = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_68");
                    break;

                case SHOP_ITEM_TYPE.SIT_SERVICE:
                    // This is a direct cast, so an item typed SIT_SERVICE must be an
                    // mdl_Shop_Item_Service or it throws InvalidCastException.
                    mdl_Shop_Item_Service service = (mdl_Shop_Item_Service)item;
                    // Only subscriptions show a badge: CombinedGold shows gold, CombinedSilver
                    // shows silver, and any other service shows neither.
                    if (service.offerType == OfferType.Subscription && service.serviceType == ServiceType.CombinedGold)
                    {
                        gold.SetActive(true);
                    }
                    if (service.offerType == OfferType.Subscription && service.serviceType == ServiceType.CombinedSilver)
                    {
                        silver.SetActive(true);
                    }
                    break;
                default:
                    break;
            }
            txt.text = resTxt;
        }
    }
}
