/*
 * Forwards Unity drag and click pointer events on a UI area to C# events, and reads or sets the
 * area's size through its RectTransform. Each of the four private delegates starts as an empty
 * delegate, so the interface handlers can invoke them without a null check. Each public event's
 * add accessor removes the handler before adding it, so subscribing the same handler twice still
 * produces one call per event, and a single remove detaches it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UISystem
{
    // Forced up to look in editor
    [ExecuteInEditMode]
    public class UIDragAreaView : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
    {
        public delegate void DragAreaDelegate(PointerEventData data);

        RectTransform _rectTransform;

        DragAreaDelegate _beginDragEvent = delegate {};
        DragAreaDelegate _dragEvent = delegate {};
        DragAreaDelegate _endDragEvent = delegate {};
        DragAreaDelegate _clickEvent = delegate {};

        public event DragAreaDelegate BeginDragEvent
        {
            add
            {
                _beginDragEvent -= value;
                _beginDragEvent += value;
            }
            remove
            {
                _beginDragEvent -= value;
            }
        }

        public event DragAreaDelegate DragEvent
        {
            add
            {
                _dragEvent -= value;
                _dragEvent += value;
            }
            remove
            {
                _dragEvent -= value;
            }
        }

        public event DragAreaDelegate EndDragEvent
        {
            add
            {
                _endDragEvent -= value;
                _endDragEvent += value;
            }
            remove
            {
                _endDragEvent -= value;
            }
        }

        public event DragAreaDelegate ClickEvent
        {
            add
            {
                _clickEvent -= value;
                _clickEvent += value;
            }
            remove
            {
                _clickEvent -= value;
            }
        }

        public Vector2 Size
        {
            get
            {
                // The RectTransform is cached on first use; SetSize fills the same cache.
                if (_rectTransform == null)
                {
                    _rectTransform = this.transform as RectTransform;
                }
                // Returns the world-space size: the local rect size multiplied per axis by the
                // lossy scale, so a 100×50 rect under scale (2, 2) reports (200, 100). Unlike
                // SetSize this getter has no null check, so it requires the transform to be a
                // RectTransform.
                return Vector2.Scale(_rectTransform.rect.size, _rectTransform.lossyScale);
            }
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            _beginDragEvent(eventData);
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            _dragEvent(eventData);
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            _endDragEvent(eventData);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            _clickEvent(eventData);
        }

        /// <summary>
        /// Caches _rectTransform if needed; if this is not a RectTransform it just logs a warning.
        /// </summary>
        public void SetSize(Vector2 newSize)
        {
            if (_rectTransform == null)
            {
                _rectTransform = this.transform as RectTransform;
            }
            if (_rectTransform != null)
            {
                // sizeDelta equals the rect size only when the anchors coincide; with stretched
                // anchors it is the difference from the anchored area.
                _rectTransform.sizeDelta = newSize;
            }
            else
            {
                Debug.LogWarning("UIDragAreaView.SetSize: _rectTransforn is null");
            }
        }
    }
}
