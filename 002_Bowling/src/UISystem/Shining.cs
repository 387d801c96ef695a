/*
 * Loops a UI pulse on its own object. Progress ramps from 0 to 1 over _duration, holds at 1 for
 * _delay, then wraps around. That value drives alpha on the attached Graphic, rotation around z,
 * and uniform scale; each effect can be switched on separately.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UISystem
{
    public class Shining : MonoBehaviour
    {
        [SerializeField]
        private bool _resetOnEnable = false;

        [SerializeField]
        private float _duration;

        [SerializeField]
        private float _delay = 0f;

        [SerializeField]
        private AlphaData _alphaData;

        [SerializeField]
        private RotationData _rotationData;

        [SerializeField]
        private ScaleData _scaleData;
        
        /// <summary>
        /// Position within the current cycle; it carries across disable and enable unless
        /// _resetOnEnable is set.
        /// </summary>
        private float _progress = 0f;
        private float _time = 0f;


        private Graphic _graphic;

        private Graphic TargetGraphic
        {
            get
            {
                if (_graphic == null)
                {
                    _graphic = GetComponent<Graphic>();
                }

                return _graphic;
            }
        }

        private void OnEnable()
        {
            if (_resetOnEnable)
            {
                _time = 0f;
                _progress = 0f;
            }
        }

        private void Update()
        {
            _time += Time.deltaTime;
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


            if (_alphaData.changeAlpha)
            {
                Color color = TargetGraphic.color;
                color.a = _alphaData.alpha.Evaluate(_progress);
                TargetGraphic.color = color;
            }

            if (_rotationData.changeRotation)
            {
                Vector3 euler = transform.rotation.eulerAngles;
                euler.z = (_progress * _rotationData.rotationAngle);
                transform.rotation = Quaternion.Euler(euler);
            }

            if (_scaleData.changeScale)
            {
                float curScale = _scaleData.scale.Evaluate(_progress);
                transform.localScale = new Vector3(curScale, curScale, curScale);
            }
        }


        [System.Serializable]
        private struct AlphaData
        {
            public bool changeAlpha;
            public AnimationCurve alpha;
        }


        [System.Serializable]
        private struct RotationData
        {
            public bool changeRotation;

            public float rotationAngle;
        }


        [System.Serializable]
        private struct ScaleData
        {
            public bool changeScale;
            public AnimationCurve scale;
        }
    }
}
