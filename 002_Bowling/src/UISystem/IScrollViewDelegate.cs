namespace UISystem
{ 
    /// <summary>
    /// Delegate for scroll view, which allows to get events from the scroll view.
    /// </summary>
    public interface IScrollViewDelegate
    {
        /// <summary>
        /// The two cell events fire per cell; TableReloaded covers the whole list.
        /// </summary>
        void CellWillDraw(UIScrollViewCell cell);
        void CellWillHide(UIScrollViewCell cell);
        void TableReloaded();
    }
}
