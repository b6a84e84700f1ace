/*
 * Attaches bindings to the nearest data context up the hierarchy, detaches them, and switches
 * GameObjects for the binders.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gravity.DataBinding
{
    /// <summary>
    /// Glue between binders and data contexts: find the context, attach or detach bindings, and
    /// toggle GameObjects without redundant calls.
    /// </summary>
    public static class BindingUtility
    {
        public static IDataContext FindDataContext(Transform transform)
        {
            // Starts at the given transform itself, so a context on the binder's own object wins
            // over any ancestor. A null transform returns null at once.
            for (Transform t = transform; t != null; t = t.parent)
            {
                IDataContext dataContext = t.GetComponent<IDataContext>();
                if (dataContext != null)
                {
                    return dataContext;
                }
            }
            return null;
        }

        /// <summary>
        /// dataContext is always assigned, and is null on failure, so the caller can keep it and
        /// later pass it to RemoveBinding, which ignores null.
        /// </summary>
        public static void AddBinding(this IBinding binding, Transform transform, out IDataContext dataContext)
        {
            dataContext = FindDataContext(transform);
            if (dataContext == null)
            {
                // Passing the transform as context lets the console entry select the object that
                // failed.
                Debug.LogError("Failed to find DataContext", transform);
                return;
            }
            dataContext.AddBinding(binding);
        }

        /// <summary>
        /// One lookup serves the whole batch; every binding goes to the same context.
        /// </summary>
        public static void AddBinding(this IEnumerable<IBinding> bindings, Transform transform, out IDataContext dataContext)
        {
            dataContext = FindDataContext(transform);
            if (dataContext == null)
            {
                Debug.LogError("Failed to find DataContext", transform);
                return;
            }
            dataContext.AddBinding(bindings);
        }

        /// <summary>
        /// Null-tolerant counterpart of AddBinding for a context that was never found.
        /// </summary>
        public static void RemoveBinding(this IBinding binding, IDataContext dataContext)
        {
            if (dataContext != null)
            {
                dataContext.RemoveBinding(binding);
            }
        }

        public static void SetGameObjectActive(GameObject gameObject, bool active)
        {
            // Compares activeSelf, not activeInHierarchy, so an object under an inactive parent
            // still counts as active here and SetActive(true) is skipped.
            if (gameObject.activeSelf != active)
            {
                gameObject.SetActive(active);
            }
        }
    }
}
