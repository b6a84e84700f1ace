/*
 * Exposes a serialized RectTransform that the scroll-snap scaling code resizes; the normal and
 * selected state callbacks required by IScrollSnapItem have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnapItem : MonoBehaviour, IScrollSnapItem
    {
        [Header("Target")]
        [SerializeField]
        private RectTransform content;
        public RectTransform Content 
        {
            get 
            {
                return content;
            }
        }

        public void NormalState()
        {
        }
        public void SelectedState()
        {
        }
    }
}
