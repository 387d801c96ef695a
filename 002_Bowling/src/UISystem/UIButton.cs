/*
 * Wraps a Unity UI Button so callers can subscribe an Action to clicks, set the label text and
 * toggle interactability. Awake fills in the Button if it was not assigned, and the click listener
 * exists only between OnEnable and OnDisable, so clicks are forwarded only while the component is
 * enabled. With the color scheme option on, setting Interactable also recolors the label.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace UISystem
{
    [RequireComponent(typeof(Button))]
    public class UIButton : MonoBehaviour
    {
        [SerializeField] private Button _button;

        [SerializeField] private Text _label;

        [SerializeField] private bool _useLabelColorScheme;

        /// <summary>
        /// Defaults to white, and to half-transparent white when not interactable.
        /// </summary>
        [SerializeField] private LabelColorScheme _labelColors = LabelColorScheme.Default();

        [Serializable]
        private struct LabelColorScheme
        {
            public Color interactable;
            public Color notInteractable;

            public static LabelColorScheme Default()
            {
                return new LabelColorScheme
                {
                    interactable = Color.white,
                    notInteractable = new Color(1, 1, 1, 0.5f)
                };
            }
        }

        public System.Action OnClick;

        public bool Interactable
        {
            get
            {
                return _button.interactable;
            }
            set
            {
                _button.interactable = value;
                if (_useLabelColorScheme)
                {
                    // Needs _label assigned whenever the color scheme option is on, since this
                    // path has no null check.
                    _label.color = value ? _labelColors.interactable : _labelColors.notInteractable;
                }
            }
        }

        private void Awake()
        {
            if (_button == null)
            {
                _button = GetComponent<Button>();
            }
        }

        private void OnEnable()
        {
            _button.onClick.AddListener(HandleClick);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveListener(HandleClick);
        }

        public void SetLabel(string value)
        {
            if (_label != null)
            {
                _label.text = value;
            }
        }

        [EditorButton]
        private void TryFill()
        {
            // Overwrites both references with this object's Button and the first Text found in its
            // children.
            _button = GetComponent<Button>();
            _label = GetComponentInChildren<Text>();
        }

        private void HandleClick()
        {
            if (OnClick != null)
            {
                OnClick();
            }
        }
    }
}
