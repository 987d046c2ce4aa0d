// Stand-in for the Unity engine: colliders, rigidbodies, raycasts and trigger and collision messages
// (UnityEngine), and the navigation agent on flat ground (UnityEngine.AI), for running the game's
// scripts under Mono.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public class Collision
    {
        /// <summary>The other collider.</summary>
        public Collider collider;
    }

    /// <summary>
    /// A convex solid: a core (a point, a segment or a box) grown by a radius. Overlaps, closest points
    /// and ray hits are computed on that form.
    /// </summary>
    public abstract class Collider : Component
    {
        public bool isTrigger;
        [NonSerialized] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal bool Live { get { return m_Enabled && !m_Destroyed && gameObject != null && gameObject.activeInHierarchy; } }

        /// <summary>The point of the core nearest to p, in world space.</summary>
        internal abstract Vector3 CoreClosest(Vector3 p);
        internal abstract float CoreRadius { get; }
        /// <summary>A sphere holding the whole collider.</summary>
        internal abstract void Bound(out Vector3 center, out float radius);

        /// <summary>The point on or inside the collider nearest to position (position itself when inside).</summary>
        public Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 q = CoreClosest(position), d = position - q;
            float r = CoreRadius;
            return d.sqrMagnitude <= r * r ? position : q + d.normalized * r;
        }

        internal bool Contains(Vector3 p) { float r = CoreRadius; return (p - CoreClosest(p)).sqrMagnitude <= r * r + 1e-10f; }

        /// <summary>Distance along the ray to the surface, or -1; a ray starting inside hits nothing, as in Unity.</summary>
        internal virtual float RayHit(Ray r, float maxDistance, out Vector3 normal)
        {
            // Sphere tracing on the exact distance to the shape.
            normal = Vector3.up;
            if (Contains(r.origin)) return -1;
            Vector3 c; float br; Bound(out c, out br);
            float t = 0, end = Mathf.Min(maxDistance, (r.origin - c).magnitude + br);
            for (int i = 0; i < 200 && t <= end; i++)
            {
                Vector3 p = r.GetPoint(t), q = CoreClosest(p);
                float dist = (p - q).magnitude - CoreRadius;
                if (dist < 1e-4f) { normal = (p - q).normalized; return t; }
                t += dist;
            }
            return -1;
        }

        internal static Vector3 Scaled(Transform t) { Vector3 s = t.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 CoreClosest(Vector3 p) { return transform.TransformPoint(center); }
        internal override float CoreRadius { get { Vector3 s = Scaled(transform); return radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)); } }
        internal override void Bound(out Vector3 c, out float r) { c = transform.TransformPoint(center); r = CoreRadius; }
        internal override float RayHit(Ray r, float maxDistance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center), oc = r.origin - c;
            float rad = CoreRadius, b = Vector3.Dot(oc, r.direction), cc = oc.sqrMagnitude - rad * rad, disc = b * b - cc;
            normal = Vector3.up;
            if (cc <= 0 || disc < 0) return -1;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0) return -1;
            normal = (r.GetPoint(t) - c).normalized;
            return t;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        Vector3 Local(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position), s = transform.lossyScale;
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z) - center;
        }
        internal override Vector3 CoreClosest(Vector3 p)
        {
            Vector3 l = Local(p), h = size / 2;
            return transform.TransformPoint(new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)) + center);
        }
        internal override float CoreRadius { get { return 0; } }
        internal override void Bound(out Vector3 c, out float r) { c = transform.TransformPoint(center); r = Vector3.Scale(size, Scaled(transform)).magnitude / 2; }
        internal override float RayHit(Ray r, float maxDistance, out Vector3 normal)
        {
            // Slab test in the box's own space, where the ray keeps its parameter t.
            Vector3 o = Local(r.origin), d = Local(r.origin + r.direction) - o, h = size / 2;
            float tmin = 0, tmax = float.MaxValue, sign = 1;
            int axis = -1;
            normal = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < -h[i] || o[i] > h[i]) return -1; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i], s = -1;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            if (axis < 0) return -1; // the ray starts inside
            Vector3 n = Vector3.zero; n[axis] = sign;
            normal = transform.TransformDirection(n).normalized;
            return tmin;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        /// <summary>The axis of the capsule: 0 x, 1 y, 2 z.</summary>
        public int direction = 1;
        void Segment(out Vector3 a, out Vector3 b)
        {
            Vector3 s = Scaled(transform), axis = Vector3.zero; axis[direction] = 1;
            float half = Mathf.Max(0, height * s[direction] / 2 - CoreRadius);
            Vector3 c = transform.TransformPoint(center), w = transform.TransformDirection(axis).normalized;
            a = c - w * half; b = c + w * half;
        }
        internal override Vector3 CoreClosest(Vector3 p)
        {
            Vector3 a, b; Segment(out a, out b);
            Vector3 ab = b - a; float l = ab.sqrMagnitude;
            return l < 1e-10f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }
        internal override float CoreRadius { get { Vector3 s = Scaled(transform); return radius * Mathf.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]); } }
        internal override void Bound(out Vector3 c, out float r)
        {
            Vector3 a, b; Segment(out a, out b);
            c = (a + b) / 2; r = (b - a).magnitude / 2 + CoreRadius;
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    /// <summary>
    /// A body moves at its velocity unless kinematic, and is pushed out of another body's solid
    /// collider on the ground; there is no gravity, the ground being flat.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static IEnumerable<Collider> All(int layerMask)
        {
            return Engine.Objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in All(layerMask))
            {
                Vector3 n; float t = c.RayHit(ray, maxDistance, out n);
                if (t < 0 || t > maxDistance || (found && t >= hitInfo.distance)) continue;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = c };
            }
            return found;
        }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Raycast(ray, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return All(layerMask).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }

        // ---------------- the physics step ----------------

        struct Pair : IEquatable<Pair>
        {
            public readonly Collider A, B;
            public Pair(Collider a, Collider b) { A = a; B = b; }
            public bool Equals(Pair o) { return ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(A) * 31 + RuntimeHelpers.GetHashCode(B); }
        }

        static readonly HashSet<Pair> touching = new HashSet<Pair>();

        /// <summary>
        /// Alternating projections between the two convex cores find their nearest points; depth is
        /// how far the two go into each other, from b toward a along apart.
        /// </summary>
        static bool Overlap(Collider a, Collider b, out float depth, out Vector3 apart)
        {
            Vector3 ca, cb; float ra, rb;
            depth = 0; apart = Vector3.zero;
            a.Bound(out ca, out ra); b.Bound(out cb, out rb);
            if ((ca - cb).sqrMagnitude > (ra + rb) * (ra + rb)) return false;
            Vector3 pb = b.CoreClosest(ca), pa = a.CoreClosest(pb);
            for (int i = 0; i < 32; i++)
            {
                Vector3 nb = b.CoreClosest(pa), na = a.CoreClosest(nb);
                bool settled = (nb - pb).sqrMagnitude < 1e-12f && (na - pa).sqrMagnitude < 1e-12f;
                pa = na; pb = nb;
                if (settled) break;
            }
            apart = pa - pb;
            depth = a.CoreRadius + b.CoreRadius - apart.magnitude;
            return depth >= -1e-4f;
        }

        /// <summary>Half of the push on the ground that parts two things depth into each other, along apart (any way when it has no length).</summary>
        internal static Vector3 Apart(Vector3 apart, float depth, int seed)
        {
            apart.y = 0;
            if (apart.sqrMagnitude < 1e-12f) apart = Quaternion.Euler(0, 137.5f * seed, 0) * Vector3.forward;
            return apart.normalized * depth / 2;
        }

        /// <summary>
        /// Unity's rules: trigger messages need a Rigidbody on one side, collision messages a
        /// non-kinematic one; colliders of one Rigidbody never touch each other.
        /// </summary>
        static bool Reports(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
        {
            if (ra == null && rb == null) return false;
            if ((object)ra == rb) return false;
            if (a.isTrigger || b.isTrigger) return true;
            return (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
        }

        /// <summary>
        /// One physics step, after FixedUpdate: bodies move at their velocity, then OnTriggerEnter and
        /// OnCollisionEnter go to both sides of each pair that starts to touch, OnTriggerExit to both sides
        /// of each trigger pair that stops, and the solid colliders of two bodies that overlap push the
        /// bodies apart, a kinematic one staying put. As in Unity, a collider disabled, deactivated or destroyed
        /// while touching sends no exit.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
            {
                if (body.m_Destroyed || body.isKinematic || body.velocity == Vector3.zero) continue;
                Vector3 v = body.velocity;
                if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                body.transform.position += v * Time.deltaTime;
            }

            var previous = new HashSet<Pair>(touching);
            var entered = new List<Pair>();
            touching.Clear();
            Collider[] all = All(AllLayers).ToArray();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    float depth; Vector3 apart;
                    if (!Reports(a, bodies[i], b, bodies[j]) || !Overlap(a, b, out depth, out apart)) continue;
                    if (!a.isTrigger && !b.isTrigger && bodies[i] != null && bodies[j] != null && depth > 0)
                    {
                        Vector3 half = Apart(apart, depth, j);
                        if (!bodies[i].isKinematic) bodies[i].transform.position += bodies[j].isKinematic ? half * 2 : half;
                        if (!bodies[j].isKinematic) bodies[j].transform.position -= bodies[i].isKinematic ? half * 2 : half;
                    }
                    Pair p = new Pair(a, b), q = new Pair(b, a);
                    if (previous.Contains(q)) p = q;
                    touching.Add(p);
                    if (!previous.Contains(p)) entered.Add(p);
                }
            foreach (Pair p in previous)
                if (!touching.Contains(p) && (p.A.isTrigger || p.B.isTrigger) && p.A.Live && p.B.Live) Send(p.A, p.B, "OnTriggerExit");
            foreach (Pair p in entered)
                Send(p.A, p.B, p.A.isTrigger || p.B.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
        }

        static void Send(Collider a, Collider b, string message)
        {
            Deliver(a, b, message);
            Deliver(b, a, message);
        }

        /// <summary>To the scripts of the collider's object and of its Rigidbody's object, disabled ones too, as Unity sends them.</summary>
        static void Deliver(Collider self, Collider other, string message)
        {
            if (!self.Live || !other.Live) return;
            object arg = message == "OnCollisionEnter" ? (object)new Collision { collider = other } : other;
            Rigidbody body = self.attachedRigidbody;
            var targets = new List<GameObject> { self.gameObject };
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                    Engine.Message(mb, message, arg);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks its object straight toward the destination at speed on flat ground (no path-finding),
    /// keeping its height, and stops within stoppingDistance. It moves after the scripts' Update, as
    /// Unity's agents do, and agents keep apart by their radii.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance, radius = 0.5f;
        public bool updateRotation = true;
        [NonSerialized] bool m_HasPath, m_Stopped;
        [NonSerialized] Vector3 m_Destination;

        public bool isStopped { get { return m_Stopped; } set { if (Placed("isStopped")) m_Stopped = value; } }
        public bool hasPath { get { return m_HasPath; } }
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        /// <summary>The next corner of the path: with no obstacles, the destination on the agent's ground.</summary>
        public Vector3 steeringTarget
        {
            get { return m_HasPath ? new Vector3(m_Destination.x, transform.position.y, m_Destination.z) : transform.position; }
        }

        bool Placed(string what)
        {
            if (isOnNavMesh) return true;
            Debug.LogError("\"" + what + "\" can only be called on an active agent that has been placed on a NavMesh.");
            return false;
        }

        public bool SetDestination(Vector3 target)
        {
            if (!Placed("SetDestination")) return false;
            m_Destination = target; m_HasPath = true;
            return true;
        }
        public void ResetPath() { if (Placed("ResetPath")) m_HasPath = false; }

        void OnDisable() { m_HasPath = false; }

        void LateUpdate()
        {
            if (!m_HasPath || m_Stopped) return;
            Vector3 d = steeringTarget - transform.position;
            float dist = d.magnitude;
            if (dist <= stoppingDistance + 1e-4f) { m_HasPath = false; return; }
            transform.position += d / dist * Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            if (updateRotation) transform.rotation = Quaternion.LookRotation(d);
        }

        /// <summary>Each pair of enabled agents nearer than their two radii moves apart on the ground, after LateUpdate.</summary>
        internal static void Separate()
        {
            NavMeshAgent[] all = Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<NavMeshAgent>()).Where(a => a.enabled).ToArray();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Vector3 apart = all[i].transform.position - all[j].transform.position;
                    float depth = all[i].radius + all[j].radius - new Vector3(apart.x, 0, apart.z).magnitude;
                    if (depth <= 0) continue;
                    Vector3 half = Physics.Apart(apart, depth, j);
                    all[i].transform.position += half;
                    all[j].transform.position -= half;
                }
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
