/*
 * Adapts an AchievementSystem achievement to AchievementBase by forwarding the key, description,
 * unlocked state and progress to NewAchievement. SkinManager.TryConnectAchievementAndSkin sets
 * NewAchievement, and it must be set before any call.
 */
namespace HyperCasual.User
{
	public class AchievementWrapper : AchievementBase
	{
		public AchievementSystem.Achievement NewAchievement;

		public override string GetKey(bool refresh = false)
		{
			return NewAchievement.Key;
		}

		public override string GetDescription()
		{
			return NewAchievement.Description;
		}

		public override bool IsUnlocked => NewAchievement.IsAchieved;

		public override float GetRatio()
		{
			return NewAchievement.Ratio;
		}

		public override string GetRatioText()
		{
			return NewAchievement.RatioText;
		}

		public override bool IsCompleted(int value, string key)
		{
			return false;
		}
	}
}
