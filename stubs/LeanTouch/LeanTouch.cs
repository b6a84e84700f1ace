// Stand-in for Lean Touch: src imports the namespace only; it holds the LeanTouch component so that the namespace exists.
using UnityEngine;

namespace Lean.Touch
{
    public class LeanTouch : MonoBehaviour
    {
    }
}
