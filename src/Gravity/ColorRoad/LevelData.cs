/*
 * Level, chapter and colour-theme rows. Each level has a LevelColor LevelType, the same type
 * LevelColorData carries, and each chapter holds StartID and EndID numbers.
 */
namespace Gravity.ColorRoad
{
    public class LevelData
    {
        public int LevelID;
        public string PerfectTime;
        public string LevelPath;
        public string ItemBg;
        public string LockBg;
        public string CurrentBg;
        public LevelColor LevelType;
        public int GoldReward;
        public int DiomandReward;
    }

    public class ChapterData
    {
        public int ChapterID;
        public int StartID;
        public int EndID;
    }

	public class LevelColorData
    {
        public LevelColor LevelType;
        public string SkyBoxPath;
        /// <summary>
        /// Fog_Color and FogColor are two separate string fields.
        /// </summary>
        public string Fog_Color;
        public string FogColor;
        public string LightMainColor;
        public string LightGlowColor;
    }
}
