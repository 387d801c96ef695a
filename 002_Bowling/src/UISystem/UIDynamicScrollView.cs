/*
 * A scrolling list that keeps live only the cells near the viewport, spawning them from a pool by
 * prefab key and returning them as they scroll away. A delegate and a data source are stored by
 * Setup, and a layout pass reads the item count and measures one size per layout index into
 * _cellSizes. CacheTotalSize then sums those sizes with spacing and paddings, and on each scroll
 * state update cells are added or removed at both ends and UpdateContent repositions them.
 * Throughout, _headIndex and _tailIndex are the layout indices of the first and last live cells,
 * and _cellList[i] holds layout index _headIndex + i. Moves are written into
 * _anchoredPositionDelta for the base class to apply, while optional snapping tracks a centered
 * page and ScrollToIndex can jump or animate frame by frame.
 */
namespace UISystem
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

	/// <summary>
	/// GetCellTypeForIndex falls back to _cellPrefabs[0].key, so the prefab table needs at least
	/// one entry whenever the data source can return a null or empty key.
	/// </summary>
	public class UIDynamicScrollView : UIScrollView
    {
        [Header("Dynamic scroll config")]
        [SerializeField]
        protected UIScrollCellPrefab[] _cellPrefabs;
        [SerializeField]
        protected bool _isCellDirectionInverted;
        [SerializeField]
        protected float _spacing;
        [SerializeField]
        protected bool _cellsForceExpand;

        [Header("Offsets")]
        [SerializeField]
        protected Vector2 _leftTopPadding = Vector2.zero;
        [SerializeField]
        protected Vector2 _rightBottomPadding = Vector2.zero;

        [Header("Snapping")]
        [SerializeField]
        private bool _cellSnapping;

        protected IScrollViewDataSource _dataSource;
        protected IScrollViewDelegate _delegate;
        /// <summary>
        /// Created on first use through the pool property, never directly.
        /// </summary>
        protected InternalPool _pool;
        protected const float CONTENT_COEFF = 2.0f;
        /// <summary>
        /// Live cells in layout order; _cellList[0] is layout index _headIndex, so list position =
        /// layout index - _headIndex everywhere in this class.
        /// </summary>
        protected List<UIScrollViewCell> _cellList = new List<UIScrollViewCell>();
        /// <summary>
        /// Set by StartAnimatedScroll; cleared by a drag start, StopScrolling, ScrollToIndex,
        /// Clear, or when the remaining animation distance reaches zero.
        /// </summary>
        protected bool _isScrollAnimated;

        /// <summary>
        /// Remaining animated distance in whole units, decreased by the step each frame in
        /// AnimatedScrollUpdate.
        /// </summary>
        protected Vector2 _scrollAnimationDistance = Vector2.zero;
        /// <summary>
        /// Sign per axis (-1, 0 or 1), masked to the scroll axis.
        /// </summary>
        protected Vector2 _scrollAnimationDirection = Vector2.zero;
        /// <summary>
        /// Step added to _anchoredPositionDelta each frame while animating.
        /// </summary>
        protected Vector2 _scrollAnimationSpeed = Vector2.zero;
        /// <summary>
        /// Upper and lower bounds for the per-frame step.
        /// </summary>
        private float _maxSpeed = 100f;
        private float _minSpeed = 1f;
        /// <summary>
        /// Each braking frame multiplies the step by this; dividing by it in StartAnimatedScroll
        /// predicts how far braking from full speed travels.
        /// </summary>
        private float _scrollAnimationDeceleration = 0.7f;
        /// <summary>
        /// Predicted braking length; once the remaining distance is below it by at least one step,
        /// AnimatedScrollUpdate starts to slow down.
        /// </summary>
        protected float _decelerationDistance;

        /// <summary>
        /// -1 means no page tracking; UpdatePageProgress does nothing until snapping sets it to 0.
        /// </summary>
        protected int _centerPageIndex = -1;
        /// <summary>
        /// Layout index of the first live cell, or -1 when there are none.
        /// </summary>
        protected int _headIndex;
        /// <summary>
        /// Layout index of the last live cell.
        /// </summary>
        protected int _tailIndex;
        protected int _cellCount;
        /// <summary>
        /// One size per layout index, read for every distance calculation instead of the live
        /// RectTransforms, so cells that are not spawned still have a known extent.
        /// </summary>
        protected List<Vector2> _cellSizes = new List<Vector2>();
        /// <summary>
        /// Twice the largest cell size on each axis; ShouldAddCell and ShouldRemoveCell keep cells
        /// live within this margin beyond the viewport. A largest cell of 100x80 gives 200x160.
        /// </summary>
        protected Vector2 _contentAdditionalOffset;

        /// <summary>
        /// Lazy so that InternalPool's constructor, which looks up the scene pool only while
        /// Application.isPlaying, runs on first spawn rather than at field initialisation.
        /// </summary>
        protected InternalPool pool
        {
            get
            {
                if (_pool == null)
                {
                    _pool = new InternalPool();
                }
                return _pool;
            }
        }
        /// <summary>
        /// Layout index of the first live cell; -1 after Clear or when the list is empty.
        /// </summary>
        public int Index
        {
            get
            {
                return _headIndex;
            }
        }
        /// <summary>
        /// Layout index of the centered page, or -1 when snapping is off.
        /// </summary>
        public int CurrentPageIndex
        {
            get
            {
                return _centerPageIndex;
            }
        }

        /// <summary>
        /// Content size minus viewport size, refreshed by InsertCell and by the base class.
        /// </summary>
        public Vector2 ScrollableSize
        {
            get
            {
                return _totalScrollableSize;
            }
        }

        /// <summary>
        /// Only the references are stored when the object is inactive; Init is called here only for
        /// an active object.
        /// </summary>
        public virtual void Setup(IScrollViewDelegate scrollDelegate, IScrollViewDataSource scrollDataSource)
        {
            _delegate = scrollDelegate;
            _dataSource = scrollDataSource;
			if (this.gameObject.activeSelf)
            {
                Init();
            }
        }

        /// <summary>
        /// Every later spawn and despawn, including the despawn of cells already live, goes through
        /// the new pool.
        /// </summary>
        public void SetPool(IScrollViewPool newPool)
        {
            pool.SetPool(newPool);
        }

        /// <summary>
        /// Each live cell is announced to the delegate as hidden before it returns to the pool,
        /// then the indices drop to -1 so the next layout starts from an empty list.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            pool.Clear();
            for (int i = 0; i < _cellList.Count; i++)
            {
                // A destroyed Unity object compares equal to null, so such entries are skipped
                // rather than despawned.
                if (_cellList[i] == null)
                {
                    continue;
                }

                OnCellWillHide(_cellList[i]);
                pool.SafeDespawn(_cellList[i].gameObject);
            }

            _cellList.Clear();
            _headIndex = -1;
            _tailIndex = -1;
            _cellCount = 0;
            _cellSizes.Clear();
            _contentAdditionalOffset = Vector2.zero;
            _isScrollAnimated = false;
        }

        /// <summary>
        /// _inited is cleared so that Init runs its full setup again instead of treating the view
        /// as already prepared.
        /// </summary>
        public void ResetScroll()
        {
            Clear();
            _inited = false;
            Init();
        }

        /// <summary>
        /// The count and sizes are refreshed before the base layout step, so CacheTotalSize, which
        /// reads _cellSizes for every index below _cellCount, finds an entry for each.
        /// </summary>
        protected override void UpdateInternalLayout()
        {
            if (_dataSource != null)
            {
                _cellCount = _dataSource.GetCellsCount();
                CollectCellSizes();
            }
            base.UpdateInternalLayout();
        }

        /// <summary>
        /// After layout the head becomes 0 (or -1 if empty); UpdateScrollState then spawns the
        /// first visible cells. With zero cells the delegate is not told the table reloaded.
        /// </summary>
        protected override void OnInternalLayoutUpdated()
        {
            _headIndex = _cellCount > 0 ? 0 : -1;
            if (_cellCount > 0)
            {
                if(_cellSnapping)
                {
                    _centerPageIndex = 0;
                }
                else
                {
                    _centerPageIndex = -1;
                }

                UpdateScrollState();
                UpdatePageProgress();

                _delegate.TableReloaded();
            }
        }

        /// <summary>
        /// Drops drag inertia and any animated scroll; snap-back state is left as it is.
        /// </summary>
        public virtual void StopScrolling()
        {
            _dragSpeed = Vector3.zero;
            _isScrollAnimated = false;
        }

        /// <summary>
        /// Works out a distance in _anchoredPositionDelta terms and either applies it at once or
        /// animates it. Does nothing without a delegate and data source or with no cells.
        /// </summary>
        public virtual void ScrollToIndex(int index, bool isAnimated = false)
        {
            if (_delegate == null || _dataSource == null)
            {
                return;
            }

            if (_cellCount == 0)
            {
                return;
            }

            // Pending drag, inertia, snap-back and animation are cancelled so that the computed
            // jump is not mixed with leftover motion.
            _dragSpeed = Vector3.zero;
            _isScrollAnimated = false;
            _anchoredPositionDelta = Vector3.zero;
            _isDragInProgress = false;
            _snapBackUpdateInProgress = GetStripedOrtho(false);
            _postDragUpdateInProgress = GetStripedOrtho(false);
            _snapBackSpeed = Vector2.zero;

            // Clamps into range; with 10 cells, 15 becomes 9 and -3 becomes 0.
            index = index < 0 ? 0 : index;
            index = index >= _cellCount ? _cellCount - 1 : index;

            Vector2 distance = Vector2.zero;
            if (_cellSnapping)
            {
                // Viewport center measured from the content start; x is negated because content
                // moving left has a negative anchored x. Anchored x -250 and viewport width 400
                // give 450.
                Vector2 centerPoint = Vector2.Scale(_content.anchoredPosition, new Vector2(-1, 1));
                centerPoint += _viewport.rect.size / 2.0f;

                Vector2 cellSize = Vector2.zero;
                bool isFound = false;
                // Subtracts each live cell's extent until the point falls inside a cell, leaving
                // the offset from that cell's center. With head 0, cells 100 wide and spacing 10:
                // 450 becomes 340, 230, 120, 10, then lands in cell 4 as 10 - 50 = -40.
                for (int i = 0; i < _cellList.Count; i++)
                {
                    if (isFound)
                    {
                        break;
                    }
                    int cellIndex = i + _headIndex;
                    cellSize = _cellSizes[cellIndex];
                    switch (_scrollHorizontalDirection)
                    {
                        case HorizontalDirection.LeftToRight:
                        case HorizontalDirection.RightToLeft:
                            if (cellSize.x > centerPoint.x)
                            {
                                isFound = true;
                                centerPoint.x -= cellSize.x / 2.0f;
                            }
                            else
                            {
                                centerPoint.x -= cellSize.x + _spacing;
                                if (cellIndex == 0)
                                {
                                    centerPoint.x -= _leftTopPadding.x;
                                }
                                if (cellIndex == _cellCount - 1)
                                {
                                    centerPoint.x -= _rightBottomPadding.x;
                                }
                            }
                            break;
                    }
                    switch (_scrollVerticalDirection)
                    {
                        case VerticalDirection.TopToBottom:
                        case VerticalDirection.BottomToTop:
                            if (cellSize.y > centerPoint.y)
                            {
                                isFound = true;
                                centerPoint.y -= cellSize.y / 2.0f;
                            }
                            else
                            {
                                centerPoint.y -= cellSize.y + _spacing;
                                if (cellIndex == 0)
                                {
                                    centerPoint.y -= _leftTopPadding.y;
                                }
                                if (cellIndex == _cellCount - 1)
                                {
                                    centerPoint.y -= _rightBottomPadding.y;
                                }
                            }
                            break;
                    }
                }
                // The point lies past the last live cell; half of that cell's size is added back
                // so the offset refers to its center.
                if (!isFound)
                {
                    switch (_scrollHorizontalDirection)
                    {
                        case HorizontalDirection.LeftToRight:
                        case HorizontalDirection.RightToLeft:
                            centerPoint.x += cellSize.x / 2.0f;
                            break;
                    }
                    switch (_scrollVerticalDirection)
                    {
                        case VerticalDirection.TopToBottom:
                        case VerticalDirection.BottomToTop:
                            centerPoint.y += cellSize.y / 2.0f;
                            break;
                    }
                }

                // -centerPoint first recenters the current page; then cell extents plus spacing
                // between the current page and the target are added with the move's sign, together
                // with paddings at the ends.
                int centerPageDirection = Math.Sign(index - _centerPageIndex);
                Vector2 deltaCenterPointDistance = -centerPoint;
                int startCenterPageFrom = centerPageDirection > 0 ? _centerPageIndex : index;
                int startIndexToFrom = centerPageDirection > 0 ? index : _centerPageIndex;
                if (startCenterPageFrom == 0)
                {
                    deltaCenterPointDistance += _leftTopPadding * centerPageDirection;
                }
                for (int i = startCenterPageFrom; i < startIndexToFrom; i++)
                {
                    deltaCenterPointDistance += _cellSizes[i] * centerPageDirection;
                    deltaCenterPointDistance += Vector2.one * _spacing * centerPageDirection;
                }
                if (startIndexToFrom == _cellCount - 1)
                {
                    deltaCenterPointDistance += _rightBottomPadding * centerPageDirection;
                }

                // Maps the scroll setting to the sign with which content moves; a vertical setting
                // overrides a horizontal one.
                Vector2 scrollDirection = Vector2.zero;
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                        scrollDirection = Vector2.left;
                        break;
                    case HorizontalDirection.RightToLeft:
                        scrollDirection = Vector2.right;
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                        scrollDirection = Vector2.up;
                        break;
                    case VerticalDirection.BottomToTop:
                        scrollDirection = Vector2.down;
                        break;
                }
                // Masks the result to the scroll axis and gives it the sense of the content
                // movement.
                distance = Vector2.Scale(deltaCenterPointDistance, scrollDirection);
            }
            else
            {
                // Without snapping the goal is to make the target the head: indexDistance sums
                // cell extents plus spacing between the current head and the target. Head 2,
                // target 5, cells 100, spacing 10 gives 330.
                int headIndexDelta = index - _headIndex;
                int headIndexDelteDirection = Math.Sign(headIndexDelta);
                Vector2 indexDistance = Vector2.zero;
                int startIndexFrom = headIndexDelteDirection > 0 ? _headIndex : index;
                int startIndexToFrom = headIndexDelteDirection > 0 ? index : _headIndex;
                if (startIndexFrom == 0)
                {
                    indexDistance += _leftTopPadding * headIndexDelteDirection;
                }
                for (int i = startIndexFrom; i < startIndexToFrom; i++)
                {
                    indexDistance += _cellSizes[i] * headIndexDelteDirection;
                    indexDistance += Vector2.one * _spacing * headIndexDelteDirection;
                }
                if (startIndexToFrom == _cellCount - 1)
                {
                    indexDistance += _rightBottomPadding * headIndexDelteDirection;
                }


                // contentParameter picks the scroll axis, and scrollDirectionSign turns the
                // content position into the same sense as indexDistance.
                Vector2 viewSize = _viewport.rect.size;
                Vector2 scrollDirection = Vector2.zero;
                Vector2 contentParameter = Vector2.zero;
                float scrollDirectionSign = 1.0f;
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                        scrollDirection = Vector2.left;
                        contentParameter = Vector2.right;
                        scrollDirectionSign = 1.0f;
                        break;
                    case HorizontalDirection.RightToLeft:
                        scrollDirection = Vector2.right;
                        contentParameter = Vector2.right;
                        scrollDirectionSign = -1.0f;
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                        scrollDirection = Vector2.up;
                        contentParameter = Vector2.up;
                        scrollDirectionSign = -1.0f;
                        break;
                    case VerticalDirection.BottomToTop:
                        scrollDirection = Vector2.down;
                        contentParameter = Vector2.up;
                        scrollDirectionSign = 1.0f;
                        break;
                }
                // Moving back toward the start, the current content position is folded in so the
                // result is relative to where the content now sits.
                if (headIndexDelta < 0)
                {
                    distance = Vector2.Scale(indexDistance + _content.anchoredPosition * scrollDirectionSign, scrollDirection);
                }
                else
                {
                    // Moving forward, indexRangeFactor measures from the target to the end of the
                    // content, to check whether the target can become the head without running
                    // past the end.
                    Vector2 indexRangeFactor = Vector2.zero;
                    int possibleIndexCount = _cellCount - index;

                    if (_headIndex == _cellCount - 1)
                    {
                        indexRangeFactor += _rightBottomPadding;
                    }

                    for (int i = 0; i < possibleIndexCount; i++)
                    {
                        indexRangeFactor += _cellSizes[index + i];
                        indexRangeFactor += Vector2.one * _spacing;
                    }
                    // From index 0 the range is the whole content: the last trailing spacing comes
                    // off and the leading padding goes on.
                    if (index == 0)
                    {
                        indexRangeFactor -= Vector2.one * _spacing;
                        indexRangeFactor += _leftTopPadding;
                    }

                    // If the rest of the content is shorter than the viewport, the goal steps back
                    // one cell at a time until it fills the viewport, then adds the overshoot.
                    // Viewport 400, cells 100, spacing 10, count 10, target 8: range 220, then
                    // 330, then 440; indexDistance loses 220 and gains 40.
                    int goalIndex = index;
                    Vector2 outOfBorders = Vector2.Scale(indexRangeFactor - viewSize, contentParameter);
                    if (outOfBorders.x + outOfBorders.y < 0)
                    {
                        outOfBorders = Vector2.Scale(_totalContentSize - viewSize, contentParameter);
                        if (outOfBorders.x + outOfBorders.y >= 0)
                        {
                            outOfBorders = Vector2.Scale(indexRangeFactor - viewSize, contentParameter);
                            while (outOfBorders.x + outOfBorders.y < 0 && goalIndex > 0)
                            {
                                goalIndex--;
                                Vector2 exCell = _cellSizes[goalIndex] + Vector2.one * _spacing;
                                indexRangeFactor += exCell;
                                indexDistance -= exCell;
                                outOfBorders = Vector2.Scale(indexRangeFactor - viewSize, contentParameter);
                            }
                            indexDistance += Vector2.Scale(indexRangeFactor - viewSize, contentParameter);
                        }
                        else
                        {
                            // When the whole content is smaller than the viewport there is nothing
                            // to scroll, so only the current position is undone.
                            indexDistance = Vector2.zero;
                        }
                    }
                    distance = Vector2.Scale(indexDistance + _content.anchoredPosition * scrollDirectionSign, scrollDirection);
                }
            }

            // Animated jumps are spread over frames by AnimatedScrollUpdate; otherwise the delta
            // is applied in this call and cells are spawned, refreshed and reported at once.
            if (isAnimated)
            {
                StartAnimatedScroll(distance);
            }
            else
            {
                _anchoredPositionDelta = distance;

                UpdateScrollState();
                _cellList.ForEach(UpdateCellVisibility);

                if (_cellSnapping)
                {
                    UpdatePageProgress();
                }

                _delegate.TableReloaded();
            }
        }

        /// <summary>
        /// Refreshes the data of live cells only; the count and sizes are not reread, so use this
        /// when item contents change but not their number or sizes.
        /// </summary>
        public virtual void ReloadData()
        {
            if (_cellList.Count == 0)
            {
                return;
            }

            // Walks layout indices head to tail, turning each into a list position and a data
            // index.
            for (int i = _headIndex; i <= _tailIndex; i++)
            {
                _dataSource.UpdateCellAtIndex(_cellList[i - _headIndex], GetDataCellIndex(i));
            }
        }

        /// <summary>
        /// Expects the data source to already hold the new item, since the count is reread. The
        /// size list and total content size are grown in place, and head and tail shifted, without
        /// a full reload unless at most one cell remains.
        /// </summary>
        public void InsertCell(int index)
        {
            // Content position before the insert, used at the end to give a drag speed toward the
            // old spot.
            Vector2 cachePosition = _content.anchoredPosition;
            
            bool isFollowingHead = true;
            _cellCount = _dataSource.GetCellsCount();
            // index arrives as a data index and is turned into a layout index; with 6 items after
            // the insert, data 0 is layout 5.
            index = _isCellDirectionInverted ? _cellCount - 1 - index : index;

            string cellKey = GetCellTypeForIndex(index);
            int prefabIndex = GetPrefabIndex(cellKey);

            string prefabPath = _cellPrefabs[prefabIndex].prefabPath;

            // A temporary instance is spawned only to measure the cell and goes straight back to
            // the pool.
            UIScrollViewCell cell = pool.SpawnAndReturnComponent<UIScrollViewCell>(prefabPath);
            Vector2? cellSize = GetCellSizeForIndex(cell, index);

            // A null size from the data source means the prefab's own sizeDelta is used.
            if (cellSize == null)
            {
                cellSize = cell.GetComponent<RectTransform>().sizeDelta;
            }

            // Inserting at the layout index keeps _cellSizes aligned, so later sizes shift up one;
            // an index past the end appends.
            if (index < _cellSizes.Count)
            {
                _cellSizes.Insert(index, cellSize != null ? cellSize.Value : Vector2.zero);
            }
            else
            {
                _cellSizes.Add(cellSize != null ? cellSize.Value : Vector2.zero);
            }

            pool.SafeDespawn(cell.gameObject);

            // Unit vector of the scroll axis, used to split along-axis from cross-axis sizes.
            Vector2 parameter = Vector2.zero;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                case HorizontalDirection.RightToLeft:
                    parameter = Vector2.right;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                case VerticalDirection.BottomToTop:
                    parameter = Vector2.up;
                    break;
            }

            // The first cell in empty content also brings both paddings, which CacheTotalSize
            // would normally add.
            if (_cellCount == 1 && Vector2.Scale(_totalContentSize, parameter) == Vector2.zero)
            {
                _totalContentSize += Vector2.Scale(_leftTopPadding, parameter);
                _totalContentSize += Vector2.Scale(_rightBottomPadding, parameter);
            }
            
            // Keeps the margin at twice the largest cell, as CacheTotalSize does.
            _contentAdditionalOffset.x = Math.Max(_contentAdditionalOffset.x, cellSize.Value.x * 2.0f); 
            _contentAdditionalOffset.y = Math.Max(_contentAdditionalOffset.y, cellSize.Value.y * 2.0f); 
            // Grows along the axis by the cell plus one spacing, except when this is the only
            // cell.
            _totalContentSize += Vector2.Scale(cellSize.Value, parameter);
            if (_cellCount > 1)
            {
                _totalContentSize += parameter * _spacing;
            }
            // Along the axis the new sum is kept; across it, the larger of the old and new size.
            // Vertical content 300 wide with a 350-wide cell becomes 350 wide.
            Vector2 maxSize = Vector2.Max(_totalContentSize, cellSize.Value);
            _totalContentSize = Vector2.Scale(_totalContentSize, parameter) + Vector2.Scale(maxSize, (Vector2.one - parameter));

            // True when the content is now longer than the viewport along the axis, so there is
            // room to scroll.
            Vector2 maskOffsets = Vector2.Scale(_totalContentSize - _viewport.rect.size, parameter);
            bool isBottomAdditionalOffsetAvailable = maskOffsets.x + maskOffsets.y > 0;

            // A cell inserted before the head at the very start pushes the content by the leading
            // padding in the direction cells advance.
            if (_headIndex == 0 && index == 0)
            {
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                        parameter = Vector2.right;
                        break;
                    case HorizontalDirection.RightToLeft:
                        parameter = Vector2.left;
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                        parameter = Vector2.down;
                        break;
                    case VerticalDirection.BottomToTop:
                        parameter = Vector2.up;
                        break;
                }
                _anchoredPositionDelta += Vector2.Scale(parameter, _leftTopPadding);
            }

            // The bar size is the viewport-to-content ratio capped at 1; a 400 viewport over 1000
            // content gives 0.4, and the bar is hidden when everything fits.
            if (_horizontalScrollBar != null)
            {
                float scrollSize = _viewport.rect.size.x / _totalContentSize.x;
                scrollSize = scrollSize > 1.0f ? 1.0f : scrollSize;
                _horizontalScrollBar.size = scrollSize;
                if (scrollSize == 1.0f)
                {
                    _horizontalScrollBar.gameObject.SetActive(false);
                }
                else
                {
                    _horizontalScrollBar.gameObject.SetActive(true);
                }
            }
            if (_verticalScrollBar != null)
            {
                float scrollSize = _viewport.rect.size.y / _totalContentSize.y;
                scrollSize = scrollSize > 1.0f ? 1.0f : scrollSize;
                _verticalScrollBar.size = scrollSize;
                if (scrollSize == 1.0f)
                {
                    _verticalScrollBar.gameObject.SetActive(false);
                }
                else
                {
                    _verticalScrollBar.gameObject.SetActive(true);
                }
            }
            
            // Negative when the content is smaller than the viewport.
            _totalScrollableSize = _totalContentSize - _viewport.rect.size;

            // With 0 or 1 cells the view is rebuilt from scratch rather than patched.
            if(_cellCount <= 1)
            {
                ResetScroll();
                return;
            }


            // Visible cells at or after the insert point move up one index. An insert after the
            // head leaves head and tail as they are, since no cell is added here.
            if(index <= _headIndex)
            {
                _headIndex++;
                _tailIndex++;
            }
            // Head is clamped to the last layout index; a tail past it is moved back by one.
            _headIndex = _headIndex > _cellCount - 1 ? _cellCount - 1 : _headIndex;
            _tailIndex = _tailIndex > _cellCount - 1 ? _tailIndex - 1 : _tailIndex;

            // During post-drag inertia, with the second live cell on screen and head 1, inertia is
            // stopped and the content offset is cancelled through the delta. cachePosition shifts
            // by the same amount so the later speed stays relative.
            if (_postDragUpdateInProgress.IsAny() && isFollowingHead && _headIndex == 1 && _cellList.Count > 1 && _cellList[1].IsVisible())
            {   
                _dragSpeed = Vector2.zero;
                _anchoredPositionDelta += -_content.anchoredPosition;

                cachePosition -= _content.anchoredPosition;
            }

            // Spawns and drops cells for the new layout before the glide speed is set.
            UpdateScrollState();

            // With scrollable content and the view at the head, 17% of the displacement from the
            // pre-insert position becomes drag speed, so post-drag inertia glides toward it.
            if (isFollowingHead && isBottomAdditionalOffsetAvailable)
            {
                if (_headIndex == 0 && _cellList.Count > 1 && _cellList[1].IsVisible())
                {
                    _dragSpeed += (cachePosition - _content.anchoredPosition) * 0.17f;
                }
            }

            // Turns on post-drag updating for each scrolling axis so that the speed set above is
            // applied.
            _postDragUpdateInProgress = GetStripedOrtho(true);
        }

        /// <summary>
        /// index is a layout index; cells that are not live are ignored, and the data source
        /// receives the matching data index.
        /// </summary>
        public void UpdateCellAtIndex(int index)
        {
            int indexDelta = index - _headIndex;
            if (indexDelta >= 0 && indexDelta < _cellList.Count)
            {
                _dataSource.UpdateCellAtIndex(_cellList[indexDelta], GetDataCellIndex(index));
            }
        }

        /// <summary>
        /// Returns null for a layout index outside the live range, even when the index is within
        /// the count.
        /// </summary>
        public UIScrollViewCell GetCellForIndex(int index)
        {
            int indexDelta = index - _headIndex;
            if (indexDelta >= 0 && indexDelta < _cellList.Count)
            {
                return _cellList[indexDelta];
            }
            return null;
        }

        /// <summary>
        /// Makes the cell draw above its siblings; ignored for cells that are not live.
        /// </summary>
        public void MoveCellToLastSibling(int index)
        {
            int indexDelta = index - _headIndex;
            if (indexDelta >= 0 && indexDelta < _cellList.Count)
            {
                _cellList[indexDelta].transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Repositions live cells and resizes the content immediately, without adding or removing
        /// cells.
        /// </summary>
        public void UpdateContentForced()
        {
            UpdateContent();
        }

        /// <summary>
        /// An animated scroll keeps the manual update running even when the base has no motion of
        /// its own.
        /// </summary>
        protected override bool ShouldUpdateScrollManualy()
        {
            return base.ShouldUpdateScrollManualy() || _isScrollAnimated;
        }

        /// <summary>
        /// The animation step runs first so its delta is part of this frame's base update; paging
        /// then works on the resulting snap-back state.
        /// </summary>
        protected override void PreContenUpdate()
        {
            AnimatedScrollUpdate();
            base.PreContenUpdate();
            UpdateWithPaging();
        }

        /// <summary>
        /// Page progress is refreshed after every content update so that cells see the new
        /// position.
        /// </summary>
        protected override void PostContentUpdate()
        {
            UpdatePageProgress();
        }

        /// <summary>
        /// Masks the value per axis by whether that axis scrolls; for a horizontal-only view, true
        /// gives (true, false).
        /// </summary>
        protected override OrthoBool GetStripedOrtho(bool value)
        {
            return new OrthoBool(_scrollHorizontalDirection != HorizontalDirection.None && value, _scrollVerticalDirection != VerticalDirection.None && value);
        }

        /// <summary>
        /// Raised after a cell has been filled and placed.
        /// </summary>
        protected void OnCellWillShow(UIScrollViewCell cell)
        {
            _delegate.CellWillDraw(cell);
        }

        /// <summary>
        /// Raised before a cell goes back to the pool.
        /// </summary>
        protected void OnCellWillHide(UIScrollViewCell cell)
        {
            _delegate.CellWillHide(cell);
        }

        /// <summary>
        /// Converts both ways, since applying it twice gives back the input; with 5 cells, 1 maps
        /// to 3 and 3 to 1.
        /// </summary>
        protected int GetDataCellIndex(int index)
        {
            return _isCellDirectionInverted ? _cellCount - 1 - index : index;
        }

        /// <summary>
        /// One sample instance per prefab kind is spawned and reused for every index of that kind;
        /// the data source sizes it per index, falling back to the prefab's sizeDelta, cached per
        /// kind. All samples are despawned at the end.
        /// </summary>
        protected void CollectCellSizes()
        {
            // The list only grows; entries left past _cellCount from an earlier, larger count stay
            // and are ignored, since the loops stop at _cellCount.
            for (int i = _cellSizes.Count, icount = _cellCount; i < icount; i++)
            {
                _cellSizes.Add(Vector2.zero);
            }

            UIScrollViewCell[] cellsArray = new UIScrollViewCell[_cellPrefabs.Length];
            Vector2?[] sizesArray = new Vector2?[_cellPrefabs.Length];
            for (int i = 0, icount = _cellCount; i < icount; i++)
            {
                string goalCellKey = GetCellTypeForIndex(i);
                int prefabIndex = GetPrefabIndex(goalCellKey);
                UIScrollViewCell cell = cellsArray[prefabIndex];
                if (null == cell)
                {
                    string prefabPath = _cellPrefabs[prefabIndex].prefabPath;
                    cell = pool.SpawnAndReturnComponent<UIScrollViewCell>(prefabPath);
                    cellsArray[prefabIndex] = cell;
                }

                Vector2? cachedSize = GetCellSizeForIndex(cell, i);
                if (cachedSize == null)
                {
                    if (sizesArray[prefabIndex] == null)
                    {
                        sizesArray[prefabIndex] = cell.GetComponent<RectTransform>().sizeDelta;
                    }
                    cachedSize = sizesArray[prefabIndex];
                }

                _cellSizes[i] = cachedSize.Value;
            }
            // The samples are only for measuring, so each one goes back to the pool.
            for (int i = 0, icount = cellsArray.Length; i < icount; i++)
            {
                UIScrollViewCell cell = cellsArray[i];
                if (cell != null)
                {
                    pool.SafeDespawn(cell.gameObject);
                }
            }
        }

        /// <summary>
        /// Linear search; -1 when no key matches.
        /// </summary>
        protected int GetPrefabIndex(string typeName)
        {
            for (int i = 0, icount = _cellPrefabs.Length; i < icount; i++)
            {
                if(String.Equals(_cellPrefabs[i].key, typeName))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Along the axis: leading padding, plus every cell and spacing, minus the last spacing,
        /// plus trailing padding. Across it: the widest cell. Vertical, paddings 10 and 20, spacing
        /// 5, heights 50 and 60 gives 10+55+65-5+20 = 145.
        /// </summary>
        protected override void CacheTotalSize()
        {
            base.CacheTotalSize();

            Vector2 parameter = Vector2.zero;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                case HorizontalDirection.RightToLeft:
                    parameter = Vector2.right;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                case VerticalDirection.BottomToTop:
                    parameter = Vector2.up;
                    break;
            }

            _totalContentSize = Vector2.Scale(_leftTopPadding, parameter);
            for (int i = 0; i < _cellCount; i++)
            {
                Vector2 cellSize = _cellSizes[i];

                _contentAdditionalOffset.x = Math.Max(_contentAdditionalOffset.x, cellSize.x);
                _contentAdditionalOffset.y = Math.Max(_contentAdditionalOffset.y, cellSize.y);
                _totalContentSize += Vector2.Scale(cellSize, parameter);
                _totalContentSize += parameter * _spacing;

                // Across the axis, keeps the larger of the running size and this cell; along it,
                // the sum.
                Vector2 maxSize = Vector2.Max(_totalContentSize, cellSize);
                _totalContentSize = Vector2.Scale(_totalContentSize, parameter) + Vector2.Scale(maxSize, (Vector2.one - parameter));
            }
            _totalContentSize -= parameter * _spacing;
            _totalContentSize += Vector2.Scale(_rightBottomPadding, parameter);
            // The margin becomes twice the largest cell on each axis.
            _contentAdditionalOffset *= 2.0f;
        }

        /// <summary>
        /// The data source sizes the cell for its data index and may use the viewport size; null
        /// means the prefab default.
        /// </summary>
        protected Vector2? GetCellSizeForIndex(UIScrollViewCell cell, int index)
        {
            Vector2? result = _dataSource.GetCellSizeForIndex(cell, GetDataCellIndex(index), _viewport.rect.size);
            return result;
        }

        /// <summary>
        /// A null or empty key from the data source falls back to the first prefab's key.
        /// </summary>
        protected string GetCellTypeForIndex(int index)
        {
            string cellKey = string.Empty;
            cellKey = _dataSource.GetCellTypeKeyForIndex(GetDataCellIndex(index));
            if (string.IsNullOrEmpty(cellKey))
            {
                cellKey = _cellPrefabs[0].key;
            }

            return cellKey;
        }

        /// <summary>
        /// Only indices within the current count can be spawned.
        /// </summary>
        protected bool CanAddCell(int index)
        {
            bool result = false;

            result = index >= 0 && index < _cellCount;

            return result;
        }

        /// <summary>
        /// Decides whether a candidate cell lies within the viewport widened by
        /// _contentAdditionalOffset. Before the head the candidate's far edge is tested against the
        /// window start; after it, its near edge against the window end. With no live cells it is
        /// always true so the first cell gets placed.
        /// </summary>
        protected virtual bool ShouldAddCell(int index)
        {
            if (_cellList.Count == 0)
            {
                return true;
            }

            bool result = false;
            Vector2 indexDistance = Vector2.zero;
            int headIndexDelta = index - _headIndex;
            int headIndexDelteDirection = Math.Sign(headIndexDelta);
            int initialHeadIndex = _headIndex;
            int endPoint = headIndexDelteDirection > 0 ? initialHeadIndex - 1 : initialHeadIndex;
            bool isVisibleHead = headIndexDelteDirection <= 0;
            // For an index after the head the loop runs from index down to head; before it, from
            // index up to head-1. Head 3, index 5, cells 100, spacing 10: 330, minus 10 gives 320,
            // the end of cell 5 measured from the start of cell 3.
            for (int i = index; i != endPoint; i -= headIndexDelteDirection)
            {
                indexDistance += _cellSizes[i] * headIndexDelteDirection;
                indexDistance += Vector2.one * _spacing * headIndexDelteDirection;
            }
            // One spacing too many is counted, so it is taken off; for index 2 before head 3 the
            // result is -100, the start of cell 2.
            indexDistance -= Vector2.one * _spacing * headIndexDelteDirection;
            if (index == 0 || _headIndex == 0)
            {
                indexDistance += _leftTopPadding * headIndexDelteDirection;
            }

            int edgeIndex = _cellCount - 1;
            if (index == edgeIndex || _headIndex == edgeIndex)
            {
                indexDistance += _rightBottomPadding * headIndexDelteDirection;
            }

            Vector2 contentParameter = Vector2.one;
            float directionSign = 1.0f;
            Vector2 totalDistance = Vector2.zero;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                    directionSign = 1.0f;
                    contentParameter = Vector2.right;
                    break;
                case HorizontalDirection.RightToLeft:
                    directionSign = -1.0f;
                    contentParameter = Vector2.right;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                    directionSign = -1.0f;
                    contentParameter = Vector2.up;
                    break;
                case VerticalDirection.BottomToTop:
                    directionSign = 1.0f;
                    contentParameter = Vector2.up;
                    break;
            }
            // Before the head, the distance is checked against the leading side of the window;
            // after it, against the trailing side, adding the viewport length.
            if (isVisibleHead)
            {
                totalDistance = indexDistance + _contentAdditionalOffset;
                totalDistance += (_content.anchoredPosition + _anchoredPositionDelta) * directionSign;
            }
            else
            {
                totalDistance = _contentAdditionalOffset - indexDistance + _viewport.rect.size;
                totalDistance -= (_content.anchoredPosition + _anchoredPositionDelta) * directionSign;
            }
            totalDistance = Vector2.Scale(totalDistance, contentParameter);
            // Zero or positive means the cell reaches into the widened window.
            result = totalDistance.x + totalDistance.y >= 0;

            return result;
        }

        /// <summary>
        /// Same measure as ShouldAddCell with the opposite test, so a cell is dropped once it lies
        /// wholly outside the widened window; the two methods must change together or cells would
        /// flicker in and out.
        /// </summary>
        protected virtual bool ShouldRemoveCell(int index)
        {
            if (_cellList.Count == 0)
            {
                return false;
            }

            bool result = false;
            Vector2 indexDistance = Vector2.zero;
            int headIndexDelta = index - _headIndex;
            int headIndexDelteDirection = Math.Sign(headIndexDelta);
            int initialHeadIndex = _headIndex;
            int endPoint = headIndexDelteDirection > 0 ? initialHeadIndex - 1 : initialHeadIndex;
            bool isVisibleHead = headIndexDelteDirection <= 0;
            for (int i = index; i != endPoint; i -= headIndexDelteDirection)
            {
                indexDistance += _cellSizes[i] * headIndexDelteDirection;
                indexDistance += Vector2.one * _spacing * headIndexDelteDirection;
            }
            indexDistance -= Vector2.one * _spacing * headIndexDelteDirection;
            if (index == 0 || _headIndex == 0)
            {
                indexDistance += _leftTopPadding * headIndexDelteDirection;
            }

            int edgeIndex = _cellCount - 1;
            if (index == edgeIndex || _headIndex == edgeIndex)
            {
                indexDistance += _rightBottomPadding * headIndexDelteDirection;
            }

            Vector2 contentParameter = Vector2.one;
            float directionSign = 1.0f;
            Vector2 totalDistance = Vector2.zero;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                    directionSign = 1.0f;
                    contentParameter = Vector2.right;
                    break;
                case HorizontalDirection.RightToLeft:
                    directionSign = -1.0f;
                    contentParameter = Vector2.right;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                    directionSign = -1.0f;
                    contentParameter = Vector2.up;
                    break;
                case VerticalDirection.BottomToTop:
                    directionSign = 1.0f;
                    contentParameter = Vector2.up;
                    break;
            }
            if (isVisibleHead)
            {
                totalDistance = indexDistance + _contentAdditionalOffset;
                totalDistance += (_content.anchoredPosition + _anchoredPositionDelta) * directionSign;
            }
            else
            {
                totalDistance = _contentAdditionalOffset - indexDistance + _viewport.rect.size;
                totalDistance -= (_content.anchoredPosition + _anchoredPositionDelta) * directionSign;
            }
            totalDistance = Vector2.Scale(totalDistance, contentParameter);
            result = totalDistance.x + totalDistance.y < 0;

            return result;
        }

        /// <summary>
        /// The head or tail is extended to the new index and the cell inserted at its list
        /// position. A cell added before the head shifts the delta by its size plus spacing, so
        /// existing cells keep their place once UpdateContent lays out from the new head.
        /// </summary>
        protected virtual void AddCellAtIndex(UIScrollViewCell cell, int index)
        {
            int newHeadIndex = index < _headIndex ? index : _headIndex;
            int newTailIndex = index > _tailIndex ? index : _tailIndex;

            _cellList.Insert(index - newHeadIndex, cell);

            Vector2 cellOffset = Vector2.zero;
            RectTransform cellRT = cell.GetComponent<RectTransform>();
            if (index < _headIndex)
            {
                Vector2 indexDirection = Vector3.one;
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                        indexDirection = Vector2.left;
                        break;
                    case HorizontalDirection.RightToLeft:
                        indexDirection = Vector2.right;
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                        indexDirection = Vector2.up;
                        break;
                    case VerticalDirection.BottomToTop:
                        indexDirection = Vector2.down;
                        break;
                }
                cellOffset = Vector2.Scale(cellRT.rect.size + new Vector2(_spacing, _spacing), indexDirection);
                // Prepending the very first cell also accounts for the leading padding.
                if (index == 0)
                {
                    cellOffset += Vector2.Scale(indexDirection, _leftTopPadding);
                }
            }

            // Parented without keeping world position, so the anchors and pivot set in SetupCellRT
            // apply within the content.
            cell.gameObject.transform.SetParent(_content.gameObject.transform, false);
            cell.gameObject.SetActive(true);

            _anchoredPositionDelta += cellOffset;
            _headIndex = newHeadIndex;
            _tailIndex = newTailIndex;
            // For the first cell under snapping the content is placed so that cell sits centered;
            // a 400 viewport with a 300 cell gives an offset of 50 along the axis.
            if (_cellSnapping && _cellList.Count == 1)
            {
                Vector2 newcontentOffsetCache = (_viewport.rect.size - cellRT.rect.size) / 2.0f;

                Vector2 pagingDirection = Vector2.one;
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                        pagingDirection = Vector2.right;
                        break;
                    case HorizontalDirection.RightToLeft:
                        pagingDirection = Vector2.left;
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                        pagingDirection = Vector2.down;
                        break;
                    case VerticalDirection.BottomToTop:
                        pagingDirection = Vector2.up;
                        break;
                }
                _content.anchoredPosition = Vector2.Scale(newcontentOffsetCache, pagingDirection);
                _centerPageIndex = 0;
            }
        }

        /// <summary>
        /// Removing the head moves the head forward and shifts the delta back by the cell's size
        /// plus spacing, so the remaining cells do not jump; removing the tail only moves the tail.
        /// </summary>
        protected virtual void RemoveCellAtIndex(UIScrollViewCell cell, int index)
        {
            int newHeadIndex = index == _headIndex ? _headIndex + 1 : _headIndex;
            int newTailIndex = index == _tailIndex ? _tailIndex - 1 : _tailIndex;

            _cellList.Remove(cell);

            Vector2 cellOffset = Vector2.zero;
            RectTransform cellRT = cell.GetComponent<RectTransform>();
            if (index == _headIndex)
            {
                Vector2 indexDirection = Vector2.one;
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                        indexDirection = Vector2.right;
                        break;
                    case HorizontalDirection.RightToLeft:
                        indexDirection = Vector2.left;
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                        indexDirection = Vector2.down;
                        break;
                    case VerticalDirection.BottomToTop:
                        indexDirection = Vector2.up;
                        break;
                }
                cellOffset = Vector2.Scale(cellRT.rect.size + new Vector2(_spacing, _spacing), indexDirection);
                if (index == 0)
                {
                    cellOffset += Vector2.Scale(indexDirection, _leftTopPadding);
                }
            }

            _anchoredPositionDelta += cellOffset;

            pool.SafeDespawn(cell.gameObject);

            _headIndex = newHeadIndex;
            _tailIndex = newTailIndex;
        }

        /// <summary>
        /// Lays out live cells back to back from the content origin, with the leading padding only
        /// when the head is cell 0, then sizes the content to that span. Head 0, padding 10, cells
        /// 100, spacing 5, three cells: positions 10, 115, 220.
        /// </summary>
        protected virtual void UpdateContent()
        {
            Vector2 indexDirection = Vector2.zero;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                    indexDirection = Vector2.right;
                    break;
                case HorizontalDirection.RightToLeft:
                    indexDirection = Vector2.left;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                    indexDirection = Vector2.down;
                    break;
                case VerticalDirection.BottomToTop:
                    indexDirection = Vector2.up;
                    break;
            }

            Vector2 contentOffset = Vector2.zero;

            if (_headIndex == 0)
            {
                contentOffset += Vector2.Scale(_leftTopPadding, indexDirection);
            }

            int first = 0;
            int end = _cellList.Count;
            int step = 1;
            // Each cell is placed before the offset advances, so the offset always points at the
            // next free position.
            for (int i = first, icount = end; i != icount; i += step)
            {
                RectTransform cellRT = _cellList[i].transform as RectTransform;
                cellRT.anchoredPosition = contentOffset;
                Vector2 cellSize = _cellSizes[_headIndex + i];
                contentOffset += Vector2.Scale(cellSize, indexDirection);
                contentOffset += indexDirection * _spacing;
                UpdateCellVisibility(_cellList[i]);
            }

            // Trailing padding is added only when the last data cell is live; its trailing spacing
            // is removed first.
            if (_tailIndex == _cellCount - 1)
            {
                contentOffset -= indexDirection * _spacing;
                contentOffset += Vector2.Scale(_rightBottomPadding, indexDirection);
            }

            // Scaling by the direction turns a negative offset positive; (0, -340) times (0, -1)
            // gives a content height of 340.
            _content.sizeDelta = Vector2.Scale(contentOffset, indexDirection);
        }

        /// <summary>
        /// Without a mask every cell counts as visible. Otherwise world-space rectangles are built
        /// from the corners, with 0 bottom-left, 1 top-left and 3 bottom-right, and a cell is
        /// visible when it overlaps the mask.
        /// </summary>
        protected void UpdateCellVisibility(UIScrollViewCell cell)
        {
            if (_mask == null)
            {
                cell.SetVisible(true);
                return;
            }

            Vector3[] maskCorners = new Vector3[4];
            _mask.GetWorldCorners(maskCorners);

            Vector3[] cellCorners = new Vector3[4];
            cell.GetComponent<RectTransform>().GetWorldCorners(cellCorners);

            Rect maskRect = new Rect(maskCorners[0].x, maskCorners[0].y,
                (maskCorners[3] - maskCorners[0]).x, (maskCorners[1] - maskCorners[0]).y);

            Rect cellRect = new Rect(cellCorners[0].x, cellCorners[0].y,
                (cellCorners[3] - cellCorners[0]).x, (cellCorners[1] - cellCorners[0]).y);

            if (maskRect.Overlaps(cellRect))
            {
                cell.SetVisible(true);
            }
            else
            {
                // Without overlap, the cell is visible only if all four of its corners lie inside
                // the mask.
                bool isContain = true;
                for (int i = 0; i < 4; i++)
                {
                    isContain &= maskRect.Contains(cellCorners[i]);
                }

                cell.SetVisible(isContain);
            }
        }

        /// <summary>
        /// Anchors and pivot sit at the leading edge of the scroll axis, centered across it, which
        /// matches the offsets UpdateContent writes.
        /// </summary>
        protected void SetupCellRT(RectTransform cellRT)
        {
            Vector2 directionValue = Vector2.zero;
            Vector2 stretchValue = Vector2.zero;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                    directionValue = new Vector2(0.0f, 0.5f);
                    stretchValue = Vector2.up;
                    break;
                case HorizontalDirection.RightToLeft:
                    directionValue = new Vector2(1.0f, 0.5f);
                    stretchValue = Vector2.up;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                    directionValue = new Vector2(0.5f, 1.0f);
                    stretchValue = Vector2.right;
                    break;
                case VerticalDirection.BottomToTop:
                    directionValue = new Vector2(0.5f, 0.0f);
                    stretchValue = Vector2.right;
                    break;
            }
            cellRT.pivot = directionValue;
            cellRT.anchorMin = directionValue;
            cellRT.anchorMax = directionValue;

            if (_cellsForceExpand)
            {
                Vector2 ft = cellRT.sizeDelta;
                // Swapping the stretch components keeps the along-axis size; the cross-axis
                // becomes viewport minus paddings, so a 400-wide vertical view with 10 padding
                // each side gives 380.
                ft = Vector2.Scale(ft, new Vector2(stretchValue.y, stretchValue.x)) + Vector2.Scale(_viewport.rect.size - (_leftTopPadding + _rightBottomPadding), stretchValue);
                cellRT.sizeDelta = ft;
            }
        }

        /// <summary>
        /// Step -1 grows before the head and +1 after the tail, until the index leaves the range or
        /// the cell would fall outside the widened window. Each cell is filled and set up before
        /// placement, then announced to the delegate.
        /// </summary>
        protected void TryAddCells(int initialIndex, int step)
        {
            int goalIdex = initialIndex + step;
            int indexOffset = goalIdex;
            RectTransform cellRT;
            string goalCellKey = string.Empty;
            string prefabPath = string.Empty;
            while (CanAddCell(goalIdex) && ShouldAddCell(goalIdex))
            {
                goalCellKey = GetCellTypeForIndex(indexOffset);
                // Same key lookup as GetPrefabIndex, done inline to read the prefab path.
                for (byte i = 0, icount = (byte)_cellPrefabs.Length; i < icount; i++)
                {
                    if (String.Equals(_cellPrefabs[i].key, goalCellKey))
                    {
                        prefabPath = _cellPrefabs[i].prefabPath;
                        break;
                    }
                }

                UIScrollViewCell cell = pool.SpawnAndReturnComponent<UIScrollViewCell>(prefabPath);

                _dataSource.UpdateCellAtIndex(cell, GetDataCellIndex(indexOffset));
                cellRT = cell.GetComponent<RectTransform>();
                SetupCellRT(cellRT);

                AddCellAtIndex(cell, goalIdex);
                OnCellWillShow(cell);

                goalIdex = goalIdex + step;
                indexOffset = goalIdex;
            }
        }

        /// <summary>
        /// Step +1 trims from the head inward and -1 from the tail inward. The list position is
        /// recomputed each time because removing the head changes _headIndex.
        /// </summary>
        protected void TryRemoveCells(int initialIndex, int step)
        {
            int goalIdex = initialIndex;
            int listIndex = goalIdex - _headIndex;
            UIScrollViewCell removingCell = null;
            while (ShouldRemoveCell(goalIdex))
            {
                if(listIndex >= 0 && listIndex < _cellList.Count)
                {
                    removingCell = _cellList[goalIdex - _headIndex];
                }

                if (removingCell != null)
                {
                    OnCellWillHide(removingCell);
                    RemoveCellAtIndex(removingCell, goalIdex);
                }

                goalIdex = goalIdex + step;
                listIndex = goalIdex - _headIndex;
                removingCell = null;
            }
        }

        /// <summary>
        /// No add or remove pass runs while the list is empty.
        /// </summary>
        protected override bool CanUpdateScrollState()
        {
            return base.CanUpdateScrollState() && _cellCount > 0;
        }

        /// <summary>
        /// Both ends are filled before trimming, so a fast scroll first spawns the newly reached
        /// cells, then drops those left behind. UpdateContent runs only when head or tail changed.
        /// </summary>
        protected override void PreScrollStateUpdate()
        {
            base.PreScrollStateUpdate();

            int cachedHeadIndex = _headIndex;
            int cachedTailIndex = _tailIndex;

            TryAddCells(_headIndex, -1);
            TryAddCells(_tailIndex, 1);
            TryRemoveCells(_headIndex, 1);
            TryRemoveCells(_tailIndex, -1);

            if (cachedHeadIndex != _headIndex || cachedTailIndex != _tailIndex)
            {
                UpdateContent();
            }
        }

        /// <summary>
        /// A drag takes over from an animated scroll.
        /// </summary>
        protected override void OnDragBegan()
        {
            _isScrollAnimated = false;
            base.OnDragBegan();
        }

        /// <summary>
        /// Progress is refreshed during drags so cells react while the finger moves.
        /// </summary>
        protected override void OnDragUpdate()
        {
            base.OnDragUpdate();
            UpdatePageProgress();
        }

        /// <summary>
        /// Visibility is rechecked for every live cell after each position change.
        /// </summary>
        protected override void UpdateContentPosition()
        {
            base.UpdateContentPosition();

            for (int i = 0, icount = _cellList.Count; i < icount; i++)
            {
                UpdateCellVisibility(_cellList[i]);
            }
        }

        /// <summary>
        /// With snapping, UpdateWithPaging drives _snapBackSpeed instead of the base snap-back.
        /// </summary>
        protected override bool CanUpdateSnapBack()
        {
            return base.CanUpdateSnapBack() && !_cellSnapping;
        }

        /// <summary>
        /// With snapping the head cell may rest centered, so the elastic edge sits half the spare
        /// viewport in; a 400 viewport with a 300 head cell gives 50.
        /// </summary>
        protected override Vector2 GetHeadOffsetForSpeedUpdateWithElasticity()
        {
            if(_cellSnapping)
            {
                return (_viewport.rect.size - _cellSizes[_headIndex]) / 2.0f;
            }
            return base.GetHeadOffsetForSpeedUpdateWithElasticity();
        }

        /// <summary>
        /// Same centering rule for the tail cell, adjusted by the given view offset.
        /// </summary>
        protected override Vector2 GetTailOffsetForSpeedUpdateWithElasticity(Vector2 viewSizeOffset)
        {
            if(_cellSnapping)
            {
                return (_viewport.rect.size - _cellSizes[_tailIndex]) / 2.0f - viewSizeOffset;
            }
            return base.GetTailOffsetForSpeedUpdateWithElasticity(viewSizeOffset);
        }

        /// <summary>
        /// Keeps the center page within the live cells, and moves it while the viewport center lies
        /// more than half a cell from that cell's center. Each cell is then given its signed
        /// distance from the center page in cell units.
        /// </summary>
        protected void UpdatePageProgress()
        {
            if(_centerPageIndex != -1 && _cellList.Count > 0)
            {
                // Clamps relative to the head so the page always refers to a live cell.
                _centerPageIndex = Mathf.Clamp(_centerPageIndex - _headIndex, 0, _cellList.Count - 1) + _headIndex;
                Vector2 cachedCellSize = _cellSizes[_centerPageIndex];

                // Offset of the page cell's center from the viewport center in content space.
                Vector2 center = _content.anchoredPosition +
                    (Vector2)_cellList[_centerPageIndex - _headIndex].transform.localPosition +
                    cachedCellSize / 2.0f - _viewport.rect.size / 2.0f;

                int pageDirection = 0;
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                    case HorizontalDirection.RightToLeft:
                        // The page changes only once the center has moved past half the cell's
                        // size.
                        if (Mathf.Abs(center.x) * 2 > cachedCellSize.x)
                        {
                            pageDirection = Math.Sign(center.x);
                        }
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                    case VerticalDirection.BottomToTop:
                        if (Mathf.Abs(center.y) * 2 > cachedCellSize.y)
                        {
                            pageDirection = Math.Sign(center.y);
                        }
                        break;
                }

                if (pageDirection != 0)
                {
                    bool isExit = false;
                    while (!isExit)
                    {
                        // Steps one cell against the offset's sign; if clamping leaves the page
                        // where it was, the edge of the live range is reached and the loop ends.
                        int nextPageIndex = Mathf.Clamp(_centerPageIndex - pageDirection - _headIndex, 0, _cellList.Count - 1) + _headIndex;
                        if (_centerPageIndex != nextPageIndex)
                        {
                            _centerPageIndex = nextPageIndex;
                            Vector2 parameter = Vector2.zero;
                            switch (_scrollHorizontalDirection)
                            {
                                case HorizontalDirection.LeftToRight:
                                case HorizontalDirection.RightToLeft:
                                    parameter.x = pageDirection;
                                    break;
                            }
                            switch (_scrollVerticalDirection)
                            {
                                case VerticalDirection.TopToBottom:
                                case VerticalDirection.BottomToTop:
                                    parameter.y = pageDirection;
                                    break;
                            }

                            // Re-bases the offset from the old cell's center to the neighbour's
                            // center by half of each size.
                            center -= Vector2.Scale(cachedCellSize / 2.0f, parameter);
                            cachedCellSize = _cellSizes[_centerPageIndex];
                            center -= Vector2.Scale(cachedCellSize / 2.0f, parameter);

                            switch (_scrollHorizontalDirection)
                            {
                                case HorizontalDirection.LeftToRight:
                                case HorizontalDirection.RightToLeft:
                                    if (Mathf.Abs(center.x) * 2 < cachedCellSize.x)
                                    {
                                        isExit = true;
                                    }
                                    break;
                            }
                            switch (_scrollVerticalDirection)
                            {
                                case VerticalDirection.TopToBottom:
                                case VerticalDirection.BottomToTop:
                                    if (Mathf.Abs(center.y) * 2 < cachedCellSize.y)
                                    {
                                        isExit = true;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            isExit = true;
                        }
                    }
                }

                // Normalised by the page cell's size: offset 25 on a 100 cell gives 0.25, so that
                // cell gets 0.25 and the next one 1.25.
                Vector2 cachedCenterCellSize = center;
                cachedCenterCellSize.x /= _cellSizes[_centerPageIndex].x;
                cachedCenterCellSize.y /= _cellSizes[_centerPageIndex].y;

                for (int i = 0, icount = _cellList.Count; i < icount; i++)
                {
                    int cellIndex = i + _headIndex;
                    switch (_scrollHorizontalDirection)
                    {
                        case HorizontalDirection.LeftToRight:
                        case HorizontalDirection.RightToLeft:
                            _cellList[i].UpdatePageProgress(cellIndex - _centerPageIndex + cachedCenterCellSize.x);
                            break;
                    }
                    switch (_scrollVerticalDirection)
                    {
                        case VerticalDirection.TopToBottom:
                        case VerticalDirection.BottomToTop:
                            _cellList[i].UpdatePageProgress(cellIndex - _centerPageIndex + cachedCenterCellSize.y);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// With snapping, once the base starts a snap-back, its first frame measures the offset
        /// from the viewport center to the nearest cell center. That offset is then covered over
        /// _elasticity seconds with EaseQuadInOut. HandleScrollStop runs once both axes are done.
        /// </summary>
        protected void UpdateWithPaging()
        {
            if(_snapBackUpdateInProgress.IsAny() && _cellSnapping)
            {
                if(_snapBackUpdateInProgress.x)
                {
                    // Zero progress marks the first frame of this snap, when the target distance
                    // is measured.
                    if(_snapBackProgress.x == 0)
                    {
                        Vector2 indexDirection = Vector2.zero;
                        switch (_scrollHorizontalDirection)
                        {
                            case HorizontalDirection.LeftToRight:
                                indexDirection = Vector2.right;
                                break;
                            case HorizontalDirection.RightToLeft:
                                indexDirection = Vector2.left;
                                break;
                        }

                        // Same center search as ScrollToIndex: the viewport center is walked
                        // through the live cells until it lands inside one.
                        Vector2 centerOffset = Vector2.Scale(_content.anchoredPosition, new Vector2(-1, 1));
                        centerOffset += _viewport.rect.size / 2.0f;

                        Vector2 cellSize = Vector2.zero;

                        bool isFound = false;
                        for (int i = 0; i < _cellList.Count; i++)
                        {
                            if (isFound)
                            {
                                break;
                            }
                            int cellIndex = i + _headIndex;
                            cellSize = _cellSizes[cellIndex];
                            switch (_scrollHorizontalDirection)
                            {
                                case HorizontalDirection.LeftToRight:
                                case HorizontalDirection.RightToLeft:
                                    if (cellSize.x > centerOffset.x)
                                    {
                                        isFound = true;
                                        centerOffset.x -= cellSize.x / 2.0f;
                                    }
                                    else
                                    {
                                        centerOffset.x -= cellSize.x + _spacing;
                                        if (cellIndex == 0)
                                        {
                                            centerOffset.x -= _leftTopPadding.x;
                                        }
                                        if (cellIndex == _cellCount - 1)
                                        {
                                            centerOffset.x -= _rightBottomPadding.x;
                                        }
                                    }
                                    break;
                            }
                            switch (_scrollVerticalDirection)
                            {
                                case VerticalDirection.TopToBottom:
                                case VerticalDirection.BottomToTop:
                                    if (cellSize.y > centerOffset.y)
                                    {
                                        isFound = true;
                                        centerOffset.y -= cellSize.y / 2.0f;
                                    }
                                    else
                                    {
                                        centerOffset.y -= cellSize.y + _spacing;
                                        if (cellIndex == 0)
                                        {
                                            centerOffset.y -= _leftTopPadding.y;
                                        }
                                        if (cellIndex == _cellCount - 1)
                                        {
                                            centerOffset.y -= _rightBottomPadding.y;
                                        }
                                    }
                                    break;
                            }
                        }
                        if (!isFound)
                        {
                            switch (_scrollHorizontalDirection)
                            {
                                case HorizontalDirection.LeftToRight:
                                case HorizontalDirection.RightToLeft:
                                    centerOffset.x += cellSize.x / 2.0f;
                                    break;
                            }
                        }

                        // The measured offset becomes the distance the snap-back must cover on
                        // this axis.
                        _snapBackDistance.x = centerOffset.x;
                        _snapBackSpeed.x = 0;
                    }

                    // A finished snap is reset so the next one starts from progress 0.
                    if(_snapBackProgress.x >= 1.0f)
                    {
                        _snapBackUpdateInProgress.x = false;
                        _snapBackSpeed.x = 0;
                        _snapBackDistance.x = 0;
                    }

                    if(_snapBackUpdateInProgress.x)
                    {
                        // Elapsed time is capped at _elasticity so progress tops out at 1.
                        _snapBackTime.x += Time.deltaTime;
                        _snapBackTime.x = Mathf.Clamp(_snapBackTime.x, 0, _elasticity);
                        float newProgress = EaseQuadInOut(_snapBackTime.x / _elasticity);
                        float progressDelta = (newProgress - _snapBackProgress.x);
                        // Each frame moves distance times the eased progress gained, so the steps
                        // add up to the full distance; distance 40 with progress 0.2 to 0.5 moves
                        // 12.
                        _snapBackSpeed.x = _snapBackDistance.x * (progressDelta);
                        _snapBackProgress.x = newProgress;
                    }
                }

                if(_snapBackUpdateInProgress.y)
                {
                    // Vertical counterpart of the horizontal snap above.
                    if(_snapBackProgress.y == 0)
                    {
                        Vector2 indexDirection = Vector2.zero;
                        switch (_scrollVerticalDirection)
                        {
                            case VerticalDirection.TopToBottom:
                                indexDirection = Vector2.down;
                                break;
                            case VerticalDirection.BottomToTop:
                                indexDirection = Vector2.up;
                                break;
                        }

                        Vector2 centerOffset = Vector2.Scale(_content.anchoredPosition, new Vector2(-1, 1));
                        centerOffset += _viewport.rect.size / 2.0f;

                        Vector2 cellSize = Vector2.zero;
                        bool isFound = false;
                        for (int i = 0; i < _cellList.Count; i++)
                        {
                            if (isFound)
                            {
                                break;
                            }
                            int cellIndex = i + _headIndex;
                            cellSize = _cellSizes[cellIndex];
                            switch (_scrollVerticalDirection)
                            {
                                case VerticalDirection.TopToBottom:
                                case VerticalDirection.BottomToTop:
                                    if (cellSize.y > centerOffset.y)
                                    {
                                        isFound = true;
                                        centerOffset.y -= cellSize.y / 2.0f;
                                    }
                                    else
                                    {
                                        centerOffset.y -= cellSize.y + _spacing;
                                        if (cellIndex == 0)
                                        {
                                            centerOffset.y -= _leftTopPadding.y;
                                        }
                                        if (cellIndex == _cellCount - 1)
                                        {
                                            centerOffset.y -= _rightBottomPadding.y;
                                        }
                                    }
                                    break;
                            }
                        }
                        if (!isFound)
                        {
                            switch (_scrollVerticalDirection)
                            {
                                case VerticalDirection.TopToBottom:
                                case VerticalDirection.BottomToTop:
                                    centerOffset.y += cellSize.y / 2.0f;
                                    break;
                            }
                        }

                        // The measured vertical offset becomes the distance to cover.
                        _snapBackDistance.y = centerOffset.y;
                        _snapBackSpeed.y = 0;
                    }

                    if(_snapBackProgress.y >= 1.0f)
                    {
                        _snapBackUpdateInProgress.y = false;
                        _snapBackSpeed.y = 0;
                        _snapBackDistance.y = 0;
                    }

                    if(_snapBackUpdateInProgress.y)
                    {
                        _snapBackTime.y += Time.deltaTime;
                        _snapBackTime.y = Mathf.Clamp(_snapBackTime.y, 0, _elasticity);
                        float newProgress = EaseQuadInOut(_snapBackTime.y / _elasticity);
                        float progressDelta = (newProgress - _snapBackProgress.y);
                        _snapBackSpeed.y = _snapBackDistance.y * (progressDelta);
                        _snapBackProgress.y = newProgress;
                    }
                }

                // Both axes have finished, so the scroll is reported as stopped.
                if (_snapBackUpdateInProgress.IsFalse())
                {
                    HandleScrollStop();
                }
            }
        }

        /// <summary>
        /// Truncates the distance to whole units (123.7 becomes 123), then picks a start step. From
        /// _minSpeed the step is divided by 0.7 and summed until it reaches _maxSpeed or the sum
        /// covers the distance. For 5: steps 1.43, 2.04, 2.92 sum to 6.39, so the start step is
        /// 2.92.
        /// </summary>
        protected void StartAnimatedScroll(Vector2 distance)
        {
            _scrollAnimationDistance = new Vector2((int)distance.x, (int)distance.y);

            Vector2 parameter = Vector2.zero;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                case HorizontalDirection.RightToLeft:
                    parameter = Vector2.right;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                case VerticalDirection.BottomToTop:
                    parameter = Vector2.up;
                    break;
            }

            _scrollAnimationDirection.x = Math.Sign(_scrollAnimationDistance.x);
            _scrollAnimationDirection.y = Math.Sign(_scrollAnimationDistance.y);
            _scrollAnimationDirection = Vector2.Scale(_scrollAnimationDirection, parameter);

            float scrollDistance = Math.Abs(_scrollAnimationDistance.x * parameter.x + _scrollAnimationDistance.y * parameter.y);

            _decelerationDistance = 0;
            float goalSpeed = _minSpeed;
            //we are trying to predict absolute path distance on each frame start to choose correct speed. every iteration will be on each frame on near max speed
            while(goalSpeed < _maxSpeed && _decelerationDistance < scrollDistance)
            {
                goalSpeed /= _scrollAnimationDeceleration;
                _decelerationDistance += goalSpeed;
            }
            // When the distance is longer than the braking length, the start step is the surplus
            // modulo _maxSpeed, then clamped to the speed bounds.
            if(scrollDistance > _decelerationDistance)
            {
                goalSpeed = (scrollDistance - _decelerationDistance) % _maxSpeed;
            }
            goalSpeed = Mathf.Clamp(goalSpeed, _minSpeed, _maxSpeed);

            _scrollAnimationSpeed = Vector2.Scale(_scrollAnimationDirection * goalSpeed, parameter);
            _isScrollAnimated = true;
        }

        /// <summary>
        /// Each frame the step is taken from the remaining distance and added to the delta. Under
        /// _minSpeed left, the last step is exactly what remains; inside the braking length the
        /// step shrinks by 0.7; otherwise it runs at _maxSpeed. At zero the animation ends and
        /// _onScrollStop fires.
        /// </summary>
        private void AnimatedScrollUpdate()
        {
            if (_isScrollAnimated)
            {
                _scrollAnimationDistance -= _scrollAnimationSpeed;
                _anchoredPositionDelta += _scrollAnimationSpeed;
                Vector2 parameter = Vector2.zero;
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                    case HorizontalDirection.RightToLeft:
                        parameter = Vector2.right;
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                    case VerticalDirection.BottomToTop:
                        parameter = Vector2.up;
                        break;
                }
                float scrollDistance = Math.Abs(_scrollAnimationDistance.x * parameter.x + _scrollAnimationDistance.y * parameter.y);
                if (scrollDistance > 0)
                {
                    float newSpeed = Math.Abs(_scrollAnimationDistance.x * parameter.x + _scrollAnimationDistance.y * parameter.y);
                    if (newSpeed < _minSpeed)
                    {
                        _scrollAnimationSpeed = Vector2.Scale(_scrollAnimationDistance, parameter);
                    }
                    else
                    {
                        float decelerationDelta = _decelerationDistance - scrollDistance;
                        if (decelerationDelta > 0 && decelerationDelta >= newSpeed)
                        {
                            _scrollAnimationSpeed = _scrollAnimationSpeed * _scrollAnimationDeceleration;
                        }
                        else
                        {
                            _scrollAnimationSpeed = Vector2.Scale(_scrollAnimationDirection * _maxSpeed, parameter);
                        }
                    }
                }
                else
                {
                    _isScrollAnimated = false;
                    _onScrollStop.Invoke();
                }
            }
        }

        protected override Vector2 GetScrollBarOffset(Vector2 mask, Vector2 offsetMask)
        {
            Vector2 result = base.GetScrollBarOffset(mask, offsetMask);

            result += Vector2.Scale(mask, _leftTopPadding);
            for (int i = 0; i < _headIndex; i++)
            {
                result += _cellSizes[i];
                result += mask * _spacing;
            }

            return result;
        }

        /// <summary>
        /// Wraps an IScrollViewPool; while playing, it starts with the scene's
        /// UIScrollViewInternalPool. Outside play mode no pool is set until SetPool is called.
        /// </summary>
        protected class InternalPool
        {
            private List<GameObject> _objects;
            private IScrollViewPool _pool;

            public InternalPool()
            {
                _objects = new List<GameObject>();
                if (Application.isPlaying)
                {
                    _pool = MultiSceneObjectHolder<UIScrollViewInternalPool>.InstanceForCurrentScene();
                }
            }

            public void SetPool(IScrollViewPool pool)
            {
                _pool = pool;
            }

            /// <summary>
            /// Destroys every object held in _objects immediately and empties the list.
            /// </summary>
            public void Clear()
            {
                for (int i = 0, icount = _objects.Count; i < icount; i++)
                {
                    UnityEngine.Object.DestroyImmediate(_objects[i]);
                }

                _objects.Clear();
            }

            /// <summary>
            /// Logs an error and returns null when the spawned object lacks the requested
            /// component; callers get that null.
            /// </summary>
            public T SpawnAndReturnComponent<T>(string path) where T : Component
            {
                GameObject go = _pool.Spawn(path);
                T element = go.GetComponent<T>();
                if(element == null)
                {
                    Debug.LogErrorFormat("NULL: Try get component of type:{0}, for path: {1}", typeof(T).ToString(), path);
                }

                return element;
            }

            /// <summary>
            /// Hands the object back to whichever pool is current.
            /// </summary>
            public void SafeDespawn(GameObject obj)
            {
                _pool.Despawn(obj);
            }
        }
	}
}
