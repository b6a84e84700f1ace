/*
 * One row per hole Level, holding its experience, reward, camera and scale tuning values.
 */
namespace Gravity.ColorRoad 
{
    public class HoleItemData
    {
        public int Level;
        public int ExpData;
        public float CameraUpRate;
        public int RewardExp;
        public float HoleScale;
    }
}
