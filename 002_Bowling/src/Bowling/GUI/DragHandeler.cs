/*
 * Lets a UI item be dragged as a clone between DropSlot containers, or clicked. OnBeginDrag clones
 * the item onto its canvas and hides the original's image when the original sits in a slot. OnDrag
 * moves the clone under the pointer. OnEndDrag looks for a DropSlot under the pointer and then
 * adds the clone to it, removes the original from its slot, or destroys the clone, raising the
 * static EndDrag event when the item changes place. itemBeingDragged is shared across these calls,
 * and no new drag can start while it is set; OnPointerClick raises ClickItem with the attached
 * infoObject.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class DragHandeler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
    {
        /// <summary>
        /// Static, so one subscriber hears every handler; the arguments are the original object,
        /// its infoObject and whether it landed in a slot.
        /// </summary>
        public static event Action<GameObject, object, bool> EndDrag;
        public static event Action<object> ClickItem;
        public bool enabledDrag = true;

        /// <summary>
        /// The clone under the pointer; it is set in OnBeginDrag and cleared at the end of
        /// OnEndDrag.
        /// </summary>
        private GameObject itemBeingDragged;
        private Vector3 startPosition;
        /// <summary>
        /// The slot that held the original when the drag began, or null if the parent has no
        /// DropSlot.
        /// </summary>
        private DropSlot _parentDropSlot;

        [HideInInspector]
        public object infoObject;

        private RawImage _childRawImage;
        /// <summary>
        /// Lazily caches the first RawImage on this object or its children; clones are placed under
        /// that image's canvas.
        /// </summary>
        private RawImage childRawImage
        {
            get
            {
                if (_childRawImage == null)
                {
                    _childRawImage = gameObject.GetComponentInChildren<RawImage>();
                }
                return _childRawImage;
            }
        }

        private CanvasGroup _movedCanvasGroup;

        public void _endDrag(bool isDropedToSlot)
        {
            EndDrag(gameObject, infoObject, isDropedToSlot);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Unity's destroyed-object check makes a destroyed clone count as absent here.
            if (enabledDrag == false || itemBeingDragged)
            {
                return;
            }
            itemBeingDragged = Instantiate(gameObject, childRawImage.canvas.transform);
            _parentDropSlot = transform.parent.GetComponent<DropSlot>();
            if (_parentDropSlot != null)
            {
                childRawImage.enabled = false;
            }

            // Unity does not serialize fields of type object, so Instantiate leaves the clone's
            // infoObject unset and it is copied by hand.
            itemBeingDragged.GetComponent<DragHandeler>().infoObject = infoObject;
            startPosition = transform.position;
            (itemBeingDragged.transform as RectTransform).sizeDelta = (gameObject.transform as RectTransform).sizeDelta;

            // With raycasts switched off on the clone, pointer events pass through it, so
            // eventData.hovered in OnEndDrag can reach the slot underneath.
            _movedCanvasGroup = itemBeingDragged.AddComponent<CanvasGroup>();
            _movedCanvasGroup.blocksRaycasts = false;          
        }

        internal GameObject getSelected()
        {
            return itemBeingDragged;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (enabledDrag == false || !eventData.enterEventCamera)
            {
                return;
            }
            // The screen point is turned into world space, then local z is zeroed so the clone
            // stays flat on the canvas plane.
            Vector3 newPos = eventData.enterEventCamera.ScreenToWorldPoint(eventData.position);
            itemBeingDragged.transform.position = newPos;
            var localPos = itemBeingDragged.transform.localPosition;
            localPos.z = 0;
            itemBeingDragged.transform.localPosition = localPos;

        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (enabledDrag == false)
            {
                return;
            }

            DropSlot slot = null;
            GameObject newPrefab = null;
            childRawImage.enabled = true;
            // Only the first hovered object that carries a DropSlot is used.
            foreach (GameObject go in eventData.hovered)
            {
                DropSlot ds = go.GetComponent<DropSlot>();
                if (ds != null)
                {
                    slot = ds;
                    break;
                }
            }

            if (slot != null)
            {
                // Dropping back on the origin slot just discards the clone.
                if (_parentDropSlot == slot)
                {
                    Destroy(itemBeingDragged);
                }
                else
                {
                    if (itemBeingDragged != null)
                    {
                        // An item with no origin slot can always move; an item from a slot moves
                        // only while that slot holds more than its minimum.
                        bool isCount = (_parentDropSlot == null || _parentDropSlot.IsCountGreaterThanMinimum());
                        if (isCount)
                        {
                            Destroy(_movedCanvasGroup);
                            // slot.Add receives the clone itself; a null result means the slot did
                            // not take it, so the clone is destroyed.
                            newPrefab = slot.Add(itemBeingDragged, false, true);
                            if (newPrefab != null)
                            {
                                if (_parentDropSlot != null)
                                {
                                    _parentDropSlot.Remove(gameObject);
                                }
                                EndDrag(gameObject, infoObject, true);
                            }
                            else
                            {
                                Destroy(itemBeingDragged);
                            }
                        }
                        else
                        {
                            Destroy(itemBeingDragged);
                        }
                    }
                }
            }
            else
            {
                // Dropped outside any slot: the item leaves its slot, with EndDrag raised as
                // false, only if that slot stays above its minimum.
                if (_parentDropSlot != null)
                {
                    if (_parentDropSlot.IsCountGreaterThanMinimum())
                    {
                        EndDrag(gameObject, infoObject, false);
                        _parentDropSlot.Remove(gameObject);
                        Destroy(itemBeingDragged);
                    }
                    else
                    {
                        Destroy(itemBeingDragged);
                    }
                }
                else
                {
                    Destroy(itemBeingDragged);
                }
            }
            // Clearing this lets the next OnBeginDrag go ahead.
            itemBeingDragged = null;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click may follow a drag that left a clone behind; the clone is destroyed and the
            // original's image shown again.
            childRawImage.enabled = true;
            if (itemBeingDragged != null)
            {
                Destroy(itemBeingDragged);
            }

            if (ClickItem != null)
            {
                ClickItem(infoObject);
            }
        }
    }
}
