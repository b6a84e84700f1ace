// Stand-in for the Unity engine: Animator, legacy Animation and constraints that keep state and move nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal string stateName, stateTag;
        public float normalizedTime { get; internal set; }
        public float speed { get; internal set; }
        public bool IsTag(string tag) => tag == stateTag;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;
        float stateTime;
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool v) => parameters[name] = v;

        public void Update(float deltaTime) { stateTime += deltaTime * speed; }
        /// <summary>
        /// Always false here; in Unity it is true while the layer blends between states.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = state, normalizedTime = stateTime, speed = speed };
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public bool enabled { get; set; }
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string current;
        float startedAt;

        AnimationState State(string name)
        {
            if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
            return s;
        }
        /// <summary>
        /// Any name gets a state and true here; Unity returns false when no clip of that name
        /// exists.
        /// </summary>
        public bool Play(string animation) { current = animation; startedAt = Time.time; var s = State(animation); s.enabled = true; s.time = 0f; return true; }
        public System.Collections.IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();
    }
}

namespace UnityEngine.Animations
{
    public class PositionConstraint : Behaviour
    {
        public bool constraintActive { get; set; }
    }
}
