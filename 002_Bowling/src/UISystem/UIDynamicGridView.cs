/*
 * Lays out a scrolling list as a grid of levels: a level is a row when the view scrolls vertically
 * and a column when it scrolls horizontally, and cell index i sits in level i / _gridSize. The
 * base scroll view drives the cycle through the overridden hooks. Level sizes come from
 * _cellSizes. ShouldAddCell and ShouldRemoveCell pick the live cells near the viewport,
 * AddCellAtIndex and RemoveCellAtIndex keep _cellList, _headIndex, _tailIndex and
 * _anchoredPositionDelta in step, and UpdateContent places the live cells. In every direction
 * check the vertical switch runs second, so a set vertical direction decides the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UISystem
{
    /// <summary>
    /// Grid scroll view whose geometry is computed per level rather than per cell. Most methods
    /// read the inherited _cellSizes, _cellCount, padding and _spacing, and none of them work with
    /// a _gridSize of zero, since it is always a divisor.
    /// </summary>
    public class UIDynamicGridView : UIDynamicScrollView
    {
        #region SERIALIZED FIELDS

        [Header("Dynamic Grid")]
        [SerializeField] private int _gridSize = 1; // Number of cells to display for each row (vertical dir) or column (horizontal dir)
        /// <summary>
        /// Rotation in degrees about z. UpdateContent applies it both to each cell's local rotation
        /// and to the offset of a cell inside its level, so a whole level tilts around its start
        /// point.
        /// </summary>
        [SerializeField] private float _inclineDegree;

        #endregion

        #region PRIVATE FIELDS

        /// <summary>
        /// Largest full level size on each axis, padding and spacing included, as computed by
        /// SetupLevelSize. UpdateContent treats every level as this size, so it stays zero and lays
        /// nothing out correctly until UpdateInternalLayout has run.
        /// </summary>
        private Vector2 _levelSize = Vector2.zero;

        #endregion

        #region CONSTRUCTOR

        public UIDynamicGridView() { }

        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// Order matters here: SetupLevelSize reads _cellSizes and _cellCount, so running it before
        /// the base call would leave _levelSize built from the previous sizes.
        /// </summary>
        protected override void UpdateInternalLayout()
        {
            base.UpdateInternalLayout();

            // Called after cell sizes are updated
            SetupLevelSize();
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Works out how far the content must move so the level holding index reaches the leading
        /// edge of the viewport. It then either hands that delta to StartAnimatedScroll or applies
        /// it at once. Calls without a delegate, a data source or any cells are ignored.
        /// </summary>
        public override void ScrollToIndex(int index, bool isAnimated = false)
        {
            if (_delegate == null || _dataSource == null || _cellCount <= 0)
            {
                return;
            }

            // Clamps into 0.._cellCount-1; an empty grid has returned above.
            index = (index < 0) ? 0 : index;
            index = (index >= _cellCount) ? _cellCount - 1 : index;

            // CeilToInt((i + 1) / g) - 1 equals i / g for any i >= 0; with _gridSize 3 and index
            // 7, ceil(8 / 3) = 3, minus 1 gives level 2.
            int headLevelL = Mathf.CeilToInt((_headIndex + 1) / (float)_gridSize) - 1;
            int tailLevelL = Mathf.CeilToInt((index + 1) / (float)_gridSize) - 1;
            int distanceL = tailLevelL - headLevelL; // Distance between current level index and target level index
            // +1 when the target level lies after the head level, -1 before it, 0 on the same
            // level. On 0 the loop below does not run and every term is multiplied by zero, so the
            // delta stays zero.
            int towardL = Math.Sign(distanceL);
            Vector2 anchorPosDeltaL = Vector2.zero;
            Vector2 directionToAnchoredPosL = Vector2.zero;
            // The loop always runs from the smaller level to the larger; towardL supplies the
            // sign, so a backward scroll gives a negative accumulated distance.
            int startLevel = towardL > 0 ? headLevelL : tailLevelL;
            int endLevel = towardL > 0 ? tailLevelL : headLevelL;

            // Leading padding lies before level 0 only, so it is crossed only when the walked
            // range starts there.
            if (startLevel == 0)
            {
                anchorPosDeltaL += _leftTopPadding * towardL;
            }
            // Calculate offset for non-visible levels
            for (int i = startLevel; i < endLevel; i++)
            {
                // Each skipped level contributes its full size on both axes plus spacing on both
                // axes. Only the scroll axis survives, because the result is later scaled by a
                // direction vector that is zero on the other axis.
                anchorPosDeltaL += GetTotalSizeForLevel(i) * towardL;
                anchorPosDeltaL += Vector2.one * _spacing * towardL;
            }
            if (endLevel == _cellCount - 1)
            {
                anchorPosDeltaL += _rightBottomPadding * towardL;
            }

            // Calculate additional offset for visible cells
            Vector2 maskL = _viewport.rect.size;
            // directionVectorL turns the accumulated distance into an anchored-position change
            // with the correct sign. computeMaskL keeps only the scroll axis when comparing
            // lengths. sideL flips the content's current anchoredPosition into the same sign as
            // the distance.
            Vector2 directionVectorL = Vector2.zero;
            Vector2 computeMaskL = Vector2.zero;
            float sideL = 1.0f;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                    directionVectorL = Vector2.left;
                    computeMaskL = Vector2.right;
                    sideL = 1;
                    break;

                case HorizontalDirection.RightToLeft:
                    directionVectorL = Vector2.right;
                    computeMaskL = Vector2.right;
                    sideL = -1;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                    directionVectorL = Vector2.up;
                    computeMaskL = Vector2.up;
                    sideL = -1;
                    break;

                case VerticalDirection.BottomToTop:
                    directionVectorL = Vector2.down;
                    computeMaskL = Vector2.up;
                    sideL = 1;
                    break;
            }

            // A backward scroll needs no clamping. The new delta is the distance already
            // accumulated plus the current position, projected onto the scroll axis.
            if (towardL < 0)
            {
                directionToAnchoredPosL = Vector2.Scale(anchorPosDeltaL + (_content.anchoredPosition * sideL), directionVectorL);
            }
            else
            {
                // Scrolling to next index
                Vector2 contentCornerL = Vector2.zero;
                // For a forward scroll, contentCornerL measures the content from the target level
                // to the end. This tells whether the target can reach the leading edge without
                // pulling the tail inside the viewport.
                int levels = Mathf.CeilToInt(_cellCount / (float)_gridSize);
                int headLevel = Mathf.CeilToInt((index + 1) / (float)_gridSize) - 1;
                int levelsCount = levels - headLevel;
                if (headLevel == (levels - 1))
                {
                    // Tail
                    contentCornerL += _rightBottomPadding;
                }
                for (int i = 0; i < levelsCount; i++)
                {
                    contentCornerL += GetTotalSizeForLevel(headLevel + i);
                    contentCornerL += Vector2.one * _spacing;
                }
                // At level 0 the whole content is being measured, so the trailing spacing added by
                // the loop is taken off and the leading padding added.
                if (headLevel == 0)
                {
                    contentCornerL -= Vector2.one * _spacing;
                    // Head
                    contentCornerL += _leftTopPadding;
                }

                int tmpTailIndex = Mathf.CeilToInt((index + 1) / (float)_gridSize) - 1;
                // Length by which the content from the target onward exceeds the viewport along
                // the scroll axis. A negative value means scrolling all the way to the target
                // would leave empty space after the last level.
                Vector2 contentRangeL = Vector2.Scale(contentCornerL - maskL, computeMaskL);
                if ((contentRangeL.x + contentRangeL.y) < 0)
                {
                    // In that case, if the whole content also fits inside the viewport, nothing
                    // can scroll and the delta is cleared. Otherwise the loop below backs up one
                    // level at a time, taking each level plus spacing off the distance, until the
                    // measured content fills the viewport.
                    contentRangeL = Vector2.Scale(_totalContentSize - maskL, computeMaskL);
                    if ((contentRangeL.x + contentRangeL.y) >= 0)
                    {
                        // Scroll down to content tail
                        contentRangeL = Vector2.Scale(contentCornerL - maskL, computeMaskL);
                        // Example: viewport 500, 300 from the target to the end, earlier levels
                        // 100 with spacing 10. Two steps give a corner of 520 and subtract 220.
                        // The line after the loop adds the 20 overshoot back, so the net scroll is
                        // 200 short of the target and the tail lines up with the viewport end.
                        while ((contentRangeL.x + contentRangeL.y) < 0 && tmpTailIndex > 0)
                        {
                            // Append more cells
                            tmpTailIndex--;
                            Vector2 cellMoreSizeL = GetTotalSizeForLevel(tmpTailIndex) + (Vector2.one * _spacing);
                            contentCornerL += cellMoreSizeL;
                            anchorPosDeltaL -= cellMoreSizeL;
                            contentRangeL = Vector2.Scale(contentCornerL - maskL, computeMaskL);
                        }
                        anchorPosDeltaL += Vector2.Scale(contentCornerL - maskL, computeMaskL);
                    }
                    else
                    {
                        // Cell list may be complete
                        anchorPosDeltaL = Vector2.zero;
                    }
                }

                directionToAnchoredPosL = Vector2.Scale(anchorPosDeltaL + (_content.anchoredPosition * sideL), directionVectorL);
            }

            if (isAnimated)
            {
                StartAnimatedScroll(directionToAnchoredPosL);
            }
            else
            {
                // The immediate path sets the pending delta and lets the base class apply it. It
                // then refreshes visibility on every live cell and reports the reload to the
                // delegate.
                _anchoredPositionDelta = directionToAnchoredPosL;
                UpdateScrollState();
                _cellList.ForEach(UpdateCellVisibility);
                _delegate.TableReloaded();
            }
        }

        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// Measures the whole content. Along the scroll axis it adds leading padding, every level,
        /// spacing between levels and trailing padding; across it, it takes the largest level. It
        /// also raises _contentAdditionalOffset to the largest level size seen (starting from its
        /// existing value) and doubles it. ShouldAddCell and ShouldRemoveCell use that as a margin
        /// beyond the viewport.
        /// </summary>
        protected override void CacheTotalSize()
        {
            Vector2 directionVectorT = Vector2.zero;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                case HorizontalDirection.RightToLeft:
                    directionVectorT = Vector2.right;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                case VerticalDirection.BottomToTop:
                    directionVectorT = Vector2.up;
                    break;
            }

            // Cache total level size
            int totalLevelsT = _cellCount / _gridSize;
            // Ceiling division for the level count: 10 cells with _gridSize 3 give 3 full levels
            // and a rest of 1, so 4 levels.
            int restT = _cellCount - (totalLevelsT * _gridSize);
            if (restT != 0)
            {
                totalLevelsT++;
            }
            Vector2 levelSizeT = Vector2.zero;
            _totalContentSize = Vector2.Scale(_leftTopPadding, directionVectorT);
            for (int i = 0; i < totalLevelsT; i++)
            {
                levelSizeT = GetTotalSizeForLevel(i);
                _contentAdditionalOffset.x = Math.Max(_contentAdditionalOffset.x, levelSizeT.x);
                _contentAdditionalOffset.y = Math.Max(_contentAdditionalOffset.y, levelSizeT.y);
                _totalContentSize += Vector2.Scale(levelSizeT, directionVectorT);
                _totalContentSize += directionVectorT * _spacing;
                Vector2 maxDimensionT = Vector2.Max(_totalContentSize, levelSizeT);
                // Keeps the running sum on the scroll axis and replaces the cross axis with the
                // larger of the running value and this level, so the cross size ends as the widest
                // level.
                _totalContentSize = Vector2.Scale(_totalContentSize, directionVectorT) + Vector2.Scale(maxDimensionT, Vector2.one - directionVectorT);
            }
            // Takes off the spacing added after the last level, so spacing only sits between
            // levels.
            _totalContentSize -= directionVectorT * _spacing;

            _totalContentSize += Vector2.Scale(_rightBottomPadding, directionVectorT);
            _contentAdditionalOffset *= 2.0f;
        }

        /// <summary>
        /// Scroll-bar offset: the content's anchored position on offsetMask, plus leading padding
        /// on mask, plus every level before the head level with spacing after each.
        /// </summary>
        protected override Vector2 GetScrollBarOffset(Vector2 mask, Vector2 offsetMask)
        {
            Vector2 offsetT = Vector2.Scale(_content.anchoredPosition, offsetMask);

            // Integer division gives the head cell's level, so levels before it are the ones
            // scrolled past.
            int headLevelT = _headIndex / _gridSize;

            offsetT += Vector2.Scale(mask, _leftTopPadding);
            Vector2 totalSizeT = Vector2.zero;
            for (int i = 0; i < headLevelT; i++)
            {
                totalSizeT = GetTotalSizeForLevel(i);
                offsetT += totalSizeT;
                offsetT += mask * _spacing;
            }

            return offsetT;
        }

        /// <summary>
        /// Decides whether the cell at index should become live. It estimates how far that cell's
        /// level lies from the head level, using each level's largest cell, and checks whether that
        /// spot is still within _contentAdditionalOffset of the viewport edge it approaches. The
        /// first cell is always accepted so the list can start from empty.
        /// </summary>
        protected override bool ShouldAddCell(int index)
        {
            if (_cellList.Count == 0)
            {
                return true;
            }

            bool resultT = false;
            Vector2 anchorPosDeltaT = Vector2.zero;
            int currentLevelT = _headIndex / _gridSize;
            int toAddLevelT = index / _gridSize;
            int towardT = Math.Sign(toAddLevelT - currentLevelT);

            // Slicing limitation
            int k = currentLevelT;
            if (towardT > 0) --k;

            Vector2 maxSizeForLevelT = Vector2.zero;
            for (int i = toAddLevelT; i != k; i -= towardT)
            {
                maxSizeForLevelT = GetMaxSizeForLevel(i);
                anchorPosDeltaT += maxSizeForLevelT * towardT;
            }

            // Calculate range of content cells
            Vector2 directionVectorT = Vector2.one;
            float sideT = 1.0f;
            Vector2 maskT = Vector2.zero;

            // Candidates at or before the head level are tested against the leading edge. Later
            // ones are tested against the trailing edge, which adds the viewport size.
            bool processHeadT = towardT <= 0;

            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                    sideT = 1;
                    directionVectorT = Vector2.right;
                    break;

                case HorizontalDirection.RightToLeft:
                    sideT = -1;
                    directionVectorT = Vector2.right;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                    sideT = -1;
                    directionVectorT = Vector2.up;
                    break;

                case VerticalDirection.BottomToTop:
                    sideT = 1;
                    directionVectorT = Vector2.up;
                    break;
            }

            if (processHeadT)
            {
                // Content head
                maskT = anchorPosDeltaT + _contentAdditionalOffset;
                maskT += (_content.anchoredPosition + _anchoredPositionDelta) * sideT;
            }
            else
            {
                // Content tail
                maskT = _contentAdditionalOffset - anchorPosDeltaT + _viewport.rect.size;
                maskT -= (_content.anchoredPosition + _anchoredPositionDelta) * sideT;
            }
            maskT = Vector2.Scale(maskT, directionVectorT);

            // Adding needs a non-negative margin; ShouldRemoveCell runs the same arithmetic and
            // removes on a negative one. For the same index and state, exactly one of the two
            // answers true.
            resultT = (maskT.x + maskT.y) >= 0;
            return resultT;
        }

        /// <summary>
        /// Mirror of ShouldAddCell: same level distance, same edge choice and same margin. A cell
        /// is dropped once it lies beyond _contentAdditionalOffset past the edge it is on.
        /// </summary>
        protected override bool ShouldRemoveCell(int index)
        {
            bool resultT = false;
            Vector2 anchorPosDeltaT = Vector2.zero;
            int currentLevelT = _headIndex / _gridSize;
            int dataLevelT = index / _gridSize;
            int towardT = Math.Sign(dataLevelT - currentLevelT);

            // Slicing limitation
            int k = currentLevelT;
            if (towardT > 0) --k;

            Vector2 maxSizeForLevelT = Vector2.zero;
            for (int i = dataLevelT; i != k; i -= towardT)
            {
                maxSizeForLevelT = GetMaxSizeForLevel(i);
                anchorPosDeltaT += maxSizeForLevelT * towardT;
            }

            Vector2 directionVectorT = Vector2.one;// Direction of scroll vertically or horizontally
            float sideT = 1.0f;
            Vector2 directionToAnchoredPosT = Vector2.zero;

            bool processHeadT = towardT <= 0;

            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                    sideT = 1;
                    directionVectorT = Vector2.right;
                    break;

                case HorizontalDirection.RightToLeft:
                    sideT = -1;
                    directionVectorT = Vector2.right;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                    sideT = -1;
                    directionVectorT = Vector2.up;
                    break;

                case VerticalDirection.BottomToTop:
                    sideT = 1;
                    directionVectorT = Vector2.up;
                    break;
            }

            if (processHeadT)
            {
                // Content head
                directionToAnchoredPosT = anchorPosDeltaT + _contentAdditionalOffset;
                directionToAnchoredPosT += (_content.anchoredPosition + _anchoredPositionDelta) * sideT;
            }
            else
            {
                // Content tail
                directionToAnchoredPosT = _contentAdditionalOffset - anchorPosDeltaT + _viewport.rect.size;
                directionToAnchoredPosT -= (_content.anchoredPosition + _anchoredPositionDelta) * sideT;
            }
            directionToAnchoredPosT = Vector2.Scale(directionToAnchoredPosT, directionVectorT);

            resultT = (directionToAnchoredPosT.x + directionToAnchoredPosT.y) < 0;
            return resultT;
        }

        /// <summary>
        /// Makes the cell live and widens the head/tail range to include index. Because the cell is
        /// inserted at index minus the new lower bound, _cellList stays in data order: with head 5
        /// and tail 9, index 4 goes to slot 0 and index 10 goes to slot 5, the end.
        /// </summary>
        protected override void AddCellAtIndex(UIScrollViewCell cell, int index)
        {
            // Maintain bounds
            int idxLowerBoundT = index < _headIndex ? index : _headIndex;
            int idxUpperBoundT = index > _tailIndex ? index : _tailIndex;

            _cellList.Insert(index - idxLowerBoundT, cell);

            // Calculating bounds changing

            // Whether it is the first cell on the row or middle one
            Vector2 anchorPosT = Vector2.zero;
            int currentLevelT = index / _gridSize;
            int incrLevelT = _headIndex / _gridSize;
            Vector2 maxSizeForLevelT = GetMaxSizeForLevel(currentLevelT);
            // Only a cell on a level before the current head level opens a new leading level. For
            // that case the pending delta moves by that level's largest cell plus spacing, and by
            // leading padding at level 0. Cells added on existing or later levels cause no shift.
            if (currentLevelT < incrLevelT)
            {
                Vector2 directionVectorT = Vector2.one;
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                        directionVectorT = Vector2.left;
                        break;

                    case HorizontalDirection.RightToLeft:
                        directionVectorT = Vector2.right;
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                        directionVectorT = Vector2.up;
                        break;

                    case VerticalDirection.BottomToTop:
                        directionVectorT = Vector2.down;
                        break;
                }

                // The spacing vector covers both axes, but the direction vector zeroes the cross
                // axis, so only the scroll-axis extent is applied.
                anchorPosT = Vector2.Scale(maxSizeForLevelT + new Vector2(_spacing, _spacing), directionVectorT);
                if (currentLevelT == 0)
                {
                    anchorPosT += Vector2.Scale(directionVectorT, _leftTopPadding);
                }
            }

            // Passing false keeps the cell's local layout values instead of preserving its world
            // position under the new parent.
            cell.gameObject.transform.SetParent(_content.gameObject.transform, false);
            cell.gameObject.SetActive(true);

            _anchoredPositionDelta += anchorPosT;

            // Head and tail are updated last because the level test above needs the old
            // _headIndex.
            _headIndex = idxLowerBoundT;
            _tailIndex = idxUpperBoundT;
        }

        /// <summary>
        /// Takes the cell out of the live range. Bounds shrink only when index is the head or tail,
        /// so removal is expected from either end.
        /// </summary>
        protected override void RemoveCellAtIndex(UIScrollViewCell cell,int index)
        {
            // Maintain bounds
            int lowerBoundT = (index == _headIndex) ? (_headIndex + 1) : _headIndex;
            int upperBoundT = (index == _tailIndex) ? (_tailIndex - 1) : _tailIndex;

            // Removes by reference, so the position in _cellList need not be computed.
            _cellList.Remove(cell);

            // Calculating bounds changing
            // Whether it is the first cell on the row or middle one
            Vector2 anchorPosT = Vector2.zero;
            int toRemoveLevelT = index / _gridSize;
            int cellHeadLevelT = lowerBoundT / _gridSize;
            int currLevelT = _headIndex / _gridSize;
            Vector2 maxSizeForLevelT = GetMaxSizeForLevel(toRemoveLevelT);
            // The shift applies only when the head moves to another level. Example: with _gridSize
            // 3 and head 5 on level 1, removing 5 makes 6 the head, which is on level 2. The delta
            // then moves by the removed level's largest cell plus spacing, opposite to
            // AddCellAtIndex's direction.
            if (currLevelT != cellHeadLevelT)
            {
                Vector2 directionVectorT = Vector2.one;
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                        directionVectorT = Vector2.right;
                        break;

                    case HorizontalDirection.RightToLeft:
                        directionVectorT = Vector2.left;
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                        directionVectorT = Vector2.down;
                        break;

                    case VerticalDirection.BottomToTop:
                        directionVectorT = Vector2.up;
                        break;
                }

                anchorPosT = Vector2.Scale(maxSizeForLevelT + new Vector2(_spacing, _spacing), directionVectorT);
                if (currLevelT == 0)
                {
                    anchorPosT += Vector2.Scale(directionVectorT, _leftTopPadding);
                }
            }

            _anchoredPositionDelta += anchorPosT;

            // The cell's GameObject goes to pool.SafeDespawn instead of being destroyed. Head and
            // tail are updated after, since the level test used the old _headIndex.
            pool.SafeDespawn(cell.gameObject);

            _headIndex = lowerBoundT;
            _tailIndex = upperBoundT;
        }

        /// <summary>
        /// Positions every live cell from _headIndex onward and sizes the content. directionVectorT
        /// points along the scroll axis in layout sign, for example down for top-to-bottom. Cells
        /// within a level advance along the perpendicular tailDirT.
        /// </summary>
        protected override void UpdateContent()
        {
            Vector2 directionVectorT = Vector2.zero;
            switch (_scrollHorizontalDirection)
            {
                case HorizontalDirection.LeftToRight:
                    directionVectorT = Vector2.right;
                    break;
                case HorizontalDirection.RightToLeft:
                    directionVectorT = Vector2.left;
                    break;
            }
            switch (_scrollVerticalDirection)
            {
                case VerticalDirection.TopToBottom:
                    directionVectorT = Vector2.down;
                    break;
                case VerticalDirection.BottomToTop:
                    directionVectorT = Vector2.up;
                    break;
            }

            // Whether it is the first cell on the row or middle one
            Vector2 positionT = Vector2.zero;
            // Leading padding is included only when the first data cell is live.
            if (_headIndex == 0)
            {
                positionT += Vector2.Scale(_leftTopPadding, directionVectorT);
            }

            Vector3 cellPositionT = Vector3.zero;
            // Dir of tail is perpendicular to head
            Vector2 tailDirT = new Vector2(directionVectorT.y * -1, directionVectorT.x * -1);
            int currLevelT = -1;
            int currRowT = 0;
            int currColT = 0;
            Vector2 currGridSizeT = Vector2.zero;
            Vector2 gridPosT = Vector2.zero;
            Vector2 levelHeadPosT = positionT;
            for (int i = 0; i < _cellList.Count; i++)
            {
                // Level and slot of the cell in data terms: with _gridSize 3 and head 4, i = 2 is
                // index 6, level 2, slot 0.
                currRowT = (_headIndex + i) / _gridSize;
                currColT = _headIndex + i - (currRowT * _gridSize);
                if (currRowT != currLevelT)
                {
                    // Head position depended on new row size
                    // Init cell grid size
                    currGridSizeT = _levelSize;
                    switch (_scrollHorizontalDirection)
                    {
                        case HorizontalDirection.LeftToRight:
                        case HorizontalDirection.RightToLeft:
                            currGridSizeT.y -= _leftTopPadding.y + _rightBottomPadding.y + _spacing * (_gridSize - 1);
                            currGridSizeT.y /= _gridSize;
                            break;
                    }
                    switch (_scrollVerticalDirection)
                    {
                        case VerticalDirection.TopToBottom:
                        case VerticalDirection.BottomToTop:
                            currGridSizeT.x -= _leftTopPadding.x + _rightBottomPadding.x + _spacing * (_gridSize - 1);
                            currGridSizeT.x /= _gridSize;
                            break;
                    }
}

                // positionT marks the start of the current level and levelHeadPosT its end. The
                // first level only moves the end; each new level moves both by one _levelSize plus
                // spacing.
                if (currLevelT == -1)
                {
                    // Process the first level cells
                    levelHeadPosT += Vector2.Scale(_levelSize, directionVectorT);
                    currLevelT = currRowT;
                } else
                {
                    if (currRowT != currLevelT)
                    {
                        // Head of this row
                        positionT += Vector2.Scale(_levelSize, directionVectorT);
                        positionT += directionVectorT * _spacing;
                        // Recalculate head position
                        levelHeadPosT += Vector2.Scale(_levelSize, directionVectorT);
                        levelHeadPosT += directionVectorT * _spacing;
                        currLevelT = currRowT;
                    }
                }
                
                // Slot offset inside the level: col × (slot + spacing) plus leading padding, minus
                // half the unused width. With the numbers above, cols 0, 1 and 2 get -110, 0 and
                // 110, symmetric around zero.
                gridPosT = Vector2.Scale(currGridSizeT, tailDirT * currColT) + (tailDirT * _spacing * currColT);
                gridPosT += Vector2.Scale(tailDirT, _leftTopPadding);
                gridPosT -= Vector2.Scale((_levelSize - currGridSizeT) / 2.0f, tailDirT);

                // Only the in-level offset is rotated, not positionT, so the level's start stays
                // on the scroll axis while its cells follow the tilt.
                gridPosT = Quaternion.Euler(0, 0, _inclineDegree) * gridPosT;
                cellPositionT = positionT + gridPosT;
                RectTransform cellT = _cellList[i].transform as RectTransform;
                cellT.anchoredPosition = cellPositionT;
                //  旋转
                Vector3 eulerAngles = _cellList[i].transform.localRotation.eulerAngles;
                eulerAngles.z = _inclineDegree;
                _cellList[i].transform.localRotation = Quaternion.Euler(eulerAngles);
                UpdateCellVisibility(_cellList[i]);
            }

            // Check if the last cell is the end of column
            if (_tailIndex * _gridSize == currRowT)
            {
                // Last cell is the first cell of next column
                positionT -= directionVectorT * _spacing;
                // Reset position to next column
                positionT += Vector2.Scale(_rightBottomPadding, directionVectorT);
            }

            // Scaling by the direction keeps just the scroll axis and turns a negative layout
            // coordinate positive. Two top-to-bottom levels of 100 with spacing 10 reach (0,
            // -210), giving a height of 210. The cross-axis size is set to zero.
            levelHeadPosT = Vector2.Scale(levelHeadPosT, directionVectorT);
            _content.sizeDelta = levelHeadPosT;
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Resets _levelSize and takes the per-axis maximum of every level's full size, using the
        /// same ceiling level count as CacheTotalSize. With no cells it stays zero.
        /// </summary>
        private void SetupLevelSize()
        {
            int totalLevelsT = _cellCount / _gridSize;
            int restT = _cellCount - (totalLevelsT * _gridSize);
            if (restT != 0)
            {
                totalLevelsT++;
            }
            Vector2 levelSizeT;
            _levelSize = Vector2.zero;
            for (int i = 0; i < totalLevelsT; i++)
            {
                levelSizeT = GetTotalSizeForLevel(i);
                _levelSize.x = Math.Max(_levelSize.x, levelSizeT.x);
                _levelSize.y = Math.Max(_levelSize.y, levelSizeT.y);
            }
        }

        /// <summary>
        /// Total size of the cells in one level
        /// </summary>
        private Vector2 GetTotalSizeForLevel(int level, bool total = true)
        {
            // Along a level's cells, sizes add up; across, the largest cell wins. For vertical
            // scrolling, x sums the widths and y takes the tallest cell. Cells at or past
            // _cellCount end the loop, so a short last level counts only its real cells.
            Vector2 totalSizeT = Vector2.zero;
            Vector2 cellSpacingT = Vector2.zero;
            int cellIndexT = 0;
            int colT = 0;
            for (int i = 0; i < _gridSize; i++)
            {
                cellIndexT = (level * _gridSize) + i;
                if (cellIndexT >= _cellCount)
                {
                    break;
                }
                cellSpacingT = _cellSizes[cellIndexT];
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                    case HorizontalDirection.RightToLeft:
                        totalSizeT.x = Math.Max(totalSizeT.x, cellSpacingT.x);
                        totalSizeT.y += cellSpacingT.y;
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                    case VerticalDirection.BottomToTop:
                        totalSizeT.y = Math.Max(totalSizeT.y, cellSpacingT.y);
                        totalSizeT.x += cellSpacingT.x;
                        break;
                }
                colT++;
            }

            // Calculate content size with imaginary cell to keep cells in a level on the same edge
            if (colT < _gridSize)
            {
                // A short level is scaled as if filled with cells of its average size. Example:
                // _gridSize 3 with cells of 100 and 120 gives 220 / 2 = 110, so 330. This keeps
                // the last level as long as full ones.
                float newSizeT = 0;
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                    case HorizontalDirection.RightToLeft:
                        newSizeT = totalSizeT.y / colT;
                        totalSizeT.y = newSizeT * _gridSize;
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                    case VerticalDirection.BottomToTop:
                        newSizeT = totalSizeT.x / colT;
                        totalSizeT.x = newSizeT * _gridSize;
                        break;
                }
            }

            // Adds both paddings and the gaps between _gridSize slots on the in-level axis. Every
            // call in this class uses the default, so these sizes always include them.
            if (total)
            {
                switch (_scrollHorizontalDirection)
                {
                    case HorizontalDirection.LeftToRight:
                    case HorizontalDirection.RightToLeft:
                        totalSizeT.y += _leftTopPadding.y + _rightBottomPadding.y + _spacing * (_gridSize - 1);
                        break;
                }
                switch (_scrollVerticalDirection)
                {
                    case VerticalDirection.TopToBottom:
                    case VerticalDirection.BottomToTop:
                        totalSizeT.x += _leftTopPadding.x + _rightBottomPadding.x + _spacing * (_gridSize - 1);
                        break;
                }
            }

            return totalSizeT;
        }

        /// <summary>
        /// Max cell size in a level
        /// </summary>
        /// <param name="level">Level.</param>
        private Vector2 GetMaxSizeForLevel(int level)
        {
            // Largest width and height among the cells of one level, with no spacing or padding. A
            // level past the last cell gives zero. The add, remove and should-add/remove methods
            // use it as a per-level step length.
            Vector2 resultT = Vector2.zero;
            Vector2 cellSizeT = Vector2.zero;
            int cellIndexT = 0;
            for (int i = 0; i < _gridSize; i++)
            {
                cellIndexT = (level * _gridSize) + i;
                if (cellIndexT >= _cellCount)
                {
                    break;
                }
                cellSizeT = _cellSizes[cellIndexT];
                resultT.x = Math.Max(resultT.x, cellSizeT.x);
                resultT.y = Math.Max(resultT.y, cellSizeT.y);
            }

            return resultT;
        }

        #endregion
    }
}
