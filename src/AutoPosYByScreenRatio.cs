/*
 * On Awake, scales the local y position by 9:16 divided by the screen's width-to-height ratio.
 */
using UnityEngine;

public class AutoPosYByScreenRatio : MonoBehaviour
{
    private void Awake()
    {
        float designRatio = 0.5625f;
        float screenRatio = Screen.width * 1f / Screen.height;
        float factor = designRatio / screenRatio;
        // Only screens wider than 9:16 change: 1536x2048 gives factor 0.75, while 1080x2400 gives
        // 1.25 and is skipped.
        if (factor < 0.99f)
        {
            Vector3 pos = transform.localPosition;
            pos.y = factor * pos.y;
            transform.localPosition = pos;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
