/*
 * Two-step button. The first click locks the button and plays a slide tween. When the tween ends,
 * the button unlocks as opened, and later clicks raise OnClick. Each enable subscribes to the
 * tween and button and resets the button to the closed state; disable unsubscribes.
 */
using UnityEngine;

namespace UISystem
{
    public class SlidedButton : MonoBehaviour
    {
        [SerializeField]
        private UIButton _btnAction;

        [SerializeField]
        private ST.SimpleTween _tween;

        private bool _isOpened;

        /// <summary>
        /// Subscribers only run on clicks made after the slide has finished.
        /// </summary>
        private System.Action _onSlidedButton;

        public event System.Action OnClick
        {
            add { _onSlidedButton += value; }
            remove { _onSlidedButton -= value; }
        }


        public bool Interactable
        {
            get { return _btnAction.Interactable; }
            set { _btnAction.Interactable = value; }
        }

        private void OnEnable()
        {
            _tween.OnTweenEnded += HandleTweenEnded;
            _btnAction.OnClick += HandleClick;

            Init();
        }

        private void OnDisable()
        {
            _tween.OnTweenEnded -= HandleTweenEnded;
            _btnAction.OnClick -= HandleClick;
        }

        public void Init()
        {
            _isOpened = false;

            _tween.Progress = 0f;
        }

        private void HandleClick()
        {
            if (!_isOpened)
            {
                // Locking the button stops repeated clicks while the tween is still playing.
                _btnAction.Interactable = false;

                _tween.Play();
            }
            else
            {
                if (_onSlidedButton != null)
                {
                    _onSlidedButton();
                }
            }
        }

        private void HandleTweenEnded(ST.SimpleTween tween)
        {
            _isOpened = true;
            _btnAction.Interactable = true;
        }
    }
}
