/*
 * Declares the bonus kinds Diamond and Life; Diamond is the default value.
 */
using UnityEngine;
using Caltevia.Utils;
using Spine;
using UniRx;

namespace Caltevia.TileMaster {
    public enum BonusType {
        Diamond,
        Life
    }
}
