/*
 * Runs a release-setup window where the player picks a spin style and sets axis tilt, axis
 * rotation and RPM for a bowling ball on three sliders. Init picks the ball (the current ball when
 * invBallID is -1, otherwise that inventory item), selects the ball's spin style and loads that
 * style's limits into the sliders. Each slider holds a 0..1 fraction of the shop style's min-max
 * span, and the slider...Value methods turn it back into real units. doValueChange blocks slider
 * callbacks, toggle clicks and Update while the code writes slider values itself. Apply stores the
 * chosen values, and Hide removes the event handlers that Init added.
 */
using Bowling;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Models;
using Managers;
using Managers.Bowling;
using System;
using Common;

namespace Bowling.GUI
{
    /// <summary>
    /// Window hosted by the floating menu, which calls Init on show and Hide on close; most UI
    /// references are assigned in the inspector.
    /// </summary>
    public class ReleaseManager : FloatinMenuWnd
    {
        /// <summary>
        /// Tutorial targets. Update applies automatically when all three sliders come within 2 of
        /// the TWOHANDED triple during SET_RELEASE_2, or of the STROKER triple during
        /// SET_RELEASE_STROKER. The STROKER values also seed the tutorial STROKER style in
        /// updateSelectedStype.
        /// </summary>
        public const int TWOHANDED_AXISTILT = 8;
        public const int TWOHANDED_RPM = 600;
        public const int TWOHANDED_AXISROTATION = 55;
        public const int STROKER_AXISTILT = 10;
        public const int STROKER_RPM = 175;
        public const int STROKER_AXISROTATION = 30;

        [SerializeField]
        Text ReleaseLabel;
        [Header("Sliders")]
        [SerializeField]
        ReleaseSlider axisTits;
        [SerializeField]
        ReleaseSlider rpm;
        [SerializeField]
        ReleaseSlider axisRotation;
        [Space(5)]
        [Header("Slots")]
        [SerializeField]
        Slots[] bottomSlots;
        [Space(2)]
        [SerializeField]
        Slots[] upSlots;
        [Space(5)]
        [Header("Ball")]
        [SerializeField]
        GameObject Ball;
        /// <summary>
        /// Scaled with ballRightScale or ballLeftScale in Init, depending on the left-hand setting.
        /// </summary>
        public GameObject ballParent;
        public Vector3 ballRightScale;
        public Vector3 ballLeftScale;
        [Space(5)]
        [SerializeField]
        Image Progressbar;
        /// <summary>
        /// The progress bar uses timergreen until more than three quarters of the turn time has
        /// passed, then timerred.
        /// </summary>
        public Color timergreen;
        public Color timerred;
        [Space(5)]
        [Header("Physics materials")]
        [SerializeField]
        PhysicMaterial ball;
        [SerializeField]
        PhysicMaterial pin;

        [Space(5)]
        [Header("All wnd")]
        [SerializeField]
        GameObject all;
        [Space(5)]
        [Header("Buttons")]
        [SerializeField]
        GameObject applyBtn;
        [Space(5)]
        [Header("Restore")]
        [SerializeField]
        Button Buy;
        [SerializeField]
        Button Lock;
        [SerializeField]
        GameObject BuyAll;
        [SerializeField]
        GameObject LockAll;
        [SerializeField]
        Text price;
        [SerializeField]
        Image coins;
        [SerializeField]
        Image chips;

        [Space(5)]
        [Header("Styles")]
        [SerializeField]
        DrillingDots power;
        [SerializeField]
        DrillingDots lenght;
        [SerializeField]
        DrillingDots hook;
        [SerializeField]
        Text capibility;
        /// <summary>
        /// Single-count cleaning service found in updateBallIndicationCleaning; its price fields
        /// are rewritten there from the ball's own cost.
        /// </summary>
        Models.mdl_Shop_Item_Service itemClean;

        /// <summary>
        /// Tutorial hint arrows, per Update and DisableArrow: 0 is RPM, 1 is axis rotation, 2 is
        /// axis tilt.
        /// </summary>
        public GameObject[] Arrows;
        /// <summary>
        /// Allows only one clean popup at a time; the popup's callback sets it back to true.
        /// </summary>
        bool showPopupClean = true;

        /// <summary>
        /// Raised from Apply with the ball's base_ide after a release is stored.
        /// </summary>
        public static event Action<int> styleUpdated;



        /// <summary>
        /// Thresholds in descending order, paired by index with colors.
        /// </summary>
        public static float[] colorSteps = new float[] { 0.8f, 0.5f, 0.15f };
        public static Color32[] colors = new Color32[] { new Color32(135, 200, 55, 255), new Color32(225, 210, 80, 255), new Color32(255, 60, 0, 255) };

