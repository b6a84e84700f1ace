// Stand-in for the Spine Unity runtime: the skeleton data asset, renderer and animation components (nothing is drawn; animations advance on the frame loop).
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
    }

    public class MeshGenerator
    {
    }

    // The interfaces that src/Spine declares cannot be named here (src builds on this project, not the reverse).
    public class SkeletonRenderer : MonoBehaviour
    {
        [System.NonSerialized] public bool valid;
        [System.NonSerialized] public Skeleton skeleton;

        public virtual void Awake() => Initialize(false);

        public virtual void ClearState() { skeleton = null; valid = false; }

        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            ClearState();
            var data = new SkeletonData();
            skeleton = new Skeleton(data);
            valid = true;
        }

    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        static readonly List<SkeletonAnimation> live = new List<SkeletonAnimation>();
        static bool hooked;

        [System.NonSerialized] Spine.AnimationState animationState;

        // Made with the skeleton on first use, so it is there before Awake as well.
        public Spine.AnimationState state { get { Initialize(false); return animationState; } }

        public override void ClearState() { base.ClearState(); animationState = null; }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            animationState = new Spine.AnimationState(skeleton.Data);
            Hook();
            if (!live.Contains(this)) live.Add(this);
        }

        public void Update(float deltaTime)
        {
            if (!valid) return;
            animationState.Update(deltaTime);
        }

        static void Hook()
        {
            if (hooked) return;
            hooked = true;
            EngineLoop.Frame += Tick;
            EngineLoop.Resetting += () => live.Clear();
        }

        static void Tick()
        {
            live.RemoveAll(a => a == null);
            foreach (var a in live.ToArray())
                if (a != null && a.isActiveAndEnabled) a.Update(Time.deltaTime);
        }
    }
}
