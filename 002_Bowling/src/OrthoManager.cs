/*
 * Converts positions in both directions between a 3D drag handle and a 2D dragger drawn over a UI
 * lane rectangle. Preparation loads the current ball's icon and then places the 2D dragger from
 * the 3D handle. UI drags are mapped back and passed to the 3D handle, which also performs the
 * release.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

public class OrthoManager : MonoBehaviour
{
    public RunPsycsTest dataObject;

    public LoadDLCIconuGUI ballIcon;

    public GameObject dragger;
    public GameObject dotsButtom;
    public GameObject foulLine;
    public RectTransform lane;

    public GameObject backDecalsCoords;

    public DragManager dragger3D;

    /// <summary>
    /// deckCount times GameParams.one_desc is the world x span that maps onto half the lane width.
    /// </summary>
    float deckCount = 23;

    public void PrepareIndication()
    {
        Models.mdl_Shop_Item shopItem = ClientItemManager.getShopItem(ClientItemManager.getCurrentBall());
        var dlc = shopItem.getDLC(DLC_TYPE.DLC_ICON);

        ballIcon.prepareImage((int)dlc);

        updatePositionDragger();
    }

    public void updatePositionDragger()
    {
        Vector3 signPos = dragger3D.transform.position;

        // X is negated and scaled to the half-width. For a 400-wide lane, world x =
        // -deckCount*one_desc lands at +200.
        signPos.x = -signPos.x * (lane.rect.width / 2.0f) / (deckCount * GameParams.one_desc);
        // World y 0 maps to the lane's mid-height. The distance from the back decals to the foul
        // line spans one full lane height.
        signPos.y = (lane.rect.height / 2.0f) + signPos.y * lane.rect.height / (dataObject.foul_line - backDecalsCoords.transform.position.y);
        signPos.z = 0.0f;

        dragger.transform.localPosition = signPos;
    }

    public void update3dDragger(Vector3 vec)
    {
        // Applies the inverse of the mapping in updatePositionDragger, so a UI point goes back to
        // the same 3D coordinates.
        vec.x = -vec.x * (deckCount * GameParams.one_desc) / (lane.rect.width / 2.0f);
        vec.y = (vec.y - (lane.rect.height / 2.0f)) * (dataObject.foul_line - backDecalsCoords.transform.position.y) / lane.rect.height;
        vec.z = 0;

        dragger3D.updateDragger(vec);
    }

    public void release()
    {
        dragger3D.releaseBall();
    }

    public void PrepareIndicationInvoke()
    {
        // Defers the dragger refresh by 0.05 seconds instead of running it right away.
        InvokeExtension.BetterInvoke(this, () => updatePositionDragger(), .05f);
    }
}
