/*
 * Holds sorting layer IDs as constants, which the compiler copies into the calling code.
 */
using UnityEngine;

namespace ProjectConstants {
    public static class SortingLayers {
        public const int Default = 0;
        public const int TopLayer = -1893982671;
    }
}
