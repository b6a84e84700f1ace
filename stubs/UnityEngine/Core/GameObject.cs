// Stand-in for the Unity engine: GameObject, its components, activity, lookup by name and tag, and deep copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, isAsset;
        bool active = true;
        Transform tr;
        public string tag = "Untagged";
        public int layer;
        internal Scene ownScene;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] types) : this(name, false) { foreach (var t in types) AddComponent(t); }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every object, UI or not, gets a RectTransform as its transform; in the engine a
            // GameObject made with new gets a plain Transform.
            tr = new RectTransform();
            tr.go = this;
            components.Add(tr);
            if (!asset) { ownScene = SceneManager.GetActiveScene(); EngineLoop.Register(this); }
        }
        internal static GameObject CreateAsset(string name) => new GameObject(name, true);

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !isAsset && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Hierarchy().Where(g => g.activeInHierarchy).ToList();
            active = value;
            if (value) { foreach (var g in Hierarchy()) if (g.activeInHierarchy && !before.Contains(g)) EngineLoop.Activate(g); }
            else foreach (var g in before) if (!g.activeInHierarchy) EngineLoop.Deactivate(g);
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform c in tr.children.ToArray()) foreach (var g in c.gameObject.Hierarchy()) yield return g;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            if (activeInHierarchy) EngineLoop.Wake(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        // The object's own component is returned even while the object is inactive, as the engine does; only children are filtered.
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponents<T>().FirstOrDefault() is T self && self != null ? self : GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Hierarchy().Where(g => includeInactive || g.activeInHierarchy || (isAsset && g.active)).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        /// <summary>
        /// Inactive parents are searched too; the engine's GetComponentInParent and
        /// GetComponentsInParent skip inactive objects unless asked to include them.
        /// </summary>
        public T[] GetComponentsInParent<T>()
        {
            var list = new List<T>();
            for (var t = tr; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) received |= EngineLoop.Call(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored: every object is messaged with DontRequireReceiver,
            // so nothing is logged when no script receives the message, unlike the engine with
            // RequireReceiver.
            foreach (var g in Hierarchy().Where(g => g.activeInHierarchy).ToList()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (var g in EngineLoop.SceneObjects())
                    if (g.tr.parent == null && g.name == parts[0] && g.activeInHierarchy)
                    {
                        var t = parts.Length > 1 ? g.tr.Find(parts[1]) : g.tr;
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return EngineLoop.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null here, or an empty array from
        /// FindGameObjectsWithTag, unlike the engine, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => EngineLoop.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        // A deep copy of a hierarchy; references into the copied tree are pointed at the copies, as the engine does.
        internal static GameObject CloneTree(GameObject original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyNode(original, map);
            foreach (var g in copy.Hierarchy()) foreach (var c in g.components) Remap(c, map);
            if (!original.isAsset && original.tr.parent == null && parent == null) { }
            copy.name = original.name + "(Clone)";
            if (parent != null) copy.tr.SetParent(parent, worldPositionStays);
            foreach (var g in copy.Hierarchy().ToList()) if (g.activeInHierarchy) EngineLoop.Activate(g);
            return copy;
        }

        static GameObject CopyNode(GameObject original, Dictionary<Object, Object> map)
        {
            var g = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = g;
            var t = g.tr;
            t.CopyLocal(original.tr);
            map[original.tr] = t;
            foreach (var c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)c.ShallowCopy();
                cc.ResetIdentity();
                cc.destroyed = false;
                cc.go = g;
                cc.ResetClone();
                g.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.tr.children.ToArray())
            {
                var cg = CopyNode(child.gameObject, map);
                cg.tr.SetParentRaw(t);
            }
            return g;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (c is Transform) return;
            // Every non-readonly instance field is remapped, private and non-serialized ones
            // included, while the engine's Instantiate remaps only serialized references.
            for (var type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    var v = f.GetValue(c);
                    if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(c, n); }
                    else if (v is Array a && !(v is string)) { var na = (Array)a.Clone(); for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e && map.TryGetValue(e, out var n)) na.SetValue(n, i); f.SetValue(c, na); }
                    else if (v is IList l && v.GetType().IsGenericType && f.FieldType.IsGenericType && !(v is Delegate))
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in l) nl.Add(e is Object eo && map.TryGetValue(eo, out var n) ? n : e);
                        f.SetValue(c, nl);
                    }
                }
        }
    }
}
