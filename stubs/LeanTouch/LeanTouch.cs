// Stand-in for Lean Touch: the LeanTouch component with its finger list, fed from the engine's mouse input.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public int Index;
        public Vector2 ScreenPosition, StartScreenPosition;
        public bool Down, Up, Set;
    }

    public class LeanTouch : MonoBehaviour
    {
        public static readonly List<LeanFinger> Fingers = new List<LeanFinger>();
        public static event System.Action<LeanFinger> OnFingerDown, OnFingerUp;

        void Update()
        {
            Fingers.RemoveAll(f => f.Up);
            foreach (var f in Fingers) f.Down = false;
            Vector2 p = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                var f = new LeanFinger { Index = 0, ScreenPosition = p, StartScreenPosition = p, Down = true, Set = true };
                Fingers.Add(f);
                OnFingerDown?.Invoke(f);
            }
            foreach (var f in Fingers)
            {
                f.ScreenPosition = p;
                if (Input.GetMouseButtonUp(0)) { f.Up = true; f.Set = false; OnFingerUp?.Invoke(f); }
            }
        }
    }
}
