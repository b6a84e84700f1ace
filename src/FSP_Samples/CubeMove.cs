/*
 * Stores the object's starting pose and pushes its Rigidbody along +x. Reset, which RollingCubes
 * calls, puts the pose back and pushes again.
 */
using UnityEngine;

namespace FSP_Samples
{
    public class CubeMove : MonoBehaviour
    {
        #region Private methods

        private void Start ()
        {
            _initialPos = gameObject.transform.position;
            _initialRot = gameObject.transform.rotation;
            // A ForceMode.Force call acts for one physics step, so with the default 0.02 s step
            // the 300-unit force gives an impulse of 6 along x.
            gameObject.GetComponent<Rigidbody> ().AddForce (new Vector3 (300, 0, 0), ForceMode.Force);
        }

        private void Update () {
        }

        public void Reset ()
        {
            gameObject.transform.position = _initialPos;
            gameObject.transform.rotation = _initialRot;
            gameObject.GetComponent<Rigidbody> ().AddForce (new Vector3 (300, 0, 0), ForceMode.Force);
        }

        #endregion

        #region Private fields

        private Vector3 _initialPos;
        private Quaternion _initialRot;

        #endregion
    }
}
