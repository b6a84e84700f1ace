/*
 * Owns the skin groups, tracks which skin of each group is selected and which skins have been
 * used, and saves both as full names in encrypted PlayerPrefs. Init prepares AchievementManager,
 * sets the defaults and then applies the save. SelectSkin changes the selection, raises
 * onChangeSkin only on a real change, and saves. The selector UI is created from a prefab on first
 * use.
 */
using HyperCasual.Settings;
using HyperCasual.User.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using IOUtility = HyperCasual.User.Platforms.IOUtility;

namespace HyperCasual.User
{
	public class SkinManager : SettingsObject<SkinManager>, IInitializable
	{
		[System.Serializable]
		public class ChangeSkinEvent : UnityEngine.Events.UnityEvent<Skin> { }
		public ChangeSkinEvent onChangeSkin = new ChangeSkinEvent();

		[SerializeField]
		private List<SkinGroup> skinGroups = new List<SkinGroup>();

		[SerializeField]
		private GameObject skinSelectorPrefab = null;
		[System.NonSerialized]
		private SkinSelector selector = null;

		[System.NonSerialized]
		private SkinData data = null;
		private const string SkinDataKey = "SkinDataKey";

		/// <summary>
		/// Returns a new list holding the same group objects, so editing a group still changes this
		/// manager's state.
		/// </summary>
		public List<SkinGroup> GetSkinGroups()
		{
			return new List<SkinGroup>(skinGroups);
		}

		/// <summary>
		/// Resets each group's selection to its first skin without reloading the save.
		/// </summary>
		public void SetSkinGroups(List<SkinGroup> skinGroups)
		{
			this.skinGroups = skinGroups;
			InitSkins();
		}

		public void Init()
		{
			if (IsInitialized) return;
			IsInitialized = true;

			// Achievements come first so that IsAvailable sees saved unlocks. InitSkins must run
			// before LoadData because loading matches skins by the FullName it builds, and the
			// save then overrides the defaults.
			InitAchievements();
			InitSkins();
			LoadData();
		}

		private void InitAchievements()
		{
			var achievementManager = AchievementManager.Instance;
			achievementManager.Init();
		}

		private void InitSkins()
		{
			foreach (var group in skinGroups)
			{
				// The first skin of each group starts out selected and used; the others start
				// unselected and unused.
				var useFirst = true;
				foreach (var skin in group.Skins)
				{
					skin.IsSelected = useFirst;
					skin.IsUsed = useFirst;
					useFirst = false;

					skin.SetFullName(group.Part);
				}
			}
		}

		public SkinGroup GetSkinGroup(string part)
		{
			return skinGroups
				.Where(g => g.Part == part)
				.FirstOrDefault()
				;
		}

		public bool ContainsNew()
		{
			return skinGroups.Any(group => group.ContainsNew());
		}


		public bool SelectSkin(Skin skin)
		{
			// The group is looked up by the skin's Part, so the skin must belong to one of the
			// managed groups.
			if (skin == null || !skin.IsAvailable())
				return false;

			var group = GetSkinGroup(skin.Part);
			var changed = false;
			foreach (var s in group.Skins)
			{
				if (s == skin)
				{
					// Selecting the skin that is already selected leaves changed false, so no
					// event fires, but the data is still saved.
					changed = !s.IsSelected;
					s.IsSelected = true;
					s.IsUsed = true;
				}
				else
				{
					s.IsSelected = false;
				}
			}

			if (changed && onChangeSkin != null)
				onChangeSkin.Invoke(skin);

			SaveData();
			return true;
		}

		public Skin GetSelectedSkin(string part)
		{
			var group = GetSkinGroup(part);
			if (group == null) return null;

			// A selected skin whose achievement is still locked is passed over in favour of the
			// group's first default skin. The result is null if the group has no default skin.
			var selected = group.Skins
				.Where(s => s.IsSelected && s.IsAvailable())
				.FirstOrDefault();

			if (selected != null) return selected;

			return group.Skins
				.Where(s => s.IsDefault())
				.FirstOrDefault();
		}

		public IEnumerable<Skin> GetSkinsWithAchievement(AchievementBase achievement)
		{
			return skinGroups
				.SelectMany(group => group.Skins)
				.Where(skin => skin.Achievement == achievement);
		}

		/// <summary>
		/// The skin's achievement must be an AchievementWrapper, or the cast throws.
		/// </summary>
		public void TryConnectAchievementAndSkin(Skin skin, AchievementSystem.Achievement achievement)
		{
			((AchievementWrapper)skin.Achievement).NewAchievement = achievement;
		}

		public void ShowSelector()
		{
			selector = GetSelector();
			selector.Show();
		}

		public void HideSelector()
		{
			selector = GetSelector();
			selector.Hide();
		}

		/// <summary>
		/// The selector is instantiated from the prefab once and then reused.
		/// </summary>
		private SkinSelector GetSelector()
		{
			if (selector == null)
			{
				var go = GameObject.Instantiate(skinSelectorPrefab);
				selector = go.GetComponent<SkinSelector>();
			}

			return selector;
		}

		private void LoadData()
		{
			data = IOUtility.PlayerPrefs.LoadEncryptedObject<SkinData>(SkinDataKey);
			if (data == null)
			{
				data = new SkinData();
				return;
			}

			foreach (var selected in data.Selected)
			{
				var part = Skin.GetPart(selected);

				var group = GetSkinGroup(part);
				if (group == null) continue;
				foreach (var skin in group.Skins)
				{
					// Rewrites the flag of every skin in that group. A saved name that matches no
					// skin therefore leaves the group with none selected, and GetSelectedSkin
					// falls back to a default.
					skin.IsSelected = skin.FullName == selected;
				}
			}

			foreach (var used in data.Used)
			{
				var part = Skin.GetPart(used);

				var group = GetSkinGroup(part);
				if (group == null) continue;
				foreach (var skin in group.Skins)
				{
					// Used flags are only ever set here, never cleared, so the defaults from
					// InitSkins stay marked as used.
					if (skin.FullName == used)
					{
						skin.IsUsed = true;
					}
				}
			}
		}

		private void SaveData()
		{
			// Both lists are rebuilt from every skin's flags, so the save mirrors the full current
			// state.
			data.Selected.Clear();
			data.Used.Clear();

			foreach (var group in skinGroups)
			{
				foreach (var skin in group.Skins)
				{
					if (skin.IsSelected)
						data.Selected.Add(skin.FullName);

					if (skin.IsUsed)
						data.Used.Add(skin.FullName);
				}
			}

			IOUtility.PlayerPrefs.SaveEncryptedObject(SkinDataKey, data);
		}

		[ContextMenu("Reset SkinData")]
		public void ResetData()
		{
			// Only the stored data is cleared. The skins keep their current flags, and the next
			// SaveData writes them again.
			IOUtility.PlayerPrefs.DeleteEncryptedKey(SkinDataKey);
			data = new SkinData();
		}

		[System.Serializable]
		private class SkinData
		{
			public List<string> Selected = new List<string>();
			public List<string> Used = new List<string>();
		}
	}
}
