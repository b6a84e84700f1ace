/*
 * Stand-in for UI Extensions' ScrollSnapBase, the part SelectedSnapItemController reads: the
 * ScrollRect on the same object and the scroll-snap items of its content children, in child
 * order. Kept beside the IScrollSnapItem fragment it lists.
 */
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnapBase : MonoBehaviour
    {
        internal ScrollRect _scroll_rect;
        public List<IScrollSnapItem> ChildScrollSnapItems = new List<IScrollSnapItem>();

        void Awake()
        {
            _scroll_rect = GetComponent<ScrollRect>();
            foreach (Transform child in _scroll_rect.content)
                ChildScrollSnapItems.Add(child.GetComponent<IScrollSnapItem>());
        }
    }
}
