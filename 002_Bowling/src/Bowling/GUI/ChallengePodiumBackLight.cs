/*
 * Draws a rotating fan of light rays copied from one template image. OnEnable adjusts the number
 * of ray copies toward _raysCount and spreads them evenly around the circle. It also sets each
 * ray's alpha and horizontal scale from two curves, sampled at the ray's angle as a fraction of a
 * full turn. Update then turns every ray by the same amount each frame and samples both curves
 * again, so a ray's brightness and width follow its position as it spins.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class ChallengePodiumBackLight : MonoBehaviour
    {
        #region Properties

        [SerializeField] private Image _imgRayTemplate;

        /// <summary>
        /// Number of rays; OnEnable divides 360 by it.
        /// </summary>
        [SerializeField] private int _raysCount;

        /// <summary>
        /// Seconds the fan takes to make one full turn.
        /// </summary>
        [SerializeField] private float _duration;

        [SerializeField] private AnimationCurve _alphaValue;

        [SerializeField] private AnimationCurve _scaleXValue;

        #endregion

        #region Privates

        private float _angleStep;

        private List<Image> _rays = new List<Image>();

        private float _moveAngleStep = 10;

        #endregion

        #region Mono functions

        private void OnEnable()
        {
            if (_raysCount != _rays.Count)
            {
                for (int i = _raysCount; i < _rays.Count; i++)
                {
                    _rays.RemoveAt(_rays.Count - 1);
                }

                for (int i = _rays.Count; i < _raysCount; i++)
                {
                    var img = Instantiate(_imgRayTemplate, _imgRayTemplate.transform.parent);
                    img.gameObject.SetActive(true);

                    _rays.Add(img);
                }
            }

            // E.g. 12 rays give a 30-degree step, so ray 3 sits at 90 degrees and samples both
            // curves at 0.25.
            _angleStep = 360f / _raysCount;

            for (int i = 0, count = _rays.Count; i < count; i++)
            {
                var angle = _angleStep * i;
                var normalAngle = angle / 360f;

                var angleImg = _rays[i].transform.localRotation.eulerAngles;
                angleImg.z = angle;
                _rays[i].transform.localRotation = Quaternion.Euler(angleImg);

                var color = _rays[i].color;
                color.a = _alphaValue.Evaluate(normalAngle);
                _rays[i].color = color;

                var scale = _rays[i].transform.localScale;
                scale.x = _scaleXValue.Evaluate(normalAngle);
                _rays[i].transform.localScale = scale;
            }
        }

        private void Update()
        {
            // Degrees to turn this frame: with _duration 4 and a 0.02-second frame, 0.02 / 4 * 360
            // = 1.8 degrees.
            _moveAngleStep = Time.deltaTime / _duration * 360f;

            for (int i = 0, count = _rays.Count; i < count; i++)
            {
                var angle = _rays[i].transform.localRotation.eulerAngles;

                var z = angle.z + _moveAngleStep;
                // The curve input is the new angle over 360, so both curves are read across one
                // turn from 0 to 1.
                var normalAngle = z / 360f;

                angle.z = z;

                _rays[i].transform.localRotation = Quaternion.Euler(angle);

                var color = _rays[i].color;
                color.a = _alphaValue.Evaluate(normalAngle);
                _rays[i].color = color;

                var scale = _rays[i].transform.localScale;
                scale.x = _scaleXValue.Evaluate(normalAngle);
                _rays[i].transform.localScale = scale;

            }
        }



        #endregion
    }


}