        /// <summary>
        /// Returns the color of the first threshold that cond reaches. For example, 0.6 fails 0.8
        /// and passes 0.5, so it returns the second color. A value below 0.15 passes none and falls
        /// through to colors[0].
        /// </summary>
        public static Color32 determineColor(float cond)
        {
            for (int i = 0; i < colorSteps.Length; i++)
            {
                if (cond >= colorSteps[i])
                {
                    return colors[i];
                }
            }
            return colors[0];
        }

        /// <summary>
        /// Sets the same val as the max label, the radial stop and the slider's upper range on all
        /// three sliders.
        /// </summary>
        public void sliderUpdate(float val)
        {
            rpm.maxValue.text = val.ToString();
            rpm.radialSlider.SetStop(val);
            rpm.slider.minRange = 0;
            rpm.slider.maxRange = val;

            axisRotation.maxValue.text = val.ToString();
            axisRotation.radialSlider.SetStop(val);
            axisRotation.slider.minRange = 0;
            axisRotation.slider.maxRange = val;

            axisTits.maxValue.text = val.ToString();
            axisTits.radialSlider.SetStop(val);
            axisTits.slider.minRange = 0;
            axisTits.slider.maxRange = val;
        }

        /// <summary>
        /// Does nothing for this window; the state is rebuilt in Init.
        /// </summary>
        public override void Refresh()
        {
            return;
        }


        /// <summary>
        /// Sets up the lock state and labels of one top slot for each shop style.
        /// </summary>
        void manageTopButtons()
        {
            List<mdl_Shop_Item> list = ClientItemManager.getShopStyles();
            for (int i = 0; i < list.Count; i++)
            {
                mdl_Shop_Item_Style s = list[i] as mdl_Shop_Item_Style;
                manageTopButton(s);
            }
        }

        /// <summary>
        /// Locks or unlocks the style slot chosen by spinType. Outside the tutorial the player's
        /// level decides. In the tutorial the slot is enabled, but the second check still shows the
        /// lock for a style above the player's level while the step is SET_RELEASE_STROKER.
        /// </summary>
        void manageTopButton(mdl_Shop_Item_Style style)
        {
            Slots sl = upSlots[(int)style.spinType];
            if (PlayerManager.GetPlayerLevel() >= style.minLevel || ( GameParams.getGameMode() == GameModes.TUTORIAL ))
            {
                sl.button.interactable = true;
                sl.labelOff.gameObject.SetActive(true);
                sl.labelOn.gameObject.SetActive(false);
            }
            else
            {
                sl.button.interactable = false;
                sl.labelOff.gameObject.SetActive(false);
                sl.labelOff.gameObject.SetActive(true);
            }
            sl.labelOn.text = SpriteTextHelper.GetTextFromXMLByKey(style.spinType.ToString());
            sl.labelOff.text = SpriteTextHelper.GetTextFromXMLByKey(style.spinType.ToString());
            sl.locksText.text = SpriteTextHelper.GetTextFromXMLByKey("LevelShort") + " " + style.minLevel.ToString();
            sl.locksStyleLabel.text = SpriteTextHelper.GetTextFromXMLByKey(style.spinType.ToString());
            // For a locked slot, the lock overlay replaces labelOff, whose text is cleared, and
            // the button stays non-interactable.
            if (PlayerManager.GetPlayerLevel() >= style.minLevel || ( GameParams.getGameMode() == GameModes.TUTORIAL && TutorialManager._instance.currentStep.typeOfStep != TutorialManager.TutorialSteps.SET_RELEASE_STROKER))
            {
                sl.locks.gameObject.SetActive(false);
            }
            else
            {
                sl.locks.gameObject.SetActive(true);
                sl.labelOff.gameObject.SetActive(false);
                sl.button.interactable = false;
                sl.labelOff.text = string.Empty;
            }
        }

        /// <summary>
        /// Turns the ball's current style toggle on without letting StyleClick or valueChange
        /// react. updateSelectedStype runs here, so _selectedStyle is set before Init checks it.
        /// </summary>
        void manageTopButtonSelection()
        {
            doValueChange = false;
            upSlots[(int)ballItem.spinType].button.isOn = true;
            updateSelectedStype(ballItem.spinType);
            upSlots[(int)ballItem.spinType].ToggleChanger(true);
            doValueChange = true;
        }

        /// <summary>
        /// ballItem is the ball being edited, and bdd is its shop definition. _selectedStyle holds
        /// the player's style values, which act as upper limits. _selectedShopStyle holds that
        /// style's shop min and max values.
        /// </summary>
        mdl_Item_Ball ballItem;
        Models.mdl_Shop_Item_Ball bdd;
        Models.mdl_Shop_Item_Shoes shoesItem;
        Models.mdl_Item_Style _selectedStyle;
        Models.mdl_Shop_Item_Style _selectedShopStyle;

