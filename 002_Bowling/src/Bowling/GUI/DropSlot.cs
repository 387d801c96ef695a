/*
 * Keeps the DragHandeler items placed into a slot, putting each added object under the slot with
 * zero local position and unit scale. Add rejects an item whose infoObject is already held, or one
 * that AllowPlaceDelegate refuses. A single slot replaces its current item, while a multiple slot
 * accepts items until count is reached. Remove and multi-slot Add set enabledDrag on every held
 * item from minCount, and Clean destroys every held item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bowling.GUI
{
    public class DropSlot : MonoBehaviour
    {
        protected List<DragHandeler> _handlers = new List<DragHandeler>();
        /// <summary>
        /// When false the slot holds one item, replaced on each Add; when true it holds up to count
        /// items.
        /// </summary>
        public bool multiply;
        public bool disable;
        public int count = 6;
        /// <summary>
        /// Held items in a multiple slot can be dragged only while more than this many remain.
        /// </summary>
        public int minCount = 1;
        /// <summary>
        /// When null, every item is allowed.
        /// </summary>
        public CheckAllowDrop AllowPlaceDelegate;

        /// <summary>
        /// With sendEndDrag, each handler gets _endDrag(false) before its object is destroyed. The
        /// list is cleared once after the loop, not item by item, so the loop's indices stay valid.
        /// </summary>
        public void Clean(bool sendEndDrag = false)
        {
            var count = _handlers.Count;
            for (int i = 0; i < count; i++)
            {
                if (sendEndDrag)
                {
                    _handlers[i]._endDrag(false);
                }
                Destroy(_handlers[i].gameObject);
            }
            _handlers.Clear();
        }

        protected bool AllowPlace(DragHandeler handler, bool checkAllow)
        {
            // Returns true when checking is off or no delegate is set; otherwise the delegate
            // decides.
            return checkAllow ? (AllowPlaceDelegate != null ? AllowPlaceDelegate(handler) : true) : true;
        }
        protected internal GameObject Add(GameObject objectToAdd, bool cloneObject = true, bool checkAllow = true)
        {
            var handler = objectToAdd.GetComponent<DragHandeler>();
            // Contains compares against infoObject, so the handler's infoObject is passed.
            if (!Contains(handler.infoObject) && AllowPlace(handler, checkAllow))
            {
                if (multiply == false)
                {
                    // A single slot that already holds an item ends that item's drag and destroys
                    // it first, so the list never holds more than one handler here.
                    if (_handlers.Count > 0)
                    {
                        Clean(true);
                        // With cloneObject the slot keeps a copy and the passed object stays where
                        // it was; without it the passed object itself is moved under the slot.
                        GameObject objToAdd = objectToAdd;
                        if (cloneObject)
                        {
                            objToAdd = Instantiate(objectToAdd);
                        }

                        objToAdd.transform.SetParent(gameObject.transform);
                        objToAdd.transform.localPosition = new Vector3(0, 0, 0);
                        // Items in a single slot cannot be dragged out, and their image is hidden
                        // when disable is set.
                        objToAdd.GetComponent<DragHandeler>().enabledDrag = false;
                        objToAdd.GetComponent<UnityEngine.UI.RawImage>().enabled = !disable;
                        objToAdd.transform.localScale = Vector3.one;
                        _handlers.Add(objToAdd.GetComponent<DragHandeler>()); //добавляем в список объектов
                        return objToAdd;
                    }
                    else
                    {
                        GameObject objToAdd = objectToAdd;
                        if (cloneObject)
                        {
                            objToAdd = Instantiate(objectToAdd);
                        }
                        objToAdd.transform.SetParent(gameObject.transform);
                        objToAdd.transform.localPosition = new Vector3(0, 0, 0);
                        objToAdd.GetComponent<DragHandeler>().enabledDrag = false;
                        objToAdd.GetComponent<UnityEngine.UI.RawImage>().enabled = !disable;
                        objToAdd.transform.localScale = Vector3.one;
                        _handlers.Add(objToAdd.GetComponent<DragHandeler>());
                        return objToAdd;
                    }
                }
                else
                {
                    // A full multiple slot falls through and returns null.
                    if (_handlers.Count < count)
                    {
                        GameObject objToAdd = objectToAdd;
                        if (cloneObject)
                        {
                            objToAdd = Instantiate(objectToAdd);
                        }
                        objToAdd.transform.SetParent(gameObject.transform);
                        objToAdd.transform.localPosition = new Vector3(0, 0, 0);
                        objToAdd.transform.localScale =  Vector3.one;
                        _handlers.Add(objToAdd.GetComponent<DragHandeler>());
                        // With minCount 1, a lone item is locked; adding a second makes both
                        // draggable.
                        var countLocal = _handlers.Count;
                        for (int i = 0; i < countLocal; i++)
                        {
                            _handlers[i].enabledDrag = IsCountGreaterThanMinimum();
                        }
                        return objToAdd;
                    }
                }
            }
            return null;
        }
        protected internal bool IsCountGreaterThanMinimum()
        {
            return _handlers.Count > minCount;
        }

        /// <summary>
        /// Drops the first handler whose object matches, applies the minCount drag rule to the
        /// rest, and destroys objectToDelete whether or not it was in the list.
        /// </summary>
        protected internal void Remove(GameObject objectToDelete)
        {
            var count = _handlers.Count;
            for (int i = 0; i < count; i++)
                if (_handlers[i].gameObject == objectToDelete)
                {
                    _handlers.RemoveAt(i);
                    break;
                }
            var countLocal = _handlers.Count;
            for (int i = 0; i < countLocal; i++)
            {
                _handlers[i].enabledDrag = IsCountGreaterThanMinimum();
            }
            Destroy(objectToDelete);
        }

        /// <summary>
        /// Both sides are typed as object, so this is a reference comparison.
        /// </summary>
        protected internal bool Contains(object infoObject)
        {
            var count = _handlers.Count;
            for (int i = 0; i < count; i++)
            {
                if (_handlers[i].infoObject == infoObject)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
