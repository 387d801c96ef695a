/*
 * Shows one recommended ball with a single action button whose label, color and click handler
 * depend on whether the player owns it. Setup resolves the shop item, loads its image and checks
 * the inventory, then SwitchButton binds one of three handlers. Buy opens the pro-shop ball info,
 * Equip opens the arsenal, and Setup opens the release window for the owned ball. Each handler
 * also logs an analytics event and sets the menu to reopen the lobby when that window closes.
 */
using System.Collections.Generic;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class HTHBallRecomendation : MonoBehaviour
    {
        public LoadDLCIconuGUI ball;

        [SerializeField]
        private UIButton _button;
        [SerializeField]
        private UIMulticolorGraphic _multicolorGraphic;

        int _id;
        FloatingMenu _menu;

        /// <summary>
        /// All three handlers are removed because which one SwitchButton bound is not recorded;
        /// removing a handler that was never added does nothing.
        /// </summary>
        private void OnDisable()
        {
            _button.OnClick -= HandleSetupClicked;
            _button.OnClick -= HandleEquipClicked;
            _button.OnClick -= HandleBuyClicked;
        }

        public void Setup(FloatingMenu menu, int id)
        {
            _id = id;
            _menu = menu;

            // The id must resolve to a ball shop item for this cast to succeed, and the image
            // comes from the first entry of its dlc_link list.
            var item = (Models.mdl_Shop_Item_Ball)Managers.ConfigManager.getShopItemById(id);

            ball.prepareImage(item.dlc_link[0]);

            // Owned and equipped gives Red with Setup, owned but not equipped gives Blue with
            // Equip, and not owned gives Green with Buy. Only the first inventory entry for this
            // shop id is checked.
            var l_ball = ItemManager.player_inventory.GetItemByShopId(id);
            if (l_ball.Count > 0)
            {
                if (l_ball[0].isEquip)
                    SwitchButton(UIMulticolorData.ColorType.Red);
                else
                {
                    SwitchButton(UIMulticolorData.ColorType.Blue);
                }
            }
            else
                SwitchButton(UIMulticolorData.ColorType.Green);
        }

        void HandleBuyClicked()
        {
            Dictionary<TypeData, object> dicData = new Dictionary<TypeData, object>
        {
            { TypeData.CC_ONE_ON_ONE_RULES_BALL_BUY, null }
        };
            InfoManager.SendEvent(LOG_EVENTS.CC_ONE_ON_ONE, dicData);

            // The pro-shop window reads the ball from this static field, so it is set before the
            // window is shown.
            CurrentBaLLInformationProshop.infoItem = (Models.mdl_Shop_Item_Ball)Managers.ConfigManager.getShopItemById(_id);
            // When the opened window closes, the menu returns to the lobby instead.
            _menu.openWndOnClose = typeof(HTHLobbyManager);
            _menu.showWindow(typeof(CurrentBaLLInformationProshop));
        }

        void HandleEquipClicked()
        {
            Dictionary<TypeData, object> dicData = new Dictionary<TypeData, object>
        {
            { TypeData.CC_ONE_ON_ONE_RULES_BALL_EQUIP, null }
        };
            InfoManager.SendEvent(LOG_EVENTS.CC_ONE_ON_ONE, dicData);
            _menu.openWndOnClose = typeof(HTHLobbyManager);
            _menu.showWindow(typeof(ArsenalBallManager));
        }

        void HandleSetupClicked()
        {
            // Setup mode is bound only when an inventory entry for this id existed in Setup, so
            // index 0 is there. Its base id tells the release window which ball to configure.
            ReleaseManager.invBallID = ItemManager.player_inventory.GetItemByShopId(_id)[0].base_ide;

            FloatinMenuWnd wnd = _menu.getWindow(typeof(ReleaseManager));
            // needBack is set on the window before it is shown.
            wnd.needBack = true;
            _menu.openWndOnClose = typeof(HTHLobbyManager);
            _menu.showWindow(typeof(ReleaseManager));

            Dictionary<TypeData, object> dicData = new Dictionary<TypeData, object>
        {
            { TypeData.CC_ONE_ON_ONE_RULES_BALL_INFO, null }
        }; InfoManager.SendEvent(LOG_EVENTS.CC_ONE_ON_ONE, dicData);
        }

        /// <summary>
        /// Recolors the graphic, relabels the button and subscribes the handler for this mode while
        /// unsubscribing the other two, so a click runs the action of the mode set last.
        /// </summary>
        void SwitchButton(UIMulticolorData.ColorType type)
        {
            _multicolorGraphic.ChangeColor(type);

            switch (type)
            {
                case UIMulticolorData.ColorType.Green:
                    _button.SetLabel("Buy");
                    _button.OnClick += HandleBuyClicked;

                    _button.OnClick -= HandleSetupClicked;
                    _button.OnClick -= HandleEquipClicked;
                    break;
                case UIMulticolorData.ColorType.Red:
                    _button.SetLabel("Setup");
                    _button.OnClick += HandleSetupClicked;

                    _button.OnClick -= HandleBuyClicked;
                    _button.OnClick -= HandleEquipClicked;
                    break;
                case UIMulticolorData.ColorType.Blue:
                    _button.SetLabel("Equip");
                    _button.OnClick += HandleEquipClicked;

                    _button.OnClick -= HandleBuyClicked;
                    _button.OnClick -= HandleSetupClicked;
                    break;
            }
        }
    }
}
