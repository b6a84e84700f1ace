/*
 * Keeps the player's lifetime statistics in one UserData object saved encrypted to PlayerPrefs:
 * games, login days, scores, continues, keyed extension values and virtual coins. Init must run
 * before any getter, since data is null until LoadData. The login, counting, scoring, parameter
 * and coin methods save after each change. All of them except the coin methods then ask
 * AchievementManager to recheck the matching achievements.
 */
using HyperCasual.Settings;
using IOUtility = HyperCasual.User.Platforms.IOUtility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace HyperCasual.User
{
	public class UserDataManager : SettingsObject<UserDataManager>, IInitializable
	{
		[SerializeField]
		private List<int> scoreGroups = new List<int>() { 10, 20, 30, 40, 50 };

		[System.NonSerialized]
		private int currentGames = 0;

		[System.NonSerialized]
		private UserData data = null;
		private const string UserDataKey = "UserData";

		public void Init()
		{
			if (IsInitialized) return;
			IsInitialized = true;

			LoadData();

			// Removes duplicates and sorts ascending, so {30, 10, 30} becomes {10, 30}.
			scoreGroups = scoreGroups.Distinct().ToList();
			scoreGroups.Sort();

			// MinValue comes from the UserData constructor, so this stamps the first launch
			// exactly once.
			if (data.FirstLoginDate == DateTime.MinValue)
			{
				data.FirstLoginDate = DateTime.Now;
				SaveData();
			}
		}

		#region GetData
		public int GetTotalGames()
		{
			return data.TotalGames;
		}

		public int GetCurrentGames()
		{
			return currentGames;
		}

		public int GetTotalLoginDays()
		{
			return data.TotalLoginDays;
		}

		public int GetContinuousLoginDays()
		{
			return data.ContinuousLoginDays;
		}

		public TimeSpan GetTimeSpanFromInstall()
		{
			return DateTime.Now - data.FirstLoginDate;
		}

		public int GetBestScore()
		{
			return data.BestScore;
		}

		public int GetTotalScore()
		{
			return data.TotalScore;
		}

		public int GetTotalContinues()
		{
			return data.TotalContinues;
		}

		public int GetTotalValue(string key)
		{
			return data.GetTotal(key);
		}

		public int GetBestValue(string key)
		{
			return data.GetBest(key);
		}

		public VirtualCoin GetVirtualCoin(string key)
		{
			// A key not seen before gets a new zero-balance coin added to the data. It is written
			// to storage with the next save.
			var coin = data.VirtualCoins
				.Where(c => c.Key == key)
				.FirstOrDefault();

			if (coin == null)
			{
				coin = new VirtualCoin(key);
				data.VirtualCoins.Add(coin);
			}

			return coin;
		}
		#endregion

		#region SetData	
		public void EarnVirtualCoin(VirtualCoin coin, int value)
		{
			coin.EarnVirtualCoin(value);
			SaveData();
		}

		public bool SpendVirtualCoin(VirtualCoin coin, int value)
		{
			var result = coin.SpendVirtualCoin(value);

			if (result)
				Instance.SaveData();

			return result;
		}
		#endregion


		#region Extension
		[Obsolete("Use AllExtensionValues instead")]
		public List<string> ExtensionValueKeys => data.Keys;
		[Obsolete("Use AllExtensionValues instead")]
		public int[] BestExtensionValue => data.Values.Select(e => e.Best).ToArray();
		[Obsolete("Use AllExtensionValues instead")]
		public int[] TotalExtensionValue => data.Values.Select(e => e.Total).ToArray();

		/// <summary>
		/// Returns the live dictionary, so changes through it alter the data, but nothing is stored
		/// until the next SaveData.
		/// </summary>
		public Dictionary<string, ExtensionValue> AllExtensionValues => data.KeyToValue;
		#endregion


		public bool Login()
		{
			var result = false;

			DateTime now = DateTime.Now;
			// Compares calendar dates only, so a last login at 23:50 and a login now at 00:10 the
			// next day gives 1. On the first login, LastLoginDate is MinValue, so the gap is large
			// and both counts start at 1.
			int deltaDays = (now.Date - data.LastLoginDate.Date).Days;

			// A gap of zero or less (the same day, or a clock set back) counts nothing and returns
			// false, but the login time is still stored.
			if (deltaDays > 0)
			{
				result = true;
				data.TotalLoginDays++;

				if (deltaDays == 1)
				{
					//1日前にログイン
					data.ContinuousLoginDays++;
				}
				else if (deltaDays > 1)
				{
					//1日以上前にログイン
					data.ContinuousLoginDays = 1;
				}
			}

			data.LastLoginDate = now;

			SaveData();
			AchievementManager.Instance.CheckLoginAchievements();
			return result;
		}

		public void IncrementGamePlayCount(int delta = 1)
		{
			// A negative delta throws and zero does nothing; in neither case is anything saved or
			// any achievement checked.
			if (delta < 0)
				throw new System.Exception("Must greater than 0");
			if (delta == 0)
				return;

			currentGames += delta;
			data.TotalGames += delta;

			SaveData();
			AchievementManager.Instance.CheckGameAchievements();
		}

		public void IncrementContinueCount(int delta = 1)
		{
			if (delta < 0)
				throw new System.Exception("Must greater than 0");
			if (delta == 0)
				return;

			data.TotalContinues += delta;
			SaveData();
			AchievementManager.Instance.CheckGameAchievements();
		}

		#region Deprecated
		/// <summary>
		/// Returns true when congratulations for new record
		/// </summary>
		[Obsolete("Use ScoreManager instead")]
		public bool RegisterScore(int score, int continueCount)
		{
			var result = false;

			currentGames++;
			data.TotalGames++;

			// Only a strictly higher score is a new record, so tying the best returns false.
			if (data.BestScore < score)
			{
				result = true;
				data.BestScore = score;
			}

			data.TotalScore += score;

			// Counts below 1 add nothing to the continue total.
			if (continueCount >= 1)
			{
				data.TotalContinues += continueCount;
			}
			else
			{
				continueCount = 0;
			}

			SaveData();
			scoreGroups.GetGroupName(score);
			AchievementManager.Instance.CheckGameAchievements();
			return result;
		}

		[Obsolete("Use the appropriate Manager or the class in HC.Storages instead")]
		public bool RegisterParameter(string key, int param, BestIs bestIs = BestIs.Highest)
		{
			bool result;
			// A key's first value becomes both its best and its total, and it always counts as a
			// record.
			if (!data.HasKey(key))
			{
				data.AddValue(key, new ExtensionValue { Best = param, Total = param });

				result = true;
			}
			else
			{
				result = data[key].RegisterNewParam(param, bestIs);
			}

			SaveData();

			AchievementManager.Instance.CheckGameAchievements();

			return result;
		}
		#endregion


		#region Save & Load
		private void LoadData()
		{
			data = IOUtility.PlayerPrefs.LoadEncryptedObject<UserData>(UserDataKey);
			if (data == null)
				data = new UserData();
		}

		public void SaveData()
		{
			IOUtility.PlayerPrefs.SaveEncryptedObject(UserDataKey, data);
		}

		[ContextMenu("Reset UserData")]
		public void ResetData()
		{
			IOUtility.PlayerPrefs.DeleteEncryptedKey(UserDataKey);
			data = new UserData();
		}

		[Serializable]
		private class UserData
		{
			public int TotalGames;
			public int TotalLoginDays;
			public int ContinuousLoginDays;

			/// <summary>
			/// The dates are kept as strings, and the DateTime properties parse them on each read.
			/// </summary>
			[SerializeField] private string firstLongDateString;
			public DateTime FirstLoginDate
			{
				// Stored as text in the invariant culture's format, so a change of the device's
				// regional format reads it back the same.
				get => DateTime.Parse(firstLongDateString, CultureInfo.InvariantCulture);
				set => firstLongDateString = value.ToString(CultureInfo.InvariantCulture);
			}

			[SerializeField] private string lastLongDateString;
			public DateTime LastLoginDate
			{
				get => DateTime.Parse(lastLongDateString, CultureInfo.InvariantCulture);
				set => lastLongDateString = value.ToString(CultureInfo.InvariantCulture);
			}

			public int BestScore;
			public int TotalScore;
			public int TotalContinues;

			/// <summary>
			/// Two lists aligned by index carry the extension values, and keyToValue is rebuilt
			/// from them on first access. Keys must be unique, because Dictionary.Add throws on a
			/// repeat.
			/// </summary>
			[SerializeField] private List<string> ExtensionValueKeys;
			[SerializeField] private List<ExtensionValue> ExtensionValues;

			public List<VirtualCoin> VirtualCoins;


			private Dictionary<string, ExtensionValue> keyToValue;
			public Dictionary<string, ExtensionValue> KeyToValue
			{
				get
				{
					if (keyToValue == null)
					{
						keyToValue = new Dictionary<string, ExtensionValue>();
						for (int i = 0; i < ExtensionValueKeys.Count; i++)
						{
							keyToValue.Add(ExtensionValueKeys[i], ExtensionValues[i]);
						}
					}

					return keyToValue;
				}
			}

			public List<string> Keys => ExtensionValueKeys;

			public List<ExtensionValue> Values => ExtensionValues;

			/// <summary>
			/// Returns null for an unknown key; GetBest and GetTotal turn that into their default
			/// of 0.
			/// </summary>
			public ExtensionValue this[string key]
			{
				get
				{
					if (KeyToValue.TryGetValue(key, out var value))
					{
						return value;
					}
					return null;
				}
			}

			/// <summary>
			/// A new key is appended to both lists and the dictionary. An existing key is replaced
			/// in place at its index, which keeps the lists aligned.
			/// </summary>
			public void AddValue(string key, ExtensionValue value)
			{
				if (!KeyToValue.ContainsKey(key))
				{
					ExtensionValues.Add(value);
					ExtensionValueKeys.Add(key);
					KeyToValue[key] = value;
				}
				else
				{
					KeyToValue[key] = value;
					ExtensionValues[ExtensionValueKeys.IndexOf(key)] = value;
				}
			}

			public bool HasKey(string key)
			{
				return KeyToValue.ContainsKey(key);
			}

			public int GetBest(string key, int defaultValue = 0)
			{
				var value = this[key];
				if (value != null)
				{
					return value.Best;
				}
				else
				{
					return defaultValue;
				}
			}

			public int GetTotal(string key, int defaultValue = 0)
			{
				var value = this[key];
				if (value != null)
				{
					return value.Total;
				}
				else
				{
					return defaultValue;
				}
			}

			public UserData()
			{
				// MinValue marks "never logged in", which both Init and Login depend on. The lists
				// start empty so that lookups and adds need no null checks.
				FirstLoginDate = DateTime.MinValue;
				LastLoginDate = DateTime.MinValue;
				ExtensionValueKeys = new List<string>();
				ExtensionValues = new List<ExtensionValue>();
				VirtualCoins = new List<VirtualCoin>();
			}
		}

		[Serializable]
		public class ExtensionValue
		{
			public int Best;
			public int Total;

			/// <summary>
			/// Total always grows, while Best changes only on a strict improvement. With Best at 10
			/// and Highest, a value of 12 sets Best to 12 and returns true. With Lowest, the same
			/// value returns false, but Total still rises by 12.
			/// </summary>
			public bool RegisterNewParam(int value, BestIs bestIs)
			{
				Total += value;
				var isBest = bestIs == BestIs.Highest ? value > Best : value < Best;
				if (isBest)
				{
					Best = value;
				}

				return isBest;
			}
		}

		[Serializable]
		public class VirtualCoin
		{
			[SerializeField]
			private string key;
			[SerializeField]
			private long accumulation;
			[SerializeField]
			private long current;

			internal VirtualCoin(string key)
			{
				this.key = key;
			}

			public string Key => key;

			public long Accumulation
			{
				get => accumulation;
				internal set => accumulation = value;
			}

			public long Current
			{
				get => current;
				internal set => current = value;
			}

			public event Action OnChanged;

			internal void EarnVirtualCoin(int value)
			{
				// Amounts of zero or less are ignored, without raising OnChanged.
				if (value < 0)
					return;
				if (value == 0)
					return;

				accumulation += value;
				current += value;

				OnChanged?.Invoke();
			}

			internal bool SpendVirtualCoin(int value)
			{
				if (value < 0)
					return false;
				if (value == 0)
					return false;
				// With 20 coins, spending 30 returns false and leaves the balance untouched, while
				// spending 20 leaves 0.
				if (current < value)
					return false;

				current -= value;
				OnChanged?.Invoke();
				return true;
			}


		}
		#endregion
	}
}
