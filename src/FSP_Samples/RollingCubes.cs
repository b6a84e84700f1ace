/*
 * Draws a "Roll !" button, and each click finds every active CubeMove in the scene and calls its
 * Reset, which sends all the cubes rolling again.
 */
using UnityEngine;

namespace FSP_Samples
{
    public class RollingCubes : MonoBehaviour
    {
        #region Private methods

        private void Start ()
        {
        }

        private void Update () {
        }

        private void OnGUI ()
        {
            if (GUI.Button (new Rect (10, 10, 100, 30), "Roll !")) {
                CubeMove[] allCubes = ( CubeMove[] ) FindObjectsOfType ( typeof ( CubeMove ) );
                foreach ( CubeMove cube in allCubes )
                    cube.Reset ();
            }
        }

        #endregion
    }
}
