/*
 * Declares water modes as flags with Simple as zero, so Reflective and Refractive combine to 3.
 */
using System;
using UnityEngine;

namespace LPWAsset
{
    [Flags]
    public enum WaterMode
    {
        Simple = 0,
        Reflective = 1,
        Refractive = 2,
    }
}
