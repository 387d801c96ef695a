/*
 * Base class for scroll view cells that keeps a visibility flag and notifies subscribers when it
 * changes. SetVisible raises the event only on an actual change. Disabling the cell forces it
 * invisible before calling Hide, while enabling calls Show without marking it visible. Subclasses
 * override Show, Hide and UpdatePageProgress.
 */
using UnityEngine;

namespace UISystem
{
    public class UIScrollViewCell : MonoBehaviour
    {
        private System.Action<UIScrollViewCell> _onVisibilityChanged = x =>
        {
        };

        private bool _isVisible = false;

        public event System.Action<UIScrollViewCell> OnVisibilityChanged
        {
            add
            {
                _onVisibilityChanged -= value;
                _onVisibilityChanged += value;
            }

            remove => _onVisibilityChanged -= value;
        }

        public virtual void UpdatePageProgress(float progress)
        {
        }

        public bool IsVisible()
        {
            return _isVisible;
        }

        internal void SetVisible(bool isVisible)
        {
            if (_isVisible != isVisible)
            {
                _isVisible = isVisible;
                _onVisibilityChanged(this);
            }
        }

        private void OnEnable()
        {
            Show();
        }

        private void OnDisable()
        {
            SetVisible(false);
            Hide();
        }

        protected virtual void Show()
        {
        }

        protected virtual void Hide()
        {
        }
    }
}
