using UnityEngine;

namespace UISystem
{
    /// <summary>
    /// Provides required data for the scroll view.
    /// </summary>
    public interface IScrollViewDataSource
    {
        /// <returns>Count of cells required in the scroll view.</returns>
        int GetCellsCount();

        /// <summary>
        /// Called for updating properties of cell with corresponding index.
        /// </summary>
        void UpdateCellAtIndex(UIScrollViewCell cell, int index);

        /// <returns>Type key for cell identification, which allows to reused cells of the different types.</returns>
        string GetCellTypeKeyForIndex(int index);
        
        /// <returns>Returns cell specific size for automatic layout. Width or height can be null, 
        /// then it will be filled automatically to fit parent rect.</returns>
        Vector2? GetCellSizeForIndex(UIScrollViewCell cell, int index, Vector2 parentSize);
    }

    /// <summary>
    /// Container for object pool, that can be easily spawned or despawned.
    /// </summary>
    public interface IScrollViewPool
    {
        /// <summary>
        /// The pool hands back a bare GameObject, and the caller fetches components such as
        /// UIScrollViewCell from it.
        /// </summary>
        GameObject Spawn(string path);
        void Despawn(GameObject obj);
    }
}
