/*
 * Drives the shop against a fake server, from the first full inventory load after sign-in through
 * a coin purchase in the buy popup, the server's balance, item and confirmation messages, a
 * replacing reload, and equip and take-off requests. Requests are read back with Sent and the
 * server's replies are injected with Feed as numbered parameters. A second test opens the golden
 * cards window before any inventory answer and checks that its buy button still ends up enabled.
 */
using System.Collections.Generic;
using System.Linq;
using Bowling.GUI;
using Common;
using FSerialize;
using Managers;
using Models;
using Receiver;
using UnityEngine;
using Xunit;

public class ShopTests : SignedInGameTest
{
    /// <summary>
    /// Priced in CT_GAME1 at 4; passed to StartShopping with Ball so the shop offers one item of
    /// each cost type.
    /// </summary>
    static readonly mdl_Shop_Item Shoes = new mdl_Shop_Item { itm_id = 102, itm_name = "Runner", i_type = SHOP_ITEM_TYPE.SIT_SHOES, cost_type = COST_TYPE.CT_GAME1, cost_count_g1 = 4, google_link = "shoes.runner" };

    [Fact]
    public void InventoryLoadsAndTheBuyPopupBuysForCoinsThenTheServerAddsTheItem()
    {
        // processing is the waiting overlay; its canvas is checked to be visible while a buy is
        // pending and hidden after the server confirms.
        var popups = StartShopping(out var processing, Ball, Shoes);
        var loads = new List<ITEM_GET_TYPE>(); var bought = new List<int>(); var balances = new List<BalanceType>();
        // Each event is recorded into a list so the asserts can check both count and order.
        ItemManager.inventarLoad += loads.Add;
        ItemBuyHelper._instance.boughtProduct += bought.Add;
        PlayerReceiver.plyBalanceChenge += (t, n, b) => balances.Add(b);

        // After sign-in the game asks for the whole inventory; the server answers with it.
        Assert.Equal(ITEM_GET_TYPE.IGT_GET_ALL, Sent(18).Single().Parameters[2]);
        // The key 5 equals base_ide, the inventory id that GetItemInInventary looks up; item_id
        // 102 matches the Shoes shop id.
        var owned = new Dictionary<int, mdl_Item> { [5] = new mdl_Item_Shoes { item_id = 102, base_ide = 5, item_type = SHOP_ITEM_TYPE.SIT_SHOES } };
        Feed((byte)SERIAL_NUMBERS.INVENTAR, (1, ITEM_WORK.IW_GET), (2, ITEM_GET_TYPE.IGT_GET_ALL), (3, FastSerialize.Serialize(owned)),
            (4, FastSerialize.Serialize(new Dictionary<OfferType, mdl_Services>())));
        Assert.Equal(new[] { ITEM_GET_TYPE.IGT_GET_ALL }, loads);
        Assert.IsType<mdl_Item_Shoes>(ItemManager.player_inventory.GetItemInInventary(5));
        // The loaded inventory is also cached in PlayerPrefs, and the serialized text names the
        // item's type.
        Assert.Contains("mdl_Item_Shoes", PlayerPrefs.GetString(ItemManager.cashed_item_list));

        // The buy popup shows the coin price; Yes sends the buy for coins.
        var popup = BuyPopup();
        popup.Init(Ball);
        // The coin icon is shown and the chip icon hidden; 150 is the same amount the server later
        // takes.
        Assert.Equal(("150", true, false), (popup.priceLabel.text, popup.Coins.gameObject.activeSelf, popup.Chips.gameObject.activeSelf));
        Assert.Equal("Buy Hook Ball?", popup.txt.text);
        popup.btnYes.onClick.Invoke();
        // A few frames pass so the queued buy request is sent before Sent is read.
        PlayerHost.Frames(3);
        var buy = Sent(18).Last().Parameters;
        // Parameters 1 to 4 are the work code, the shop id 101, the spin type and the cost type.
        Assert.Equal(new object[] { ITEM_WORK.IW_BUY, 101, SpinType.STROKER, COST_TYPE.CT_GAME }, new object[] { buy[1], buy[2], buy[3], buy[4] });
        Assert.True(processing._canvas.activeSelf);

        // The server takes the coins, adds the ball and confirms.
        var ball = new mdl_Item_Ball { item_id = 101, base_ide = 6, item_type = SHOP_ITEM_TYPE.SIT_BALL, conditionCurrent = 40 };
        // The new coin total 350, the 150 taken and the chip total 20 are what the balance
        // assertion below reads back.
        Feed((byte)SERIAL_NUMBERS.BALANCE_WORK, (1, PlayerBalance.MINUS), (2, 350f), (3, 150), (4, 20f));
        Feed((byte)SERIAL_NUMBERS.INVENTAR, (1, ITEM_WORK.IW_ONE_ITEM), (2, FastSerialize.Serialize(ball)), (3, SHOP_ITEM_TYPE.SIT_BALL), (4, ItemActionType.AT_ADD));
        // The NO_ERROR message for item 101 is what raises boughtProduct, shows PopupBought and
        // hides the overlay.
        Feed((byte)SERIAL_NUMBERS.INVENTAR, (1, ITEM_WORK.IW_MSG), (2, Buy_Item_Type.IT_ITEM), (3, 101), (4, TRANS_ERROR_TYPE.NO_ERROR), (5, -1));
        Assert.Equal(new[] { BalanceType.COINS }, balances);
        Assert.Equal((350, 20), (PlayerManager.getCoins(), PlayerManager.getChips()));
        Assert.Equal(40, Assert.IsType<mdl_Item_Ball>(ItemManager.player_inventory.GetItemInInventary(6)).conditionCurrent);
        Assert.Equal(new[] { 101 }, bought);
        var shown = Assert.IsType<PopupBought>(Assert.Single(popups.PopupList));   // the menu shows the bought popup
        Assert.True(shown.withoutArsenal.activeSelf);
        Assert.False(processing._canvas.activeSelf);

        // The next full inventory load replaces the inventory.
        owned.Remove(5); owned[6] = ball;
        Feed((byte)SERIAL_NUMBERS.INVENTAR, (1, ITEM_WORK.IW_GET), (2, ITEM_GET_TYPE.IGT_GET_ALL), (3, FastSerialize.Serialize(owned)),
            (4, FastSerialize.Serialize(new Dictionary<OfferType, mdl_Services>())));
        Assert.Equal(2, loads.Count);
        Assert.Equal(new[] { 6 }, ItemManager.player_inventory.item_list.Keys);

        // Equip and pull off go out for the inventory id.
        ItemManager.EquipItem(6);
        ItemManager.PullOffItem(6);
        PlayerHost.Frames(3);
        // Both requests carry the inventory id 6, not the shop id 101.
        Assert.Equal(new object[] { ITEM_WORK.IW_EQIP, 6, ITEM_WORK.IW_DEEQIP, 6 }, Sent(18).TakeLast(2).SelectMany(r => new[] { r.Parameters[1], r.Parameters[2] }));
    }

    [Fact]
    public void GoldCardsOpenWithTheirBuyButtonBeforeTheInventoryHasCome()
    {
        StartSignedIn();   // the inventory is asked for; the player opens the cards before it comes
        var menu = SceneUI.Menu(Object.FindObjectOfType<FloatingMenu>(), new[] { typeof(GoldenCardManager) });
        FloatingMenu.isShow = true;
        var cards = (GoldenCardManager)menu.getWindow(typeof(GoldenCardManager));
        // Empty lists leave the window with no per-card buttons or labels to set up.
        cards.btns = new List<UnityEngine.UI.Button>();   // the scene's card buttons and price labels: none here
        cards.btnText = new List<UnityEngine.UI.Text>();
        // Starting from false means the assertion can only pass if showing the window enabled the
        // button.
        cards.btn.interactable = false;
        menu.showWindow(typeof(GoldenCardManager));
        Assert.True(cards.btn.interactable);
    }
}
