// Stand-in for NGUI: the tweener components (UITweener, TweenPosition, TweenRotation), interpolating on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public event Action onFinished;

    float factor, amountPerDelta, startTime;
    bool started;

    static readonly List<UITweener> live = new List<UITweener>();
    static bool hooked;

    public float tweenFactor { get => factor; set => factor = Mathf.Clamp01(value); }
    public float amountPerDeltaAbs => duration > 0f ? 1f / duration : 1000f;
    public int direction => amountPerDelta < 0f ? -1 : 1;

    protected virtual void Awake() => Register();

    void Register()
    {
        if (!hooked)
        {
            hooked = true;
            EngineLoop.Frame += Tick;
            EngineLoop.Resetting += () => live.Clear();
        }
        if (!live.Contains(this)) live.Add(this);
    }

    static void Tick()
    {
        live.RemoveAll(t => t == null);
        foreach (var t in live.ToArray()) if (t != null && t.isActiveAndEnabled) t.Step();
    }

    void Step()
    {
        float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (amountPerDelta == 0f) amountPerDelta = amountPerDeltaAbs;
        if (!started) { started = true; startTime = now + delay; }
        if (now < startTime) return;
        factor += amountPerDelta * delta;
        if (style == Style.Loop) { if (factor > 1f) factor -= Mathf.Floor(factor); }
        else if (style == Style.PingPong)
        {
            if (factor > 1f) { factor = 1f - (factor - Mathf.Floor(factor)); amountPerDelta = -amountPerDelta; }
            else if (factor < 0f) { factor = -factor; factor -= Mathf.Floor(factor); amountPerDelta = -amountPerDelta; }
        }
        if (style == Style.Once && (duration == 0f || factor > 1f || factor < 0f))
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor, true);
            enabled = false;
            onFinished?.Invoke();
        }
        else Sample(factor, false);
    }

    public void Sample(float f, bool isFinished)
    {
        float v = Mathf.Clamp01(f);
        switch (method)
        {
            case Method.EaseIn: v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v)); break;
            case Method.EaseOut: v = Mathf.Sin(0.5f * Mathf.PI * v); break;
            case Method.EaseInOut: v = v - Mathf.Sin(v * 2f * Mathf.PI) / (2f * Mathf.PI); break;
            case Method.BounceIn: v = 1f - Bounce(1f - v); break;
            case Method.BounceOut: v = Bounce(v); break;
        }
        OnUpdate(v, isFinished);
    }

    static float Bounce(float v)
    {
        if (v < 0.363636f) return 7.5685f * v * v;
        if (v < 0.727272f) { v -= 0.545454f; return 7.5625f * v * v + 0.75f; }
        if (v < 0.909090f) { v -= 0.818181f; return 7.5625f * v * v + 0.9375f; }
        v -= 0.9545454f; return 7.5625f * v * v + 0.984375f;
    }

    public void Play(bool forward)
    {
        Register();
        amountPerDelta = Math.Abs(amountPerDeltaAbs) * (forward ? 1f : -1f);
        started = false;
        enabled = true;
    }
    public void Play() => Play(true);
    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);
    public void Toggle() { if (factor > 0f) amountPerDelta = -amountPerDelta; else amountPerDelta = Math.Abs(amountPerDeltaAbs); enabled = true; }
    public void ResetToBeginning() { started = false; factor = amountPerDelta < 0f ? 1f : 0f; Sample(factor, false); }

    protected abstract void OnUpdate(float factor, bool isFinished);
    public abstract void SetStartToCurrentValue();
    public abstract void SetEndToCurrentValue();
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace;
    public Vector3 value
    {
        get => worldSpace ? transform.position : transform.localPosition;
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }
    protected override void OnUpdate(float f, bool isFinished) => value = from * (1f - f) + to * f;
    public override void SetStartToCurrentValue() => from = value;
    public override void SetEndToCurrentValue() => to = value;
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var t = go.GetComponent<TweenPosition>();
        if (t == null) t = go.AddComponent<TweenPosition>();
        t.from = t.value; t.to = pos; t.duration = duration; t.tweenFactor = 0f; t.Play(true);
        return t;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    public bool quaternionLerp;
    public Quaternion value { get => transform.localRotation; set => transform.localRotation = value; }
    protected override void OnUpdate(float f, bool isFinished) =>
        value = quaternionLerp ? Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), f)
            : Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f)));
    public override void SetStartToCurrentValue() => from = value.eulerAngles;
    public override void SetEndToCurrentValue() => to = value.eulerAngles;
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        var t = go.GetComponent<TweenRotation>();
        if (t == null) t = go.AddComponent<TweenRotation>();
        t.from = t.value.eulerAngles; t.to = rot.eulerAngles; t.duration = duration; t.tweenFactor = 0f; t.Play(true);
        return t;
    }
}
