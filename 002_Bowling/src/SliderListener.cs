/*
 * Relays pointer down, drag and up on the replay slider to three components, in the same order
 * each time: the replayer interface, the main menu manager, then the full-screen menu. Every event
 * first logs a REPLAYER_PROGRESSUSE entry, so a single drag, which Unity reports once per pointer
 * move, sends many log events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Bowling.GUI;
using System.Collections.Generic;

public class SliderListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
    public ReplayerInterfaceManager repInterface; 
    public ReplayerMainMenuManager manager;
    public ReplayerFullScreenMenu fullscreen;

    public void OnDrag(PointerEventData eventData) {

        Dictionary<TypeData, object> dict = new Dictionary<TypeData, object>();
        dict.Add(TypeData.REPLAYER_PROGRESSUSE, null);
        InfoManager.SendEvent(LOG_EVENTS.CC_REPLAYER, dict);

        repInterface.OnDrag();
        manager.OnDrag();
        fullscreen.OnDrag();
    }

    public void OnPointerUp(PointerEventData eventData) {

        Dictionary<TypeData, object> dict = new Dictionary<TypeData, object>();
        dict.Add(TypeData.REPLAYER_PROGRESSUSE, null);
        InfoManager.SendEvent(LOG_EVENTS.CC_REPLAYER, dict);

        repInterface.OnPointerUp();
        manager.OnPointerUp();
        fullscreen.OnPointerUp();
    }

    public void OnPointerDown(PointerEventData eventData) {

        Dictionary<TypeData, object> dict = new Dictionary<TypeData, object>();
        dict.Add(TypeData.REPLAYER_PROGRESSUSE, null);
        InfoManager.SendEvent(LOG_EVENTS.CC_REPLAYER, dict);

        repInterface.OnPointerDown();
        manager.OnPointerDown();
        fullscreen.OnPointerDown();
    }
}
