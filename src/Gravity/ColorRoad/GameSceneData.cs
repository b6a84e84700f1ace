/*
 * Data row for one playable scene: its name, prefab and scene names, and how it is unlocked
 * through UnlockType and UnlockItemID.
 */
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad
{
    public class GameSceneData
    {
        public string ItemID;

        [DisplayName("关卡名")]
        public string ItemName;

        [DisplayName("关卡资源名称")]
        public string PrefabName;

        [DisplayName("场景名")]
        public string SceneName;

        public UnlockType UnlockType;

        public string UnlockItemID;
    }
}
