/*
 * Feeds a UIDynamicScrollView a cell count but no cell content. The constructor registers the
 * object as both data source and delegate. The view then gets the public cellCount and null cell
 * type keys and sizes, and the per-cell callbacks do nothing. The reset, scroll and clear wrappers
 * pass through to the view, and do nothing when no view was given.
 */
using UISystem;

using UnityEngine;

public class FakeScrollDelegate : IScrollViewDataSource, IScrollViewDelegate
{
    private readonly UIDynamicScrollView _scroll;
    /// <summary>
    /// Returned unchanged from GetCellsCount whenever the view asks for its count.
    /// </summary>
    public int cellCount;

    public FakeScrollDelegate(UIDynamicScrollView scroll)
    {
        _scroll = scroll;
        if (_scroll != null)
        {
            _scroll.Setup(this, this);
        }
    }

    public void ResetScroll()
    {
        if (_scroll != null)
        {
            _scroll.ResetScroll();
        }
    }

    public void ScrollToIndex(int index)
    {
        if (_scroll != null)
        {
            _scroll.ScrollToIndex(index, false);
        }
    }

    public void ClearScroll()
    {
        if (_scroll != null)
        {
            _scroll.Clear();
        }
    }

    void IScrollViewDelegate.CellWillDraw(UIScrollViewCell cell)
    {
    }

    void IScrollViewDelegate.CellWillHide(UIScrollViewCell cell)
    {
    }

    int IScrollViewDataSource.GetCellsCount()
    {
        return cellCount;
    }

    string IScrollViewDataSource.GetCellTypeKeyForIndex(int index)
    {
        return null;
    }

    Vector2? IScrollViewDataSource.GetCellSizeForIndex(UIScrollViewCell cell, int index, Vector2 parentSize)
    {
        return null;
    }

    void IScrollViewDelegate.TableReloaded()
    {
    }

    void IScrollViewDataSource.UpdateCellAtIndex(UIScrollViewCell cell, int index)
    {
    }
}
