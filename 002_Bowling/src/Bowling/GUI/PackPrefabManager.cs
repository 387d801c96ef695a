/*
 * Shows one reward entry of a pack. SetCoins, SetChips and SetItemById each first hide every other
 * visual group, then enable only the group they fill and set the caption label. SetItemById reads
 * the shop item and branches on its type: a ball with three drilling stats, pins, shoes or gloves
 * with bonus stats, or a subscription card.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Models;
using Bowling.GUI;
using Managers;
using Common;

namespace Bowling.GUI
{
    public class PackPrefabManager : MonoBehaviour
    {
        public LoadDLCIconuGUI shoes;
        public Text shoesStrength;
        public Text shoesSpeed;

        public LoadDLCIconuGUI balls;
        public DrillingDots ballPower;
        public DrillingDots ballLength;
        public DrillingDots ballHook;

        public LoadDLCIconuGUI gloves;
        public Text glovesStrength;
        public Text glovesSpeed;
        /// <summary>
        /// Card for service items; the gold or silver badge is switched on only for the matching
        /// subscription.
        /// </summary>
        [System.Serializable]
        public class CARDS
        {
            public Text txt;
            public GameObject root;
            public GameObject silver;
            public GameObject gold;
        }
        [System.Serializable]
        public class COINS_CHIPS
        {
            public Text txt;
            public GameObject root;
        }
        public CARDS card;
        /// <summary>
        /// For a pins item, every icon in this list is shown and loaded with the same item.
        /// </summary>
        public List<LoadDLCIconuGUI> pins;
        public Text label;
        public COINS_CHIPS coins;
        public COINS_CHIPS chips;

        /// <summary>
        /// Hides the chips, equipment, pins and card groups first, so a slot that showed something
        /// else earlier shows only the coin amount.
        /// </summary>
        public void SetCoins(float count)
        {
            chips.root.SetActive(false);
            shoes.gameObject.SetActive(false);
            gloves.gameObject.SetActive(false);
            balls.gameObject.SetActive(false);
            foreach (var item in pins)
            {
                item.gameObject.SetActive(false);
            }
            card.root.SetActive(false);
            coins.root.SetActive(true);
            coins.txt.text = UGUIHelper.KiloFormat(count);
            label.text = "Coins";
        }

        /// <summary>
        /// Mirrors SetCoins, but shows the chips group instead and hides the coins group.
        /// </summary>
        public void SetChips(float count)
        {
            coins.root.SetActive(false);
            shoes.gameObject.SetActive(false);
            gloves.gameObject.SetActive(false);
            balls.gameObject.SetActive(false);
            foreach (var item in pins)
            {
                item.gameObject.SetActive(false);
            }
            card.root.SetActive(false);
            chips.root.SetActive(true);
            chips.txt.text = UGUIHelper.KiloFormat(count);
            label.text = "Chips";
        }

        /// <summary>
        /// Also resets both card badges and the coin group, since only a matching subscription
        /// turns a badge back on.
        /// </summary>
        public void SetItemById(int id)
        {
            chips.root.SetActive(false);
            shoes.gameObject.SetActive(false);
            gloves.gameObject.SetActive(false);
            balls.gameObject.SetActive(false);
            foreach (var item in pins)
            {
                item.gameObject.SetActive(false);
            }
            card.root.SetActive(false);
            card.gold.SetActive(false);
            card.silver.SetActive(false);
            coins.root.SetActive(false);
            var item2 = ConfigManager.getShopItemById(id);
            // The item name is the default caption; gold and silver subscriptions replace it
            // below.
            label.text = item2.itm_name;
            // Types without a case leave every group hidden, so only the caption is visible.
            switch (item2.i_type)
            {
                case SHOP_ITEM_TYPE.SIT_BALL:
                    balls.gameObject.SetActive(true);
                    balls.loadIconForItem(item2, DLC_SUB_TYPE.DLCST_NONE);
                    // The item must actually be a ball model for this cast to succeed; its power,
                    // length and hook drive the three dot rows.
                    var ball = (mdl_Shop_Item_Ball)item2;
                    ballPower.ApplyState(ball.power,false);
                    ballLength.ApplyState(ball.lenght, false);
                    ballHook.ApplyState(ball.hook, false);
                    break;
                case SHOP_ITEM_TYPE.SIT_PINS:
                    foreach (var item in pins)
                    {
                        item.gameObject.SetActive(true);
                        item.loadIconForItem(item2, DLC_SUB_TYPE.DLCST_NONE);
                    }
                    break;
                case SHOP_ITEM_TYPE.SIT_SHOES:
                    shoes.gameObject.SetActive(true);
                    shoes.loadIconForItem(item2, DLC_SUB_TYPE.DLCST_NONE);
                    var sh = (mdl_Shop_Item_Shoes)item2;
                    // A stat is shown only when non-zero, so strength 3 reads "+3" and zero hides
                    // the text instead of showing "+0".
                    if (sh.strength != 0)
                    {
                        shoesStrength.gameObject.SetActive(true);
                        shoesStrength.text = "+" + sh.strength.ToString();
                    }
                    else
                    {
                        shoesStrength.gameObject.SetActive(false);
                    }
                    if (sh.speed != 0)
                    {
                        shoesSpeed.gameObject.SetActive(true);
                        shoesSpeed.text = "+" + sh.speed.ToString();
                    }
                    else
                    {
                        shoesSpeed.gameObject.SetActive(false);
                    }
                    break;
                case SHOP_ITEM_TYPE.SIT_GLOVES:
                    gloves.gameObject.SetActive(true);
                    gloves.loadIconForItem(item2, DLC_SUB_TYPE.DLCST_NONE);
                    var gl = (mdl_Shop_Item_Gloves)item2;
                    if (gl.strength != 0)
                    {
                        glovesStrength.gameObject.SetActive(true);
                        glovesStrength.text = "+" + gl.strength.ToString();
                    }
                    else
                    {
                        glovesStrength.gameObject.SetActive(false);
                    }
                    if (gl.speed != 0)
                    {
                        glovesSpeed.gameObject.SetActive(true);
                        glovesSpeed.text = "+" + gl.speed.ToString();
                    }
                    else
                    {
                        glovesSpeed.gameObject.SetActive(false);
                    }
                    break;
                // The card is shown for any service item. The badge, caption and day count change
                // only for combined gold or silver subscriptions; for example, count 30 gives "30
                // DAYS".
                case SHOP_ITEM_TYPE.SIT_SERVICE:
                    card.root.SetActive(true);
                    var service = (mdl_Shop_Item_Service)item2;
                    if (service.offerType == OfferType.Subscription && service.serviceType == ServiceType.CombinedGold)
                    {
                        card.gold.SetActive(true);
                        label.text = "Gold";
                        card.txt.text = service.count.ToString() + " DAYS";
                    }

                    if (service.offerType == OfferType.Subscription && service.serviceType == ServiceType.CombinedSilver)
                    {
                        card.silver.SetActive(true);
                        label.text = "Silver";
                        card.txt.text = service.count.ToString() + " DAYS";
                    }
                    break;
            }
        }
    }
}
