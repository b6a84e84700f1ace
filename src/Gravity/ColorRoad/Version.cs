/*
 * Pairs the const CurrentVersion, "1.0.0", with a saveVersion string held per instance.
 */
using System;
using UnityEngine;
using UniRx;

namespace Gravity.ColorRoad
{
	public class Version
	{
		public const string CurrentVersion = "1.0.0";

		public string saveVersion;

	}
}
