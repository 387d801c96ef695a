/*
 * Sets up a popup about a shop item. Init picks one of two layouts from the player's equipped-ball
 * count and rackspot slot count. It then fills both message texts and the three button captions
 * from localized keys, hides every item visual, and shows only the one that matches the item type.
 * Data flows one way, from the item and menu into UI state, and Init stores nothing on the
 * component.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;
using System.Collections.Generic;
using System.Linq;
using Bowling.GUI;


namespace Bowling.GUI
{
    public class PopupBought : IPopup
    {

        public Text txt;
        public Text txt1;
        public Button btnOk;
        public Button btnYes;
     
        public Button btnNo;
        public GameObject withArsenal;
        public GameObject withoutArsenal;
        public GameObject pack;
        public GameObject coins;
        public GameObject chips;
        public GameObject rackspot;
        public LoadDLCIconuGUI shoes;
        public LoadDLCIconuGUI balls;
        public LoadDLCIconuGUI gloves;
        public List<LoadDLCIconuGUI> pins;

        public void Init(mdl_Shop_Item item, FloatingMenu menu)
        {
            // Counts equipped balls across the whole inventory; for example, three equipped balls
            // gives 3.
            int ballsCount = ItemManager.player_inventory.item_list.Values.Where(itm => itm.item_type == SHOP_ITEM_TYPE.SIT_BALL && itm.isEquip).ToList().Count;
            // True while fewer than 10 rackspot slots are available; this line and the next each
            // call GetAvailableRackspotSlotCount.
            bool rackspotAvailable = ClientItemManager.GetAvailableRackspotSlotCount() < 10;
            bool needMoreRackspot = ballsCount < ClientItemManager.GetAvailableRackspotSlotCount();
            // The first layout needs all four conditions: the item is a ball, equipped balls equal
            // or exceed the slots, at least 10 slots are available, and the menu window has no
            // PopupUnLock. Example: 10 slots and 10 equipped balls picks it, while 8 slots always
            // picks the second layout.
            if (item.i_type == SHOP_ITEM_TYPE.SIT_BALL && !needMoreRackspot && !rackspotAvailable && menu.cWindow.GetComponent<PopupUnLock>() == null)
            {
                withArsenal.SetActive(true);
                withoutArsenal.SetActive(false);
            }
            else
            {
                withArsenal.SetActive(false);
                withoutArsenal.SetActive(true);
            }

            // The &N marker in the localized template is replaced by the localized item name, and
            // the second text is built the same way.
            string resTxt = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_3").Replace("&N", SpriteTextHelper.GetTextFromXMLByKey(item.itm_name));
            txt.text = resTxt;
            string resTxt1 = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_3_1").Replace("&N", SpriteTextHelper.GetTextFromXMLByKey(item.itm_name));
            txt1.text = resTxt1;

            btnOk.GetComponentInChildren<Text>().text = SpriteTextHelper.GetTextFromXMLByKey("popup_button_ok");
            btnYes.GetComponentInChildren<Text>().text = SpriteTextHelper.GetTextFromXMLByKey("popup_button_yes");
            btnNo.GetComponentInChildren<Text>().text = SpriteTextHelper.GetTextFromXMLByKey("popup_button_no");

            // Every visual is hidden first so only the switch below decides what shows, even when
            // Init runs again on the same instance.
            gloves.gameObject.SetActive(false);
            shoes.gameObject.SetActive(false);
            balls.gameObject.SetActive(false);
            pack.gameObject.SetActive(false);
            coins.gameObject.SetActive(false);
            chips.gameObject.SetActive(false);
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
                    // Every pin holder shows the same item icon.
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
                // Pack, coins and chips are only made visible, with no icon loaded, and SIT_COINS1
                // maps to the chips object.
                case SHOP_ITEM_TYPE.SIT_PACK:
                    pack.gameObject.SetActive(true);
                    break;
                case SHOP_ITEM_TYPE.SIT_COINS:
                    coins.gameObject.SetActive(true);
                    break;
                case SHOP_ITEM_TYPE.SIT_COINS1:
                    chips.gameObject.SetActive(true);
                    break;
                case SHOP_ITEM_TYPE.SIT_RACKSPOT:
                    rackspot.SetActive(true);
                    // This runs after txt1 was filled above, so the rackspot message replaces the
                    // name-based one.
                    txt1.text = SpriteTextHelper.GetTextFromXMLByKey("popup_msg_3_2");
                    break;
                // Other types leave every visual hidden.
                default:
                    break;
            }
        }
    }
}
