/*
 * Meets sources (view models) and data contexts by name: a data context registered under a name
 * gets the source registered under that name, whichever of the two comes first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gravity.DataBinding
{
    /// <summary>
    /// Holds two name-keyed tables, sources and data contexts, and keeps each data context's Source
    /// equal to the source currently registered under its name.
    /// </summary>
    public class BindingManager : MonoBehaviour
    {
        /// <summary>
        /// Cached manager. Unity's overloaded bool makes !instance true for a destroyed component
        /// as well as for null, so a destroyed manager is looked up or created again.
        /// </summary>
        private static BindingManager instance;

        public static BindingManager Instance
        {
            get
            {
                // Lookup order is the cached one, then any manager already in the loaded scenes,
                // then a new one. Only a manager created here is marked to survive scene loads;
                // one found in a scene stays tied to that scene.
                if (!instance)
                {
                    instance = FindObjectOfType<BindingManager>();
                    if (!instance)
                    {
                        GameObject go = new GameObject("BindingManager");
                        DontDestroyOnLoad(go);
                        instance = go.AddComponent<BindingManager>();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// One source per name, so a later AddSource under the same name replaces the earlier one.
        /// The same object may sit under several names.
        /// </summary>
        private readonly Dictionary<string, object> sources = new Dictionary<string, object>();
        /// <summary>
        /// Several data contexts may wait on one name. Lists are never removed, even when they
        /// become empty.
        /// </summary>
        private readonly Dictionary<string, List<IDataContext>> dataContexts = new Dictionary<string, List<IDataContext>>();

        /// <summary>
        /// The name must not be null, since Dictionary throws on a null key.
        /// </summary>
        public void AddSource(object source, string name)
        {
            sources[name] = source;
            List<IDataContext> list;
            if (dataContexts.TryGetValue(name, out list))
            {
                // ToArray snapshots the list, so a Source setter that adds or removes data
                // contexts cannot make this foreach throw for a list changed during enumeration.
                foreach (var dataContext in list.ToArray())
                {
                    dataContext.Source = source;
                }
            }
        }

        /// <summary>
        /// Matches by reference, so every name this object is registered under is cleared. An
        /// object that was never added changes nothing.
        /// </summary>
        public void RemoveSource(object source)
        {
            // Names are gathered first because removing from sources while enumerating it would
            // throw.
            var names = new List<string>();
            foreach (var kv in sources)
            {
                if (kv.Value == source) { names.Add(kv.Key); }
            }
            foreach (var name in names)
            {
                sources.Remove(name);
                List<IDataContext> list;
                if (dataContexts.TryGetValue(name, out list))
                {
                    foreach (var dataContext in list.ToArray())
                    {
                        dataContext.Source = null;
                    }
                }
            }
        }

        public object GetSource(string name)
        {
            object source;
            // A null name becomes the empty string so the lookup doesn't throw; an unknown name
            // yields null.
            sources.TryGetValue(name ?? string.Empty, out source);
            return source;
        }

        /// <summary>
        /// A context gets the source at once if one is already registered, otherwise on the next
        /// AddSource under that name. Adding the same context twice lists it twice.
        /// </summary>
        public void AddDataContext(IDataContext dataContext, string name)
        {
            List<IDataContext> list;
            if (!dataContexts.TryGetValue(name, out list))
            {
                dataContexts[name] = list = new List<IDataContext>();
            }
            list.Add(dataContext);
            object source;
            if (sources.TryGetValue(name, out source))
            {
                dataContext.Source = source;
            }
        }

        /// <summary>
        /// Removes one occurrence from every name's list. The context keeps whatever Source it last
        /// had.
        /// </summary>
        public void RemoveDataContext(IDataContext dataContext)
        {
            foreach (var list in dataContexts.Values)
            {
                list.Remove(dataContext);
            }
        }
    }
}
