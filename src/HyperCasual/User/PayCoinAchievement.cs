/*
 * An achievement that is bought with a virtual coin instead of earned. IsCompleted always answers
 * false, so it is unlocked only by purchase, and its progress shows the current coin balance
 * against the price.
 */
using HyperCasual.Settings;
using System;
using UnityEngine;

namespace HyperCasual.User
{
	public class PayCoinAchievement : AchievementBase
	{
		[SerializeField]
		private string itemName;

		[NonSerialized]
		private UserDataManager.VirtualCoin _targetCoin;
		public UserDataManager.VirtualCoin TargetCoin
		{
			get
			{
				// The coin is fetched again while the cached one is missing or has an empty key.
				if (_targetCoin == null || string.IsNullOrEmpty(_targetCoin.Key))
				{
					_targetCoin = UserDataManager.Instance.GetVirtualCoin(paramName);
				}

				return _targetCoin;
			}
		}

		public string ItemName => itemName;

		public override string GetDescription()
		{
			return Value.ToString();
		}

		public override string GetKey(bool refresh)
		{
			// The saved unlock is matched by this text, so changing the item, coin or price loses
			// it.
			return $"ShopItem_{itemName}_{paramName}_{value}";
		}

		public override float GetRatio()
		{
			if (isUnlocked)
			{
				return 1f;
			}
			else
			{
				// For example, 30 coins against a price of 120 gives 0.25, and a balance above the
				// price gives more than 1.
				return (float)TargetCoin.Current / (float)value;
			}
		}

		public override string GetRatioText()
		{
			return $"{TargetCoin.Current}/{value}";
		}

		public override bool IsCompleted(int value, string key)
		{
			return false;
		}
	}
}
