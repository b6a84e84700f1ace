// Stand-in for LeanTween: tweens of position, scale, rotation and alpha (LTDescr), sequences (LTSeq), ticking on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only five of LeanTween's tween types exist here. Any ease other than easeOutQuad and easeInSine
/// runs linear, and a repeating tween always restarts from its start, since there is no ping-pong.
/// </summary>
public enum LeanTweenType
{
    linear, easeOutQuad, easeInSine, once, clamp
}

public class LTDescr
{
    internal GameObject target;
    internal Func<GameObject, Vector3> getter;
    internal Action<GameObject, Vector3, Vector3, float> apply;
    internal Vector3 from, to;
    public float time, delay, passed;
    public int loopCount;
    public LeanTweenType easeType = LeanTweenType.linear, loopType = LeanTweenType.once;
    internal bool started;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType t) { easeType = t; return this; }
    public LTDescr setEaseOutQuad() => setEase(LeanTweenType.easeOutQuad);
    public LTDescr setEaseInSine() => setEase(LeanTweenType.easeInSine);
    public LTDescr setDelay(float d) { delay = d; return this; }
    public LTDescr setRepeat(int n)
    {
        loopCount = n;
        if (n != 0 && n != 1 && loopType == LeanTweenType.once) loopType = LeanTweenType.clamp;
        return this;
    }

    internal static float Ease(LeanTweenType t, float v)
    {
        switch (t)
        {
            case LeanTweenType.easeOutQuad: return v * (2f - v);
            case LeanTweenType.easeInSine: return 1f - Mathf.Cos(v * Mathf.PI / 2f);
            default: return v;
        }
    }

    // Returns false when the tween is over.
    internal bool Step(float dt)
    {
        if (apply != null && target == null) return false;
        if (delay > 0f) { delay -= dt; if (delay > 0f) return true; dt = -delay; delay = 0f; }
        if (!started) { started = true; if (getter != null) from = getter(target); }
        passed += dt;
        float ratio = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        float e = Ease(easeType, ratio);
        apply?.Invoke(target, from, to, e);
        if (ratio < 1f) return true;
        if (loopType != LeanTweenType.once && loopCount != 0 && loopCount != 1)
        {
            if (loopCount > 0) loopCount--;
            passed = 0f;
            return true;
        }
        onComplete?.Invoke();
        return false;
    }
}

public class LTSeq
{
    public float totalDelay;
    public LTSeq append(LTDescr tween)
    {
        tween.delay += totalDelay;
        totalDelay = tween.delay + tween.time;
        return this;
    }
    public LTSeq append(Action callback) { LeanTween.delayedCall(totalDelay, callback); return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static bool hooked;

    static void Hook()
    {
        if (hooked) return;
        hooked = true;
        EngineLoop.Frame += () =>
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                bool more;
                try { more = t.Step(dt); }
                catch { tweens.Remove(t); throw; }
                if (!more) tweens.Remove(t);
            }
        };
        // On an engine reset every pending tween is dropped without its onComplete; LeanTween
        // itself has no such reset hook.
        EngineLoop.Resetting += () => tweens.Clear();
    }

    static LTDescr Add(GameObject go, Vector3 to, float time, Func<GameObject, Vector3> getter, Action<GameObject, Vector3, Vector3, float> apply)
    {
        Hook();
        var d = new LTDescr { target = go, to = to, time = time, getter = getter, apply = apply };
        tweens.Add(d);
        return d;
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

    public static LTDescr move(GameObject go, Vector3 to, float time) =>
        Add(go, to, time, g => g.transform.position, (g, a, b, t) => g.transform.position = Lerp(a, b, t));
    public static LTDescr moveY(GameObject go, float to, float time) => MoveAxis(go, to, time, 1, false);
    public static LTDescr moveLocalY(GameObject go, float to, float time) => MoveAxis(go, to, time, 1, true);

    static LTDescr MoveAxis(GameObject go, float to, float time, int axis, bool local) =>
        Add(go, new Vector3(to, to, to), time,
            g => local ? g.transform.localPosition : g.transform.position,
            (g, a, b, t) =>
            {
                var p = local ? g.transform.localPosition : g.transform.position;
                p[axis] = a[axis] + (b[axis] - a[axis]) * t;
                if (local) g.transform.localPosition = p; else g.transform.position = p;
            });

    public static LTDescr scale(GameObject go, Vector3 to, float time) =>
        Add(go, to, time, g => g.transform.localScale, (g, a, b, t) => g.transform.localScale = Lerp(a, b, t));

    // Turns the object about a local axis through its own origin by `add` degrees.
    public static LTDescr rotateAround(GameObject go, Vector3 axis, float add, float time)
    {
        Quaternion start = Quaternion.identity;
        return Add(go, new Vector3(add, 0f, 0f), time,
            g => { start = g.transform.localRotation; return Vector3.zero; },
            (g, a, b, t) => g.transform.localRotation = start * Quaternion.AngleAxis(b.x * t, axis));
    }

    // The alpha of the colour of every renderer's material under the object.
    public static LTDescr alpha(GameObject go, float to, float time) =>
        Add(go, new Vector3(to, 0f, 0f), time,
            g => { var r = g.GetComponent<Renderer>(); return new Vector3(r != null ? r.material.color.a : 1f, 0f, 0f); },
            (g, a, b, t) =>
            {
                foreach (var r in g.GetComponentsInChildren<Renderer>())
                {
                    var c = r.material.color;
                    c.a = a.x + (b.x - a.x) * t;
                    r.material.color = c;
                }
            });

    public static LTDescr delayedCall(float delay, Action callback)
    {
        var d = Add(null, Vector3.zero, 0f, null, null);
        d.delay = delay;
        d.onComplete = callback;
        return d;
    }

    public static LTSeq sequence(bool initSequence = true) => new LTSeq();
}
