/*
 * Contract for a factory that creates and releases view GameObjects and also exposes an integer
 * list and a view refresh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gravity.DataBinding
{
    public interface IDynamicViewFactory
    {
        GameObject CreateViewItem();
        void ReleaseViewItem(GameObject view);
        List<int> GetDynamicList();
        void RefreshView();
    }
}
