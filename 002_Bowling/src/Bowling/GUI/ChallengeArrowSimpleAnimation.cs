/*
 * Moves a UI element along two animation curves in a repeating cycle: Update advances a timer and
 * turns it into a 0–1 progress over the duration. Progress then holds at 1 for the delay and wraps
 * back to the start. The x and y curves are evaluated at that progress and used either as absolute
 * local coordinates or as offsets added to the local position captured on enable, and enabling can
 * also restart the cycle.
 */
namespace Bowling.GUI
{
    using UnityEngine;

    public class ChallengeArrowSimpleAnimation : MonoBehaviour
    {
        [System.Serializable]
        private struct PositionData
        {
            public bool changePosition;
            
            public bool isAbsolutePosition;
            public AnimationCurve xOffset;
            public AnimationCurve yOffset;
        }

        [SerializeField]
        private bool _resetOnEnable;
        [SerializeField]
        private float _duration;
        [SerializeField]
        private float _delay;

        [SerializeField]
        private PositionData _positionData;

        private float _progress;
        private float _time;

        private RectTransform _rectTransform;
        RectTransform TargetRectTransform
        {
            get
            {
                if (_rectTransform == null)
                {
                    _rectTransform = transform as RectTransform;
                }

                return _rectTransform;
            }
        }

        private Vector3 _initialPosition;

        private void OnEnable()
        {
            if (_resetOnEnable)
            {
                _time = 0f;
                _progress = 0f;
            }

            // The base position is captured only while it is still zero, so later enables keep the
            // first captured position rather than wherever the element has moved to.
            if (_initialPosition == Vector3.zero)
            {
                _initialPosition = TargetRectTransform.localPosition;
            }
        }

        private void Update()
        {
            _time += Time.deltaTime;

            // Example with duration 1 and delay 0.5: time 0.4 gives progress 0.4, time 1.2 holds
            // progress at 1, and time 1.6 wraps to 0.1, giving progress 0.1.
            if (_time < _duration)
            {
                _progress = _time / _duration;
            }
            else if (_time > _duration + _delay)
            {
                _time -= (_duration + _delay);
                _progress = _time / _duration;
            }
            else
            {
                _progress = 1f;
            }

            if (_positionData.changePosition)
            {
                Vector3 localPosition = TargetRectTransform.localPosition;

                if (_positionData.isAbsolutePosition)
                {
                    localPosition.x = _positionData.xOffset.Evaluate(_progress);
                    localPosition.y = _positionData.yOffset.Evaluate(_progress);
                }
                else
                {
                    localPosition.x = _initialPosition.x + _positionData.xOffset.Evaluate(_progress);
                    localPosition.y = _initialPosition.y + _positionData.yOffset.Evaluate(_progress);
                }

                TargetRectTransform.localPosition = localPosition;
            }
        }
    }
}