        /// <summary>
        /// Outside the tutorial, reads the player's owned style for spin, which can be null, and
        /// updates _selectedShopStyle only when a style is found. In the tutorial, builds a
        /// temporary style from the shop style with the matching spinType. If none matches, the
        /// loop leaves the last one checked. BELMO gets the shop maxima, STROKER gets the STROKER
        /// constants, and any other type keeps what BuyItem set.
        /// </summary>
        void updateSelectedStype(SpinType spin)
        {
            if (GameParams.getGameMode() != GameModes.TUTORIAL)
            {
                mdl_Item_Style style = ClientItemManager.getInventaryStyle(spin);
                _selectedStyle = style;
                if (_selectedStyle != null)
                {
                    mdl_Shop_Item_Style shop = ClientItemManager.getShopItemById(_selectedStyle.item_id, GameModes.COMPETE, GameSubMode.MODE1) as mdl_Shop_Item_Style;
                    _selectedShopStyle = shop;
                }
            }
            else
            {
                List<mdl_Shop_Item> itemsShop = ClientItemManager.getShopStyles();
                mdl_Shop_Item_Style shop = null;
                foreach (var item in itemsShop)
                {
                    shop = item as mdl_Shop_Item_Style;
                    if (shop.spinType == spin)
                        break;
                }
                _selectedShopStyle = shop;
                Models.mdl_Item_Style style = new Models.mdl_Item_Style();
                style.BuyItem(_selectedShopStyle, 0);
                style.base_ide = 15;
                switch (spin)
                {
                    case SpinType.BELMO:
                        style.RPM = shop.RPMMax;
                        style.axisTilt = shop.axisTiltMax;
                        style.axisRotation = shop.axisRotationMax;
                        break;
                    case SpinType.STROKER:
                        style.RPM = STROKER_RPM;
                        style.axisTilt = STROKER_AXISTILT;
                        style.axisRotation = STROKER_AXISROTATION;
                        break;
                }
                style.spinType = spin;
                _selectedStyle = style;
            }
        }

        /// <summary>
        /// The radial stop and the slider's maxRange both mark how far the owned tilt reaches
        /// within the shop min-max span. The slider cannot be dragged past the player's unlocked
        /// value.
        /// </summary>
        public void updateBarValuesTilt()
        {
            axisTits.maxValue.text = _selectedShopStyle.axisTiltMax.ToString() + "\u00B0";
            Debug.Log(_selectedStyle.axisTilt + " Shop" + _selectedShopStyle.axisTiltMin + " Shop" + _selectedShopStyle.axisTiltMax + " Shop" + _selectedShopStyle.axisTiltMin);
            axisTits.radialSlider.SetStop((_selectedStyle.axisTilt - _selectedShopStyle.axisTiltMin) / (_selectedShopStyle.axisTiltMax - _selectedShopStyle.axisTiltMin));
            axisTits.slider.minRange = 0;
            axisTits.slider.maxRange = (_selectedStyle.axisTilt - _selectedShopStyle.axisTiltMin) / (_selectedShopStyle.axisTiltMax - _selectedShopStyle.axisTiltMin);
        }
        /// <summary>
        /// Places the handle at the ball's stored tilt, as a fraction of the shop span.
        /// </summary>
        public void updateValueTilt()
        {
            axisTits.slider.value = (ballItem.axisTilt - _selectedShopStyle.axisTiltMin) / (_selectedShopStyle.axisTiltMax - _selectedShopStyle.axisTiltMin);
        }
        /// <summary>
        /// minValue shows the current slider position in degrees, not the minimum: min + value *
        /// (max - min), rounded.
        /// </summary>
        public void updateTextTilt()
        {
            axisTits.minValue.text = Mathf.RoundToInt(_selectedShopStyle.axisTiltMin + axisTits.slider.value * (_selectedShopStyle.axisTiltMax - _selectedShopStyle.axisTiltMin)) + "\u00B0";
        }

        /// <summary>
        /// Works the same way as the tilt version, for axis rotation.
        /// </summary>
        public void updateBarValuesRotation()
        {
            axisRotation.maxValue.text = _selectedShopStyle.axisRotationMax.ToString() + "\u00B0";
            axisRotation.radialSlider.SetStop((_selectedStyle.axisRotation - _selectedShopStyle.axisRotationMin) / (_selectedShopStyle.axisRotationMax - _selectedShopStyle.axisRotationMin));
            axisRotation.slider.minRange = 0;
            axisRotation.slider.maxRange = (_selectedStyle.axisRotation - _selectedShopStyle.axisRotationMin) / (_selectedShopStyle.axisRotationMax - _selectedShopStyle.axisRotationMin);
        }
        public void updateValueRotation()
        {
            axisRotation.slider.value = (ballItem.axisRotation - _selectedShopStyle.axisRotationMin) / (_selectedShopStyle.axisRotationMax - _selectedShopStyle.axisRotationMin);
        }
        public void updateTextRotation()
        {
            axisRotation.minValue.text = Mathf.RoundToInt(_selectedShopStyle.axisRotationMin + axisRotation.slider.value * (_selectedShopStyle.axisRotationMax - _selectedShopStyle.axisRotationMin)) + "\u00B0";
        }

