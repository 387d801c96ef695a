/*
 * Shows the last shot of a play-now game: the ball icon and name, RPM, speed, a localized result
 * message and the pin pyramids, all read from mdl_ShootCurrentData.CurrentData. OnOpen builds the
 * pyramid wrappers once, subscribes to InfoScreenManager.inGameGuiUpdate and draws right away.
 * Each later update event redraws, and OnClose unsubscribes and hides the object. Helper methods
 * compare pin arrays: CheckIsFull tests whether every entry is true, and CheckISPractice searches
 * ClientSideManager.dailyCash for an entry whose kegs match element by element.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;
using UnityEngine.Events;
using Common;
public class BS_PlayNowLastShot : MonoBehaviour, IBottomScreen
{
    public LoadDLCIconuGUI Ball;
    public Text Result;
    public Text BallName;
    public Text Speed;
    public Text PRM;
    public FloatingMenu manager;
    public UnityEngine.Events.UnityEvent envt;
    bool inited;
    [HideInInspector]
    public PurClass FillPiramide;
    [HideInInspector]
    public PurClass StrokePiramide;
    [HideInInspector]
    public PurClass BackPiramide;
    public static bool NeedtoshowJason = false;
    public GameObject Root;
    public void OnOpen()
    {
        
        // The wrappers are built only on the first open, so the Root hierarchy must already hold
        // the BackFill, Fill and Stroke children by then.
        if (!inited)
        {
            BackPiramide = new PurClass("BackFill", Root);
            FillPiramide = new PurClass("Fill", Root);
            StrokePiramide = new PurClass("Stroke", Root);
            inited = true;
        }
        InfoScreenManager.inGameGuiUpdate += HandleinGameGuiUpdate;
        gameObject.SetActive(true);
        UpdatePlayNow();
    }

    void HandleinGameGuiUpdate()
    {
        UpdatePlayNow();
    }

    public void OnClose()
    {
        InfoScreenManager.inGameGuiUpdate -= HandleinGameGuiUpdate; 
        gameObject.SetActive(false);
    }

    public void UpdatePlayNow()
    {
        // CurrentData is read without a null check, so it must be set before this screen opens or
        // an update event fires.
        mdl_Shop_Item_Ball info = (mdl_Shop_Item_Ball)ClientItemManager.getShopItemById(mdl_ShootCurrentData.CurrentData.ballId);
        Ball.loadIconForItem(info, DLC_SUB_TYPE.DLCST_NONE);
        // RPM is shown with no decimals and speed with one: 7.26 shows as "7.3".
        PRM.text = mdl_ShootCurrentData.CurrentData.RpM.ToString("0");
        Speed.text = mdl_ShootCurrentData.CurrentData.speed.ToString("0.0");
        Result.text = SpriteTextHelper.GetTextFromXMLByKey("fun_state_msg_" + mdl_ShootCurrentData.CurrentData.States.ToString());
        if (info != null)
        {
            BallName.text = SpriteTextHelper.GetTextFromXMLByKey(info.itm_name);
            Ball.gameObject.transform.parent.gameObject.SetActive(true);
        }else
        {
            BallName.text = string.Empty;
            Ball.gameObject.transform.parent.gameObject.SetActive(false);
        }

        PurClass.updatePositionIndication(FillPiramide, StrokePiramide, mdl_ShootCurrentData.CurrentData.Current, mdl_ShootCurrentData.CurrentData.Previos);
    }
    /// <summary>
    /// Returns true for an empty array as well, since the loop then finds no false entry.
    /// </summary>
    public bool CheckIsFull(bool[] value)
    {
        bool isTrue = true;
        foreach (bool anim in value)
        {

            if (!anim)
            {
                isTrue = false;
            }
        }

        return isTrue;
    }

    /// <summary>
    /// When nothing matches, the outputs stay as a new KegsAwailable and index 0, so callers must
    /// check the return value before using them. Null slots in dailyCash are skipped and the first
    /// matching slot wins.
    /// </summary>
    public bool CheckISPractice(bool[] value, out KegsAwailable setted, out int id)
    {
        setted = new KegsAwailable();
        id = 0;
        bool state = false;
        for(int i=0;i<ClientSideManager.dailyCash.Length;i++)
        {
            if (ClientSideManager.dailyCash[i] != null && AreEqual(ClientSideManager.dailyCash[i].kegs, value))
            {
                state = true;
                setted = ClientSideManager.dailyCash[i];
                id = i;
                break;
            }
        }

        return state;
    }

    /// <summary>
    /// Arrays of different lengths are unequal and two empty arrays are equal; a null argument
    /// throws when Length is read.
    /// </summary>
    public bool AreEqual(bool[] a, bool[] b)
    {
        if (a.Length != b.Length)
        {
            return false;
        }
        else
        {
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
