/*
 * Runs the prize spinner window as a small state machine over its reels and FreespinManager. Roll
 * either spends a ticket through FreespinManager.Roll or, with no tickets, starts buying a paid
 * ticket. The manager's reward event then spins every reel with staggered durations, and once none
 * is spinning the roll button becomes Collect. Collecting launches fly-to animations; when all of
 * them report back the window moves to Collected, switching from free to paid mode if the free
 * tickets ran out. Init subscribes to button, reel, tween and manager events and Hide unsubscribes
 * them, so the two must be paired.
 */
using System;
using System.Globalization;
using UISystem;
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Bowling.GUI
{
    public class FreespingWindow : FloatinMenuWnd
    {
        private const string VIEW_RULES_LABEL = "View rules";
        private const string CLOSE_RULES_LABEL = "Close rules";

        #region INSPECTOR
        [Header("FreespingWindow")]
        [SerializeField]
        private UISystem.UIButton _btnRoll;
        [SerializeField]
        private UISystem.UIButton _btnRules;
        [SerializeField]
        private UISystem.UIButton _btnClose;
        [SerializeField]
        private GameObject _objRewardHighlight;
        [SerializeField]
        private GameObject _objDividers;
        [SerializeField]
        private GameObject _objRules;
        [SerializeField]
        private GameObject _objTickets;
        [SerializeField]
        private Text _lblTicketsCount;
        [SerializeField]
        private FreespinReel[] _reels;
        [SerializeField]
        private ST.SimpleTween _tween;
        [SerializeField]
        private SettingsSlider _slotPriceSlider;
        #endregion

        /// <summary>
        /// Whether the next roll uses a free ticket or a paid one. It affects the roll label and
        /// the free-to-paid switch after collecting.
        /// </summary>
        private enum RollType
        {
            Free,
            Paid,
        }

        /// <summary>
        /// Init and Collected wait for a roll, and PurchaseRoll waits for a bought ticket. Roll
        /// covers the reel animation, and Collect waits for the player to take the prizes.
        /// </summary>
        private enum SpinnerState
        {
            Init,
            PurchaseRoll,
            Roll,
            Collect,
            Collected,
        }

        private bool _isRulesEnabled = false;

        /// <summary>
        /// Number of pending fly-to animations. HandleRewardAnimationEnded finishes collection when
        /// it drops to zero or below.
        /// </summary>
        private int _collectRewardAnimationCount = 0;
        private RollType _rollType = RollType.Free;
        private SpinnerState _state = SpinnerState.Init;

        #region FloatinMenuWnd
        public override void Init()
        {
            // Hides the top menu holders while the window is open; Hide switches them back on.
            this.floatingMenu.TopMenuHolder.SwitchAllHolders(false);
            floatingMenu.TopMenuHolder.SwitchControlForProfile(false);
            floatingMenu.TopMenuHolder.SwitchStoreControlForChips(false);
            floatingMenu.TopMenuHolder.SwitchStoreControlForCoins(false);

            _btnRoll.OnClick += HandleRollClick;
            _btnRules.OnClick += HandleRulesClick;
            _btnClose.OnClick += HandleCloseClick;

            for (int i = 0, iMax = this._reels.Length; i < iMax; i++)
            {
                this._reels[i].OnSpinEnded += HandleReelSpinEnded;
            }

            this._objRewardHighlight.SetActive(false);

            this._tween.OnTweenEnded += HandleSwitchTweenEnded;

            // The price slider is visible only with debug UI enabled and starts at 0. At 0, a
            // purchase goes through ItemBuyHelper.purchaiseItem instead of the buy popup.
            this._slotPriceSlider.gameObject.SetActive(ProjectConfiguration.Instance.ConfigurationData.DebugUIEnable);
            this._slotPriceSlider.SetValue(0f);

            this._state = SpinnerState.Init;
            _btnClose.gameObject.SetActive(true);

            // SetupState runs before UpdateRollButton so the label reflects free or paid mode.
            SetupState();
            SetupReelSlotRewards();
            SwitchRules(false);
            UpdateRollButton();

            Managers.FreespinManager.OnFreespinInfoUpdated += HandleFreespinUpdated;
            Managers.FreespinManager.OnFreespinRewardUpdated += HandleFreespinRewardUpdated;
        }
        public override void Refresh()
        {
            
        }

        public override void Hide()
        {
            floatingMenu.TopMenuHolder.SwitchAllHolders(true);

            _btnRoll.OnClick -= HandleRollClick;
            _btnRules.OnClick -= HandleRulesClick;
            _btnClose.OnClick -= HandleCloseClick;

            for (int i = 0, iMax = this._reels.Length; i < iMax; i++)
            {
                this._reels[i].OnSpinEnded -= HandleReelSpinEnded;
            }

            this._tween.OnTweenEnded -= HandleSwitchTweenEnded;

            Managers.FreespinManager.OnFreespinInfoUpdated -= HandleFreespinUpdated;
            Managers.FreespinManager.OnFreespinRewardUpdated -= HandleFreespinRewardUpdated;
        }

        public override void connectionStateChange()
        {
            
        }
        #endregion

        private void HandleRulesClick()
        {
            SwitchRules(!this._isRulesEnabled);
        }

        private void HandleCloseClick()
        {
            this.floatingMenu.closeClick();
        }

        /// <summary>
        /// Each reel reports separately. Only the last one to stop moves the window to Collect and
        /// re-enables the buttons that were disabled when the roll started.
        /// </summary>
        private void HandleReelSpinEnded()
        {
            for (int i = 0, iMax = this._reels.Length; i < iMax; i++)
            {
                if (this._reels[i].IsSpinned)
                {
                    return;
                }
            }

            this._state = SpinnerState.Collect;
            UpdateRollButton();
            SwitchButtonInteraction(true);
            this._objRewardHighlight.SetActive(true);
        }

        /// <summary>
        /// Sets the tween progress directly, 0 for free mode and 1 for paid mode, without
        /// animating. HandleRewardAnimationEnded plays the tween later for the free-to-paid change.
        /// </summary>
        private void SetupState()
        {
            if (Managers.FreespinManager.HasFreeTickets())
            {
                this._tween.Progress = 0f;
                this._rollType = RollType.Free;
            }
            else
            {
                this._tween.Progress = 1f;
                this._rollType = RollType.Paid;
            }
        }

        private void SwitchButtonInteraction(bool enabled)
        {
            this._btnClose.Interactable = enabled;
            this._btnRoll.Interactable = enabled;
            this._btnRules.Interactable = enabled;
        }

        /// <summary>
        /// The label follows the state. Idle states show Roll, with the store price in paid mode;
        /// Roll shows dots, and Collect asks to collect. The ticket counter is refreshed in every
        /// case.
        /// </summary>
        private void UpdateRollButton()
        {
            switch (this._state)
            {
                case SpinnerState.Init:
                case SpinnerState.PurchaseRoll:
                case SpinnerState.Collected:
                    switch (this._rollType)
                    {
                        case RollType.Free:
                            _btnRoll.SetLabel("Roll");
                            break;
                        case RollType.Paid:
                            _btnRoll.SetLabel(string.Format("Roll {0}", GetRealRollPrize()));
                            break;
                    }
                    break;
                case SpinnerState.Roll:
                    this._btnRoll.SetLabel("• • •");
                    break;
                case SpinnerState.Collect:
                    this._btnRoll.SetLabel("Collect prizes");
                    break;
            }

            UpdateTicketCount();
        }

        /// <summary>
        /// Returns the fixed fallback string when no paid ticket item exists. With no store
        /// controller or product list, it uses the item's cost_count_r in USD. Otherwise it uses
        /// the store product looked up by the iOS identifier, or the Google one on Android, and
        /// keeps the fallback if that product is not found.
        /// </summary>
        private string GetRealRollPrize()
        {
            string result = "$0.99";
            var lt = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_PAIDSPINNER_TICKET, true);

            NumberFormatInfo formatInfo = new NumberFormatInfo()
            {
                NumberGroupSeparator = @" "
            };

            if (lt.Count > 0)
            {
                if (ItemBuyHelper.m_StoreController != null && ItemBuyHelper.m_StoreController.products != null)
                {
                    string identifer = lt[0].ios_link;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        identifer = lt[0].google_link;
                    }

                    if (ItemBuyHelper.m_StoreController.products.WithID(identifer) != null)
                    {
                        // The price keeps its decimals and has a space as the group
                        // separator, e.g. "JPY 1 200" or "USD 0.99".
                        result = ItemBuyHelper.m_StoreController.products.WithID(identifer).metadata.isoCurrencyCode + " " + ItemBuyHelper.m_StoreController.products.WithID(identifer).metadata.localizedPrice.ToString(@"#,0.###", formatInfo);
                    }

                }
                else
                {
                    result = "USD " + lt[0].cost_count_r.ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// Every reel gets the same current prize list.
        /// </summary>
        private void SetupReelSlotRewards()
        {
            var rewards = Managers.FreespinManager.GetActualPrizes();
            for (int i = 0, iMax = this._reels.Length; i < iMax; i++)
            {
                this._reels[i].SetupSlots(rewards);
            }           
        }

        /// <summary>
        /// Reel 1 holds the center reward. A center reward other than coins or chips flies to the
        /// profile from that reel alone. Otherwise every reel showing coins or chips flies to its
        /// counter, each adding one pending animation.
        /// </summary>
        private void CollectRewards()
        {
            this._collectRewardAnimationCount = 0;
            var rewards = Managers.FreespinManager.GetRewards();
            // rewards == null if we already collect rewards, but client don't request new rolling
            if (rewards != null)
            {
                var centerReward = rewards[1];

                if (centerReward.Type != SHOP_ITEM_TYPE.SIT_COINS && centerReward.Type != SHOP_ITEM_TYPE.SIT_COINS1)
                {
                    floatingMenu.TopMenuHolder.RunFlyToProfileAnimation(this._reels[1].GetCenterSlotImage(), HandleRewardAnimationEnded);
                    this._collectRewardAnimationCount++;
                }
                else
                {
                    for (int i = 0, iMax = this._reels.Length; i < iMax; i++)
                    {
                        switch (rewards[i].Type)
                        {
                            case SHOP_ITEM_TYPE.SIT_COINS:
                                floatingMenu.TopMenuHolder.RunFlyToCoinAnimation(this._reels[i].GetCenterSlotImage(), HandleRewardAnimationEnded);
                                this._collectRewardAnimationCount++;
                                break;
                            case SHOP_ITEM_TYPE.SIT_COINS1:
                                floatingMenu.TopMenuHolder.RunFlyToChipAnimation(this._reels[i].GetCenterSlotImage(), HandleRewardAnimationEnded);
                                this._collectRewardAnimationCount++;
                                break;
                        }
                    }
                }
            }
            else
            {
                // There is nothing to animate, so finishing is triggered directly. The counter
                // goes to -1, which the <= 0 check accepts.
                HandleRewardAnimationEnded();
            }
        }

        /// <summary>
        /// Runs once per finished animation. The last one hides the highlight, moves to Collected,
        /// shows the close button again and refreshes the roll button.
        /// </summary>
        private void HandleRewardAnimationEnded()
        {
            this._collectRewardAnimationCount--;
            if (this._collectRewardAnimationCount <= 0)
            {
                this._objRewardHighlight.SetActive(false);
                // After a free roll that used the last free ticket, the window switches to paid
                // mode. Buttons stay disabled until the tween ends, and the reels reload the
                // current prize list.
                if(!Managers.FreespinManager.HasFreeTickets() && this._rollType == RollType.Free)
                {
                    ClientAnalitics.Instance.RegisterForShopping(typeof(FreespingWindow), ClientAnalitics.ShopPlaces.EventSpin);
                    // first free spin only
                    SwitchButtonInteraction(false);

                    this._rollType = RollType.Paid;
                    this._tween.Play();
                    SetupReelSlotRewards();
                }
                this._state = SpinnerState.Collected;
                _btnClose.gameObject.SetActive(true);
                UpdateRollButton();
            }
        }

        private void HandleSwitchTweenEnded(ST.SimpleTween tween)
        {
            SwitchButtonInteraction(true);
        }

        /// <summary>
        /// After a purchase the ticket update arrives here. In PurchaseRoll with a paid ticket
        /// available, the roll starts automatically.
        /// </summary>
        private void HandleFreespinUpdated()
        {
            UpdateTicketCount();

            if(this._state == SpinnerState.PurchaseRoll && Managers.FreespinManager.SpinnerData.paid_tickets > 0)
            {
                HandleRollClick();
            }
        }

        /// <summary>
        /// Each reel i receives rewards[i], so the array must cover every reel. Durations chain:
        /// reel 0 plans for the 2 s default, reel 1 for reel 0's returned time plus 0.5 s, and reel
        /// 2 for reel 1's plus 1 s, so each stops later than the one before.
        /// </summary>
        private void HandleFreespinRewardUpdated()
        {
            var rewards = Managers.FreespinManager.GetRewards();

            float previosSpinTime = 0f;
            for (int i = 0, iMax = this._reels.Length; i < iMax; i++)
            {
                previosSpinTime = this._reels[i].SpinToReward(rewards[i], previosSpinTime + i * 0.5f);
            }

            this._state = SpinnerState.Roll;
            _btnClose.gameObject.SetActive(false);
            UpdateRollButton();
        }

        /// <summary>
        /// Rules mode hides the reels and dividers and disables Roll, and the rules button label
        /// toggles to match.
        /// </summary>
        private void SwitchRules(bool isEnabled)
        {
            this._isRulesEnabled = isEnabled;
            this._objRules.SetActive(this._isRulesEnabled);
            this._objDividers.SetActive(!this._isRulesEnabled);
            this._btnRoll.Interactable = !this._isRulesEnabled;
            for (int i = 0, iMax = this._reels.Length; i < iMax; i++)
            {
                this._reels[i].gameObject.SetActive(!this._isRulesEnabled);
            }

            if (this._isRulesEnabled)
            {
                this._btnRules.SetLabel(CLOSE_RULES_LABEL);
            }
            else
            {
                this._btnRules.SetLabel(VIEW_RULES_LABEL);
            }
        }

        /// <summary>
        /// Free tickets take precedence in the counter: with 2 free and 5 paid it shows 2. The
        /// counter is hidden during Roll and Collect, or when both counts are zero.
        /// </summary>
        private void UpdateTicketCount()
        {
            switch (this._state)
            {
                case SpinnerState.Init:
                case SpinnerState.PurchaseRoll:
                case SpinnerState.Collected:
                    int freeTickets = Managers.FreespinManager.SpinnerData.free_tickets;
                    int paidTickets = Managers.FreespinManager.SpinnerData.paid_tickets;
                    this._objTickets.SetActive(freeTickets > 0 || paidTickets > 0);
                    this._lblTicketsCount.text = freeTickets > 0 ? freeTickets.ToString() : paidTickets.ToString();                    
                    break;
                case SpinnerState.Roll:
                case SpinnerState.Collect:
                    _objTickets.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// In idle states, a ticket is spent if any exists, and the buttons stay disabled until the
        /// reels stop. Otherwise, if a paid ticket item exists, the window enters PurchaseRoll and
        /// buys it, directly when the debug slider is 0 or through the buy popup. In Collect the
        /// same button collects prizes.
        /// </summary>
        private void HandleRollClick()
        {
            Logger.Global.LogInfo("START ROLL: {0}:{1}", this._state, this._rollType);
            switch (this._state)
            {
                case SpinnerState.Init:
                case SpinnerState.PurchaseRoll:
                case SpinnerState.Collected:
                    bool hasTickets = Managers.FreespinManager.HasTickets();
                    
                    if (hasTickets)
                    {
                        SwitchButtonInteraction(false);
                        Managers.FreespinManager.Roll();
                    }
                    else
                    {
                        var lt = Managers.ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_PAIDSPINNER_TICKET, true);

                        if (lt.Count > 0)
                        {
                            this._state = SpinnerState.PurchaseRoll;

                            if (_slotPriceSlider.slider.value == 0f)
                            {
                                // item buy without modal window
                                ItemBuyHelper._instance.purchaiseItem(lt[0], COST_TYPE.CT_REAL, SpinType.NONE);
                            }
                            else
                            {
                                // show buying window
                                Singleton<PopupController>.Instance.CreateBuyPopup(lt[0]);
                            }
                        }
                    }
                    break;
                case SpinnerState.Collect:
                    CollectRewards();
                    break;
            }
        }

    }
}
