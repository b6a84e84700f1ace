/*
 * Upgrades a stored save through a fixed chain of save-format handlers, oldest first, and then
 * sets up the newest one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Lidgren.Network;
using System.IO.Compression;
using UniRx;
using LitJson;
using Gravity.ColorRoad;

namespace Gravity.ColorRoad  {
	public class GameSaveManager
    {
		List<IGameSave> versionList;

		public GameSaveManager()
        {
			// Order matters: each entry's Update takes the entry before it as its source.
			versionList = new List<IGameSave>();
			versionList.Add(new GameSave_0_9_0());
			versionList.Add(new GameSave_1_0_0());
        }


		/// <summary>
		/// Returns false for an unknown version string or a failed step. A save already at the last
		/// entry is loaded and set up with no Update. A save at the first entry is loaded and
		/// passed to the second entry's Update, and that entry is then set up.
		/// </summary>
		public bool UpdateSave(string versionString)
        {
			var oldSave = versionList.Find(x => x.VersionString == versionString);
			if (oldSave == null)
				return false;

			oldSave.Load();
			if (oldSave == versionList.Last())
			{
				oldSave.Setup();
				return true;
			}



			var source = oldSave;
			IGameSave target = null;
			for (int i = versionList.IndexOf(oldSave) + 1; i < versionList.Count; ++i)
            {
				target = versionList[i];
				if (!target.Update(source))
                {
					Debug.LogErrorFormat("Update save failed. from {0} to {1}", source.VersionString, target.VersionString);
					return false;
                }



				Debug.LogFormat("Update save files. from {0} to {1}", source.VersionString, target.VersionString);
				source = target;
            }
			target.Setup();

			return true;
		}
	}
}
