// Stand-in for the Unity engine: Input (set by the host) and SceneManager (scenes are not written: a load makes an empty scene active).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27,
        D = 100,
        Mouse0 = 323
    }
    public enum TouchPhase { Began, Moved, Ended = 3, Canceled }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Touch[] touches => touchList;
        public static int touchCount => touchList.Length;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static bool GetButton(string name) => GetAxis(name) != 0f;
        /// <summary>
        /// Gives true only while KeyCode.None is among this frame's pressed keys and the axis is
        /// nonzero; Unity reports true in the frame the virtual button goes down.
        /// </summary>
        public static bool GetButtonDown(string name) => down.Contains(KeyCode.None) && GetButton(name);
        /// <summary>
        /// Always false in this stub; Unity returns true in the frame a virtual button is released.
        /// </summary>
        public static bool GetButtonUp(string name) => false;

        // The host's side: what a player's hand would do.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) { if (held.Add(key)) down.Add(key); }
            else if (held.Remove(key)) up.Add(key);
        }
        public static void SetMouse(float x, float y, bool? pressed = null)
        {
            mousePosition = new Vector3(x, y, 0f);
            if (pressed.HasValue) SetKey(KeyCode.Mouse0, pressed.Value);
        }
        public static void SetTouches(params Touch[] list) => touchList = list ?? new Touch[0];
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { held.Clear(); EndFrame(); axes.Clear(); touchList = new Touch[0]; mousePosition = Vector3.zero; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Holds only Single; Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public string path { get; internal set; }
        public int buildIndex { get; internal set; }
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        // The scenes in the build, by index; a name not listed gets the next index when first loaded.
        public static readonly List<string> BuildScenes = new List<string>();
        static Scene active;
        static int handles;
        static (string name, int index, AsyncOperation op)? pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            if (active.handle == 0) active = Make("Main", 0);
            return active;
        }

        static Scene Make(string name, int index) => new Scene { handle = ++handles, name = name, path = name, buildIndex = index };
        static string Short(string name) => Path.GetFileNameWithoutExtension(name.Replace('\\', '/'));
        static int IndexOf(string name)
        {
            int i = BuildScenes.FindIndex(s => s == name || Short(s) == Short(name));
            if (i < 0) { BuildScenes.Add(name); i = BuildScenes.Count - 1; }
            return i;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// The mode argument is ignored, so every load replaces the active scene.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending = (sceneName, IndexOf(sceneName), null);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) =>
            pending = (sceneBuildIndex < BuildScenes.Count ? BuildScenes[sceneBuildIndex] : "Scene" + sceneBuildIndex, sceneBuildIndex, null);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending = (sceneName, IndexOf(sceneName), op);
            return op;
        }

        internal static void EndOfFrame()
        {
            if (pending == null) return;
            var (name, index, op) = pending.Value;
            if (op != null)
            {
                // Loading goes on over a few frames, and waits at 0.9 until activation is allowed.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress < 0.9f || !op.allowSceneActivation) return;
            }
            pending = null;
            EngineLoop.UnloadScene();
            active = Make(Short(name), index);
            Time.LevelLoaded();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            op?.Finish();
        }
        internal static void Restart() { active = default; pending = null; BuildScenes.Clear(); }
    }
}
