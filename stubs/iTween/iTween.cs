// Stand-in for iTween: MoveBy/RotateBy tweens from Hashtable arguments (x, delay, easeType, loopType), ticking on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    /// <summary>
    /// Only three ease types, and LoopType lacks iTween's loop value; iTween defines many more
    /// eases, so any other name makes Enum.Parse throw here.
    /// </summary>
    public enum EaseType { easeOutExpo, easeInOutExpo, easeInOutBack }
    public enum LoopType { none, pingPong }

    class Run
    {
        public GameObject target;
        public Vector3 amount;
        public bool rotate;
        public Space space = Space.Self;
        public float time = 1f, delay, passed, last;
        public EaseType ease = EaseType.easeOutExpo;
        public LoopType loop;
        public bool back;
    }

    static readonly List<Run> runs = new List<Run>();
    static bool hooked;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
        var h = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length - 1; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, false);
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, true);

    static float F(object o) => Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);

    static void Launch(GameObject target, Hashtable args, bool rotate)
    {
        if (!hooked)
        {
            hooked = true;
            EngineLoop.Frame += Tick;
            EngineLoop.Resetting += () => runs.Clear();
        }
        var r = new Run { target = target, rotate = rotate };
        var a = Vector3.zero;
        // Only x is read: y, z, time, speed and callbacks are ignored here though iTween honours
        // them, so every tween runs for the fixed 1 s.
        if (args.Contains("x")) a.x = F(args["x"]);
        r.amount = rotate ? a * 360f : a;
        if (args.Contains("delay")) r.delay = F(args["delay"]);
        if (args.Contains("easeType")) r.ease = Parse<EaseType>(args["easeType"]);
        if (args.Contains("loopType")) r.loop = Parse<LoopType>(args["loopType"]);
        runs.Add(r);
    }

    static T Parse<T>(object o) where T : struct => o is T t ? t : (T)Enum.Parse(typeof(T), o.ToString(), true);

    static void Tick()
    {
        foreach (var r in runs.ToArray())
        {
            if (r.target == null) { runs.Remove(r); continue; }
            float dt = Time.deltaTime;
            if (r.delay > 0f) { r.delay -= dt; if (r.delay > 0f) continue; dt = -r.delay; r.delay = 0f; }
            r.passed += dt;
            float ratio = r.time <= 0f ? 1f : Mathf.Clamp01(r.passed / r.time);
            float e = Ease(r.ease, r.back ? 1f - ratio : ratio);
            Apply(r, e - r.last);
            r.last = e;
            if (ratio < 1f) continue;
            if (r.loop == LoopType.none)
            {
                runs.Remove(r);
                continue;
            }
            r.passed = 0f;
            r.back = !r.back;
        }
    }

    static void Apply(Run r, float part)
    {
        if (part == 0f) return;
        if (r.rotate) r.target.transform.Rotate(r.amount * part, r.space);
        else r.target.transform.Translate(r.amount * part, r.space);
    }

    static float Ease(EaseType t, float v)
    {
        const float s = 1.70158f;
        switch (t)
        {
            case EaseType.easeOutExpo: return v >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * v);
            case EaseType.easeInOutExpo:
                if (v <= 0f || v >= 1f) return v;
                return v < 0.5f ? Mathf.Pow(2f, 20f * v - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * v + 10f)) / 2f;
            case EaseType.easeInOutBack:
                const float c = s * 1.525f;
                return v < 0.5f ? 2f * v * v * ((c + 1f) * 2f * v - c) : 1f + 2f * (v - 1f) * (v - 1f) * ((c + 1f) * 2f * (v - 1f) + c);
            default: return v;
        }
    }
}
