/*
 * Forwards drags in an orthographic view to OrthoManager: at START_POS the pointer goes to world
 * space and then canvas-local space; every drag end calls release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragManagerOrtho : MonoBehaviour, IDragHandler, IEndDragHandler {
    public OrthoManager manager;
    public Canvas canv;
    public void OnDrag(PointerEventData eventData)
    {
        if(GameParams.playerLocation == PLAYER_STATE.START_POS && eventData.enterEventCamera != null)
        manager.update3dDragger(canv.transform.InverseTransformPoint(eventData.enterEventCamera.ScreenToWorldPoint(eventData.position)));
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        manager.release();
    }
}
