/*
 * Pulses the object's uniform scale up and down, starting from its current x scale.
 */
using UnityEngine;

namespace FSP_Samples
{
    public class ScaleAnimation : MonoBehaviour
    {
        #region Private methods

        private void Start ()
        {
            _curScale = transform.localScale.x;
        }

        private void Update ()
        {
            if ( _scaleUp ) {
                // With t at deltaTime times 3 (0.05 at 60 fps), each frame moves only part of the
                // way to 0.7, so the 0.65 threshold is needed to turn direction before the target
                // is reached.
                _curScale = Mathf.SmoothStep ( _curScale, MaxScale, Time.deltaTime * AnimationSpeed );
                if ( _curScale > 0.65f )
                    _scaleUp = false;
            }
            else {
                // In the same way, the scale turns back up at 0.25 instead of waiting to reach the
                // 0.2 target.
                _curScale = Mathf.SmoothStep ( _curScale, 0.2f, Time.deltaTime * AnimationSpeed );
                if ( _curScale < 0.25f )
                    _scaleUp = true;
            }
            transform.localScale = new Vector3 ( _curScale, _curScale, _curScale );
        }

        #endregion

        #region Private fields

        private float _curScale;
        private bool _scaleUp = true;
        private const float MaxScale = 0.7f;
        private const float AnimationSpeed = 3.0f;

        #endregion
    }
}
