/*
 * An achievement asset that checks one user statistic against a threshold Value using a
 * configurable comparison. GetKey builds and caches an id from these settings. IsCompleted tests a
 * reported value against the threshold. GetCurrentValue reads the live statistic from
 * UserDataManager for the progress text and ratio.
 */
using System;
using UnityEngine;

namespace HyperCasual.User
{
	public class Achievement : AchievementBase
	{
		[SerializeField]
		private AchievementType type;
		[SerializeField]
		private Calculator.CompareOperation compare = Calculator.CompareOperation.GreaterThanOrEqualTo;
		private bool isUsedSpecialDescription;

		/// <summary>
		/// The key is cached after first use, so changing type, compare or value later needs
		/// refresh true. For example, BestScore with value 100 gives "BestScore_" + the
		/// comparison's short string + "_100"; the extension types insert paramName after the type.
		/// </summary>
		public override string GetKey(bool refresh = false)
		{
			if (refresh || string.IsNullOrEmpty(key))
			{
				switch (type)
				{
				case AchievementType.BestExtensionParam:
				case AchievementType.TotalExtensionParam:
					key = string.Format("{0}_{1}_{2}_{3}", type.ToString(), paramName, Calculator.ToShortString(compare), value);
					break;
				default:
					key = string.Format("{0}_{1}_{2}", type.ToString(), Calculator.ToShortString(compare), value);
					break;
				}
			}
			return key;
		}
		public AchievementType Type
		{
			get
			{
				return type;
			}
		}
		public Calculator.CompareOperation Compare
		{
			get
			{
				return compare;
			}
		}
		/// <summary>
		/// paramName is not compared, so two extension achievements with different parameters but
		/// equal type, compare and threshold count as equal; GetHashCode matches this.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			Achievement achievement = (Achievement)obj;
			return Type == achievement.Type && Compare == achievement.Compare && Value == achievement.Value;
		}

		public override int GetHashCode()
		{
			return Type.GetHashCode() ^ Compare.GetHashCode() ^ Value.GetHashCode();
		}

		/// <summary>
		/// The value parameter hides the field; the threshold comes from Value. For the extension
		/// types, the reported key must equal paramName, and other types ignore the key.
		/// </summary>
		public override bool IsCompleted(int value, string key)
		{
			switch (type)
			{
			case AchievementType.BestExtensionParam:
			case AchievementType.TotalExtensionParam:
				return key == paramName && Calculator.Calculate(value, compare, Value);
			default:
				return Calculator.Calculate(value, compare, Value);
			}
		}

		/// <summary>
		/// Returns custom text when isUsedSpecialDescription is set; types without a case return an
		/// empty string.
		/// </summary>
		public override string GetDescription()
		{
			if (isUsedSpecialDescription)
			{
				return howToUnlockText;
			}
			switch (Type)
			{
			case AchievementType.TotalGames:
                    return string.Format("Play {0} times", value);
			case AchievementType.TotalLoginDays:
                    return string.Format("Play {0} days in total", value);
			case AchievementType.ContinuousLoginDays:
                    return string.Format("Play {0} consecutive days", value);
			case AchievementType.BestScore:
                    return string.Format("Score {0} points in a game", value);
			case AchievementType.TotalScore:
                    return string.Format("Score {0} points in total", value);
			case AchievementType.BestExtensionParam:
                    return string.Format("Complete {0} {1} in a game", value, paramName);
			case AchievementType.TotalExtensionParam:
                    return string.Format("Complete {0} {1} in total", value, paramName);
				case AchievementType.TotalContinueTimes:
                    return string.Format("Continue {0} times in total", value);
			}
			return string.Empty;
		}

		/// <summary>
		/// For example, 3 games played against a threshold of 10 gives "3/10".
		/// </summary>
		public override string GetRatioText()
		{
			int currentValue = GetCurrentValue(type);
			int value = Value;
			return string.Format("{0}/{1}", currentValue, value);
		}

		/// <summary>
		/// An unlocked achievement returns 1. Otherwise, for example, 3 of 10 gives 0.3; values
		/// beyond the threshold give more than 1, and a threshold of 0 yields infinity or NaN.
		/// </summary>
		public override float GetRatio()
		{
			if (IsUnlocked)
			{
				return 1f;
			}
			int currentValue = GetCurrentValue(type);
			int value = Value;
			return (float)currentValue / (float)value;
		}

		/// <summary>
		/// Returns -1 for a type with no case.
		/// </summary>
		public int GetCurrentValue(AchievementType type)
		{
			switch (type)
			{
			case AchievementType.TotalLoginDays:
				return UserDataManager.Instance.GetTotalLoginDays();
			case AchievementType.ContinuousLoginDays:
				return UserDataManager.Instance.GetContinuousLoginDays();
			case AchievementType.BestScore:
				return UserDataManager.Instance.GetBestScore();
			case AchievementType.TotalScore:
				return UserDataManager.Instance.GetTotalScore();
			case AchievementType.BestExtensionParam:
				return UserDataManager.Instance.GetBestValue(paramName);
			case AchievementType.TotalExtensionParam:
				return UserDataManager.Instance.GetTotalValue(paramName);
			case AchievementType.TotalGames:
				return UserDataManager.Instance.GetTotalGames();
			case AchievementType.TotalContinueTimes:
				return UserDataManager.Instance.GetTotalContinues();
			}
			return -1;
		}

		/// <summary>
		/// Implicit members take the next number, so TotalScore is 22 and TotalExtensionParam is
		/// 102. Keys use the member names, so renaming a member changes saved keys.
		/// </summary>
		public enum AchievementType
		{
			TotalGames = 2,
			TotalLoginDays = 12,
			ContinuousLoginDays = 13,
			BestScore = 21,
			TotalScore,
			TotalContinueTimes = 32,
			BestExtensionParam = 101,
			TotalExtensionParam
		}
	}
}
