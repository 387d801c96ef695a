/*
 * Shows the last shot of a competition game in the bottom panel: the ball icon and name, RPM,
 * speed, a localized result message and two ten-image pin pyramids. OnOpen builds the pyramid
 * wrappers once, subscribes to InfoScreenManager.inGameGuiUpdate and activates the object. Each
 * update event then redraws everything from mdl_ShootCurrentData.CurrentData, and OnClose
 * unsubscribes and hides the object. OnOpen draws nothing itself, so values first appear on the
 * next update event.
 */
using Models;
using UnityEngine;
using UnityEngine.UI;
using Common;

public class BS_CompetitionLastShot : MonoBehaviour, IBottomScreen
{
    public FloatingMenu manager;
    public LoadDLCIconuGUI Ball;
    public Text Result;
    public Text BallName;
    public Text Speed;
    public Text PRM;
    /// <summary>
    /// Set once the three PurClass wrappers exist, so reopening the screen reuses them instead of
    /// searching the Root hierarchy again.
    /// </summary>
    bool inited;
    [HideInInspector]
    public PurClass FillPiramide;
    [HideInInspector]
    public PurClass StrokePiramide;
    [HideInInspector]
    public PurClass BackPiramide;

    public GameObject Root;
    public GameObject back;
    
        public void OnOpen()
        {
 

        if (!inited)
        {
            BackPiramide = new PurClass("BackFill", Root);
            FillPiramide = new PurClass("Fill", Root);
            StrokePiramide = new PurClass("Stroke", Root);
            inited = true;
        }
            // Paired with the removal in OnClose, so each OnOpen should be followed by OnClose
            // before the next OnOpen.
            InfoScreenManager.inGameGuiUpdate += HandleinGameGuiUpdate;
            gameObject.SetActive(true);
        }
        public void UpdateCompete()
        {
            if (mdl_ShootCurrentData.CurrentData != null) {
                // With a ballId of 0, or no CurrentData at all, only the back object is turned on
                // and no figures are written.
                if (mdl_ShootCurrentData.CurrentData.ballId != 0)
                {
                    back.SetActive(false);
                    mdl_Shop_Item_Ball info = (mdl_Shop_Item_Ball)ClientItemManager.getShopItemById(mdl_ShootCurrentData.CurrentData.ballId);
                Ball.loadIconForItem(info, DLC_SUB_TYPE.DLCST_NONE);
                // RPM is shown with no decimals and speed with one, so 312.6 shows as "313" and
                // 7.26 as "7.3".
                PRM.text = mdl_ShootCurrentData.CurrentData.RpM.ToString("0");
                Speed.text = mdl_ShootCurrentData.CurrentData.speed.ToString("0.0");
                // The key is built from the enum name of States, so renaming a States value
                // changes which localized string is found.
                Result.text = SpriteTextHelper.GetTextFromXMLByKey("fun_state_msg_" + mdl_ShootCurrentData.CurrentData.States.ToString());
                if (info != null)
                {
                    BallName.text = SpriteTextHelper.GetTextFromXMLByKey(info.itm_name);
                    Ball.gameObject.transform.parent.gameObject.SetActive(true);
                }
                else {
                    // A ball id with no shop entry clears the name and hides the icon's parent
                    // object.
                    BallName.text = string.Empty;
                    Ball.gameObject.transform.parent.gameObject.SetActive(false);
                    }
                    // Current drives FillPiramide and Previos drives StrokePiramide; an all-true
                    // Previos is shown as empty.
                    PurClass.updatePositionIndication(FillPiramide, StrokePiramide, mdl_ShootCurrentData.CurrentData.Current, mdl_ShootCurrentData.CurrentData.Previos);
                }else
                back.SetActive(true);
            }
            else back.SetActive(true);

    }        
        void HandleinGameGuiUpdate()
        {
            UpdateCompete();
        }
        public void OnClose()
        {
            InfoScreenManager.inGameGuiUpdate -= HandleinGameGuiUpdate;
            gameObject.SetActive(false);
        }

    }
