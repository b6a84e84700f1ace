/** 工程自动生成 **/
namespace Gravity { 
    /// <summary>
    /// 游戏全局常量
    /// </summary>
    public partial class Global {     
        /// <summary>
        /// 玩家背包
        /// </summary>
        public static UnityEngine.GameObject PlayerBackpack;
        /// <summary>
        /// 玩家身体
        /// </summary>
        public static UnityEngine.GameObject PlayerBody;
        /// <summary>
        /// 玩家装备
        /// </summary>
        public static UnityEngine.GameObject PlayerEquip;
        /// <summary>
        /// 玩家武器
        /// </summary>
        public static UnityEngine.GameObject PlayerWeapon;
        /// <summary>
        /// 玩家脸部
        /// </summary>
        public static UnityEngine.GameObject PlayerFace;
        /// <summary>
        /// 开场彩带
        /// </summary>
        public static UnityEngine.GameObject OpeningCeremony;
    }
}
