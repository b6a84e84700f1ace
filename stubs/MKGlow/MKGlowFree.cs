// Stand-in for MK Glow Free: the camera glow component's settings (nothing is drawn). Its glow type is src's MK.Glow.GlowType, which this project cannot name.
using UnityEngine;

namespace MK.Glow
{
    public class MKGlowFree : MonoBehaviour
    {
        public LayerMask glowLayer = -1;
        public Color glowTint = new Color(1f, 1f, 1f, 0f);
        public float blurSpread = 0.25f;
        public int blurIterations = 5;
        public float glowIntensity = 0.3f;
        public int samples = 4;
    }
}
