// Stand-in of the Unity engine: plain physics. Box and sphere colliders as world-space bounds,
// rigidbodies integrated each fixed step without collision response, trigger and collision
// messages for overlapping pairs, and raycasts against the colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t._Parent)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }

        internal bool Live { get { return enabled && !_Destroyed && gameObject.activeInHierarchy; } }

        /// <summary>World centre and half extents of the bounding box.</summary>
        internal abstract void Bounds(out Vector3 center, out Vector3 extents);

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Bounds(out Vector3 c, out Vector3 e)
        {
            Quaternion r = transform.rotation;
            Vector3 half = Vector3.Scale(Abs(transform.lossyScale), size) * 0.5f;
            c = transform.position + r * Vector3.Scale(transform.lossyScale, center);
            e = Abs(r * Vector3.right) * half.x + Abs(r * Vector3.up) * half.y + Abs(r * Vector3.forward) * half.z;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get { Vector3 s = Abs(transform.lossyScale); return radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)); }
        }

        internal override void Bounds(out Vector3 c, out Vector3 e)
        {
            c = transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center);
            float r = WorldRadius;
            e = new Vector3(r, r, r);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        /// <summary>
        /// Simulate never rotates a body, so freezeRotation changes nothing here, unlike Unity,
        /// where rigidbodies also turn.
        /// </summary>
        public bool freezeRotation;

        /// <summary>
        /// Velocity changes at once by force / mass * fixedDeltaTime, unlike Unity, whose default
        /// force mode applies the force during the next physics step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        private static HashSet<(Collider, Collider)> _Contacts = new HashSet<(Collider, Collider)>();
        private static readonly HashSet<(int, int)> _IgnoredLayers = new HashSet<(int, int)>();

        /// <summary>The project's layer collision matrix: pairs of these layers never touch.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            _IgnoredLayers.Add((layer1, layer2));
            _IgnoredLayers.Add((layer2, layer1));
        }

        internal static void Reset() { _Contacts = new HashSet<(Collider, Collider)>(); }

        private static List<Collider> LiveColliders()
        {
            List<Collider> all = new List<Collider>();
            foreach (Component c in Engine.Components) if (c is Collider col && col.Live) all.Add(col);
            return all;
        }

        internal static void Simulate(float dt)
        {
            foreach (Component c in Engine.Components.ToList())
            {
                if (!(c is Rigidbody rb) || rb._Destroyed || rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }

            List<Collider> live = LiveColliders();
            Rigidbody[] bodies = live.Select(c => c.attachedRigidbody).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider, string)> events = new List<(Collider, Collider, string)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if ((bodies[i] == null && bodies[j] == null) || bodies[i] == (object)bodies[j]) continue;
                    if (_IgnoredLayers.Contains((live[i].gameObject.layer, live[j].gameObject.layer))) continue;
                    if (!Overlap(live[i], live[j])) continue;
                    var pair = (live[i], live[j]);
                    now.Add(pair);
                    events.Add((live[i], live[j], _Contacts.Contains(pair) ? "Stay" : "Enter"));
                }
            }
            foreach (var pair in _Contacts)
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live) events.Add((pair.Item1, pair.Item2, "Exit"));
            _Contacts = now;
            foreach (var (a, b, phase) in events)
            {
                Deliver(a, b, phase);
                Deliver(b, a, phase);
            }
        }

        private static void Deliver(Collider self, Collider other, string phase)
        {
            if (self._Destroyed || other._Destroyed) return;
            bool trigger = self.isTrigger || other.isTrigger;
            object arg = other;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            if (!trigger)
            {
                Rigidbody otherBody = other.attachedRigidbody;
                arg = new Collision { gameObject = otherBody != null ? otherBody.gameObject : other.gameObject };
            }
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go._Components.ToList())
                    if (c is Behaviour b && b._Awoken) Engine.Send(c, message, arg);
        }

        private static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                sa.Bounds(out Vector3 ca, out _);
                sb.Bounds(out Vector3 cb, out _);
                return Vector3.Distance(ca, cb) <= sa.WorldRadius + sb.WorldRadius;
            }
            if (b is SphereCollider) { Collider t = a; a = b; b = t; }
            b.Bounds(out Vector3 bc, out Vector3 be);
            if (a is SphereCollider s)
            {
                s.Bounds(out Vector3 sc, out _);
                Vector3 closest = new Vector3(Mathf.Clamp(sc.x, bc.x - be.x, bc.x + be.x), Mathf.Clamp(sc.y, bc.y - be.y, bc.y + be.y), Mathf.Clamp(sc.z, bc.z - be.z, bc.z + be.z));
                return Vector3.Distance(closest, sc) <= s.WorldRadius;
            }
            a.Bounds(out Vector3 ac, out Vector3 ae);
            // A rotated box is tested by its axis-aligned bounds, so boxes can count as touching
            // here where Unity's oriented boxes would not.
            return Mathf.Abs(ac.x - bc.x) <= ae.x + be.x && Mathf.Abs(ac.y - bc.y) <= ae.y + be.y && Mathf.Abs(ac.z - bc.z) <= ae.z + be.z;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = Distance(ray, c);
                if (d >= 0 && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), DefaultRaycastLayers);
        }

        /// <summary>Distance along the ray to the collider's bounds, or -1 when it misses.</summary>
        private static float Distance(Ray ray, Collider c)
        {
            if (c is SphereCollider s)
            {
                s.Bounds(out Vector3 sc, out _);
                Vector3 m = ray.origin - sc;
                float b = Vector3.Dot(m, ray.direction), q = Vector3.Dot(m, m) - s.WorldRadius * s.WorldRadius;
                if (q > 0 && b > 0) return -1;
                float disc = b * b - q;
                // A ray that starts inside a sphere hits it at distance 0, and a box hit from
                // inside likewise keeps tMin at 0. Unity's raycasts do not detect colliders that
                // contain the ray's origin.
                return disc < 0 ? -1 : Mathf.Max(0, -b - Mathf.Sqrt(disc));
            }
            c.Bounds(out Vector3 center, out Vector3 e);
            float tMin = 0, tMax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = Axis(ray.origin, i), d = Axis(ray.direction, i), lo = Axis(center, i) - Axis(e, i), hi = Axis(center, i) + Axis(e, i);
                if (Mathf.Abs(d) < 1e-8f) { if (o < lo || o > hi) return -1; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                if (tMin > tMax) return -1;
            }
            return tMin;
        }

        private static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
    }
}