        /// <summary>
        /// Works the same way as the tilt version, for RPM, without the degree sign.
        /// </summary>
        public void updateBarValuesRpm()
        {
            rpm.maxValue.text = _selectedShopStyle.RPMMax.ToString();
            rpm.radialSlider.SetStop((_selectedStyle.RPM - _selectedShopStyle.RPMMin) / (_selectedShopStyle.RPMMax - _selectedShopStyle.RPMMin));
            rpm.slider.minRange = 0;
            rpm.slider.maxRange = (_selectedStyle.RPM - _selectedShopStyle.RPMMin) / (_selectedShopStyle.RPMMax - _selectedShopStyle.RPMMin);
        }
        public void updateValueRpm()
        {
            rpm.slider.value = (ballItem.RPM - _selectedShopStyle.RPMMin) / (_selectedShopStyle.RPMMax - _selectedShopStyle.RPMMin);
        }
        public void updateTextRpm()
        {
            rpm.minValue.text = Mathf.RoundToInt(_selectedShopStyle.RPMMin + rpm.slider.value * (_selectedShopStyle.RPMMax - _selectedShopStyle.RPMMin)).ToString();
        }

        /// <summary>
        /// For each slider the range is set first, then the value, then the text, because the text
        /// reads the slider value. doValueChange is false meanwhile, so the slider's change
        /// callback into valueChange does nothing.
        /// </summary>
        public void updateSliders()
        {
            doValueChange = false;
            updateBarValuesTilt();
            updateValueTilt();
            updateTextTilt();

            updateBarValuesRotation();
            updateValueRotation();
            updateTextRotation();

            updateBarValuesRpm();
            updateValueRpm();
            updateTextRpm();

            doValueChange = true;
        }

        /// <summary>
        /// Turns the slider fraction into degrees, then clamps it between the shop minimum and the
        /// owned style's value.
        /// </summary>
        public float sliderAxisRotationValue()
        {
            float d = _selectedShopStyle.axisRotationMin + axisRotation.slider.value * (_selectedShopStyle.axisRotationMax - _selectedShopStyle.axisRotationMin);
            d = Mathf.Min(d, _selectedStyle.axisRotation);
            d = Mathf.Max(d, _selectedShopStyle.axisRotationMin);
            return d;
        }
        public float sliderAxisTiltValue()
        {
            float d = _selectedShopStyle.axisTiltMin + axisTits.slider.value * (_selectedShopStyle.axisTiltMax - _selectedShopStyle.axisTiltMin);
            d = Mathf.Min(d, _selectedStyle.axisTilt);
            d = Mathf.Max(d, _selectedShopStyle.axisTiltMin);
            return d;
        }
        /// <summary>
        /// Example: RPMMin 100, RPMMax 500 and slider 0.5 give 300; with an owned RPM of 250 the
        /// result is clamped to 250.
        /// </summary>
        public float sliderRPMValue()
        {
            float d = _selectedShopStyle.RPMMin + rpm.slider.value * (_selectedShopStyle.RPMMax - _selectedShopStyle.RPMMin);
            d = Mathf.Min(d, _selectedStyle.RPM);
            d = Mathf.Max(d, _selectedShopStyle.RPMMin);
            return d;
        }

        /// <summary>
        /// Preview orientation: a fixed 90 degree turn about X, then the axis rotation about Z,
        /// then the negative tilt about Y.
        /// </summary>
        public void manageBallModel()
        {
            Ball.transform.localRotation = Quaternion.Euler(90, 0, 0) * Quaternion.Euler(0, 0, sliderAxisRotationValue()) * Quaternion.Euler(0, -sliderAxisTiltValue(), 0);

        }
        /// <summary>
        /// The style must be set first, because every later step reads _selectedStyle and
        /// _selectedShopStyle.
        /// </summary>
        private void selectSpinType(SpinType spin)
        {
            updateSelectedStype(spin);
            updateSliders();
            manageBallModel();
            updateApply();
        }


