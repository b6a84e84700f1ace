// Stand-in for the Unity engine: Rigidbody, colliders, physic materials and collision data (bounds-based, no solver).
using System;

namespace UnityEngine
{
    /// <summary>
    /// VelocityChange, which is 2 in Unity, is not defined here; a ForceMode cast from 2 reaches
    /// the default case of AddForce and adds the force straight to the velocity, ignoring mass, as
    /// Unity's VelocityChange does.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }
    /// <summary>
    /// Unity also has Collide, which is not defined here.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal, Ignore }

    /// <summary>
    /// Unity's None, FreezePosition and FreezeRotation values are not defined here, so those
    /// combinations must be built from the single-axis flags.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezeAll = 126
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    public class Rigidbody : Component
    {
        Vector3 v, w;
        internal Vector3 pendingForce, pendingAccel;
        internal bool sleeping;
        public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
        public bool useGravity = true, isKinematic, detectCollisions = true, freezeRotation;
        public RigidbodyConstraints constraints;

        public Vector3 velocity { get => v; set { v = value; sleeping = false; } }
        public Vector3 angularVelocity { get => w; set { w = value; sleeping = false; } }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            sleeping = false;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: pendingForce += force / m; break;
                case ForceMode.Acceleration: pendingAccel += force; break;
                case ForceMode.Impulse: v += force / m; break;
                default: v += force; break;
            }
        }

        // Pushes away from the centre with a force that falls off linearly to zero at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            var center = transform.position;
            var from = explosionPosition - Vector3.up * upwardsModifier;
            var dir = center - from;
            float dist = (center - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            dir = dir.sqrMagnitude < 1e-8f ? Vector3.up : dir.normalized;
            AddForce(dir * explosionForce * scale, mode);
        }

        /// <summary>
        /// The position is set at once, with no interpolation, while Unity applies MovePosition
        /// during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        internal void Integrate(float dt, Vector3 gravity)
        {
            if (isKinematic || sleeping) { pendingForce = pendingAccel = Vector3.zero; return; }
            var nv = v + (pendingForce + pendingAccel) * dt;
            if (useGravity) nv += gravity * dt;
            pendingForce = pendingAccel = Vector3.zero;
            if (drag > 0f) nv *= 1f / (1f + drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) nv.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) nv.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) nv.z = 0f;
            v = nv;
            if (v.sqrMagnitude > 0f) transform.position += v * dt;
            var nw = w;
            if (angularDrag > 0f) nw *= 1f / (1f + angularDrag * dt);
            if (freezeRotation) nw = Vector3.zero;
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) nw.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) nw.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) nw.z = 0f;
            if (maxAngularVelocity > 0f && nw.magnitude > maxAngularVelocity) nw = nw.normalized * maxAngularVelocity;
            w = nw;
            float angle = w.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f) transform.rotation = Quaternion.AngleAxis(angle, w.normalized) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        bool isEnabled = true;
        public bool isTrigger;
        public PhysicMaterial material { get; set; }
        public bool enabled { get => isEnabled; set => isEnabled = value; }
        public Rigidbody attachedRigidbody => gameObject != null ? gameObject.GetComponentInParent<Rigidbody>() : null;
        /// <summary>
        /// Bounds are computed even when the collider is disabled or its object is inactive, while
        /// Unity gives an empty box in those cases.
        /// </summary>
        public virtual Bounds bounds => WorldBox(Vector3.zero, Vector3.one);

        internal bool Live => !destroyed && isEnabled && gameObject != null && gameObject.activeInHierarchy;

        // World-space axis-aligned box around a local box given by centre and size.
        protected Bounds WorldBox(Vector3 center, Vector3 size)
        {
            var t = transform;
            var h = size * 0.5f;
            Vector3 min = Vector3.positiveInfinity, max = Vector3.negativeInfinity;
            for (int i = 0; i < 8; i++)
            {
                var p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                min = Vector3.Min(min, p); max = Vector3.Max(max, p);
            }
            var b = new Bounds();
            b.SetMinMax(min, max);
            return b;
        }
        protected float MaxScale()
        {
            var s = transform.lossyScale;
            return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds => WorldBox(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get { float r = radius * MaxScale(); return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        public override Bounds bounds
        {
            get
            {
                var size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
                float len = Mathf.Max(height, radius * 2f);
                if (direction == 0) size.x = len; else if (direction == 2) size.z = len; else size.y = len;
                return WorldBox(center, size);
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public override Bounds bounds => sharedMesh != null ? WorldBox(sharedMesh.bounds.center, sharedMesh.bounds.size) : WorldBox(Vector3.zero, Vector3.one);
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public float separation;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        internal ContactPoint[] contactList = new ContactPoint[0];
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
        public ContactPoint[] contacts => contactList;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }
}
