/*
 * Each frame sets the rotation to AnimationSpeed degrees per second about world y. This replaces
 * any other rotation, and an AnimationSpeed of 0 leaves the object still.
 */
using UnityEngine;

namespace FSP_Samples
{
    public class SpinAnimation : MonoBehaviour {
        #region Private methods

        private void Update ()
        {
            _angle += Time.deltaTime * AnimationSpeed;
            transform.rotation = Quaternion.AngleAxis ( _angle, new Vector3 ( 0, 1, 0 ) );
        }

        #endregion

        #region Public fields

        public float AnimationSpeed;

        #endregion

        #region Private fields

        private float _angle;

        #endregion
    }
}
