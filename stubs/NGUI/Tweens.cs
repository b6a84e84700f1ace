// Stand-in for NGUI: the tweener components (UITweener, TweenPosition, TweenRotation), interpolating on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;

    float factor, amountPerDelta, startTime;
    bool started;

    static readonly List<UITweener> live = new List<UITweener>();
    static bool hooked;

    public float amountPerDeltaAbs => duration > 0f ? 1f / duration : 1000f;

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
        if (duration == 0f || factor > 1f || factor < 0f)
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor, true);
            enabled = false;
        }
        else Sample(factor, false);
    }

    /// <summary>
    /// The clamped factor goes straight to OnUpdate, unlike NGUI, which first passes it through the
    /// tween's easing method and animation curve. There is also no loop or ping-pong style, so each
    /// play runs once and then disables the component.
    /// </summary>
    public void Sample(float f, bool isFinished)
    {
        float v = Mathf.Clamp01(f);
        OnUpdate(v, isFinished);
    }

    public void Play(bool forward)
    {
        Register();
        amountPerDelta = Math.Abs(amountPerDeltaAbs) * (forward ? 1f : -1f);
        started = false;
        enabled = true;
    }
    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public Vector3 value
    {
        get => transform.localPosition;
        set { transform.localPosition = value; }
    }
    protected override void OnUpdate(float f, bool isFinished) => value = from * (1f - f) + to * f;
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    public Quaternion value { get => transform.localRotation; set => transform.localRotation = value; }
    protected override void OnUpdate(float f, bool isFinished) =>
        value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f)));
}
