/*
 * At start, turns on the depth texture for this camera only when its mode is None, leaving any
 * other mode untouched.
 */
using UnityEngine;
[RequireComponent(typeof(Camera))]
//设置相机深度纹理辅助类 
public class EnableCameraDepthInForward : MonoBehaviour
{
    void Start()
    {
        Set();
    }
    void Set()
    {
        if (GetComponent<Camera>().depthTextureMode == 0)
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }
}
