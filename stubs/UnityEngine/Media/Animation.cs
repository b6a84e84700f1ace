// Stand-in for the Unity engine: Animator, legacy Animation, curves and constraints that keep state and move nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName, stateTag;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public bool loop { get; internal set; }
        public bool IsTag(string tag) => tag == stateTag;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;
        float stateTime;
        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; }
        }
        string Key(int id) => parameters.Keys.FirstOrDefault(k => StringToHash(k) == id) ?? id.ToString();

        public void SetBool(string name, bool v) => parameters[name] = v;
        public void SetBool(int id, bool v) => parameters[Key(id)] = v;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public bool GetBool(int id) => GetBool(Key(id));
        public void SetInteger(string name, int v) => parameters[name] = v;
        public void SetInteger(int id, int v) => parameters[Key(id)] = v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public int GetInteger(int id) => GetInteger(Key(id));
        public void SetFloat(string name, float v) => parameters[name] = v;
        public void SetFloat(int id, float v) => parameters[Key(id)] = v;
        public void SetFloat(string name, float v, float dampTime, float deltaTime) => parameters[name] = v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public float GetFloat(int id) => GetFloat(Key(id));
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetTrigger(int id) => parameters[Key(id)] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void ResetTrigger(int id) => parameters.Remove(Key(id));

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = stateName; stateTime = normalizedTime; }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => Play(stateNameHash.ToString(), layer, normalizedTime);
        public void CrossFade(string stateName, float duration, int layer = -1, float normalizedTime = 0f) => Play(stateName, layer, normalizedTime);
        public void Update(float deltaTime) { stateTime += deltaTime * speed; }
        public bool IsInTransition(int layerIndex) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = state, normalizedTime = stateTime, speed = speed };
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length => clip != null ? clip.length : 0f;
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string current;
        float startedAt;
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] => State(name);
        AnimationState State(string name)
        {
            if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
            return s;
        }
        public bool isPlaying => current != null && IsPlaying(current);
        public bool IsPlaying(string name)
        {
            if (name != current) return false;
            var s = State(name);
            var mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
            return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || Time.time - startedAt < s.length;
        }
        public bool Play() => Play(clip != null ? clip.name : current ?? "");
        public bool Play(string animation) { current = animation; startedAt = Time.time; var s = State(animation); s.enabled = true; s.time = 0f; return true; }
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation, PlayMode mode) => Play(animation);
        public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
        public void Stop() { current = null; foreach (var s in states.Values) s.enabled = false; }
        public void Stop(string name) { if (current == name) current = null; State(name).enabled = false; }
        public void Rewind() { startedAt = Time.time; }
        public void Sample() { }
        public System.Collections.IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> list = new List<Keyframe>();
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys { get => list.ToArray(); set => list = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToList(); }
        public int length => list.Count;
        public Keyframe this[int index] => list[index];
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key) { list.Add(key); list = list.OrderBy(k => k.time).ToList(); return list.IndexOf(key); }
        // Linear interpolation between the keys, held flat outside them.
        public float Evaluate(float time)
        {
            if (list.Count == 0) return 0f;
            if (time <= list[0].time) return list[0].value;
            var last = list[list.Count - 1];
            if (time >= last.time) return last.value;
            for (int i = 1; i < list.Count; i++)
            {
                Keyframe a = list[i - 1], b = list[i];
                if (time <= b.time) return b.time - a.time <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
            }
            return last.value;
        }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => Linear(timeStart, value, timeEnd, value);
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) => Linear(timeStart, valueStart, timeEnd, valueEnd);
    }
}

namespace UnityEngine.Animations
{
    public struct ConstraintSource { public Transform sourceTransform; public float weight; }

    public class PositionConstraint : Behaviour
    {
        readonly System.Collections.Generic.List<ConstraintSource> sources = new System.Collections.Generic.List<ConstraintSource>();
        public bool constraintActive { get; set; }
        public bool locked { get; set; }
        public float weight { get; set; } = 1f;
        public int AddSource(ConstraintSource source) { sources.Add(source); return sources.Count - 1; }
        public ConstraintSource GetSource(int index) => sources[index];
        public void RemoveSource(int index) => sources.RemoveAt(index);
    }
}
