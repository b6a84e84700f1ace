/*
 * Gathers fixed game-rule values, such as caps, costs, durations and UI text formats, in the
 * static Config class, next to an Account class with no members.
 */
using System;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// Const values are copied into the code that reads them at compile time, so a change reaches
    /// other assemblies only when they are rebuilt.
    /// </summary>
    public static class Config
    {
        public const int MaxItemCount = 9999;      //最大道具数量
        public const int MaxDailyHeartContainerBuyCount = 10;      //心碎可购买次数
        public const int MaxHeartCapacity = 99;    //体力上限

        // 复活花费
        public const int ReviveCostCNY = 2;     // 人民币
        public const int FreeReviveLevel = 2;   // 免费复活

        public const int StoryLevelReviveMaxCount = 30000;  //单局游戏复活上限


        public const int SequenceGachaBoxCount = 10; // 连续寻宝规则 宝箱个数
        public const int UnlockCrushStoryLevel = 8;    //解锁破碎大陆关卡编号


        public const string defaultIcon = "Icon_juese_touxiang_1";

        public const int LadderGroupRankEnd = 49;

        /// <summary>
        /// Static readonly rather than const, because C# does not allow TimeSpan as a constant
        /// type.
        /// </summary>
        public static readonly TimeSpan HeartRefillTime = TimeSpan.FromMinutes(6);  //回复一颗体力的时间

        public const int MaxMailCapacity = 30;      //最大邮件数量

        public const int DefaultHeartBuyCount = 3;  //体力购买的默认次数

        public const int MaxDailyRewardDays = 7;    //连续登录天数

        public const int MaxEndlessGachabox = 4;    //无尽模式可领宝箱上限

        public const int MaxOpenGachaboxAmount = 1;    //日常/邮箱宝箱可打开个数上限

        public const int EndlessUseHesrt = 30;              //无尽模式消耗体力值

        public const float BackButtonAdsP = 0.5f;                   //返回按钮弹广告的概率


        public const int WeeksCardValidity = 7;  //周卡有效天数

        public const int AccountMinLength = 6;        //账户最小长度

        public const int PasswordMinLength = 8;        //密码最小长度

        public const int ReviveCostDiamond = 25; // 钻石

        public const int ReviveCost = 0;        // ad

        /// <summary>
        /// A composite format string whose {0} the caller fills in.
        /// </summary>
        public const string NewWeaponComposeMessageDes = "你解锁了{0}的掉落！";

        public const int MaxSkillConfigCount = 7; //用于配置关卡掉落（商店和宝箱）

        public const int FragmentStackNumber = 10;  //碎片满几个能合成其英雄的数量

        public const int MaxInventoryCellCount = 30;    //商店英雄已拥有时能免费购买的heroID数量上限

        public const int AlchemyGlodCost = 20;    //炼金产出金币消耗体力

        public const int CostContainer = 45;    //体力购买类型 数任



        public const string InShopIconDes = "<color=\"#00000000\"><quad name={0} size=70 /></color><color={1}>{2}</color>";//{0}为商店物品图标名称,{1}为文本颜色 {2}为文本

    }



    public class Account
    {
    }
}
