// Stand-in for iTween: MoveBy/RotateBy tweens from Hashtable arguments (time, delay, easeType, loopType, space, oncomplete), ticking on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInBack, easeOutBack, easeInOutBack }
    public enum LoopType { none, loop, pingPong }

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
        public string onComplete;
        public object onCompleteParams;
        public GameObject onCompleteTarget;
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
    public static void MoveBy(GameObject target, Vector3 amount, float time) => Launch(target, Hash("amount", amount, "time", time), false);
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, true);
    public static void RotateBy(GameObject target, Vector3 amount, float time) => Launch(target, Hash("amount", amount, "time", time), true);

    public static void Stop(GameObject target) => runs.RemoveAll(r => r.target == target);
    public static void Stop() => runs.Clear();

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
        if (args.Contains("amount")) a = (Vector3)args["amount"];
        if (args.Contains("x")) a.x = F(args["x"]);
        if (args.Contains("y")) a.y = F(args["y"]);
        if (args.Contains("z")) a.z = F(args["z"]);
        r.amount = rotate ? a * 360f : a;
        if (args.Contains("time")) r.time = F(args["time"]);
        if (args.Contains("speed")) r.time = F(args["speed"]) > 0f ? a.magnitude / F(args["speed"]) : 0f;
        if (args.Contains("delay")) r.delay = F(args["delay"]);
        if (args.Contains("space")) r.space = (Space)args["space"];
        if (args.Contains("easetype") || args.Contains("easeType")) r.ease = Parse<EaseType>(args["easeType"] ?? args["easetype"]);
        if (args.Contains("looptype") || args.Contains("loopType")) r.loop = Parse<LoopType>(args["loopType"] ?? args["looptype"]);
        r.onComplete = args["oncomplete"] as string;
        r.onCompleteParams = args["oncompleteparams"];
        r.onCompleteTarget = args["oncompletetarget"] as GameObject;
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
                if (!string.IsNullOrEmpty(r.onComplete)) (r.onCompleteTarget ?? r.target).SendMessage(r.onComplete, r.onCompleteParams);
                continue;
            }
            r.passed = 0f;
            if (r.loop == LoopType.pingPong) r.back = !r.back;
            else { Apply(r, -r.last); r.last = 0f; }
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
            case EaseType.easeInQuad: return v * v;
            case EaseType.easeOutQuad: return v * (2f - v);
            case EaseType.easeInOutQuad: return v < 0.5f ? 2f * v * v : -1f + (4f - 2f * v) * v;
            case EaseType.easeInCubic: return v * v * v;
            case EaseType.easeOutCubic: v -= 1f; return v * v * v + 1f;
            case EaseType.easeInOutCubic: return v < 0.5f ? 4f * v * v * v : 1f + 4f * (v - 1f) * (v - 1f) * (v - 1f);
            case EaseType.easeInSine: return 1f - Mathf.Cos(v * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(v * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * v) - 1f) / 2f;
            case EaseType.easeInExpo: return v <= 0f ? 0f : Mathf.Pow(2f, 10f * (v - 1f));
            case EaseType.easeOutExpo: return v >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * v);
            case EaseType.easeInOutExpo:
                if (v <= 0f || v >= 1f) return v;
                return v < 0.5f ? Mathf.Pow(2f, 20f * v - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * v + 10f)) / 2f;
            case EaseType.easeInBack: return v * v * ((s + 1f) * v - s);
            case EaseType.easeOutBack: v -= 1f; return v * v * ((s + 1f) * v + s) + 1f;
            case EaseType.easeInOutBack:
                const float c = s * 1.525f;
                return v < 0.5f ? 2f * v * v * ((c + 1f) * 2f * v - c) : 1f + 2f * (v - 1f) * (v - 1f) * ((c + 1f) * 2f * (v - 1f) + c);
            default: return v;
        }
    }
}
