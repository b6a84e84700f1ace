// Stand-in for the Unity engine: Physics queries on collider bounds and the fixed step that moves bodies and sends contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5, AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;
        public static float bounceThreshold = 2f;

        static bool Hits(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) return false;
            if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) return false;
            return true;
        }

        // Slab test of a ray against a box; a ray that starts inside the box does not hit it.
        internal static bool RayBox(Vector3 origin, Vector3 dir, Bounds b, out float dist, out Vector3 normal)
        {
            dist = 0f; normal = Vector3.zero;
            if (dir.sqrMagnitude < 1e-12f) return false;
            dir = dir.normalized;
            Vector3 min = b.min, max = b.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i], d = dir[i], lo = min[i], hi = max[i];
                if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0f || axis < 0) return false;
            dist = tmin;
            var n = Vector3.zero; n[axis] = dir[axis] > 0 ? -1f : 1f;
            normal = n;
            return true;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            var dir = direction.normalized;
            foreach (var c in PhysicsWorld.Colliders())
            {
                if (!Hits(c, layerMask, queryTriggerInteraction)) continue;
                // Tests the ray against the collider's axis-aligned bounds, so spheres, capsules
                // and rotated boxes are hit as their bounding boxes, whereas Unity tests the
                // collider's actual shape.
                if (RayBox(origin, dir, c.bounds, out float t, out Vector3 n) && t <= maxDistance)
                    hits.Add(new RaycastHit { point = origin + dir * t, normal = n, distance = t, collider = c });
            }
            // Sorts the hits nearest first, whereas Unity's RaycastAll returns hits in no
            // guaranteed order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var found = new List<Collider>();
            foreach (var c in PhysicsWorld.Colliders())
            {
                if (!Hits(c, layerMask, queryTriggerInteraction)) continue;
                var b = c.bounds;
                // The sphere is tested against the closest point of the axis-aligned bounds, not
                // the collider's real shape as in Unity.
                var p = Vector3.Min(Vector3.Max(position, b.min), b.max);
                if ((p - position).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) => PhysicsWorld.Ignore(a, b, ignore);
    }

    // The frame loop calls Step once per FixedUpdate.
    public static class PhysicsWorld
    {
        const float Skin = 0.005f;
        sealed class Contact { public bool trigger; public int seen; }
        static readonly Dictionary<(Collider, Collider), Contact> contacts = new Dictionary<(Collider, Collider), Contact>();
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static int stepIndex;

        static PhysicsWorld() { EngineLoop.Resetting += () => { contacts.Clear(); ignored.Clear(); Physics.gravity = new Vector3(0f, -9.81f, 0f); }; }

        internal static Collider[] Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToArray();
        internal static void Ignore(Collider a, Collider b, bool ignore)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        /// <summary>
        /// Finds contacts only from overlapping axis-aligned bounds within a small skin, and
        /// resolves them by shifting positions and removing approaching velocity along one axis,
        /// with no friction, rotation or continuous detection as Unity's solver has.
        /// </summary>
        public static void Step(float dt)
        {
            stepIndex++;
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) if (!rb.destroyed) rb.Integrate(dt, Physics.gravity);

            var cols = Colliders();
            var boxes = cols.Select(c => c.bounds).ToArray();
            var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            var events = new List<Action>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = bodies[i], rbb = bodies[j];
                    if (ra == null && rbb == null) continue;
                    if (ra != null && ra == rbb) continue;
                    if ((ra != null && !ra.detectCollisions) || (rbb != null && !rbb.detectCollisions)) continue;
                    if (ignored.Contains((a, b))) continue;
                    Bounds ba = boxes[i], bb = boxes[j];
                    if (!Overlap(ba, bb, Skin)) continue;
                    var key = (a, b);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rbb == null || rbb.isKinematic)) continue;
                    bool fresh = !contacts.TryGetValue(key, out var contact) || contact.trigger != trigger;
                    if (fresh) contacts[key] = contact = new Contact { trigger = trigger };
                    contact.seen = stepIndex;
                    if (trigger)
                    {
                        string msg = fresh ? "OnTriggerEnter" : "OnTriggerStay";
                        events.Add(() => { Send(a, ra, msg, b); Send(b, rbb, msg, a); });
                        continue;
                    }
                    var n = Normal(ba, bb, out float depth); // points from b towards a
                    var va = ra != null ? ra.velocity : Vector3.zero;
                    var vb = rbb != null ? rbb.velocity : Vector3.zero;
                    var point = Vector3.Min(Vector3.Max(ba.center, bb.min), bb.max);
                    var ca = new Collision { collider = b, rigidbody = rbb, relativeVelocity = va - vb, contactList = new[] { new ContactPoint { point = point, normal = n, separation = -depth, thisCollider = a, otherCollider = b } } };
                    var cb = new Collision { collider = a, rigidbody = ra, relativeVelocity = vb - va, contactList = new[] { new ContactPoint { point = point, normal = -n, separation = -depth, thisCollider = b, otherCollider = a } } };
                    Separate(ra, rbb, n, depth, Bounce(a, b));
                    string cm = fresh ? "OnCollisionEnter" : "OnCollisionStay";
                    events.Add(() => { Send(a, ra, cm, ca); Send(b, rbb, cm, cb); });
                }

            foreach (var kv in contacts.Where(kv => kv.Value.seen != stepIndex).ToList())
            {
                contacts.Remove(kv.Key);
                var (a, b) = kv.Key;
                if (a.destroyed || b.destroyed) continue;
                if (kv.Value.trigger) events.Add(() => { Send(a, a.attachedRigidbody, "OnTriggerExit", b); Send(b, b.attachedRigidbody, "OnTriggerExit", a); });
                else events.Add(() => { Send(a, a.attachedRigidbody, "OnCollisionExit", new Collision { collider = b, rigidbody = b.attachedRigidbody }); Send(b, b.attachedRigidbody, "OnCollisionExit", new Collision { collider = a, rigidbody = a.attachedRigidbody }); });
            }
            foreach (var e in events) e();
        }

        static void Send(Collider self, Rigidbody body, string message, object arg)
        {
            if (self.destroyed || self.gameObject == null) return;
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (body != null && !body.destroyed && body.gameObject != self.gameObject)
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Bounds a, Bounds b, float skin)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x + skin && amax.x + skin >= bmin.x && amin.y <= bmax.y + skin && amax.y + skin >= bmin.y && amin.z <= bmax.z + skin && amax.z + skin >= bmin.z;
        }

        // Axis of least penetration between two boxes, pointing from b towards a.
        static Vector3 Normal(Bounds a, Bounds b, out float depth)
        {
            depth = float.PositiveInfinity;
            var n = Vector3.up;
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max, ac = a.center, bc = b.center;
            for (int i = 0; i < 3; i++)
            {
                float d = Mathf.Min(amax[i], bmax[i]) - Mathf.Max(amin[i], bmin[i]);
                if (d < depth)
                {
                    depth = d;
                    n = Vector3.zero; n[i] = ac[i] >= bc[i] ? 1f : -1f;
                }
            }
            if (depth < 0f) depth = 0f;
            return n;
        }

        /// <summary>
        /// Takes the larger bounciness and ignores each material's bounce combine mode, whereas
        /// Unity's default combine mode averages the two.
        /// </summary>
        static float Bounce(Collider a, Collider b) => Mathf.Max(a.material != null ? a.material.bounciness : 0f, b.material != null ? b.material.bounciness : 0f);

        // Pushes dynamic bodies apart along the normal and removes the approaching part of their velocity.
        static void Separate(Rigidbody ra, Rigidbody rb, Vector3 n, float depth, float bounce)
        {
            bool da = ra != null && !ra.isKinematic, db = rb != null && !rb.isKinematic;
            if (!da && !db) return;
            float share = da && db ? 0.5f : 1f;
            if (da)
            {
                ra.transform.position += n * (depth * share);
                float vn = Vector3.Dot(ra.velocity, n);
                if (vn < 0f) ra.velocity -= n * (vn * (1f + (-vn > Physics.bounceThreshold ? bounce : 0f)));
            }
            if (db)
            {
                rb.transform.position -= n * (depth * share);
                float vn = Vector3.Dot(rb.velocity, -n);
                if (vn < 0f) rb.velocity += n * (vn * (1f + (-vn > Physics.bounceThreshold ? bounce : 0f)));
            }
        }
    }
}
