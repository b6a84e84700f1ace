/*
 * Declares the store packages: three diamond sizes and RemoveAds.
 */
using UnityEngine;
using LitJson;
using Caltevia.Utils;

namespace Caltevia.TileMaster {
    public enum StorePackage {
        SmallDiamond,
        MediumDiamond,
        BigDiamond,
        RemoveAds
    }
}
