// Stand-in for the Unity engine: colliders, rigidbodies, raycasts and trigger messages
// (UnityEngine), and the navigation agent (UnityEngine.AI), for running the game's scripts under Mono.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public ContactPoint[] contacts = new ContactPoint[0];
    }
    public struct ContactPoint { public Vector3 point, normal; }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        [NonSerialized] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal bool Live { get { return m_Enabled && !m_Destroyed && gameObject != null && gameObject.activeInHierarchy; } }
        public abstract Vector3 ClosestPoint(Vector3 p);
        /// <summary>Distance along the ray to the surface, or -1.</summary>
        internal abstract float RayHit(Ray r, out Vector3 normal);
        public Bounds bounds { get { return new Bounds(ClosestPoint(transform.position), Vector3.zero); } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 c, Vector3 s) { center = c; size = s; }
        public Vector3 extents { get { return size / 2; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
        public override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = WorldCenter, d = p - c;
            return d.magnitude <= WorldRadius ? p : c + d.normalized * WorldRadius;
        }
        internal override float RayHit(Ray r, out Vector3 normal)
        {
            Vector3 c = WorldCenter, oc = r.origin - c; float rad = WorldRadius;
            float b = Vector3.Dot(oc, r.direction), cc = oc.sqrMagnitude - rad * rad, disc = b * b - cc;
            normal = Vector3.up;
            if (disc < 0) return -1;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0) t = cc <= 0 ? 0 : -1;
            if (t < 0) return -1;
            normal = (r.GetPoint(t) - c).normalized;
            return t;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        Vector3 Local(Vector3 p) { Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position); Vector3 s = transform.lossyScale; return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z) - center; }
        Vector3 World(Vector3 l) { return transform.TransformPoint(l + center); }
        public override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 l = Local(p), h = size / 2;
            return World(new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)));
        }
        internal override float RayHit(Ray r, out Vector3 normal)
        {
            // Slab test in the box's local space.
            Vector3 o = Local(r.origin), d = Local(r.origin + r.direction) - o, h = size / 2;
            float tmin = 0, tmax = float.MaxValue; int axis = -1; float sign = 1;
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
            if (axis >= 0) { Vector3 n = Vector3.zero; n[axis] = sign; normal = transform.TransformDirection(n).normalized; }
            return Vector3.Distance(r.origin, World(o + d * tmin - center + center));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        void Segment(out Vector3 a, out Vector3 b, out float rad)
        {
            Vector3 s = transform.lossyScale, axis = Vector3.zero; axis[direction] = 1;
            rad = radius * Mathf.Max(Mathf.Abs(s[(direction + 1) % 3]), Mathf.Abs(s[(direction + 2) % 3]));
            float half = Mathf.Max(0, height * Mathf.Abs(s[direction]) / 2 - rad);
            Vector3 c = transform.TransformPoint(center), w = transform.TransformDirection(axis).normalized;
            a = c - w * half; b = c + w * half;
        }
        static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a; float l = ab.sqrMagnitude;
            return l < 1e-8f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }
        public override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 a, b; float rad; Segment(out a, out b, out rad);
            Vector3 q = OnSegment(a, b, p), d = p - q;
            return d.magnitude <= rad ? p : q + d.normalized * rad;
        }
        internal override float RayHit(Ray r, out Vector3 normal)
        {
            // March along the ray: fine enough for the few rays that reach capsules.
            Vector3 a, b; float rad; Segment(out a, out b, out rad);
            normal = Vector3.up;
            float t = 0;
            for (int i = 0; i < 256 && t < 2000; i++)
            {
                Vector3 p = r.GetPoint(t), q = OnSegment(a, b, p);
                float dist = (p - q).magnitude - rad;
                if (dist < 1e-3f) { normal = (p - q).normalized; return t; }
                t += dist;
            }
            return -1;
        }
    }

    public class MeshCollider : BoxCollider { }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true, detectCollisions = true;
        public float mass = 1, drag, angularDrag;
        public Vector3 velocity, angularVelocity;
        public RigidbodyConstraints constraints;
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? f / (mode == ForceMode.Impulse ? mass : 1) : f * Time.fixedDeltaTime / mass; }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int AllLayers = ~0;

        static IEnumerable<Collider> All()
        {
            return Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            float best = float.MaxValue; bool found = false;
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 n; float t = c.RayHit(ray, out n);
                if (t < 0 || t > maxDistance || t >= best) continue;
                best = t; found = true;
                hit = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = c };
            }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Raycast(ray, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(new Ray(origin, direction), out hit, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask);
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 n; float t = c.RayHit(ray, out n);
                if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = c });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return All().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.ClosestPoint(position) - position).magnitude <= radius).ToArray();
        }

        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 pb = b.ClosestPoint(a.transform.position);
            Vector3 pa = a.ClosestPoint(pb);
            if ((pa - pb).sqrMagnitude < 1e-6f) return true;
            pb = b.ClosestPoint(pa);
            return (pa - pb).sqrMagnitude < 1e-6f;
        }

        /// <summary>One physics step: trigger enter and exit, and collision enter, sent to both objects.</summary>
        internal static void Step()
        {
            Collider[] all = All().ToArray();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (Overlap(a, b)) now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            foreach (var p in now)
                if (!touching.Contains(p) && !touching.Contains(new KeyValuePair<Collider, Collider>(p.Value, p.Key)))
                    Send(p.Key, p.Value, p.Key.isTrigger || p.Value.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
            foreach (var p in touching.ToArray())
                if (!now.Contains(p) && !now.Contains(new KeyValuePair<Collider, Collider>(p.Value, p.Key)) && (p.Key.isTrigger || p.Value.isTrigger))
                    Send(p.Key, p.Value, "OnTriggerExit");
            touching.Clear();
            foreach (var p in now) touching.Add(p);
        }

        static void Send(Collider a, Collider b, string message)
        {
            bool collision = message == "OnCollisionEnter";
            Deliver(a, b, message, collision);
            Deliver(b, a, message, collision);
        }

        static void Deliver(Collider self, Collider other, string message, bool collision)
        {
            if (self.gameObject == null || self.m_Destroyed) return;
            object arg = collision ? (object)new Collision { collider = other } : other;
            foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled || message == "OnTriggerExit") Engine.Message(mb, message, arg);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object straight toward the destination at speed on flat ground, stopping within stoppingDistance.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120, acceleration = 8, stoppingDistance, radius = 0.5f, height = 2, baseOffset;
        public bool updateRotation = true, updatePosition = true, autoBraking = true;
        public int avoidancePriority = 50;
        [NonSerialized] bool m_HasPath;
        [NonSerialized] Vector3 m_Destination;
        [NonSerialized] bool m_Stopped;
        public bool isStopped { get { return m_Stopped; } set { m_Stopped = value; } }
        public bool hasPath { get { return m_HasPath; } }
        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
        public Vector3 steeringTarget { get { return m_HasPath ? m_Destination : transform.position; } }
        public Vector3 velocity { get; set; }
        public float remainingDistance { get { return m_HasPath ? Flat(m_Destination - transform.position).magnitude : 0; } }
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            m_Destination = target; m_HasPath = true;
            return true;
        }
        public void ResetPath() { m_HasPath = false; velocity = Vector3.zero; }
        public void Stop() { m_Stopped = true; }
        public void Resume() { m_Stopped = false; }
        public bool Warp(Vector3 p) { transform.position = p; m_HasPath = false; return true; }

        void Update()
        {
            if (!m_HasPath || m_Stopped) return;
            Vector3 d = Flat(m_Destination - transform.position);
            float dist = d.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 0.01f)) { m_HasPath = false; velocity = Vector3.zero; return; }
            float step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            if (step <= 0) return;
            velocity = d / dist * speed;
            if (updatePosition) transform.position += d / dist * step;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(d);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
        public Vector3 center, size = Vector3.one;
        public float radius = 0.5f, height = 2;
    }
}
