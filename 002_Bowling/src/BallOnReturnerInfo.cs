/*
 * Floats an info panel beside a ball object, showing its spin style name and three arcs filled
 * from the ball's axis tilt, axis rotation and RPM, each set against the matching shop style's
 * range. SetBallID binds a ball id and scene object, fills the values and places the panel. Update
 * then shows the panel only while the ball is below a fixed height and snaps it beside the nearer
 * of two reference objects. Values refresh when ReleaseManager reports a style update for this
 * ball id or when the game mode changes; both events are subscribed in Awake and removed in
 * OnDestroy.
 */
using System.Collections.Generic;
using Models;
using UnityEngine;
using UnityEngine.UI;

public class BallOnReturnerInfo : MonoBehaviour
{
    public Image arcBlue;
    public Image arcGreen;
    public Image arcPurple;
    public Text style;
    public Image bg;
    public GameObject leftRef;
    public GameObject rightRef;

    GameObject ball;

    public Button buttonArc;
    public Button buttonSelect;

    /// <summary>
    /// Horizontal offset, inward from leftRef or rightRef, at which the panel is placed.
    /// </summary>
    float refDistanceX = 0.4f;
    /// <summary>
    /// World Y threshold: the panel is visible only while the ball is below this height.
    /// </summary>
    float displayConst = -3.5f;
    /// <summary>
    /// -1 means no ball is bound, and Update does nothing until SetBallID sets an id.
    /// </summary>
    int ballID = -1;

    /// <summary>
    /// Indexed by the integer value of spinType, so the enum order must match this array and have
    /// at most four values.
    /// </summary>
    string[] styleNames = new string[] { "Stroker", "Tweener", "Cranker", "Belmo" };
    void Awake()
    {
        Bowling.GUI.ReleaseManager.styleUpdated += ReleaseManager_styleUpdated;
        GameParams.gameModeChanged += GameParams_gameModeChanged;
    }

    void GameParams_gameModeChanged()
    {
        manageStyleIndication();
    }

    void OnDestroy()
    {
        Bowling.GUI.ReleaseManager.styleUpdated -= ReleaseManager_styleUpdated;
        GameParams.gameModeChanged -= GameParams_gameModeChanged;
    }

    void ReleaseManager_styleUpdated(int obj)
    {
        // Only the bound ball reacts; style updates for other ids are ignored.
        if (ballID == obj)
        {
            manageStyleIndication();
        }
    }

    void manageStyleIndication()
    {
        mdl_Item_Ball ball = (mdl_Item_Ball)ClientItemManager.getItem(ballID);
        if (ball != null)
        {
            List<mdl_Shop_Item> styleItems =
                ClientItemManager.getShopStyles();
            mdl_Shop_Item_Style _selectedShopStyle = null;
            // A null style list leaves every value, including the style text, unchanged; a ball
            // whose spinType matches no style passes null on to the three helpers.
            if (styleItems != null)
            {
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
                style.text = styleNames[(int)ball.spinType];
            }
        }
    }

    public void updateValueTilt(mdl_Item_Ball ballItem, mdl_Shop_Item_Style _selectedShopStyle)
    {
        // The fill is the ball's tilt over the width of the style's tilt range, and
        // Image.fillAmount clamps it to 0..1; the rotation and RPM arcs below use the same rule.
        arcBlue.fillAmount = ballItem.axisTilt / (_selectedShopStyle.axisTiltMax - _selectedShopStyle.axisTiltMin);
    }
    public void updateValueRotation(mdl_Item_Ball ballItem, mdl_Shop_Item_Style _selectedShopStyle)
    {
        arcGreen.fillAmount = ballItem.axisRotation / (_selectedShopStyle.axisRotationMax - _selectedShopStyle.axisRotationMin);
    }
    public void updateValueRpm(mdl_Item_Ball ballItem, mdl_Shop_Item_Style _selectedShopStyle)
    {
        arcPurple.fillAmount = ballItem.RPM / (_selectedShopStyle.RPMMax - _selectedShopStyle.RPMMin);
    }

    /// <summary>
    /// Runs Update once itself, so the panel is shown and placed in the same frame the ball is
    /// bound.
    /// </summary>
    public void SetBallID(int id, GameObject b)
    {
        ballID = id;
        ball = b;
        manageStyleIndication();
        Update();
    }

    public void Update()
    {
        if (ballID != -1 && ball != null)
        {
            // Below displayConst the panel and select button are shown, above it they are hidden.
            // Only arcBlue's activeSelf is checked, so all six objects must be toggled together to
            // stay in step.
            if (ball.transform.position.y < displayConst)
            {
                if (!arcBlue.gameObject.activeSelf)
                {
                    arcBlue.gameObject.SetActive(true);
                    arcGreen.gameObject.SetActive(true);
                    arcPurple.gameObject.SetActive(true);
                    style.gameObject.SetActive(true);
                    bg.gameObject.SetActive(true);
                    buttonSelect.gameObject.SetActive(true);
                }
                Vector3 pos = Vector3.zero;
                pos.z = ball.transform.position.z;
                pos.y = ball.transform.position.y;
                // Compares the ball's distance to leftRef with its distance to a point 0.05 lower
                // in x than rightRef. With leftRef at 0 and rightRef at 1, a ball x below 0.475
                // puts the panel at 0.4, and any other x puts it at 0.6.
                if (Mathf.Abs(ball.transform.position.x - leftRef.transform.position.x)
                    < Mathf.Abs(ball.transform.position.x - rightRef.transform.position.x + 0.05f))
                {
                    pos.x = leftRef.transform.position.x + refDistanceX;
                }
                else
                {
                    pos.x = rightRef.transform.position.x - refDistanceX;
                }
                // Only X is snapped; Y and Z follow the ball, so the panel tracks its height and
                // depth.
                transform.position = pos;
                // The select button sits exactly on the ball.
                buttonSelect.transform.position = ball.transform.position;
            }
            else
            {
                if (arcBlue.gameObject.activeSelf)
                {
                    arcBlue.gameObject.SetActive(false);
                    arcGreen.gameObject.SetActive(false);
                    arcPurple.gameObject.SetActive(false);
                    style.gameObject.SetActive(false);
                    bg.gameObject.SetActive(false);
                    buttonSelect.gameObject.SetActive(false);
                }
            }
        }
    }
}
