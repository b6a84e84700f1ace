/*
 * Contract for creating view GameObjects and taking them back through ReleaseViewItem.
 */
using UnityEngine;

namespace Gravity.DataBinding
{
    public interface IViewFactory
    {
        GameObject CreateViewItem();
        void ReleaseViewItem(GameObject view);
    }
}
