/*
 * Draws a button 140 pixels in from the right edge that flips GlobalProjectorManager's ShadowsOn
 * flag each time it is clicked.
 */
using UnityEngine;

namespace FSP_Samples
{
    public class ShadowSwitch : MonoBehaviour
    {
        #region Private methods

        private void OnGUI ()
        {
            if (GUI.Button (new Rect (Screen.width - 140, 50, 130, 40), "Toggle Shadows")) {
                GlobalProjectorManager.Get ().ShadowsOn = !GlobalProjectorManager.Get ().ShadowsOn;
            }
        }

        #endregion
    }
}
