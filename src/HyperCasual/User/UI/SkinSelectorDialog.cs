/*
 * Pop-up that shows one skin's thumbnail and achievement text, with a progress gauge filled from
 * the skin's achievement when it has one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual.User.UI
{
	public class SkinSelectorDialog : MonoBehaviour
	{
        [SerializeField] Image thumbnail;
        [SerializeField] Text label;
        [SerializeField] HyperCasual.UI.Gauge gauge;

        public void Show(Skin skin)
        {
            gameObject.SetActive(true);
            thumbnail.sprite = skin.Thumbnail;
            label.text = skin.GetAchievementText();

            // Skins without an achievement hide the gauge instead of showing values left over from
            // an earlier skin.
            if (skin.Achievement != null)
            {
                gauge.gameObject.SetActive(true);
                gauge.SetRatio(skin.Achievement.GetRatio());
                gauge.SetLabel(skin.Achievement.GetRatioText());
            }
            else
            {
                gauge.gameObject.SetActive(false);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
	}
}
