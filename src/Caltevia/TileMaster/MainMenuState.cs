using UnityEngine;
using UniRx;
using UnityEngine.UI;
using DG.Tweening;
using Caltevia.Utils;
#if UNITY_IOS
using UnityEngine.iOS;
#endif

namespace Caltevia.TileMaster {
    public enum MainMenuState {
        HideAll,
        ShowTopBar,
        ShowBottomBar,
        ShowAll,
    }
}
