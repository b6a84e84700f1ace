/*
 * Enlarges each item of a horizontal snapping scroll view as it nears a fixed reference x
 * position. Start finds the ScrollSnapBase on the same object, records the reference point from
 * the viewport (or from the scroll rect itself when there is no viewport) and subscribes to value
 * changes, so every later scroll rescales all children through UpdateScroll.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Attachement for ScrollSnap component which set the size of selected item and not selected.
    /// </summary>
    public class SelectedSnapItemController : MonoBehaviour
    {
        /// <summary>
        /// World-space distance within which items are enlarged; it must be above zero, since
        /// UpdateScroll divides by it.
        /// </summary>
        [SerializeField]
        private float horizonOffset = 2f;
        [Tooltip("max scale delta")]
        [SerializeField]
        private float maxScale = 0.5f;
        ScrollSnapBase scrollSnap;
        Vector3 centerPosition;


        /// <summary>
        /// initialize components
        /// </summary>
        void Start()
        {
            scrollSnap = GetComponent<ScrollSnapBase>();
            Vector3[] v3 = new Vector3[4];

            if(scrollSnap._scroll_rect.viewport != null)
            {
                scrollSnap._scroll_rect.viewport.GetWorldCorners(v3);
                // GetWorldCorners fills the bottom-left corner first and the top-right third, so the
                // reference is the midpoint of those corners and only its x is used.
                centerPosition = (v3[0] + v3[2]) * 0.5f;
            }
            else
            {
                ((Component)scrollSnap._scroll_rect).GetComponent<RectTransform>().GetWorldCorners(v3);
                centerPosition = (v3[0] + v3[2]) * 0.5f;
            }
            scrollSnap._scroll_rect.onValueChanged.AddListener(UpdateScroll);// add listener to update UI when ScrollView component value changed.
        }

        /// <summary>
        /// Update scroll items
        /// </summary>
        /// <param name="offset">ScrollRect position value</param>
        private void UpdateScroll(Vector2 offset)
        {
            float sqrt = 0;
            float scale = 1;
            float maxsqrt = scale;
            int i = 0;
            // Child order must match ChildScrollSnapItems, since the counter i pairs each content
            // child with the item whose Content gets scaled.
            foreach (RectTransform item in scrollSnap._scroll_rect.content)
            {
                sqrt = centerPosition.x - item.position.x;//calculate the delta between item position and center position of scroll view.
                sqrt = Mathf.Abs(sqrt);

                if (sqrt > horizonOffset)// horizonOffset is max delta
                {
                    scale = 1f;
                }
                else
                {
                    // Example with horizonOffset 2 and maxScale 0.5: an item 0.5 away gives (2 -
                    // 0.5) / 2 = 0.75, times 0.5 is 0.375, so scale 1.375; at distance 0 the scale
                    // peaks at 1.5.
                    sqrt = (horizonOffset - sqrt) / horizonOffset;//set scale delta
                    sqrt *= maxScale;
                    scale = sqrt + 1;// set item scale
                }
                scrollSnap.ChildScrollSnapItems[i].Content.localScale = new Vector3(scale, scale, 1);
                if (scale > maxsqrt)
                {
                    maxsqrt = scale;
                }

                i++;
            }
        }
    }
}