        /// <summary>
        /// False until Init has selected the style and filled the sliders; Hide sets it false
        /// again.
        /// </summary>
        bool doValueChange = false;
        /// <summary>
        /// -1 means the current ball in the approach flow. Any other value is an inventory item id,
        /// and the window then acts as a submenu: top holders are shown and Apply goes back.
        /// </summary>
        public static int invBallID = -1;
        /// <summary>
        /// Event handlers added here are removed in Hide. Order matters: the slots are set up
        /// before selection, and the style is selected before the panel is filled.
        /// </summary>
        public override void Init()
        {
            TapOnBall.ShowTapOnBall = false;
            FloatingNavigationManager.instance.SetupInfoButtonListener(
                () =>
                {
                    floatingMenu.showWindow(typeof(ReleaseInfoManager));
                });

            foreach (var item in Arrows)
            {
                item.SetActive(false);
            }
            // Setting value 0 means right-handed; any other value uses the left scale.
            if (GameParams.GetSetting(SettingType.G_LEFT_HAND) == 0)
            {
                ballParent.transform.localScale = ballRightScale;
            }
            else
            {
                ballParent.transform.localScale = ballLeftScale;
            }
            ItemBuyHelper._instance.boughtProduct += _instance_boughtProduct;
            ItemManager.serviceWorkMsg += ItemManager_serviceWorkMsg;
            ItemManager.itemWorkMsg += ItemManager_itemWorkMsg;


            manageTopButtons();
            switch (GameParams.getGameMode())
            {
                case GameModes.COMPETE:
                    Progressbar.gameObject.SetActive(true);
                    updateProgressBar();
                    break;
                default:
                    Progressbar.gameObject.SetActive(false);
                    break;

            }

            Debug.Log("Inv ball id " + invBallID);
            if (invBallID == -1)
            {


                // The tutorial forces STROKER with zeroed values, so the player must drag each
                // slider to its target.
                ballItem = ClientItemManager.getCurrentBall();
                if (GameParams.getGameMode() == GameModes.TUTORIAL)
                {
                    ballItem.spinType = SpinType.STROKER;
                    ballItem.RPM = 0;
                    ballItem.axisRotation = 0;
                    ballItem.axisTilt = 0;
                }
                // Hides the top holders in the approach flow and sends the release-screen
                // analytics event for practice or match.
                floatingMenu.TopMenuHolder.SwitchAllHolders(false);
                switch (GameParams.getGameMode())
                {
                    case GameModes.FUN:
                        Dictionary<TypeData, object> param = new Dictionary<TypeData, object>();
                        param.Add(TypeData.CC_PRACTICE_APPROACH_RELEASE, null);
                        InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, param);
                        break;
                    case GameModes.COMPETE:
                        Dictionary<TypeData, object> param1 = new Dictionary<TypeData, object>();
                        param1.Add(TypeData.CC_MATCH_APPROACH_RELEASE, null);
                        InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, param1);
                        break;
                }
            }
            else
            {
                ballItem = ClientItemManager.getItem(invBallID, GameModes.COMPETE, GameSubMode.MODE1) as Models.mdl_Item_Ball;

                floatingMenu.TopMenuHolder.SwitchAllHolders(true);

            }

            manageTopButtonSelection();

            // Shop data is always looked up under COMPETE/MODE1. The header text replaces NAME
            // with the ball's localized name and the literal "/n" with a newline.
            bdd = ClientItemManager.getShopItemById(ballItem.item_id, GameModes.COMPETE, GameSubMode.MODE1) as Models.mdl_Shop_Item_Ball;
            if (bdd != null)
            {
                ReleaseLabel.text = SpriteTextHelper.GetTextFromXMLByKey("release_header").Replace("NAME", SpriteTextHelper.GetTextFromXMLByKey(bdd.itm_name)).Replace("/n", Environment.NewLine);
            }


