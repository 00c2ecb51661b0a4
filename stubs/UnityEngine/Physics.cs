// Stand-in for Unity's physics (no solver here): colliders with simple world bounds for raycasts
// and overlap tests; rigidbodies move by their velocity and gravity. Colliders that come to overlap get
// OnTriggerEnter / OnCollisionEnter; other contacts a solver would find come from the player's `hit` command.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        /// <summary>
        /// Gives an empty box at the pivot, unlike Unity, whose bounds enclose the collider's
        /// shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                // Rotation is ignored here, unlike Unity, where the bounds grow to enclose a
                // rotated box.
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * r);
            }
        }
    }

    public class MeshCollider : BoxCollider
    {
        public bool convex;
    }
    /// <summary>
    /// Both are boxes with a center and size here; Unity's CapsuleCollider has radius, height and
    /// direction instead, and its MeshCollider takes its shape from a mesh.
    /// </summary>
    public class CapsuleCollider : BoxCollider { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public Vector3 impactForceSum { get { return relativeVelocity * (rigidbody != null ? rigidbody.mass : 1f); } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum ForceMode { Force, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            // Velocity changes at once here, unlike Unity, which applies added forces only at its
            // next physics step.
            velocity += mode == ForceMode.Force ? force * dt / mass : mode == ForceMode.Impulse ? force / mass : mode == ForceMode.Acceleration ? force * dt : force;
        }

        internal void Step(float dt)
        {
            // Drag, angular drag and constraints are ignored here, unlike Unity, which applies
            // them at each step.
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
            if (angularVelocity != Vector3.zero) transform.Rotate(angularVelocity * Mathf.Rad2Deg * dt, Space.World);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask))
            {
                float d;
                var b = c.bounds;
                if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d)) continue; // as Unity: not the collider the ray starts in
                d = Mathf.Max(d, 0);
                if (d > maxDistance) continue;
                var p = ray.GetPoint(d);
                // The normal is the reversed ray direction, not the surface normal that Unity
                // gives.
                hits.Add(new RaycastHit { collider = c, point = p, distance = d, normal = -ray.direction });
            }
            // Hits are sorted nearest first; Unity's RaycastAll returns them in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(new Ray(origin, direction), maxDistance, layerMask); }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.Length > 0 ? all[0] : default(RaycastHit);
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Raycast(ray, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }

        static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        /// Moves the rigidbodies, then sends Enter to both colliders of each pair that has begun to overlap, as
        /// Unity's step does: a trigger needs a Rigidbody on one of the two, a collision a non-kinematic one.
        internal static void Step(float dt)
        {
            foreach (var r in Object.FindObjectsOfType<Rigidbody>()) r.Step(dt);
            var all = Colliders(AllLayers).Select(c => new { c, body = c.attachedRigidbody, bounds = c.bounds }).ToList();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            var entered = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    var a = all[i]; var b = all[j];
                    if (a.body == b.body) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (!trigger && (a.body == null || a.body.isKinematic) && (b.body == null || b.body.isKinematic)) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    var pair = new KeyValuePair<Collider, Collider>(a.c, b.c);
                    now.Add(pair);
                    now.Add(new KeyValuePair<Collider, Collider>(b.c, a.c));
                    if (!touching.Contains(pair)) entered.Add(pair);
                }
            touching = now;
            // Only Enter is sent; unlike Unity, no Stay or Exit message follows while a pair keeps
            // overlapping or after it parts.
            foreach (var p in entered)
                if (Object.IsAlive(p.Key) && Object.IsAlive(p.Value)) Touch(p.Key, p.Value);
        }

        /// The player's `hit A B`: the contact a solver would find, sent to both objects as Unity does.
        public static void Contact(GameObject a, GameObject b)
        {
            Touch(a.GetComponent<Collider>() ?? a.AddComponent<BoxCollider>(), b.GetComponent<Collider>() ?? b.AddComponent<BoxCollider>());
        }
        static void Touch(Collider a, Collider b)
        {
            Deliver(a, b);
            Deliver(b, a);
        }
        static void Deliver(Collider mine, Collider theirs)
        {
            if (mine.isTrigger || theirs.isTrigger) StandIn.Send(mine.gameObject, "OnTriggerEnter", theirs);
            else StandIn.Send(mine.gameObject, "OnCollisionEnter", new Collision { collider = theirs, relativeVelocity = VelocityOf(theirs) - VelocityOf(mine) });
        }
        static Vector3 VelocityOf(Collider c) { var r = c.attachedRigidbody; return r != null ? r.velocity : Vector3.zero; }
    }
}
