/*
 * Counts elapsed time towards a duration when Update is called once a frame, in scaled time or,
 * with ignoreTimeScale, in unscaled time.
 */
using UnityEngine;

public class Timer
{
    private float elapsed;
    private bool ignoreTimeScale;

    public float Duration { get; set; }

    public float Elapsed { get { return elapsed; } }

    public bool IsEnd { get { return elapsed >= Duration; } }

    public float NormalizedTime { get { return Duration > 0 ? Mathf.Clamp01(elapsed / Duration) : 1f; } }

    public Timer(float duration, bool ignoreTimeScale = false)
    {
        Duration = duration;
        this.ignoreTimeScale = ignoreTimeScale;
    }

    public void Update()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
    }

    public bool Exceed(float seconds)
    {
        return elapsed >= seconds;
    }

    public void Reset()
    {
        elapsed = 0;
    }
}
