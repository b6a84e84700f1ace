/*
 * Shared serialized data for achievements: threshold, parameter name, unlock text and unlock
 * state. Subclasses supply the key, the completion test and the progress values.
 */
using UnityEngine;

namespace HyperCasual.User
{
	public abstract class AchievementBase : ScriptableObject
	{
		/// <summary>
		/// Not serialized; filled and cached by the subclass's GetKey.
		/// </summary>
		protected string key;
		[SerializeField]
		protected string paramName;
		[SerializeField]
		protected string howToUnlockText;
		[SerializeField]
		protected int value;
		[SerializeField]
		protected bool isUnlocked;

		public abstract string GetKey(bool refresh = false);

		public abstract bool IsCompleted(int value, string key);

		/// <summary>
		/// Falls back to generated text from Value and paramName when no unlock text is set.
		/// </summary>
		public virtual string GetDescription()
		{
			if (string.IsNullOrEmpty(howToUnlockText))
			{
                return string.Format("{0} {1} in a game", Value, paramName);
			}
			return howToUnlockText;
		}

		public abstract string GetRatioText();

		public abstract float GetRatio();

		public string ParamName
		{
			get
			{
				return paramName;
			}
			internal set
			{
				paramName = value;
			}
		}
		public int Value
		{
			get
			{
				return value;
			}
		}
		public virtual bool IsUnlocked
		{
			get
			{
				return isUnlocked;
			}
		}
		/// <summary>
		/// Lock and Unlock change only the in-memory flag.
		/// </summary>
		internal void Lock()
		{
			isUnlocked = false;
		}
		internal void Unlock()
		{
			isUnlocked = true;
		}
	}
}
