/*
 * Shows a non-negative integer as a row of single-digit counters cloned from a template.
 * SetDigitCount sets how many digits exist, and SetCounter splits a value into digits and writes
 * them, units first, into the counters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UISystem
{
    public class UICounter : MonoBehaviour
    {
        [SerializeField]
        private UISimpleCounter _templateCounter = null;
        [SerializeField]
        private Text _lblTitle                   = null;

        private List<UISimpleCounter> _counters = new List<UISimpleCounter>();
        private List<int> _divs = new List<int>();
        private List<int> _values = new List<int>();

        public void SetDigitCount(int count)
        {
            // Уменьшая количество цифр - начинаем удалять с конца 
            while (_counters.Count > count)
            {
                if (_counters[_counters.Count - 1] != null)
                {
                    DestroyImmediate(_counters[_counters.Count - 1].gameObject);
                }
                _counters.RemoveAt(_counters.Count - 1);
            }

            // Увеличивая количество цифр - начинаем спавнить впереди
            for (int i = _counters.Count; i < count; ++i)
            {
                UISimpleCounter newCounter = Instantiate(_templateCounter, _templateCounter.transform.parent);
                // Each new clone moves to the front of the layout, so _counters[0] is rightmost
                // and index i holds the digit worth 10^i.
                newCounter.transform.SetAsFirstSibling();
                newCounter.gameObject.SetActive(true);
                _counters.Add(newCounter);
            }
        }

        public void SetTitle(string title)
        {
            _lblTitle.text = title;
        }

        public void SetCounter(int value)
        {
            _divs.Clear();
            _values.Clear();

            // For 305 this collects 305, 30, 3; zero or a negative value collects nothing, and
            // every counter then shows 0.
            while (value > 0)
            {
                _divs.Add(value);
                value = value / 10;
            }

            int prevDiv = -1;
            for (int i = _divs.Count - 1; i >= 0; --i)
            {
                int digit;
                if (prevDiv < 0)
                {
                    digit = _divs[i];
                }
                else
                {
                    // Strips the higher digits: 30 - 3*10 = 0 and 305 - 30*10 = 5, so _values
                    // becomes 3, 0, 5, most significant first.
                    digit = _divs[i] - prevDiv * 10;
                }
                prevDiv = _divs[i];

                _values.Add(digit);
            }

            for (int i = 0, count = _counters.Count; i < count; ++i)
            {
                if (i < _values.Count)
                {
                    // Reversed index gives units to counter 0. Counters beyond the value's length
                    // show leading zeros, and digits beyond the counter count are dropped.
                    _counters[i].SetValue(_values[_values.Count - 1 - i]);
                }
                else
                {
                    _counters[i].SetValue(0);
                }
            }
        }

        [EditorMiniButton]
        private void SetTwoDigits()
        {
            SetDigitCount(2);
        }

        [EditorMiniButton]
        private void CleadDigits()
        {
            SetDigitCount(0);
        }
    }
}
