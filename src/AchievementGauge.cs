/*
 * Shows one achievement's description, progress text and gauge fill. The ratio goes straight to
 * Image.fillAmount, which expects a fraction from 0 to 1 such as 0.25, not a percentage.
 */
using UnityEngine;
using UnityEngine.UI;

// An achievement gauge representing ratio of achievement in view.
public class AchievementGauge : MonoBehaviour
{

    [SerializeField] private Image gauge = null;
    [SerializeField] private Text descriptionText = null;
    [SerializeField] private Text ratioText = null;

    public void UpdateStatus(string description, float ratio, string ratioText)
    {
        this.descriptionText.text = description;
        this.ratioText.text = ratioText;
        gauge.fillAmount = ratio;
    }
}
