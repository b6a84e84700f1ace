/*
 * Declares three score kinds, Score, Star and Crown, with Score as the default value.
 */
using UnityEngine;

namespace Caltevia.TileMaster {
    public enum ScoreType {
        Score,
        Star,
        Crown
    }
}
