/*
 * Declares the song item labels Normal, Hot and New; Normal is the default value.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using UniRx;
using Caltevia.Utils;

namespace Caltevia.TileMaster {
    public enum SongItemType {
        Normal,
        Hot,
        New,
    }
}
