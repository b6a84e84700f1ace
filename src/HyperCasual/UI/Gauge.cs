/*
 * A fill bar with a text label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual.UI
{
    public class Gauge : MonoBehaviour
    {
        [SerializeField]
        private Image fill = null;
        [SerializeField]
        private Text label = null;

        public void SetRatio(float ratio)
        {
            // Image.fillAmount is clamped to 0..1, and it only shows on an Image set to the Filled
            // type.
            fill.fillAmount = ratio;
        }

        public void SetLabel(string text)
        {
            label.text = text;
        }
    }
}
