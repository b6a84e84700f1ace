/*
 * Exposes the camera's OnPreCull and OnPostRender messages as optional callbacks that run only
 * when assigned.
 */
using UnityEngine;

public class GlobalProjectorLightCamera : MonoBehaviour {
    public System.Action PreCullCallback;
    public System.Action PostRenderCallback;
    void OnPreCull() {
        PreCullCallback?.Invoke();
    }
    void OnPostRender() {
        PostRenderCallback?.Invoke();
    }
}
