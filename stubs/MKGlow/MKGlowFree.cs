// Stand-in for MK Glow Free: the camera glow component (nothing is drawn). Its glow type is src's MK.Glow.GlowType, which this project cannot name.
using UnityEngine;

namespace MK.Glow
{
    public class MKGlowFree : MonoBehaviour
    {
    }
}
