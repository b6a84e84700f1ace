/*
 * Shows or hides two groups of GameObjects from one bound boolean. Start gives each distinct
 * object a slot in a bit array and then binds path to IsEnabled. Each value pushed in clears the
 * bits, sets those of targets, or of inverseTargets when the value after inverse is false, and
 * applies the result to every object at once. OnDestroy removes the binding.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Gravity.DataBinding
{
    [Binder]
    [AddComponentMenu("Gravity/DataBinding/Binder/Selector/Bool Selector")]
    public class BoolSelector : MonoBehaviour
    {
        public string path;
        public bool inverse;
        public GameObject[] targets;
        public GameObject[] inverseTargets;

        /// <summary>
        /// Maps each distinct object to its bit index. An object listed twice, or in both arrays,
        /// gets one slot, so it is active whenever either group is shown.
        /// </summary>
        private Dictionary<GameObject, int> targetDictionary;

        private BitArraySlim state;

        private IBinding binding;
        private IDataContext dataContext;

        public bool IsEnabled
        {
            set
            {
                // For example, with inverse set, a value of true shows inverseTargets and hides
                // targets.
                bool bDisplay = inverse ? !value : value;
                state.SetAll(false);
                if (bDisplay)
                {
                    for (int i = 0; i < targets.Length; i++)
                    {
                        state[targetDictionary[targets[i]]] = true;
                    }
                }
                else
                {
                    for (int i = 0; i < inverseTargets.Length; i++)
                    {
                        state[targetDictionary[inverseTargets[i]]] = true;
                    }
                }

                foreach (var kv in targetDictionary)
                {
                    BindingUtility.SetGameObjectActive(kv.Key, state[kv.Value]);
                }
            }
        }
        void Start()
        {
            int count = 0;
            targetDictionary = new Dictionary<GameObject, int>();
            for (int i = 0; i < targets.Length; i++)
            {
                GameObject target = targets[i];
                if (!targetDictionary.ContainsKey(target))
                {
                    targetDictionary.Add(target, count++);
                }
            }

            for (int i = 0; i < inverseTargets.Length; i++)
            {
                GameObject target = inverseTargets[i];
                if (!targetDictionary.ContainsKey(target))
                {
                    targetDictionary.Add(target, count++);
                }
            }

            state = new BitArraySlim(count);
            // The binding is created last, so the dictionary and bit array exist before any value
            // reaches IsEnabled.
            CreateBinding();
        }

        void OnDestroy()
        {
            BindingUtility.RemoveBinding(binding, dataContext);
        }

        private void CreateBinding()
        {
            binding = new Binding(path, this, "IsEnabled");
            BindingUtility.AddBinding(binding, transform, out dataContext);
        }
    }
}
