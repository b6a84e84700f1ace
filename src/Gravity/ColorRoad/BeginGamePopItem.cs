/*
 * Bit flags that pick which popups to show when a game begins.
 */
using Gravity;
using Gravity.ExcelSerializer;
using Lidgren.Network;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Gravity.ColorRoad.ConstDefine;
using System;
using DG.Tweening;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// Each value is a distinct power of two, so popups combine with |; VIPPopItem | SignInPopItem
    /// is 5, and None (0) has no flag set.
    /// </summary>
    [Flags]
    public enum BeginGamePopItem
    {
        None = 0,
        VIPPopItem = 1,
        NoticePopItem = 2,
        SignInPopItem = 4,
    }
}
