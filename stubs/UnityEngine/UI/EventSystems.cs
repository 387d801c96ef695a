// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer event data, handler interfaces, UIBehaviour.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { }
    public interface IPointerUpHandler { }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    // Base of the UI components; its messages are virtual so subclasses extend them.
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        protected virtual void OnRectTransformDimensionsChange() { }
        public bool IsDestroyed() { return this == null; }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public float clickTime;
        public Camera enterEventCamera;
        public Camera pressEventCamera;
        public List<GameObject> hovered = new List<GameObject>();
    }
}
