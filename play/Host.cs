/*
 * Runs game components outside a scene in the way Unity would. FindType looks a class up in the
 * game's script assembly, and Add attaches it while its object is inactive. While inactive, each
 * serializable engine-object field that is still unset is filled with a placeholder child or
 * asset, and then the object's earlier active state is restored. Frames advances EngineLoop, and
 * Command turns text lines into frames, clicks, key presses, messages and mouse moves, each
 * followed by frames so their effects are processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Play
{
    // What Unity would do for a scene: make the named components, give their unset engine fields blank placeholders, run frames, deliver input.
    public static class Host
    {
        /// <summary>
        /// Assembly-CSharp is the assembly Unity compiles a project's scripts into.
        /// </summary>
        public static readonly Assembly Game = Assembly.Load("Assembly-CSharp");

        /// <summary>
        /// An exact full-name lookup comes first; otherwise the first type whose short or full name
        /// matches wins. Any type can match, not only a MonoBehaviour.
        /// </summary>
        public static Type FindType(string name) =>
            Game.GetType(name) ?? Game.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name)
            ?? throw new ArgumentException("No MonoBehaviour named " + name);

        public static Component Start(string typeName) => Add(new GameObject(typeName), FindType(typeName));

        public static T Add<T>(GameObject go) where T : Component => (T)Add(go, typeof(T));

        public static Component Add(GameObject go, Type type)
        {
            bool wasActive = go.activeSelf;
            // The object stays inactive until its fields are filled, so Awake and OnEnable on
            // activation see the placeholders; an object that was inactive stays inactive.
            go.SetActive(false);
            var c = go.AddComponent(type);
            FillPlaceholders(c);
            go.SetActive(wasActive);
            return c;
        }

        /// <summary>
        /// An empty namespace becomes "" so the check never fails on null; abstract types are left
        /// out because they cannot be made.
        /// </summary>
        static bool IsEngineType(Type t) => typeof(UnityEngine.Object).IsAssignableFrom(t) && t.Assembly != Game && (t.Namespace ?? "").StartsWith("UnityEngine") && !t.IsAbstract;

        public static void FillPlaceholders(Component c)
        {
            // The walk goes up base classes only while they are in the game assembly, and
            // DeclaredOnly shows each field once, at the class that declares it.
            for (var type = c.GetType(); type != null && type.Assembly == Game; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields Unity would serialize are filled: public or marked
                    // SerializeField, not NonSerialized, not readonly.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    // Fields that already hold an engine object keep it.
                    if (!IsEngineType(f.FieldType) || (f.GetValue(c) as UnityEngine.Object) != null) continue;
                    f.SetValue(c, Placeholder(f.FieldType, f.Name, c.transform));
                }
        }

        static UnityEngine.Object Placeholder(Type t, string name, Transform parent)
        {
            // Component types get a child object named after the field; an existing component on
            // it is reused before one is added.
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var g = new GameObject(name);
                g.transform.SetParent(parent, false);
                if (t == typeof(GameObject)) return g;
                return t == typeof(Transform) || t == typeof(RectTransform) ? g.transform : g.GetComponent(t) ?? g.AddComponent(t);
            }
            // Other engine objects, such as assets, come from Resources.Placeholder by type and
            // field name.
            return Resources.Placeholder(t, name);
        }

        public static void Frames(int n) => EngineLoop.Run(n);

        // A GameObject with a Button or pointer handler, by its hierarchy path. A handler that throws is
        // logged, as Unity would, and kept in EngineLoop.Errors; the run goes on.
        public static bool Click(string path)
        {
            // A handler that threw still counts as a click, so no "nothing to click" message
            // follows.
            try { return ClickPath(path); }
            catch (Exception e) { EngineLoop.Errors.Add(e); Debug.LogException(e); return true; }
        }

        static bool ClickPath(string path)
        {
            var go = GameObject.Find(path);
            // A path with no GameObject is passed to the FairyGUI lookup.
            if (go == null) return ClickFairy(path);
            var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            bool any = false;
            // Handlers get down, then up, then click, as in a real tap; an object with none of
            // them returns false.
            foreach (var h in go.GetComponents<IPointerDownHandler>()) { h.OnPointerDown(data); any = true; }
            foreach (var h in go.GetComponents<IPointerUpHandler>()) { h.OnPointerUp(data); any = true; }
            foreach (var h in go.GetComponents<IPointerClickHandler>()) { h.OnPointerClick(data); any = true; }
            return any;
        }

        static bool ClickFairy(string path)
        {
            return FairyGUI.HostAccess.Click(path);
        }

        // A command that fails is reported and the run goes on.
        public static void Command(string line)
        {
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("host: " + line.Trim() + ": " + (e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e)); }
        }

        static void Run(string line)
        {
            var p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return;
            switch (p[0])
            {
                case "frames": Frames(int.Parse(p[1])); break;
                case "click":
                    // The rest of the line is rejoined with single spaces, so "click Canvas/Ok
                    // Button" clicks "Canvas/Ok Button".
                    if (!Click(string.Join(" ", p.Skip(1)))) Console.WriteLine("host: nothing to click at " + string.Join(" ", p.Skip(1)));
                    Frames(1);
                    break;
                case "key":
                    // Names match KeyCode case-insensitively, so "key space" gives KeyCode.Space.
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), p[1], true);
                    // The key is held for one frame and released for the next, so its press and
                    // its release each fall in a frame.
                    Input.SetKey(key, true); Frames(1); Input.SetKey(key, false); Frames(1);
                    break;
                case "message":
                    // As the device's UnitySendMessage: a method of a scene object by name, with an optional string.
                    GameObject.Find(p[1]).SendMessage(p[2], p.Length > 3 ? string.Join(" ", p.Skip(3)) : null);
                    Frames(1);
                    break;
                case "mouse":
                    // "mouse 100 200 down" also presses the button; any other third word passes
                    // false, and none passes null.
                    Input.SetMouse(float.Parse(p[1]), float.Parse(p[2]), p.Length > 3 ? p[3] == "down" : (bool?)null);
                    Frames(1);
                    break;
                default: Console.WriteLine("host: unknown command " + line); break;
            }
        }
    }
}
