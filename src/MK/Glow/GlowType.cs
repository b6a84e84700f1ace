/*
 * Declares the two glow types, Selective and Fullscreen; Selective is the default value.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace  MK.Glow {

    public enum GlowType {
        Selective,
        Fullscreen
    }
}
