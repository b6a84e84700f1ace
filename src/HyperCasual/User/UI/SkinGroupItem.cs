/*
 * A button in the skin selector for one group. It shows the group's part, tints itself with
 * SkinSelector's selected or unselected colour, and reports clicks to SkinSelector, so
 * SetSkinGroup must be called first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual.User.UI
{
	public class SkinGroupItem : MonoBehaviour
	{
		[SerializeField]
		private Button button = null;
		[SerializeField]
		private Text label = null;

		[System.NonSerialized]
		private SkinGroup group;
		public SkinGroup SkinGroup => group;

		public void SetSkinGroup(SkinGroup group)
		{
			this.group = group;
			label.text = group.Part;
		}

		public void SetSelected(bool selected)
		{
			button.image.color = selected
				? SkinSelector.Instance.SelectedColor
				: SkinSelector.Instance.UnselectedColor
				;
		}

		public void OnClickButton()
		{
			SkinSelector.Instance.OnClickSkinGroup(group);
		}
	}
}
