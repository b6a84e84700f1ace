/*
 * Enumerations for stamina purchases, device platform, level mode, level color, login method and
 * server mode.
 */
using Gravity.ColorRoad;
using Gravity.ExcelSerializer;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using static Gravity.ColorRoad.ConstDefine;

namespace Gravity.ColorRoad
{
    public enum BuyStaminaType
    {
        None,
        Stamina,
        StaminaLimit,
    }

    public enum DevicePlatform
    {
        Android,
        iOS,
    }

    public enum GameLevelModeType
    {
        StoryMode,
        EndlessMode,
        TutorialModel,
        /// <summary>
        /// None is the last member (3), so a default GameLevelModeType is StoryMode, not None.
        /// </summary>
        None,
    }

    public enum LevelColor
    {
        /// <summary>
        /// Invalid is 0, so a default LevelColor is Invalid, and Level1 to Level5 have the values 1
        /// to 5.
        /// </summary>
        Invalid,
        Level1,
        Level2,
        Level3,
        Level4,
        Level5,
    }

    public enum LoginType
    {
        DeviceID,
        GameAccount,
    }

    public enum ServerMode
    {
        RemoteServer,
        LocalServer,
    }
}
