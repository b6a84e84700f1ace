/*
 * Holds the skins of one part and reports how many are available. For example, 3 of 5 available
 * gives "3/5" and 0.6, while an empty group gives "" and 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace HyperCasual.User
{
	[Serializable]
	public class SkinGroup
	{
		public string Part;
		public List<Skin> Skins = new List<Skin>();

		public bool ContainsNew()
		{
			return Skins.Any(skin => skin.IsNew());
		}

		public string GetAvailableRatioText()
		{
			int total = Skins.Count;
			if (total == 0) return string.Empty;

			int available = Skins.Count(s => s.IsAvailable());
			return $"{available}/{total}";
		}

		public float GetAvailableRatio()
		{
			int total = Skins.Count;
			if (total == 0) return 0;

			return (float)Skins.Count(s => s.IsAvailable()) / (float)total;
		}
	}
}
