/*
 * One selectable skin with its object, thumbnail and optional unlocking achievement. It also
 * carries selection and used flags, which SkinManager sets and saves under the full name
 * "Part/Name".
 */
using UnityEngine;

namespace HyperCasual.User
{
	[System.Serializable]
	public class Skin
	{
		public AchievementBase Achievement;

		public Object Obj;
		public Sprite Thumbnail;

		public string FullName { get; private set; }
		public string Name { get; private set; }
		public string Part { get; private set; }
		public bool IsSelected { get; set; }
		public bool IsUsed { get; set; }

		public void SetFullName(string part)
		{
			Part = part;
			Name = Obj ? Obj.name : "NULL";
			FullName = $"{Part}/{Name}";
		}

		/// <summary>
		/// Takes the text before the first slash, so "Hat/Cap" gives "Hat". Part names therefore
		/// must not contain a slash, or saved names will not find their group.
		/// </summary>
		public static string GetPart(string name)
		{
			return name.Split('/')[0];
		}

		public string GetAchievementText()
		{
			if (Achievement == null)
			{
				return string.Empty;
			}
			else
			{
				return $"{Achievement.GetDescription()}";
			}
		}


		public bool IsDefault()
		{
			return Achievement == null;
		}

		public bool IsAvailable()
		{
			return IsDefault() || Achievement.IsUnlocked;
		}

		public bool IsNew()
		{
			return IsAvailable() && !IsUsed;
		}
	}
}
