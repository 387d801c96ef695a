/*
 * Moves a content RectTransform inside a viewport on up to two axes, driven by pointer drags and
 * optional scrollbars, with inertia after release, rubber-band overshoot past the ends and an
 * eased snap back. Pointer events come from the drag area. Begin-drag checks that the press lands
 * on scrollable content, each drag event turns the pointer delta into _dragSpeed, and end-drag
 * hands that speed to Update. Update runs inertia, elasticity and snap back in that order to get
 * this frame's speeds, adds them to the anchored position and refreshes the scrollbars. Per-axis
 * OrthoBool flags move from the post-drag phase to the snap-back phase as speed dies away, and
 * OnScrollStop is raised as they clear. Enabling the component subscribes, resets and measures the
 * content, and disabling undoes this so the next enable starts fresh.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UISystem
{
    /// <summary>
    /// ScrollView
    /// </summary>
    public class UIScrollView : UIBehaviour
    {
        #region configs
        /// <summary>
        /// Which way the content runs from its pinned edge on the vertical axis. None turns off
        /// vertical scrolling, leaves the vertical anchors stretched and hides the vertical
        /// scrollbar.
        /// </summary>
        public enum VerticalDirection
        {
            None = -1,
            TopToBottom = 0,
            BottomToTop = 1
        }

        /// <summary>
        /// Which way the content runs from its pinned edge on the horizontal axis. None turns off
        /// horizontal scrolling, leaves the horizontal anchors stretched and hides the horizontal
        /// scrollbar.
        /// </summary>
        public enum HorizontalDirection
        {
            None = -1,
            LeftToRight = 0,
            RightToLeft = 1
        }

        /// <summary>
        /// Duration in seconds of the eased snap-back animation, and the divisor that turns elapsed
        /// time into progress. Above zero, the content may overshoot the ends with damped speed. At
        /// zero it stops on the bounds instead, and ShouldStartDrag refuses drags on axes where the
        /// content is smaller than the viewport.
        /// </summary>
        [Range(0f, 5f)]
        [Tooltip("Elasticity rate (s):\n0 - snap back immediately")]
        [SerializeField]
        protected float _elasticity = 0.2f;

        /// <summary>
        /// Inertia loss per frame: UpdateWithInertia multiplies the speed by sqrt(1 - rate²) every
        /// frame. At 0.4 that keeps about 0.917 of the speed (sqrt 0.84), 1 stops it at once, and 0
        /// never slows it. The decay counts frames, not seconds.
        /// </summary>
        [Range(0f, 1f)]
        [Tooltip("Deceeleration rate:\n0 - scroll until scroll end\n1 - stop immediately")]
        [SerializeField]
        protected float _decelerationRate = 0.4f;

        /// <summary>
        /// When the viewport is larger than the content on a scrolling axis, a drag there is
        /// accepted only if this is set and _elasticity is above zero, so small content can be
        /// pulled and then springs back.
        /// </summary>
        [SerializeField]
        protected bool _elasticSnapOnSmallContentSize = true;

        /// <summary>
        /// Squared per-frame speed below which inertia ends on an axis and snap back takes over.
        /// With 16, that is a speed under 4 units per frame. Squaring ignores the sign without
        /// needing a square root.
        /// </summary>
        [SerializeField]
        protected float INERTIA_SPEED_THRESHOLD_SQR = 16f;

        /// <summary>
        /// Squared speed below which an overshooting axis stops being damped after release and
        /// starts snapping back. With the default 16, that is a speed under 4 units per frame.
        /// </summary>
        [SerializeField]
        protected float ELASTICITY_SPEED_THRESHOLD_SQR = 16f;

        #endregion

        #region scrollbar

        /// <summary>
        /// AutoHide shows an overflowing scrollbar only from drag start until scroll stop.
        /// Permanent keeps it shown whenever the content overflows. With either behaviour, a bar
        /// whose size reaches 1 is hidden.
        /// </summary>
        public enum ScrollBarBehaviour
        {
            AutoHide,
            Permanent
        }

        #endregion

        #region data

        /// <summary>
        /// Source of the begin, drag and end pointer events. Subscribe skips it when null, and then
        /// the content can only be moved through the scrollbars.
        /// </summary>
        [SerializeField]
        protected UIDragAreaView _dragArea;

        /// <summary>
        /// Visible window. Its rect size is compared with the content size for the bounds, the
        /// scrollbar sizes and the elastic damping.
        /// </summary>
        [SerializeField]
        protected RectTransform _viewport;

        /// <summary>
        /// The rect that moves. Clear reads it without a null check and rewrites its anchors, pivot
        /// and sizeDelta. Every scroll step writes its anchoredPosition.
        /// </summary>
        [SerializeField]
        protected RectTransform _content;

        [SerializeField]
        protected RectTransform _mask;

        /// <summary>
        /// Optional. Every use is guarded by a null check, and with no scrollbar only dragging
        /// moves this axis.
        /// </summary>
        [SerializeField]
        protected Scrollbar _horizontalScrollBar;

        [SerializeField]
        protected ScrollBarBehaviour _horizontalScrollBarBehaviour;

        [SerializeField]
        protected Scrollbar _verticalScrollBar;

        [SerializeField]
        protected ScrollBarBehaviour _verticalScrollBarBehaviour;

        [Header("Scroll configs")]
        [SerializeField]
        protected HorizontalDirection _scrollHorizontalDirection;

        [SerializeField]
        protected VerticalDirection _scrollVerticalDirection;

        #endregion

        #region drag_config

        /// <summary>
        /// Fraction of the viewport length at which the overshoot damping reaches full strength.
        /// For a 400-unit viewport, speed is scaled by 1 - overshoot/180, so 90 units of overshoot
        /// halves it and 180 or more stops it.
        /// </summary>
        protected const float DRAG_ELASTICITY_OFFSET_PERCENT = 0.45f;

        #endregion

        #region drag_data

        /// <summary>
        /// True between an accepted begin-drag and its end-drag. Drag events are ignored without
        /// it, and Update does nothing while it is set.
        /// </summary>
        protected bool _isDragInProgress = false;

        /// <summary>
        /// Per-axis flag for the inertia phase after release. HandleEndDrag sets it on both axes.
        /// Each axis clears when it stops at a bound or hands off to snap back.
        /// </summary>
        protected OrthoBool _postDragUpdateInProgress = OrthoBool.False;

        /// <summary>
        /// Per-axis flag for the eased return animation. While either this flag or the post-drag
        /// flag has an axis set, Update keeps stepping the content.
        /// </summary>
        protected OrthoBool _snapBackUpdateInProgress = OrthoBool.False;

        /// <summary>
        /// Pointer position of the previous drag event, used to turn the next event into a delta.
        /// </summary>
        protected Vector2 _prevDragPosition = Vector2.zero;

        /// <summary>
        /// Movement added to anchoredPosition on the next step. It holds the last pointer delta
        /// while dragging, then the decaying inertia speed, or a one-off jump from a scrollbar
        /// change.
        /// </summary>
        protected Vector2 _dragSpeed = Vector2.zero;

        /// <summary>
        /// This frame's movement from the snap-back animation. UpdateContentPosition adds it to
        /// _dragSpeed.
        /// </summary>
        protected Vector2 _snapBackSpeed = Vector2.zero;

        /// <summary>
        /// Signed total that the snap back removes over its run. The content moves by minus this
        /// value as the eased progress goes from 0 to 1.
        /// </summary>
        protected Vector2 _snapBackDistance = Vector2.zero;

        /// <summary>
        /// Seconds elapsed in each axis's snap back, clamped to _elasticity.
        /// </summary>
        protected Vector2 _snapBackTime = Vector2.zero;

        /// <summary>
        /// Eased fraction of each axis's snap back. At 0 it marks the first frame, where the
        /// overshoot is measured. At 1 or more the snap back ends.
        /// </summary>
        protected Vector2 _snapBackProgress = Vector2.zero;

        protected float _dragStartTime = 0;

        /// <summary>
        /// Held while this view writes the horizontal scrollbar or reacts to a change in it. This
        /// keeps the scrollbar's change callback and UpdateScrollBar from feeding back into each
        /// other.
        /// </summary>
        protected bool _horizontalValueLocked = false;

        protected bool _verticalValueLocked = false;

        /// <summary>
        /// Last horizontal scrollbar value seen. A user change becomes content movement through its
        /// difference from this value.
        /// </summary>
        protected float _horizontalScrollBarValue = 0;

        protected float _verticalScrollBarValue = 0;

        /// <summary>
        /// Re-entrance guard for UpdateScrollState.
        /// </summary>
        protected bool _scrollValueLocked = false;

        /// <summary>
        /// Extra offset that UpdateScrollState adds to anchoredPosition and then resets. Nothing in
        /// this class sets it to a non-zero value.
        /// </summary>
        protected Vector2 _anchoredPositionDelta = Vector2.zero;

        #endregion

        #region main_data

        /// <summary>
        /// Content rect size cached by CacheTotalSize. It is the basis for the bounds, the
        /// scrollbar sizes and the drag hit test.
        /// </summary>
        protected Vector2 _totalContentSize = Vector2.zero;

        /// <summary>
        /// Content size minus viewport size on each axis, negative when the content fits inside. It
        /// scales scrollbar values to distances.
        /// </summary>
        protected Vector2 _totalScrollableSize = Vector2.zero;

        /// <summary>
        /// Makes Init run once per enable. OnDisable resets it.
        /// </summary>
        protected bool _inited = false;

        /// <summary>
        /// Keeps Subscribe and Unsubscribe from attaching or detaching the handlers twice.
        /// </summary>
        protected bool _subscribed = false;

        #endregion

        #region events

        /// <summary>
        /// Starts as an empty delegate, so Invoke needs no null check. Subscribers hold no
        /// reference to it, so they cannot remove it.
        /// </summary>
        protected Action _onScrollStop = () => { };

        public event Action OnScrollStop
        {
            // Removing before adding means a handler added several times is still registered only
            // once.
            add
            {
                _onScrollStop -= value;
                _onScrollStop += value;
            }

            remove
            {
                _onScrollStop -= value;
            }
        }

        /// <summary>
        /// Same pattern as _onScrollStop. It is raised at the start of each accepted drag.
        /// </summary>
        protected Action _onScrollStart = () => { };

        public event Action OnScrollStart
        {
            add
            {
                _onScrollStart -= value;
                _onScrollStart += value;
            }

            remove
            {
                _onScrollStart -= value;
            }
        }

        #endregion

        #region base

        /// <summary>
        /// Sealed. Init does the one-time setup for this enable.
        /// </summary>
        protected override sealed void OnEnable()
        {
            base.OnEnable();
            Init();
        }

        /// <summary>
        /// Unsubscribes, resets all scroll state and clears _inited, so the next enable runs the
        /// full Init again.
        /// </summary>
        protected override sealed void OnDisable()
        {
            Unsubscribe();
            Clear();
            _inited = false;

            base.OnDisable();
        }

        /// <summary>
        /// Re-measures the content and resizes the scrollbars whenever this rect changes size, then
        /// refreshes the scrollbar values. It is skipped while this object is itself inactive.
        /// </summary>
        protected override sealed void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            if (gameObject.activeSelf)
            {
                UpdateInternalLayout();
                OnInternalLayoutUpdated();
            }
        }

        #endregion

        #region lifecycle

        /// <summary>
        /// The order matters. Subscribing comes first. Clear then fixes the content's anchors and
        /// size. Only after that is the size cached and the scrollbars sized from it, and finally
        /// the scroll state is refreshed.
        /// </summary>
        protected void Init()
        {
            if (!_inited)
            {
                Subscribe();
                Clear();

                UpdateInternalLayout();
                OnInternalLayoutUpdated();

                _inited = true;
            }
        }

        protected virtual void Subscribe()
        {
            if (!_subscribed)
            {
                if(_dragArea != null)
                {
                    _dragArea.BeginDragEvent += HandleBeginDrag;
                    _dragArea.DragEvent += HandleDrag;
                    _dragArea.EndDragEvent += HandleEndDrag;
                }

                if (_horizontalScrollBar != null)
                {
                    _horizontalScrollBar.onValueChanged.AddListener(OnHorizontalScrollBarValueChanged);
                }

                if (_verticalScrollBar != null)
                {
                    _verticalScrollBar.onValueChanged.AddListener(OnVerticalScrollBarValueChanged);
                }

                _subscribed = true;
            }
        }

        /// <summary>
        /// RemoveAllListeners clears every runtime listener on each scrollbar's onValueChanged, not
        /// only the ones Subscribe added.
        /// </summary>
        protected virtual void Unsubscribe()
        {
            if (_subscribed)
            {
                if(_dragArea != null)
                {
                    _dragArea.BeginDragEvent -= HandleBeginDrag;
                    _dragArea.DragEvent -= HandleDrag;
                    _dragArea.EndDragEvent -= HandleEndDrag;
                }

                if (_horizontalScrollBar != null)
                {
                    _horizontalScrollBar.onValueChanged.RemoveAllListeners();
                }

                if (_verticalScrollBar != null)
                {
                    _verticalScrollBar.onValueChanged.RemoveAllListeners();
                }

                _subscribed = false;
            }
        }

        /// <summary>
        /// The size is cached first because SetupScrollBar divides the viewport size by it.
        /// </summary>
        protected virtual void UpdateInternalLayout()
        {
            CacheTotalSize();
            SetupScrollBar();
        }

        protected virtual void OnInternalLayoutUpdated()
        {
            UpdateScrollState();
        }

        /// <summary>
        /// Resets all drag, inertia and snap-back state and hides both scrollbars. It then pins the
        /// content: anchors are stretched and the pivot centred by default, and on each scrolling
        /// axis the pivot and anchors move to the leading edge. At anchoredPosition 0 the content's
        /// start then sits at its parent's start.
        /// </summary>
        public virtual void Clear()
        {
            _isDragInProgress = false;
            _postDragUpdateInProgress = GetStripedOrtho(false);
            _snapBackUpdateInProgress = GetStripedOrtho(false);
            _prevDragPosition = Vector2.zero;
            _dragSpeed = Vector2.zero;
            _snapBackSpeed = Vector2.zero;
            _snapBackDistance = Vector2.zero;
            _snapBackTime = Vector2.zero;
            _snapBackProgress = Vector2.zero;
            _dragStartTime = 0;
            _horizontalValueLocked = false;
            _verticalValueLocked = false;
            _horizontalScrollBarValue = 0;
            _verticalScrollBarValue = 0;

            if (_horizontalScrollBar != null)
            {
                _horizontalScrollBar.gameObject.SetActive(false);
            }

            if (_verticalScrollBar != null)
            {
                _verticalScrollBar.gameObject.SetActive(false);
            }

            _scrollValueLocked = false;
            _anchoredPositionDelta = Vector2.zero;
            _totalContentSize = Vector2.zero;
            _totalScrollableSize = Vector2.zero;

            // Captured before the anchors change. On a scrolling axis the anchors collapse to a
            // single point, where sizeDelta equals the rect size. Writing contentSize back
            // therefore keeps the content's current extent on that axis.
            var contentSize = _content.rect.size;
            var sizeDelta = contentSize - _content.sizeDelta;
            _content.sizeDelta = Vector2.zero;
            _content.anchoredPosition = Vector2.zero;
            _content.pivot = new Vector2(0.5f, 0.5f);
            _content.anchorMin = Vector2.zero;
            _content.anchorMax = Vector2.one;

            switch (_scrollHorizontalDirection)
            {
                // Pinned to the left edge. Scrolling forward moves the content left, so
                // anchoredPosition.x runs from 0 down to -(content - viewport).
                case HorizontalDirection.LeftToRight:
                    _content.pivot = new Vector2(0, _content.pivot.y);
                    _content.anchorMin = new Vector2(0, _content.anchorMin.y);
                    _content.anchorMax = new Vector2(0, _content.anchorMax.y);
                    
                    if (_horizontalScrollBar != null)
                    {
                        _horizontalScrollBar.direction = Scrollbar.Direction.LeftToRight;
                    }
                    break;
                // Pinned to the right edge, so anchoredPosition.x runs from 0 up to content -
                // viewport.
                case HorizontalDirection.RightToLeft:
                    _content.pivot = new Vector2(1, _content.pivot.y);
                    _content.anchorMin = new Vector2(1, _content.anchorMin.y);
                    _content.anchorMax = new Vector2(1, _content.anchorMax.y);

                    if (_horizontalScrollBar != null)
                    {
                        _horizontalScrollBar.direction = Scrollbar.Direction.RightToLeft;
                    }
                    break;
                case HorizontalDirection.None:
                    if (_horizontalScrollBar != null)
                    {
                        _horizontalScrollBar.gameObject.SetActive(false);
                    }
                    break;
            }

            switch (_scrollVerticalDirection)
            {
                // Pinned to the top. Scrolling down moves the content up, so anchoredPosition.y
                // runs from 0 up to content - viewport.
                case VerticalDirection.TopToBottom:
                    _content.pivot = new Vector2(_content.pivot.x, 1);
                    _content.anchorMin = new Vector2(_content.anchorMin.x, 1);
                    _content.anchorMax = new Vector2(_content.anchorMax.x, 1);

                    if (_verticalScrollBar != null)
                    {
                        _verticalScrollBar.direction = Scrollbar.Direction.TopToBottom;
                    }
                    break;
                // Pinned to the bottom, so anchoredPosition.y runs from 0 down to -(content -
                // viewport).
                case VerticalDirection.BottomToTop:
                    _content.pivot = new Vector2(_content.pivot.x, 0);
                    _content.anchorMin = new Vector2(_content.anchorMin.x, 0);
                    _content.anchorMax = new Vector2(_content.anchorMax.x, 0);

                    if (_verticalScrollBar != null)
                    {
                        _verticalScrollBar.direction = Scrollbar.Direction.BottomToTop;
                    }
                    break;
                case VerticalDirection.None:
                    if (_verticalScrollBar != null)
                    {
                        _verticalScrollBar.gameObject.SetActive(false);
                    }
                    break;
            }

            // The content was pinned on this axis above, so its sizeDelta now equals its width.
            if (_scrollHorizontalDirection != HorizontalDirection.None)
            {
                sizeDelta.x = contentSize.x;
            }

            if (_scrollVerticalDirection != VerticalDirection.None)
            {
                sizeDelta.y = contentSize.y;
            }

            _content.sizeDelta = sizeDelta;
        }

        /// <summary>
        /// Builds a pair with the same value on both axes. Clear, OnDragBegan and HandleEndDrag all
        /// build their flag pairs through this virtual method.
        /// </summary>
        protected virtual OrthoBool GetStripedOrtho(bool value)
        {
            return new OrthoBool(value, value);
        }

        #endregion

        #region update

        /// <summary>
        /// Runs only after release, because drag events move the content directly while a drag is
        /// in progress. While no axis is in inertia or snap back, nothing is done.
        /// </summary>
        private void Update()
        {
            if (!_isDragInProgress && ShouldUpdateScrollManualy())
            {
                PreContenUpdate();
                UpdateContentPosition();
                UpdateScrollState();
                PostContentUpdate();
            }
        }

        protected virtual bool ShouldUpdateScrollManualy()
        {
            return _postDragUpdateInProgress.IsAny() || _snapBackUpdateInProgress.IsAny();
        }

        /// <summary>
        /// The order matters. Inertia first decays the speed and may hand an axis to snap back.
        /// Elasticity then damps any overshoot of the predicted position. Snap back then computes
        /// this frame's return speed from the updated flags.
        /// </summary>
        protected virtual void PreContenUpdate()
        {
            UpdateWithInertia();
            UpdateWithElasticity();
            UpdateSnapBack();
        }

        protected virtual void PostContentUpdate()
        {
        }

        /// <summary>
        /// Hides AutoHide scrollbars, then raises OnScrollStop. It is called whenever all post-drag
        /// axes, or all snap-back axes, have cleared, so one release can raise the event more than
        /// once.
        /// </summary>
        protected void HandleScrollStop()
        {
            UpdateScrollBarOnDragEnded();
            _onScrollStop.Invoke();
        }

        #endregion

        #region scrollstate

        /// <summary>
        /// Reads the content's current rect size. UpdateInternalLayout calls it before
        /// SetupScrollBar.
        /// </summary>
        protected virtual void CacheTotalSize()
        {
            _totalContentSize = _content.rect.size;
        }

        /// <summary>
        /// Applies any pending _anchoredPositionDelta, then pushes the content position to the
        /// scrollbars. _scrollValueLocked makes a nested call return at once.
        /// </summary>
        protected void UpdateScrollState()
        {
            if (!CanUpdateScrollState())
            {
                return;
            }

            _scrollValueLocked = true;
            PreScrollStateUpdate();

            if (_anchoredPositionDelta != Vector2.zero)
            {
                var ap = _content.anchoredPosition;
                ap += _anchoredPositionDelta;

                _content.anchoredPosition = ap;
            }

            UpdateScrollBar();
            _anchoredPositionDelta = Vector2.zero;

            _scrollValueLocked = false;
        }

        protected virtual bool CanUpdateScrollState()
        {
            return !_scrollValueLocked;
        }

        protected virtual void PreScrollStateUpdate()
        {
        }

        #endregion

        #region drag_handling

        /// <summary>
        /// A rejected press leaves _isDragInProgress false, so the drag and end-drag events that
        /// follow are ignored. OnScrollStart fires before the drag state is set up.
        /// </summary>
        void HandleBeginDrag(PointerEventData pointerData)
        {
            if (!ShouldStartDrag(pointerData))
            {
                return;
            }

            _onScrollStart.Invoke();

            OnDragBegan();

            _prevDragPosition = pointerData.position;

            UpdateScrollBarOnDragBegan();
        }

        /// <summary>
        /// Grabbing the content cancels any running inertia or snap back on both axes. _dragSpeed
        /// keeps its value until the first drag event overwrites it.
        /// </summary>
        protected virtual void OnDragBegan()
        {
            _isDragInProgress = true;

            _snapBackUpdateInProgress = GetStripedOrtho(false);
            _postDragUpdateInProgress = GetStripedOrtho(false);

            _snapBackSpeed = Vector2.zero;
            _snapBackDistance = Vector2.zero;

            _dragStartTime = Time.time;
        }

        /// <summary>
        /// The speed is the raw screen-space pointer delta since the previous event, applied
        /// unscaled as anchoredPosition units. It is damped before the move, so pulling past a
        /// bound gets stiffer.
        /// </summary>
        void HandleDrag(PointerEventData pointerData)
        {
            if (!_isDragInProgress)
            {
                return;
            }

            _dragSpeed = pointerData.position - _prevDragPosition;

            OnDragUpdate();
            UpdateScrollState();

            _prevDragPosition = pointerData.position;
        }

        /// <summary>
        /// Damps _dragSpeed by the overshoot the move would cause, then applies it.
        /// </summary>
        protected virtual void OnDragUpdate()
        {
            UpdateWithElasticity();
            UpdateContentPosition();
        }

        /// <summary>
        /// The last drag event's speed becomes the starting inertia speed. Both axes enter the
        /// post-drag phase, and Update takes over on the next frame.
        /// </summary>
        void HandleEndDrag(PointerEventData pointerData)
        {
            if (!_isDragInProgress)
            {
                return;
            }

            UpdateScrollState();
            _isDragInProgress = false;

            _postDragUpdateInProgress = GetStripedOrtho(true);
        }

        /// <summary>
        /// Accepts the press only if it lands inside the content rect on every scrolling axis. On
        /// an axis where the content is smaller than the viewport, elastic snapping must also be on
        /// with _elasticity above zero. With no scrolling axis, the point only has to map into the
        /// content's plane.
        /// </summary>
        protected bool ShouldStartDrag(PointerEventData data)
        {
            Vector2 postition = Vector2.zero;
            // Local coordinates are measured from the content's pivot, which Clear placed on the
            // leading edge of each scrolling axis.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(_content, data.position, data.pressEventCamera, out postition))
            {
                return false;
            }

            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                    // Along x the content spans 0..sizeDelta.x from its left pivot. Across, the
                    // rect's centre sits at size*(0.5 - pivot) from the pivot, so a point more
                    // than half the content height from it is outside.
                    if (postition.x < 0 || postition.x > _content.sizeDelta.x || Math.Abs(postition.y - _content.rect.size.y * (0.5f - _content.pivot.y)) > _totalContentSize.y / 2)
                    {
                        return false;
                    }
                    
                    // There is nothing to scroll on this axis, so the drag is allowed only if the
                    // content can be pulled and then snap back.
                    if (_viewport.rect.size.x > _totalContentSize.x)
                    {
                        if (!_elasticSnapOnSmallContentSize || _elasticity == 0)
                        {
                            return false;
                        }
                    }
                    break;
                case HorizontalDirection.RightToLeft:
                    // The pivot is on the right edge, so the content spans -sizeDelta.x..0.
                    if (postition.x > 0 || postition.x < -_content.sizeDelta.x || Math.Abs(postition.y - _content.rect.size.y * (0.5f - _content.pivot.y)) > _totalContentSize.y / 2)
                    {
                        return false;
                    }
                    
                    if (_viewport.rect.size.x > _totalContentSize.x)
                    {
                        if (!_elasticSnapOnSmallContentSize || _elasticity == 0)
                        {
                            return false;
                        }
                    }
                    break;
            }

            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                    // The pivot is on the top edge, so the content spans -sizeDelta.y..0.
                    if (postition.y > 0 || postition.y < -_content.sizeDelta.y || Math.Abs(postition.x - _content.rect.size.x * (0.5f - _content.pivot.x)) > _totalContentSize.x / 2)
                    {
                        return false;
                    }

                    if (_viewport.rect.size.y > _totalContentSize.y)
                    {
                        if (!_elasticSnapOnSmallContentSize || _elasticity == 0)
                        {
                            return false;
                        }
                    }
                    break;
                case VerticalDirection.BottomToTop:
                    // The pivot is on the bottom edge, so the content spans 0..sizeDelta.y.
                    if (postition.y < 0 || postition.y > _content.sizeDelta.y || Math.Abs(postition.x - _content.rect.size.x * (0.5f - _content.pivot.x)) > _totalContentSize.x / 2)
                    {
                        return false;
                    }

                    if (_viewport.rect.size.y > _totalContentSize.y)
                    {
                        if (!_elasticSnapOnSmallContentSize || _elasticity == 0)
                        {
                            return false;
                        }
                    }
                    break;
            }
            
            return true;
        }

        #endregion

        #region inertia

        /// <summary>
        /// Adds the drag speed plus the snap-back speed to anchoredPosition on scrolling axes only.
        /// An axis with direction None never moves, even if its speed is non-zero.
        /// </summary>
        protected virtual void UpdateContentPosition()
        {
            var ap = _content.anchoredPosition;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                case HorizontalDirection.RightToLeft:
                    ap += Vector2.Scale(_dragSpeed + _snapBackSpeed, Vector2.right);
                    break;
            }

            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                case VerticalDirection.BottomToTop:
                    ap += Vector2.Scale(_dragSpeed + _snapBackSpeed, Vector2.up);
                    break;
            }

            _content.anchoredPosition = ap;
        }

        #endregion

        #region elasticity

        /// <summary>
        /// Reduces _dragSpeed on any axis whose next position would overshoot a bound. While
        /// dragging with _elasticity above zero, the speed is scaled down by the size of the
        /// overshoot. With zero elasticity the overshoot is subtracted, so the content stops on the
        /// bound. After release the same damping runs, and an axis that has slowed enough is handed
        /// to snap back.
        /// </summary>
        protected void UpdateWithElasticity()
        {
            var shouldUpdate = Vector2.zero;
            var valid = ShouldUpdateSpeedWithElasticity(ref shouldUpdate);
            if (_isDragInProgress && valid.IsAny())
            {
                if (valid.x)
                {
                    switch (_scrollHorizontalDirection)
                    {
                        case HorizontalDirection.LeftToRight:
                        case HorizontalDirection.RightToLeft:
                            {
                                if (_elasticity > 0)
                                {
                                    // For example, with a 400-unit viewport and 90 units of
                                    // overshoot: 90/180 = 0.5, so the speed is halved. At 180 or
                                    // more the ratio clamps to 1 and the speed drops to 0.
                                    var normRatio = Math.Abs(shouldUpdate.x) / (_viewport.rect.size.x * DRAG_ELASTICITY_OFFSET_PERCENT);
                                    normRatio = 1 - Mathf.Clamp(normRatio, 0, 1);
                                    _dragSpeed.x *= normRatio;
                                }
                                else
                                {
                                    // Subtracting the overshoot lands the content exactly on the
                                    // bound. If that would reverse the speed, the content is
                                    // already past the bound and simply stops. For example,
                                    // LeftToRight at x -3 moving +8 overshoots by 5, so the speed
                                    // becomes 3 and the new x is 0.
                                    var prev = _dragSpeed.x > 0f;
                                    _dragSpeed.x = _dragSpeed.x - shouldUpdate.x;

                                    if (_dragSpeed.x > 0f != prev)
                                    {
                                        _dragSpeed.x = 0f;
                                    }
                                }
                            }
                            break;
                    }
                }

                if (valid.y)
                {
                    switch (_scrollVerticalDirection)
                    {
                        case VerticalDirection.TopToBottom:
                        case VerticalDirection.BottomToTop:
                            {
                                if (_elasticity > 0)
                                {
                                    var normRatio = Math.Abs(shouldUpdate.y) / (_viewport.rect.size.y * DRAG_ELASTICITY_OFFSET_PERCENT);
                                    normRatio = 1 - Mathf.Clamp(normRatio, 0, 1);
                                    _dragSpeed.y *= normRatio;
                                }
                                else
                                {
                                    var prev = _dragSpeed.y > 0f;
                                    _dragSpeed.y = _dragSpeed.y - shouldUpdate.y;

                                    if (_dragSpeed.y > 0f != prev)
                                    {
                                        _dragSpeed.y = 0f;
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            // After release, overshooting axes keep being damped until they are slow enough. The
            // leftover speed then seeds the snap-back distance.
            if (_postDragUpdateInProgress.IsAny() && valid.IsAny())
            {
                if (_postDragUpdateInProgress.x && valid.x)
                {
                    switch (_scrollHorizontalDirection)
                    {
                        case HorizontalDirection.LeftToRight:
                        case HorizontalDirection.RightToLeft:
                            {
                                if (_elasticity > 0)
                                {
                                    var normRatio = Math.Abs(shouldUpdate.x) / (_viewport.rect.size.x * DRAG_ELASTICITY_OFFSET_PERCENT);
                                    normRatio = 1 - Mathf.Clamp(normRatio, 0, 1);
                                    _dragSpeed.x *= normRatio;

                                    // Below the threshold this axis leaves inertia. Its remaining
                                    // speed becomes the start of the snap-back distance, and the
                                    // overshoot is added on the next step.
                                    if (_dragSpeed.x * _dragSpeed.x < ELASTICITY_SPEED_THRESHOLD_SQR)
                                    {
                                        _postDragUpdateInProgress.x = false;
                                        _snapBackUpdateInProgress.x = true;

                                        _snapBackTime.x = 0;
                                        _snapBackProgress.x = 0;
                                        _snapBackDistance.x = _dragSpeed.x;

                                        _dragSpeed.x = 0;
                                    }
                                }
                                else
                                {
                                    // With zero elasticity, this axis's post-drag phase ends at
                                    // the bound. If the other axis has also finished, the scroll
                                    // stops.
                                    var prev = _dragSpeed.x > 0f;
                                    _dragSpeed.x = _dragSpeed.x - shouldUpdate.x;

                                    if (_dragSpeed.x > 0f != prev)
                                    {
                                        _dragSpeed.x = 0f;
                                    }

                                    _postDragUpdateInProgress.x = false;

                                    if (_postDragUpdateInProgress.IsFalse())
                                    {
                                        HandleScrollStop();
                                    }
                                }
                            }
                            break;
                    }
                }

                if (_postDragUpdateInProgress.y && valid.y)
                {
                    switch (_scrollVerticalDirection)
                    {
                        case VerticalDirection.TopToBottom:
                        case VerticalDirection.BottomToTop:
                            {
                                if (_elasticity > 0)
                                {
                                    var normRatio = Math.Abs(shouldUpdate.y) / (_viewport.rect.size.y * DRAG_ELASTICITY_OFFSET_PERCENT);
                                    normRatio = 1 - Mathf.Clamp(normRatio, 0, 1);
                                    _dragSpeed.y *= normRatio;

                                    if (_dragSpeed.y * _dragSpeed.y < ELASTICITY_SPEED_THRESHOLD_SQR)
                                    {
                                        _postDragUpdateInProgress.y = false;
                                        _snapBackUpdateInProgress.y = true;

                                        _snapBackTime.y = 0;
                                        _snapBackProgress.y = 0;
                                        _snapBackDistance.y = _dragSpeed.y;

                                        _dragSpeed.y = 0;
                                    }
                                }
                                else
                                {
                                    var prev = _dragSpeed.y > 0f;
                                    _dragSpeed.y = _dragSpeed.y - shouldUpdate.y;

                                    if (_dragSpeed.y > 0f != prev)
                                    {
                                        _dragSpeed.y = 0f;
                                    }

                                    _postDragUpdateInProgress.y = false;

                                    if (_postDragUpdateInProgress.IsFalse())
                                    {
                                        HandleScrollStop();
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        protected virtual bool CanUpdateSnapBack()
        {
            return _snapBackUpdateInProgress.IsAny();
        }

        /// <summary>
        /// Each snap-back axis animates a return over _elasticity seconds with EaseQuadInOut. On
        /// its first frame it measures the current overshoot: if the axis is within its bounds the
        /// animation ends at once, otherwise the overshoot is added to the distance. Each frame's
        /// speed is distance × (previous progress - new progress), so the total move over the run
        /// is minus the distance.
        /// </summary>
        private void UpdateSnapBack()
        {
            //snap back active
            if (CanUpdateSnapBack())
            {
                if (_snapBackUpdateInProgress.x)
                {
                    if (_snapBackProgress.x == 0)
                    {
                        var speedToUpdate = Vector2.zero;
                        // _dragSpeed is zero by now, so the predicted position is the current one
                        // and the delta is the present overshoot.
                        if (ShouldUpdateSpeedWithElasticity(ref speedToUpdate).x)
                        {
                            _snapBackDistance.x += speedToUpdate.x;
                        }
                        else
                        {
                            _snapBackProgress.x = 1;
                        }

                        _snapBackSpeed.x = 0;
                    }

                    //snap back complete
                    if (_snapBackProgress.x >= 1)
                    {
                        _snapBackUpdateInProgress.x = false;
                        _snapBackSpeed.x = 0;
                        _snapBackDistance.x = 0;
                    }

                    if (_snapBackUpdateInProgress.x)
                    {
                        // Clamping makes the final frame's progress exactly 1, which the
                        // completion check treats as done on the following frame.
                        _snapBackTime.x += Time.deltaTime;
                        _snapBackTime.x = Mathf.Clamp(_snapBackTime.x, 0, _elasticity);

                        // For example, with _elasticity 0.2, a distance of 50 and a first frame of
                        // 0.05 s: t = 0.25 gives progress 0.1, so the speed is 50 × (0 - 0.1) =
                        // -5.
                        var progress = EaseQuadInOut(_snapBackTime.x / _elasticity);
                        var prev = _snapBackProgress.x - progress;
                        _snapBackSpeed.x = _snapBackDistance.x * prev;

                        _snapBackProgress.x = progress;
                    }
                }

                if (_snapBackUpdateInProgress.y)
                {
                    if (_snapBackProgress.y == 0)
                    {
                        var speedToUpdate = Vector2.zero;
                        if (ShouldUpdateSpeedWithElasticity(ref speedToUpdate).y)
                        {
                            _snapBackDistance.y += speedToUpdate.y;
                        }
                        else
                        {
                            _snapBackProgress.y = 1;
                        }

                        _snapBackSpeed.y = 0;
                    }

                    //snap back complete
                    if (_snapBackProgress.y >= 1)
                    {
                        _snapBackUpdateInProgress.y = false;
                        _snapBackSpeed.y = 0;
                        _snapBackDistance.y = 0;
                    }

                    if (_snapBackUpdateInProgress.y)
                    {
                        _snapBackTime.y += Time.deltaTime;
                        _snapBackTime.y = Mathf.Clamp(_snapBackTime.y, 0, _elasticity);

                        var progress = EaseQuadInOut(_snapBackTime.y / _elasticity);
                        var prev = _snapBackProgress.y - progress;
                        _snapBackSpeed.y = _snapBackDistance.y * prev;

                        _snapBackProgress.y = progress;
                    }
                }

                // Raises scroll stop as soon as no axis is snapping back, even if the other axis
                // is still in inertia.
                if (_snapBackUpdateInProgress.IsFalse())
                {
                    HandleScrollStop();
                }
            }
        }

        /// <summary>
        /// Predicts the next position (anchoredPosition + _dragSpeed + _snapBackSpeed) and reports,
        /// per axis, whether it lies past the start (head) or end (tail) bound, writing the signed
        /// overshoot into delta. The comparers and the evaluator carry each direction's sign
        /// convention. On an axis with direction None, the default head comparer reports true, and
        /// the delta there is just the predicted position.
        /// </summary>
        private OrthoBool ShouldUpdateSpeedWithElasticity(ref Vector2 delta)
        {
            Vector2 mask = Vector2.zero;
            Vector2 clampMask = Vector2.zero;
            Func<Vector2, bool> headComparer = (Vector2 v) => true;
            Func<Vector2, bool> tailComparer = (Vector2 v) => true;
            Func<Vector2, Vector2, Vector2, Vector2> deltaEvaluator = (v1, v2, v3) => Vector2.zero;

            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                    mask = Vector2.right;
                    clampMask = Vector2.right;

                    headComparer = v => v.x > 0;
                    tailComparer = v => v.x < 0;
                    // The evaluator gives content width + position - min(viewport, content), which
                    // goes below zero once the content's right end passes the viewport's right
                    // edge. For example, content 1000, viewport 400 and predicted x -605 give -5.
                    deltaEvaluator = (v1, v2, v3) => v1 + v2 - v3;
                    break;
                case HorizontalDirection.RightToLeft:
                    mask = Vector2.left;
                    clampMask = Vector2.right;

                    headComparer = v => v.x < 0;
                    tailComparer = v => v.x > 0;
                    // The evaluator gives min(viewport, content) - content + position, which goes
                    // above zero once x passes content - viewport.
                    deltaEvaluator = (v1, v2, v3) => v3 - v1 + v2;
                    break;
            }

            var hd = delta;
            var valid1 = ShouldUpdateSpeedWithElasticitySingleDirection(ref hd, mask, clampMask, headComparer, tailComparer, deltaEvaluator);
            delta.x = hd.x;

            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                    mask = Vector2.down;
                    clampMask = Vector2.up;

                    headComparer = v => v.y < 0;
                    tailComparer = v => v.y > 0;
                    // The evaluator gives min(viewport, content) - content + position, which goes
                    // above zero once y passes content - viewport.
                    deltaEvaluator = (v1, v2, v3) => v3 - v1 + v2;
                    break;
                case VerticalDirection.BottomToTop:
                    mask = Vector2.up;
                    clampMask = Vector2.up;

                    headComparer = v => v.y > 0;
                    tailComparer = v => v.y < 0;
                    // The evaluator gives content height + position - min(viewport, content),
                    // which goes below zero once y drops below viewport - content.
                    deltaEvaluator = (v1, v2, v3) => v1 + v2 - v3;
                    break;
            }

            hd = delta;
            var valid2 = ShouldUpdateSpeedWithElasticitySingleDirection(ref hd, mask, clampMask, headComparer, tailComparer, deltaEvaluator);
            delta.y = hd.y;

            return new OrthoBool(valid1, valid2);
        }

        /// <summary>
        /// The head test checks the predicted position, less any head offset, against the start
        /// edge. Otherwise the tail test compares against the smaller of viewport and content on
        /// this axis. When the content fits inside the viewport, any forward move off the start
        /// edge counts as tail overshoot, which pulls small content back to the start.
        /// </summary>
        private bool ShouldUpdateSpeedWithElasticitySingleDirection(ref Vector2 delta, Vector2 mask, Vector2 clampMask, Func<Vector2, bool> headComparer, Func<Vector2, bool> tailComparer, Func<Vector2, Vector2, Vector2, Vector2> deltaEvaluator)
        {
            bool valid = false;

            Vector2 viewSizeOffset = Vector2.zero;
            Vector2 headOffset = Vector2.zero;
            Vector2 tailOffset = Vector2.zero;

            delta = _content.anchoredPosition + _dragSpeed + _snapBackSpeed;
            
            headOffset = GetHeadOffsetForSpeedUpdateWithElasticity();
            delta = delta - Vector2.Scale(headOffset, mask);

            valid = valid || headComparer(delta);

            if (!valid)
            {
                delta = delta + Vector2.Scale(headOffset, mask);

                viewSizeOffset = _viewport.rect.size - _totalContentSize;
                var maxOffset = Vector2.Scale(viewSizeOffset, clampMask);
                // When the content is larger than the viewport there is no slack, so the end bound
                // lies one viewport short of the content's end.
                if(maxOffset.x + maxOffset.y < 0)
                {
                    maxOffset = Vector2.zero;
                }

                // Keeps the cross-axis component and puts the clamped slack on this axis.
                viewSizeOffset = Vector2.Scale(viewSizeOffset, Vector2.one - clampMask) + maxOffset;

                delta = deltaEvaluator(_content.sizeDelta, delta, _viewport.rect.size - viewSizeOffset);
                tailOffset = GetTailOffsetForSpeedUpdateWithElasticity(viewSizeOffset);

                delta = delta + Vector2.Scale(tailOffset, mask);

                valid = valid || tailComparer(delta);
            }

            return valid;
        }

        /// <summary>
        /// Hooks that shift where the start and end bounds sit. Both return zero here, so the
        /// bounds are the content's own edges.
        /// </summary>
        protected virtual Vector2 GetHeadOffsetForSpeedUpdateWithElasticity()
        {
            return Vector2.zero;
        }

        protected virtual Vector2 GetTailOffsetForSpeedUpdateWithElasticity(Vector2 viewSizeOffset)
        {
            return Vector2.zero;
        }

        /// <summary>
        /// Quadratic ease-in-out on 0..1: t²/(2t² - 2t + 1). It maps 0 to 0, 0.25 to 0.1, 0.5 to
        /// 0.5 and 1 to 1.
        /// </summary>
        protected float EaseQuadInOut(float time)
        {
            float v = time * time;
            return  v / (2f * (v - time) + 1);
        }

        /// <summary>
        /// Decays the post-release speed by sqrt(1 - decelerationRate²) each frame. With zero
        /// elasticity, any axis already past a bound stops there: its post-drag phase ends and the
        /// overshoot is subtracted, and if no axis remains the scroll stops. Axes still moving
        /// switch to snap back once their squared speed drops under INERTIA_SPEED_THRESHOLD_SQR,
        /// carrying the leftover speed as the snap-back distance.
        /// </summary>
        void UpdateWithInertia()
        {
            if (!_isDragInProgress && _postDragUpdateInProgress.IsAny())
            {
                var dragAmount = Mathf.Sqrt(1f - _decelerationRate * _decelerationRate);
                _dragSpeed *= dragAmount;

                if (_elasticity <= 0)
                {
                    var shouldUpdate = Vector2.zero;
                    var valid = ShouldUpdateSpeedWithElasticity(ref shouldUpdate);
                    if (valid.x)
                    {
                        _postDragUpdateInProgress.x = false;

                        var dir = Vector2.zero;
                        switch (_scrollHorizontalDirection)
                        {
                            case HorizontalDirection.LeftToRight:
                            case HorizontalDirection.RightToLeft:
                                dir = Vector2.right;
                                break;
                        }

                        var sd = Vector2.Scale(_dragSpeed, dir);
                        // dir picks out this axis, so the sign test only looks at its own speed
                        // component.
                        var last = sd.x + sd.y > 0f;
                        _dragSpeed.x = _dragSpeed.x - shouldUpdate.x;
                        sd = Vector2.Scale(_dragSpeed, dir);
                        
                        if (sd.x + sd.y > 0f != last)
                        {
                            _dragSpeed.x = 0f;
                        }
                    }

                    if (valid.y)
                    {
                        _postDragUpdateInProgress.y = false;

                        var dir = Vector2.zero;
                        switch (_scrollVerticalDirection)
                        {
                            case VerticalDirection.TopToBottom:
                            case VerticalDirection.BottomToTop:
                                dir = Vector2.up;
                                break;
                        }

                        var sd = Vector2.Scale(_dragSpeed, dir);
                        var last = sd.x + sd.y > 0f;
                        _dragSpeed.y = _dragSpeed.y - shouldUpdate.y;
                        sd = Vector2.Scale(_dragSpeed, dir);

                        if (sd.x + sd.y > 0f != last)
                        {
                            _dragSpeed.y = 0f;
                        }
                    }

                    if (_postDragUpdateInProgress.IsFalse())
                    {
                        HandleScrollStop();
                        // Returning here skips the threshold checks once no axis is left in
                        // post-drag.
                        return;
                    }
                }

                if (_postDragUpdateInProgress.x)
                {
                    var inertiaEnchanced = false;

                    switch (_scrollHorizontalDirection)
                    {
                        case HorizontalDirection.LeftToRight:
                        case HorizontalDirection.RightToLeft:
                            inertiaEnchanced = inertiaEnchanced || _dragSpeed.x * _dragSpeed.x < INERTIA_SPEED_THRESHOLD_SQR;
                            break;
                    }

                    if (inertiaEnchanced)
                    {
                        _postDragUpdateInProgress.x = false;
                        _snapBackUpdateInProgress.x = true;

                        _snapBackTime.x = 0;
                        _snapBackProgress.x = 0;
                        // Leftover speed. UpdateSnapBack adds the overshoot to it on the next
                        // step, or ends the snap back at once if the content is within its bounds.
                        _snapBackDistance.x = _dragSpeed.x;

                        _dragSpeed.x = 0;
                    }
                }

                if (_postDragUpdateInProgress.y)
                {
                    var inertiaEnchanced = false;

                    switch (_scrollVerticalDirection)
                    {
                        case VerticalDirection.TopToBottom:
                        case VerticalDirection.BottomToTop:
                            inertiaEnchanced = inertiaEnchanced || _dragSpeed.y * _dragSpeed.y < INERTIA_SPEED_THRESHOLD_SQR;
                            break;
                    }

                    if (inertiaEnchanced)
                    {
                        _postDragUpdateInProgress.y = false;
                        _snapBackUpdateInProgress.y = true;

                        _snapBackTime.y = 0;
                        _snapBackProgress.y = 0;
                        _snapBackDistance.y = _dragSpeed.y;

                        _dragSpeed.y = 0;
                    }
                }
            }
        }

        #endregion

        #region scrollbar

        /// <summary>
        /// Sizes each scrollbar as viewport/content, capped at 1; for example, viewport 400 and
        /// content 1000 give 0.4. A full-size bar is hidden. Otherwise AutoHide hides it until a
        /// drag starts, and Permanent shows it. The stored values reset to 0, and
        /// _totalScrollableSize becomes content minus viewport.
        /// </summary>
        protected virtual void SetupScrollBar()
        {
            float size = 0f;

            if (_horizontalScrollBar != null)
            {
                size = _viewport.rect.size.x / _totalContentSize.x;
                size = size > 1 ? 1 : size;

                _horizontalScrollBar.size = size;
                if (size == 1)
                {
                    _horizontalScrollBar.gameObject.SetActive(false);
                }
                else
                {
                    switch (_horizontalScrollBarBehaviour)
                    {
                        case ScrollBarBehaviour.AutoHide:
                            _horizontalScrollBar.gameObject.SetActive(false);
                            break;
                        case ScrollBarBehaviour.Permanent:
                            _horizontalScrollBar.gameObject.SetActive(true);
                            break;
                    }
                }

                _horizontalScrollBarValue = 0;
            }

            if (_verticalScrollBar != null)
            {
                size = _viewport.rect.size.y / _totalContentSize.y;
                size = size > 1 ? 1 : size;

                _verticalScrollBar.size = size;
                if (size == 1)
                {
                    _verticalScrollBar.gameObject.SetActive(false);
                }
                else
                {
                    switch (_verticalScrollBarBehaviour)
                    {
                        case ScrollBarBehaviour.AutoHide:
                            _verticalScrollBar.gameObject.SetActive(false);
                            break;
                        case ScrollBarBehaviour.Permanent:
                            _verticalScrollBar.gameObject.SetActive(true);
                            break;
                    }
                }

                _verticalScrollBarValue = 0;
            }

            _totalScrollableSize = _totalContentSize - _viewport.rect.size;
        }

        /// <summary>
        /// Flips the anchored position with offsetMask so that it grows as the content scrolls
        /// forward in each direction.
        /// </summary>
        protected virtual Vector2 GetScrollBarOffset(Vector2 mask, Vector2 offsetMask)
        {
            var ap = Vector2.Scale(_content.anchoredPosition, offsetMask);
            return ap;
        }

        /// <summary>
        /// Writes each scrollbar's value from the content position. A bar is skipped while its lock
        /// is held, which happens while the user is moving it. The lock is also held around the
        /// write, so the scrollbar's own change callback returns early.
        /// </summary>
        private void UpdateScrollBar()
        {
            var axis = Vector2.zero;
            var offsetAxis = Vector2.zero;

            if (_horizontalScrollBar != null && !_horizontalValueLocked)
            {
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                        axis = Vector2.right;
                        offsetAxis = Vector2.left;
                        break;
                    case HorizontalDirection.RightToLeft:
                        axis = Vector2.right;
                        offsetAxis = Vector2.right;
                        break;
                }

                var offset = GetScrollBarOffset(axis, offsetAxis);
                _horizontalValueLocked = true;
                // For example, an offset of 300 with 600 scrollable and a bar size of 0.4 gives
                // 300 / 599.6, about 0.5.
                _horizontalScrollBarValue = offset.x / (_totalScrollableSize.x - _horizontalScrollBar.size);
                _horizontalScrollBar.value = _horizontalScrollBarValue;
                _horizontalValueLocked = false;
            }

            if (_verticalScrollBar != null && !_verticalValueLocked)
            {
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                        axis = Vector2.up;
                        offsetAxis = Vector2.up;
                        break;
                    case VerticalDirection.BottomToTop:
                        axis = Vector2.up;
                        offsetAxis = Vector2.down;
                        break;
                }

                var offset = GetScrollBarOffset(axis, offsetAxis);
                _verticalValueLocked = true;
                _verticalScrollBarValue = offset.y / (_totalScrollableSize.y - _verticalScrollBar.size);
                _verticalScrollBar.value = _verticalScrollBarValue;
                _verticalValueLocked = false;
            }
        }

        /// <summary>
        /// Shows overflowing scrollbars for the length of the drag. A bar of size 1 stays hidden.
        /// </summary>
        protected virtual void UpdateScrollBarOnDragBegan()
        {
            if (_horizontalScrollBar != null)
            {
                if (_horizontalScrollBar.size < 1)
                {
                    switch (_horizontalScrollBarBehaviour)
                    {
                        case ScrollBarBehaviour.AutoHide:
                            _horizontalScrollBar.gameObject.SetActive(true);
                            break;
                        case ScrollBarBehaviour.Permanent:
                            if (!_horizontalScrollBar.gameObject.activeSelf)
                            {
                                _horizontalScrollBar.gameObject.SetActive(true);
                            }
                            break;
                    }
                }
            }

            if (_verticalScrollBar != null)
            {
                if (_verticalScrollBar.size < 1)
                {
                    switch (_verticalScrollBarBehaviour)
                    {
                        case ScrollBarBehaviour.AutoHide:
                            _verticalScrollBar.gameObject.SetActive(true);
                            break;
                        case ScrollBarBehaviour.Permanent:
                            if (!_verticalScrollBar.gameObject.activeSelf)
                            {
                                _verticalScrollBar.gameObject.SetActive(true);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Hides AutoHide bars again and leaves Permanent bars as they are.
        /// </summary>
        protected virtual void UpdateScrollBarOnDragEnded()
        {
            if (_horizontalScrollBar != null)
            {
                if (_horizontalScrollBar.size < 1)
                {
                    switch (_horizontalScrollBarBehaviour)
                    {
                        case ScrollBarBehaviour.AutoHide:
                            _horizontalScrollBar.gameObject.SetActive(false);
                            break;
                        case ScrollBarBehaviour.Permanent:
                            break;
                    }
                }
            }

            if (_verticalScrollBar != null)
            {
                if (_verticalScrollBar.size < 1)
                {
                    switch (_verticalScrollBarBehaviour)
                    {
                        case ScrollBarBehaviour.AutoHide:
                            _verticalScrollBar.gameObject.SetActive(false);
                            break;
                        case ScrollBarBehaviour.Permanent:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns a user change of the horizontal scrollbar into content movement: the value
        /// difference times the scrollable width. The sign is flipped for LeftToRight, where the
        /// content moves left as the bar advances. For example, 0.2 to 0.5 with 600 scrollable
        /// gives 180, so x moves by -180. The lock stops UpdateScrollState from writing the value
        /// back, and _dragSpeed keeps this jump afterwards.
        /// </summary>
        protected virtual void OnHorizontalScrollBarValueChanged(float value)
        {
            if (_horizontalValueLocked)
            {
                return;
            }

            _horizontalValueLocked = true;
            var delta = (value - _horizontalScrollBarValue) * _totalScrollableSize.x;
            _horizontalScrollBarValue = value;

            var m = 1f;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                    m = -1f;
                    break;
                case HorizontalDirection.RightToLeft:
                    m = 1f;
                    break;
            }

            _dragSpeed = new Vector2(delta * m, 0);
            UpdateContentPosition();
            UpdateScrollState();

            _horizontalValueLocked = false;
        }

        /// <summary>
        /// Same as the horizontal handler. TopToBottom keeps the sign because its content moves up
        /// as the bar advances. BottomToTop flips it.
        /// </summary>
        protected virtual void OnVerticalScrollBarValueChanged(float value)
        {
            if (_verticalValueLocked)
            {
                return;
            }

            _verticalValueLocked = true;
            var delta = (value - _verticalScrollBarValue) * _totalScrollableSize.y;
            _verticalScrollBarValue = value;

            var m = 1f;
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                    m = 1f;
                    break;
                case VerticalDirection.BottomToTop:
                    m = -1f;
                    break;
            }

            _dragSpeed = new Vector2(0, delta * m);
            UpdateContentPosition();
            UpdateScrollState();

            _verticalValueLocked = false;
        }

        #endregion

        #region additional_data

        /// <summary>
        /// Pair of per-axis flags. Being a struct, the flags of a field such as
        /// _postDragUpdateInProgress can be set in place, and each copy taken from False or True is
        /// independent.
        /// </summary>
        protected struct OrthoBool
        {
            public bool x;
            public bool y;

            public OrthoBool(bool x, bool y)
            {
                this.x = x;
                this.y = y;
            }

            public static OrthoBool False
            {
                get
                {
                    return bothFalse;
                }
            }
            public static OrthoBool True { 
                get
                {
                    return bothTrue;
                }
            }

            /// <summary>
            /// IsTrue needs both axes set, IsFalse needs neither, and IsAny needs at least one.
            /// </summary>
            public bool IsTrue()
            {
                return x && y;
            }

            public bool IsFalse()
            {
                return !x && !y;
            }

            public bool IsAny()
            {
                return x || y;
            }

            /// <summary>
            /// Compares field by field. It is an overload, not an override of object.Equals.
            /// </summary>
            public bool Equals(OrthoBool obj)
            {
                return obj.x == x && obj.y == y;
            }

            private static OrthoBool bothFalse = new OrthoBool(false, false);
            private static OrthoBool bothTrue = new OrthoBool(true, true);
        }
        #endregion
    }
}