            // _selectedStyle is null when the player owns no style for the ball's spin type
            // outside the tutorial; the whole panel is then hidden.
            if (_selectedStyle != null)
            {
                activateAll();
                InventaryData._instance.prepareBallRenderer(Ball, bdd);
                // Drilling, angular velocity and center-of-mass arrays are indexed by spin type.
                BallDescription.prepareIndication(Ball, ballItem.drillingRotationC[(int)ballItem.spinType], ballItem.angularVelocityRotationC[(int)ballItem.spinType], bdd.centerMassRotation[(int)ballItem.spinType]);
                updateSliders();
                manageBallModel();
                updateApply();
                updateBallIndicationCleaning();
            }
            else
            {
                deactivateAll();
            }

        }

        /// <summary>
        /// A TET_OK_SERVICE result means the cleaning succeeded: the ball's condition is set to its
        /// maximum here and the display refreshed.
        /// </summary>
        private void ItemManager_itemWorkMsg(TRANS_ERROR_TYPE op_type, int inv_id, int user_trans_is)
        {
            Debug.Log(op_type + " " + inv_id + " " + user_trans_is + " ");
            Debug.Log("Ball cleaned " + inv_id);
            if (op_type == TRANS_ERROR_TYPE.TET_OK_SERVICE)
            {
               
                if (showPopupClean)
                {
                    showPopupClean = false;
                    Singleton<PopupController>.Instance.CreateClean(
                                                ()=> {
                                                    showPopupClean = true;
                                                });
                }
                ballItem.conditionCurrent = ballItem.conditionMax;
                updateBallIndicationCleaning();
            }
        }


        /// <summary>
        /// Fill is the elapsed share of the turn, (start - time_show) / start. It grows as
        /// time_show falls, and the bar turns red after three quarters.
        /// </summary>
        void updateProgressBar()
        {
            if (Progressbar.gameObject.activeSelf)
            {
                Progressbar.fillAmount = (BowlingGameManager.start - BowlingGameManager.time_show) / BowlingGameManager.start;
                if ((BowlingGameManager.start - BowlingGameManager.time_show) / BowlingGameManager.start > 0.75f)
                {
                    Progressbar.color = timerred;
                }
                else
                {
                    Progressbar.color = timergreen;
                }
            }
        }

        private void ItemManager_serviceWorkMsg(TRANS_ERROR_TYPE op_type, ServiceType st)
        {
            Debug.Log("Service work msg");

        }

        /// <summary>
        /// Shows the ball's condition and its power, hook and length. Hook and length go through
        /// getBallValueDurability with the condition ratio. Length is worked on its distance from
        /// MAX_LENGHT and then turned back. Afterwards it picks the clean button state and price.
        /// </summary>
        void updateBallIndicationCleaning()
        {
            if (ballItem != null && bdd != null)
            {
                capibility.text = ballItem.conditionCurrent.ToString("0") + " / " + ballItem.conditionMax.ToString("0");
                capibility.color = determineColor(GameParams.getDurabilityInfl(ballItem.conditionCurrent / ballItem.conditionMax));
                power.ApplyState(ballItem.power + bdd.power, false);
                float tmp_hook = ballItem.hook + bdd.hook;
                float d_hook = GameParams.getBallValueDurability(tmp_hook, ballItem.conditionCurrent / ballItem.conditionMax);
                float tmp_lenght = ballItem.lenght + bdd.lenght;
                float d_lenght = (GameParams.MAX_LENGHT - GameParams.getBallValueDurability(GameParams.MAX_LENGHT - tmp_lenght, ballItem.conditionCurrent / ballItem.conditionMax));
                hook.ApplyStateRed(d_hook, tmp_hook);
                lenght.ApplyStateRed(d_lenght, tmp_lenght);

                // A fully clean ball, or a player who is not authorized, shows LockAll instead of
                // BuyAll.
                if (ballItem.conditionCurrent == ballItem.conditionMax)
                {
                    BuyAll.SetActive(false);
                    LockAll.SetActive(true);
                }
                else
                {

                    if (PlayerManager.isPlayerAuthorized)
                    {
                        BuyAll.SetActive(true);
                        LockAll.SetActive(false);
                    }
                    else
                    {

                        BuyAll.SetActive(false);
                        LockAll.SetActive(true);
                    }
                }
                List<mdl_Shop_Item> items = ConfigManager.getShopItemsOfType(SHOP_ITEM_TYPE.SIT_SERVICE,true);
                foreach (var item in items)
                {
                    var sc = item as Models.mdl_Shop_Item_Service;
                    if (sc.serviceType == ServiceType.Cleaning && sc.offerType == OfferType.Count && sc.count == 1)
                    {
                        itemClean = sc;
                        break;
                    }
                }
                // The cleaning price is always set in CT_GAME1. A ball priced in CT_GAME gets
                // REPAIR_PRICE_PERCENT_GOLD times its price times COIN_TO_CHIPS; a CT_GAME1 ball
                // gets REPAIR_PRICE_PERCENT of its price. Both are floored.
                itemClean.cost_type = COST_TYPE.CT_GAME1;
                switch (bdd.cost_type)
                {
                    case COST_TYPE.CT_GAME:
                        itemClean.cost_count_g1 =Mathf.FloorToInt(ConfigManager.REPAIR_PRICE_PERCENT_GOLD * bdd.cost_count_g * ConfigManager.COIN_TO_CHIPS);
                        break;
                    case COST_TYPE.CT_GAME1:
                        itemClean.cost_count_g1 = Mathf.FloorToInt(ConfigManager.REPAIR_PRICE_PERCENT * bdd.cost_count_g1);
                        break;
                }

                UGUIHelper.managePriceBlock(chips, coins, price, itemClean);
            }
        }

        void activateAll()
        {
            all.SetActive(true);
        }
        void deactivateAll()
        {
            all.SetActive(false);
        }

        /// <summary>
        /// Slider change callback; ignored while doValueChange is false, so filling the sliders in
        /// code does not trigger it.
        /// </summary>
        public void valueChange()
        {

            if (doValueChange)
            {
                updateTextTilt();
                updateTextRotation();
                updateTextRpm();
                updateApply();
                manageBallModel();
            }
        }

        /// <summary>
        /// Slows the preview spin. RPM * 2π / 60 * Rad2Deg is degrees per second, so 600 RPM is
        /// 3600 degrees per second, shown as 900 after dividing by 4.
        /// </summary>
        float decreaseRPMOn = 4f;

        /// <summary>
        /// The apply button is shown when any slider value differs from the ball's stored value, or
        /// when the selected style differs from the ball's spin type.
        /// </summary>
        void updateApply()
        {
            if (!Mathf.Approximately(ballItem.axisRotation, sliderAxisRotationValue()) || !Mathf.Approximately(ballItem.axisTilt, sliderAxisTiltValue()) || !Mathf.Approximately(ballItem.RPM, sliderRPMValue()) || ballItem.spinType != _selectedShopStyle.spinType)
            {
                applyBtn.SetActive(true);
            }
            else
            {
                applyBtn.SetActive(false);
            }
        }

        /// <summary>
        /// Sends the restore analytics only in the approach flow, then asks for a repair. The
        /// result arrives through ItemManager_itemWorkMsg.
        /// </summary>
        public void Clean()
        {
            if (invBallID == -1)
            {
                switch (GameParams.getGameMode())
                {
                    case GameModes.FUN:
                        Dictionary<TypeData, object> param = new Dictionary<TypeData, object>();
                        param.Add(TypeData.CC_PRACTICE_APPROACH_RELEASE_RESTORE, null);
                        InfoManager.SendEvent(LOG_EVENTS.CC_PRACTICE, param);
                        break;
                    case GameModes.COMPETE:
                        Dictionary<TypeData, object> param1 = new Dictionary<TypeData, object>();
                        param1.Add(TypeData.CC_MATCH_APPROACH_RELEASE_RESTORE, null);
                        InfoManager.SendEvent(LOG_EVENTS.CC_MATCH, param1);
                        break;
                }
            }


            ItemManager.RepairBall(ballItem.base_ide);
        }

        /// <summary>
        /// Outside the tutorial, a ball in the inventory is sent through ApplyReleaseToBall; any
        /// other ball gets its tilt, rotation and RPM written directly. A submenu goes back, while
        /// the approach flow closes the floating menu. The tutorial branch writes every value,
        /// including spin type, then applies to the first inventory item of the same shop item, if
        /// any.
        /// </summary>
        public void Apply()
        {
            if (GameParams.getGameMode() != GameModes.TUTORIAL)
            {

                if (ItemManager.player_inventory.GetItemInInventary(ballItem.base_ide) != null)
                {
                    Debug.Log("Apply release to ball");
                    ItemManager.ApplyReleaseToBall(ballItem.base_ide, sliderAxisTiltValue(), sliderAxisRotationValue(), sliderRPMValue(), _selectedShopStyle.spinType);
                }
                else
                {
                    ballItem.axisTilt = sliderAxisTiltValue();
                    ballItem.axisRotation = sliderAxisRotationValue();
                    ballItem.RPM = sliderRPMValue();
                }
                updateApply();
                if (styleUpdated != null)
                {
                    styleUpdated(ballItem.base_ide);
                }
                if(invBallID != -1)
                {
                    floatingMenu.back();
                    if (GameParams.playerLocation == PLAYER_STATE.START_POS)
                    {
                        floatingMenu.dataObject.updateGloves();
                    }
                }
                else
                {
                    floatingMenu.deactivateFloatingMenuScript(false);
                    floatingMenu.dataObject.updateGloves();
                }
            }
            else
            {
                ballItem.spinType = _selectedShopStyle.spinType;
                ballItem.RPM = sliderRPMValue();
                ballItem.axisRotation = sliderAxisRotationValue();
                ballItem.axisTilt = sliderAxisTiltValue();
                List<mdl_Item> list = ClientItemManager.getItemShop(ballItem.item_id);


                if (list.Count > 0)
                {
                    ItemManager.ApplyReleaseToBall(list[0].base_ide, sliderAxisTiltValue(), sliderAxisRotationValue(), sliderRPMValue(), _selectedShopStyle.spinType);
                }
            }
        }
        /// <summary>
        /// Runs after a purchase completes, and applies the cleaning service to the current ball.
        /// </summary>
        private void _instance_boughtProduct(int id)
        {
            Debug.Log("ERROR");
            ItemManager.ApplyCleaningRecoverServiceToItem(ballItem.base_ide, ServiceType.Cleaning);
        }
        /// <summary>
        /// Undoes Init: removes the event handlers, stops Update and the slider callbacks with
        /// doValueChange, and drops ballItem.
        /// </summary>
        public override void Hide()
        {
            foreach (var item in Arrows)
            {
                item.SetActive(false);
            }
            floatingMenu.TopMenuHolder.SwitchAllHolders(true);
            needBack = false;
            ItemBuyHelper._instance.boughtProduct -= _instance_boughtProduct;
            ItemManager.serviceWorkMsg -= ItemManager_serviceWorkMsg;
            ItemManager.itemWorkMsg -= ItemManager_itemWorkMsg;
            doValueChange = false;
            ballItem = null;
            return;
        }

        public override void connectionStateChange()
        {
            return;
        }

        /// <summary>
        /// Runs only while the window is active and a style is selected. It spins the preview one
        /// way per hand and updates the timer bar. In the tutorial, sliders are re-enabled every
        /// frame and then locked one by one once within 2 of their STROKER target. For example, RPM
        /// 176.9 floors to 176, a difference of 1, so the RPM slider locks and arrow 0 hides.
        /// </summary>
        void Update()
        {
            if (doValueChange && _selectedStyle != null)
            {
                if (GameParams.GetSetting(SettingType.G_LEFT_HAND) == 0)
                {
                    Ball.transform.Rotate(Vector3.right, sliderRPMValue() * 2 * Mathf.PI / 60 * Time.deltaTime * Mathf.Rad2Deg/ decreaseRPMOn, Space.Self);
                }
                else
                {
                    Ball.transform.Rotate(Vector3.left, sliderRPMValue() * 2 * Mathf.PI / 60 * Time.deltaTime * Mathf.Rad2Deg/ decreaseRPMOn, Space.Self);
                }
                updateProgressBar();

                rpm.slider.enabled = true;
                axisTits.slider.enabled = true;
                axisRotation.slider.enabled = true;
                if (GameParams.getGameMode() == GameModes.TUTORIAL)
                {
                    if (Mathf.Abs(Mathf.FloorToInt(sliderRPMValue()) - TWOHANDED_RPM) < 2 &&
                        Mathf.Abs(Mathf.FloorToInt(sliderAxisRotationValue()) - TWOHANDED_AXISROTATION) < 2 &&
                        Mathf.Abs(Mathf.FloorToInt(sliderAxisTiltValue()) - TWOHANDED_AXISTILT) < 2 &&
                        TutorialManager._instance.currentStep.typeOfStep == TutorialManager.TutorialSteps.SET_RELEASE_2)
                    {
                        // Apply takes its tutorial branch here, because the game mode is TUTORIAL.
                        Apply();
                        TutorialManager._instance.ApplyState();
                    }
                    if (Mathf.Abs(Mathf.FloorToInt(sliderRPMValue()) - STROKER_RPM) < 2)
                    {
                        DisableArrow(0);
                        rpm.slider.enabled = false;
                    }
                    if (Mathf.Abs(Mathf.FloorToInt(sliderAxisRotationValue()) - STROKER_AXISROTATION) < 2)
                    {
                        DisableArrow(1);
                        axisRotation.slider.enabled = false;
                    }
                    if (Mathf.Abs(Mathf.FloorToInt(sliderAxisTiltValue()) - STROKER_AXISTILT) < 2)
                    {
                        DisableArrow(2);
                        axisTits.slider.enabled = false;
                    }
                    if (Mathf.Abs(Mathf.FloorToInt(sliderRPMValue()) - STROKER_RPM) < 2 &&
                        Mathf.Abs(Mathf.FloorToInt(sliderAxisRotationValue()) - STROKER_AXISROTATION) < 2 &&
                        Mathf.Abs(Mathf.FloorToInt(sliderAxisTiltValue()) - STROKER_AXISTILT) < 2 && TutorialManager._instance.currentStep.typeOfStep == TutorialManager.TutorialSteps.SET_RELEASE_STROKER)
                    {
                        Apply();
                        TutorialManager._instance.ApplyState();
                    }
                }
            }
        }

        /// <summary>
        /// Toggle callback whose id is a SpinType value; ignored while values are set in code, or
        /// when the style is already selected.
        /// </summary>
        public void StyleClick(int id)
        {
            Debug.Log("Selected id " + id);
            if (doValueChange && (int)_selectedStyle.spinType != id)
            {
                selectSpinType((SpinType)id);
            }
        }

        /// <summary>
        /// Hides one tutorial arrow by index: 0 RPM, 1 axis rotation, 2 axis tilt.
        /// </summary>
        public void DisableArrow(int id)
        {
            Arrows[id].SetActive(false);
        }

        /// <summary>
        /// Shows all tutorial arrows; Init and Hide turn all of them off.
        /// </summary>
        public void EnableArrows()
        {
            foreach (var item in Arrows)
            {
                item.SetActive(true);
            }
        }
    }
}
