/*
 * Slides the object back and forth along z around its start point, reaching plus and minus
 * _movementLength, with one full swing taking about 6.28 seconds.
 */
using UnityEngine;

namespace FSP_Samples
{
    public class MovementAnimation : MonoBehaviour
    {
        #region Public fields

        public float _movementLength = 1.0f;

        #endregion

        #region Private methods

        private void Start ()
        {
            _initialPos = transform.position;
        }

        private void Update ()
        {
            _angle += Time.deltaTime;
            transform.position = _initialPos + new Vector3 (0, 0, Mathf.Sin (_angle) * _movementLength);
        }

        #endregion

        #region Private fields

        private const float _animSpeed = 0.7f;
        private Vector3 _initialPos;
        private float _angle;

        #endregion
    }
}
