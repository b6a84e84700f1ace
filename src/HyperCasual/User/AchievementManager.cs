/*
 * Tracks which configured achievements are unlocked and keeps their keys in encrypted PlayerPrefs.
 * Init loads the saved keys and then runs every check. UserDataManager's Login calls the login
 * check, and its counting and registering methods call the game check. Each check reads counters
 * from UserDataManager and collects the still-locked achievements whose IsCompleted accepts the
 * current value. It hands them to UnlockAchievement, which records their keys, unlocks them,
 * raises OnAchievementUnlocked and saves. Coin-priced achievements are unlocked only through
 * TryPurchaseAchievement, which spends a virtual coin first.
 */
using HyperCasual.Settings;
using IOUtility = HyperCasual.User.Platforms.IOUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HyperCasual.User
{
	public class AchievementManager : SettingsObject<AchievementManager>, IInitializable
	{
		/// <summary>
		/// Raised by every UnlockAchievement call, including ones whose list is empty, so handlers
		/// may receive no achievements.
		/// </summary>
		public event AchievementEventHandler OnAchievementUnlocked;

		[SerializeField]
		private List<AchievementBase> achievements = new List<AchievementBase>();

		[NonSerialized]
		private AchievementData data = null;
		private const string AchievementDataKey = "AchievementDataKey";

		public void Init()
		{
			if (IsInitialized) return;
			IsInitialized = true;

			// LoadData must come first because UnlockAchievement appends to data, which is null
			// until loaded. UserDataManager must already be initialized, since the checks read its
			// loaded counters.
			LoadData();
			CheckAllAchievements();
		}

		public void CheckAllAchievements()
		{
			CheckLoginAchievements();
			CheckGameAchievements();
		}

		public void CheckLoginAchievements()
		{
			UserDataManager userManager = UserDataManager.Instance;

			List<Achievement> completed = new List<Achievement>();
			completed.AddRange(FindCompletedAchievements(Achievement.AchievementType.TotalLoginDays, userManager.GetTotalLoginDays()));
			completed.AddRange(FindCompletedAchievements(Achievement.AchievementType.ContinuousLoginDays, userManager.GetContinuousLoginDays()));

			UnlockAchievement(completed);
		}

		public void CheckGameAchievements()
		{
			UserDataManager userManager = UserDataManager.Instance;

			List<Achievement> completed = new List<Achievement>();
			completed.AddRange(FindCompletedAchievements(Achievement.AchievementType.TotalGames, userManager.GetTotalGames()));
			completed.AddRange(FindCompletedAchievements(Achievement.AchievementType.BestScore, userManager.GetBestScore()));
			completed.AddRange(FindCompletedAchievements(Achievement.AchievementType.TotalScore, userManager.GetTotalScore()));
			completed.AddRange(FindCompletedAchievements(Achievement.AchievementType.TotalContinueTimes, userManager.GetTotalContinues()));

			// Each extension key is tested twice, against its running total and against its best
			// value, with the key passed on to IsCompleted.
			foreach (var pair in UserDataManager.Instance.AllExtensionValues)
			{
				string key = pair.Key;
				UserDataManager.ExtensionValue value = pair.Value;
				completed.AddRange(FindCompletedAchievements(Achievement.AchievementType.TotalExtensionParam, value.Total, key));
				completed.AddRange(FindCompletedAchievements(Achievement.AchievementType.BestExtensionParam, value.Best, key));
			}

			UnlockAchievement(completed);
		}

		/// <summary>
		/// Keeps only non-null, still-locked Achievement entries of the given type whose
		/// IsCompleted accepts the value and key. The key is empty for the built-in counters.
		/// </summary>
		private List<Achievement> FindCompletedAchievements(Achievement.AchievementType type, int value, string key = "")
		{
			return achievements
				.OfType<Achievement>()
				.Where(a => a != null && !a.IsUnlocked && a.Type == type && a.IsCompleted(value, key))
				.ToList();
		}

		private void UnlockAchievement(List<Achievement> completed)
		{
			data.UnlockedAchievementKeys.AddRange(completed.Select(a => a.GetKey(false)));

			foreach (Achievement achievement in completed)
			{
				achievement.Unlock();
				achievement.GetKey(true);
			}

			if (OnAchievementUnlocked != null)
			{
				OnAchievementUnlocked(completed);
			}

			SaveData();
		}

		public bool TryPurchaseAchievement(string itemName)
		{
			PayCoinAchievement target = achievements
				.OfType<PayCoinAchievement>()
				.Where(a => !a.IsUnlocked && a.ItemName == itemName)
				.FirstOrDefault();

			return TryPurchaseAchievement(target);
		}

		public bool TryPurchaseAchievement(PayCoinAchievement item)
		{
			if (item == null) return false;

			var coin = UserDataManager.Instance.GetVirtualCoin(item.ParamName);
			if (coin == null) return false;

			// Succeeds only when the balance covers the price. With 50 coins and a price of 30,
			// the spend leaves 20 and saves the user data, and then the item is unlocked and its
			// key saved. Too few coins changes nothing and returns false.
			bool completed = UserDataManager.Instance.SpendVirtualCoin(coin, item.Value);
			if (completed)
			{
				item.Unlock();
				string key = item.GetKey(true);
				data.UnlockedAchievementKeys.Add(key);
				SaveData();
			}

			return completed;
		}

		public bool IsUnlocked(AchievementBase achievement)
		{
			// A missing achievement counts as unlocked.
			if (achievement == null) return true;
			return data.UnlockedAchievementKeys.Contains(achievement.GetKey(false));
		}

		#region Save & Load
		private void LoadData()
		{
			// Everything is locked first, so only keys found in the save end up unlocked. With no
			// save, all achievements stay locked.
			foreach (var a in achievements)
				a.Lock();

			data = IOUtility.PlayerPrefs.LoadEncryptedObject<AchievementData>(AchievementDataKey);
			if (data == null)
			{
				data = new AchievementData();
				return;
			}

			foreach (string unlocked in data.UnlockedAchievementKeys)
			{
				// Achievement keys must be unique, since SingleOrDefault throws on two matches.
				// Saved keys that match no achievement are ignored.
				var achievement = achievements
					.Where(a => a.GetKey(false) == unlocked)
					.SingleOrDefault();

				if (achievement != null)
					achievement.Unlock();
			}
		}

		private void SaveData()
		{
			IOUtility.PlayerPrefs.SaveEncryptedObject(AchievementDataKey, data);
		}

		[ContextMenu("Reset AchievementData")]
		public void ResetData()
		{
			// Removes the stored keys and relocks the achievements in memory. Nothing is written
			// until the next unlock saves.
			IOUtility.PlayerPrefs.DeleteEncryptedKey(AchievementDataKey);
			data = new AchievementData();

			foreach (var a in achievements)
				a.Lock();
		}

		[Serializable]
		private class AchievementData
		{
			public List<string> UnlockedAchievementKeys = new List<string>();
		}
		#endregion

		#region Events
		public delegate void AchievementEventHandler(List<Achievement> unlocked);
		#endregion
	}
}
