/*
 * On Awake, on screens wider than 9:16, sets the local y scale, and x as well when forceX is on,
 * to 9:16 divided by the screen ratio.
 */
using UnityEngine;

public class AutoScaleYByScreen : MonoBehaviour
{
    public bool forceX;

    private void Awake()
    {
        float designRatio = 0.5625f;
        float screenRatio = Screen.width * 1f / Screen.height;
        float factor = designRatio / screenRatio;
        if (factor < 0.99f)
        {
            Vector3 scale = transform.localScale;
            if (forceX)
            {
                scale.x = factor;
            }
            scale.y = factor;
            transform.localScale = scale;
        }
    }
}
