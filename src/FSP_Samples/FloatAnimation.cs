/*
 * Moves the object in a horizontal circle of radius _xFloatDist around its start point and bobs it
 * up and down by the sine of elapsed seconds.
 */
using UnityEngine;

namespace FSP_Samples
{
    public class FloatAnimation : MonoBehaviour
    {
        #region Public fields

        public float _xFloatDist = 1.0f;

        #endregion

        #region Private methods

        private void Start ()
        {
            // Random start phases keep several floating copies out of step with each other.
            _angle = Random.Range (0.0f, 360.0f);
            _angleY = Random.Range (0.0f, 360.0f);
            _initialPos = transform.position;
        }

        private void Update ()
        {
            _angle += Time.deltaTime * 100.0f;
            _angleY += Time.deltaTime;
            // At _angle 90 the rotated offset is (0, 0, -_xFloatDist); one full circle takes 3.6 s
            // at 100 degrees per second, and one bob takes about 6.28 s.
            transform.position = _initialPos + Quaternion.AngleAxis (_angle, new Vector3 (0, 1, 0)) * new Vector3 (_xFloatDist, 0.0f, 0.0f) + Mathf.Sin (_angleY) * new Vector3 (0.0f, 1.0f, 0.0f);
        }

        #endregion

        #region Private fields

        private Vector3 _initialPos;
        private float _angle;
        private float _angleY;

        #endregion
    }
}
