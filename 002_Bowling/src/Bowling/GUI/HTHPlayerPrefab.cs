/*
 * Shows one player's badge: a circle and star tinted by tier, plus an avatar loaded through shared
 * network events. LoadAvatar shows the default texture and requests the image by id. The
 * completion event reaches every subscribed instance, and each applies the texture only when the
 * id matches its own request.
 */
using Managers;
using UISystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Bowling.GUI
{
public class HTHPlayerPrefab : MonoBehaviour
{
    public Sprite blue;
    public Sprite gold;
    public Sprite silver;

    public Sprite bluestar;
    public Sprite goldstar;
    public Sprite silverstar;

    public Image star;
    public RawImage avatar;
    public Image circle;
    public Text lvl;
    public Image country;
    public Text username;
    public Texture defaultAvatar;
    public GameObject Booble;

    int playerID;

    public enum TYPE
    {
        DEF = 0,
        SILVER = 1,
        GOLD = 2
    }

    public void SetColor(TYPE clr)
    {
        SetColor((int)clr);
    }

    public void SetColor(CARD_TYPE clr)
    {
        SetColor((int)clr);
    }

    /// <summary>
    /// 0 is blue, 1 silver and 2 gold, and other values leave the sprites unchanged. Both enum
    /// overloads cast to int and land here.
    /// </summary>
    public void SetColor(int clr)
    {
        switch (clr)
        {
            case 0:
                {
                    circle.sprite = blue;
                    star.sprite = bluestar;
                    break;
                }
            case 1:
                {
                    circle.sprite = silver;
                    star.sprite = silverstar;
                    break;
                }
            case 2:
                {
                    circle.sprite = gold;
                    star.sprite = goldstar;
                    break;
                }
            default:
                break;
        }
    }

    public void OnEnable()
    {
        NetworkAvatarManager.avaLoadComplit += avaLoadComplit;
        NetworkAvatarManager.avaLoadErrorMsg += avaLoadErrorMsg;
    }

    /// <summary>
    /// An ordinary method that runs only when called. It undoes the OnEnable subscriptions and
    /// restores the default avatar.
    /// </summary>
    public void Disable()
    {
        NetworkAvatarManager.avaLoadComplit -= avaLoadComplit;
        NetworkAvatarManager.avaLoadErrorMsg -= avaLoadErrorMsg;
        avatar.texture = defaultAvatar;
    }


    public void LoadAvatar(int plID)
    {
        // The default shows while loading, so the previous player's image does not linger.
        avatar.texture = defaultAvatar;

        playerID = plID;
        Connector.ava_worker.GetAvatarFromId(plID);
    }


    /// <summary>
    /// Load errors are ignored, leaving the default avatar in place.
    /// </summary>
    void avaLoadErrorMsg(Avatar_Error err, int id)
    {
    }

    void avaLoadComplit(Texture2D tex, int id)
    {
        // Skips textures for other players and skips the assignment once the image component is
        // destroyed.
        if (playerID == id && !avatar.IsDestroyed())
        {
            avatar.texture = tex;
        }
    }

}
}
