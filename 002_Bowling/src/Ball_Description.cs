/*
 * Shows a floating description of the selected ball while the player is at the start position:
 * spin style, fill bars for axis tilt, axis rotation and RPM, hook, length and power dots, and a
 * durability bar with a condition count. HandlelocationChange does the work; it runs on
 * GameParams.locationChange and when the floating menu is hidden, and records in NeedShow whether
 * the description applies. While DragManager reports dragging, the canvas is hidden, and it comes
 * back when dragging ends if NeedShow is still set. Update keeps the panel on the Dragger object
 * for some shoesnumber.pl values.
 */
using System.Collections.Generic;
using Bowling.GUI;
using UnityEngine;
using Models;
using UnityEngine.UI;

public class Ball_Description : MonoBehaviour
{
    public RunPsycsTest test;
    public Canvas canvas;
    public Image conditionLabel;
    public DrillingDots power, hook, lenght;
    public Image axisRotation;
    public Image axisTilt;
    public Image rpm;
    public Text ballStyle;
    public Text condition;
    /// <summary>
    /// Indexed by the integer value of spinType; the order must match the enum.
    /// </summary>
    private string[] styleNames = new string[] { "Stroker", "Tweener", "Cranker", "Belmo" };
    public GameObject Dragger;
    /// <summary>
    /// Set by HandlelocationChange when the description applies; it lets a finished drag bring the
    /// canvas back.
    /// </summary>
    public bool NeedShow;
    public ShoesNumber shoesnumber;

    void Start()
    {
        // Subscribed in Start and removed in OnDestroy.
        GameParams.locationChange += HandlelocationChange;
        DragManager.dragchange += Handledragchange;
        FloatingMenu.showFloatingMenu += FloatingMenu_showFloatingMenu;
    }

    void OnDestroy()
    {
        GameParams.locationChange -= HandlelocationChange;
        DragManager.dragchange -= Handledragchange;
        FloatingMenu.showFloatingMenu -= FloatingMenu_showFloatingMenu;
    }

    void FloatingMenu_showFloatingMenu(bool obj)
    {
        // Only hiding the menu triggers a refresh; showing it leaves the canvas as it is.
        if (!obj)
        {
            HandlelocationChange();
        }
    }

    void Handledragchange(bool obj)
    {
        // Starting a drag, or ending one while NeedShow is false, hides the canvas.
        if (!obj && NeedShow)
        {
            if (!canvas.enabled)
            {
                enableCanvas();
            }
        }
        else
        {
            if (canvas.enabled)
            {
                disableCanvas();
            }
        }
    }

    void Update()
    {
        // Follows Dragger every frame only at the start position and only for pl strictly between
        // 11 and 28; outside that range the position set by HandlelocationChange stays.
        if (GameParams.playerLocation == PLAYER_STATE.START_POS && shoesnumber.pl > 11 && shoesnumber.pl < 28)
        {
            gameObject.transform.position = Dragger.transform.position;
        }
    }

    void manageStyleIndication(mdl_Item_Ball ball)
    {
        // The first shop style with the ball's spinType supplies the ranges for the three fill
        // bars.
        List<mdl_Shop_Item> styleItems = ClientItemManager.getShopStyles();
        mdl_Shop_Item_Style _selectedShopStyle = null;
        foreach (mdl_Shop_Item shopItem in styleItems)
        {
            mdl_Shop_Item_Style __shopItem = (mdl_Shop_Item_Style)shopItem;
            if (__shopItem.spinType == ball.spinType)
            {
                _selectedShopStyle = __shopItem;
                break;
            }
        }
        this.updateValueTilt(ball, _selectedShopStyle);
        this.updateValueRotation(ball, _selectedShopStyle);
        this.updateValueRpm(ball, _selectedShopStyle);
        ballStyle.text = styleNames[(int)ball.spinType];
    }

    public void updateValueTilt(mdl_Item_Ball ballItem, mdl_Shop_Item_Style _selectedShopStyle)
    {
        // Each bar is the ball value over the width of the matching style range, clamped by
        // fillAmount to 0..1.
        axisTilt.fillAmount = ballItem.axisTilt / (_selectedShopStyle.axisTiltMax - _selectedShopStyle.axisTiltMin);
    }
    public void updateValueRotation(mdl_Item_Ball ballItem, mdl_Shop_Item_Style _selectedShopStyle)
    {
        axisRotation.fillAmount = ballItem.axisRotation
            / (_selectedShopStyle.axisRotationMax - _selectedShopStyle.axisRotationMin);
    }
    public void updateValueRpm(mdl_Item_Ball ballItem, mdl_Shop_Item_Style _selectedShopStyle)
    {
        rpm.fillAmount = ballItem.RPM / (_selectedShopStyle.RPMMax - _selectedShopStyle.RPMMin);
    }

    void HandlelocationChange()
    {
        // The selected ball id gates the display and finds the shop item, while the figures below
        // come from getCurrentBall.
        mdl_Item_Ball ball = (mdl_Item_Ball)ClientItemManager.getItem(ClientItemManager.selectedBallID);
        if (ball != null && GameParams.playerLocation == PLAYER_STATE.START_POS)
        {
            // Initial placement is 0.2 to the left of Dragger; Update may move it each frame.
            gameObject.transform.position = Dragger.transform.position + new Vector3(-0.2f, 0, 0);
            mdl_Shop_Item_Ball sBall = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(ball);
            NeedShow = true;
            mdl_Item_Ball b = ClientItemManager.getCurrentBall();
            manageStyleIndication(b);
            // Hook adds the owned ball's value to the shop item's base, and getBallValueDurability
            // then scales it by the condition ratio; for example condition 50 of 100 passes 0.5.
            float b_hook = (float)b.hook + sBall.hook;
            float hook_m = GameParams.getBallValueDurability(b_hook, b.conditionCurrent / (float)b.conditionMax);
            float b_lenght = (float)b.lenght + sBall.lenght;
            // Length is worn from the other end: durability is applied to the distance below
            // MAX_LENGHT, and the result is subtracted back from MAX_LENGHT.
            float lenght_m = GameParams.MAX_LENGHT - GameParams.getBallValueDurability(GameParams.MAX_LENGHT - b_lenght, b.conditionCurrent / (float)b.conditionMax);

            // ApplyStateRed receives the worn value and the full value for each stat.
            hook.ApplyStateRed(hook_m, b_hook);
            lenght.ApplyStateRed(lenght_m, b_lenght);
            power.ApplyState(b.power + sBall.power, false);

            condition.text = b.conditionCurrent.ToString("0") + " / " + b.conditionMax.ToString("0");
            // The float cast keeps the ratio fractional even for integer fields: 40 of 80 gives
            // 0.5.
            float durablity = (float)b.conditionCurrent / b.conditionMax;
            conditionLabel.fillAmount = durablity;
            // The bar color comes from ReleaseManager.determineColor applied to the durability
            // influence, not to the raw ratio.
            conditionLabel.color = ReleaseManager.determineColor(GameParams.getDurabilityInfl((float)b.conditionCurrent / b.conditionMax));

            if (!canvas.enabled)
            {
                enableCanvas();
            }
        }
        else
        {
            // Leaving the start position, or having no selected ball, hides the canvas and clears
            // NeedShow, so a later drag end will not reopen it.
            if (canvas.enabled)
            {
                disableCanvas();
            }
            NeedShow = false;
        }
    }
    void disableCanvas()
    {
        canvas.enabled = false;
    }
    void enableCanvas()
    {
        canvas.enabled = true;
    }
}
