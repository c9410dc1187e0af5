// Stand-in for the Unity engine's physics, kept plain: box colliders as axis-aligned boxes in world
// space, rigidbodies with gravity that rest on the top of solid boxes, contacts each fixed step that
// send the trigger and collision messages, and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>False while the collider takes no part: disabled, inactive or of no size.</summary>
        internal virtual bool Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box is turned into the axis-aligned box that encloses it after rotation, and
        /// raycasts and contacts both use that box. Unity tests the rotated box itself, so here a
        /// turned collider is hit and touched over its larger enclosing box.
        /// </summary>
        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            if (!enabled || !gameObject.activeInHierarchy)
                return false;
            Vector3 half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            if (Mathf.Abs(half.x) < 1e-6f || Mathf.Abs(half.y) < 1e-6f || Mathf.Abs(half.z) < 1e-6f)
                return false;
            Quaternion r = transform.rotation;
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            Vector3 ext = new Vector3(
                Math.Abs(ax.x * half.x) + Math.Abs(ay.x * half.y) + Math.Abs(az.x * half.z),
                Math.Abs(ax.y * half.x) + Math.Abs(ay.y * half.y) + Math.Abs(az.y * half.z),
                Math.Abs(ax.z * half.x) + Math.Abs(ay.z * half.y) + Math.Abs(az.z * half.z));
            Vector3 c = transform.TransformPoint(center);
            min = c - ext;
            max = c + ext;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        internal bool moved;
        internal Vector3 target;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>Moves the body there in the next physics step.</summary>
        public void MovePosition(Vector3 position)
        {
            target = position;
            moved = true;
        }
    }

    public class Collision
    {
        readonly Collider collider;

        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }

        internal Collision(Collider collider) { this.collider = collider; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            // A zero direction gives NaN components here, unlike Unity, whose Ray normalizes the
            // direction and so keeps a zero vector.
            this.direction = direction / direction.magnitude;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        const float Touch = 1e-3f;

        /// <summary>The nearest collider on the layers of the mask that the ray meets; triggers count, a
        /// collider the ray starts in does not.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in Host.colliders)
            {
                Vector3 min, max;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Bounds(out min, out max))
                    continue;
                float enter = 0, exit = float.PositiveInfinity;
                if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref enter, ref exit)
                    || !Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref enter, ref exit)
                    || !Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref enter, ref exit))
                    continue;
                if (enter <= 0 || enter > maxDistance || enter >= best)
                    continue;
                best = enter;
                hitInfo.collider = c;
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(dir) < 1e-9f)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        static readonly HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

        internal static void Reset()
        {
            contacts.Clear();
        }

        static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float slack)
        {
            return amin.x < bmax.x + slack && bmin.x < amax.x + slack
                && amin.y < bmax.y + slack && bmin.y < amax.y + slack
                && amin.z < bmax.z + slack && bmin.z < amax.z + slack;
        }

        /// <summary>One fixed step: gravity and moves, resting on solid tops, then contact messages.</summary>
        internal static void Step(float dt)
        {
            List<Collider> all = new List<Collider>(Host.colliders);
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            foreach (Rigidbody rb in Host.Bodies())
            {
                Collider own = rb.GetComponent<Collider>();
                Vector3 min0 = Vector3.zero, max0, min, max;
                bool solid = own != null && own.Bounds(out min0, out max0);
                rb.velocity += gravity * dt;
                rb.position = (rb.moved ? rb.target : rb.position) + rb.velocity * dt;
                rb.moved = false;
                if (!solid || !own.Bounds(out min, out max))
                    continue;
                // Only a landing on a top is resolved. A body that meets a solid box from the side
                // or from below passes into it, unlike Unity, which pushes overlapping colliders
                // apart in any direction.
                foreach (Collider c in all)
                {
                    Vector3 cmin, cmax;
                    if (c == own || c.isTrigger || !c.Bounds(out cmin, out cmax))
                        continue;
                    // Coming down onto the top of a solid box: the body rests on it.
                    if (min0.y >= cmax.y - Touch && min.y < cmax.y
                        && min.x < cmax.x - 1e-4f && cmin.x < max.x - 1e-4f && min.z < cmax.z - 1e-4f && cmin.z < max.z - 1e-4f)
                    {
                        rb.position += Vector3.up * (cmax.y - min.y);
                        if (rb.velocity.y < 0)
                            rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                        own.Bounds(out min, out max);
                    }
                }
                foreach (Collider c in all)
                {
                    Vector3 cmin, cmax;
                    if (c != own && c.Bounds(out cmin, out cmax) && Overlap(min, max, cmin, cmax, Touch))
                        now.Add(Tuple.Create(own, c));
                }
            }
            // When two bodies overlap, both (a, b) and (b, a) are recorded, so each side gets
            // every Enter and Exit message twice, unlike Unity, which sends one per pair.
            foreach (Tuple<Collider, Collider> pair in now)
            {
                if (!contacts.Contains(pair))
                    Send(pair, "Enter");
            }
            foreach (Tuple<Collider, Collider> pair in contacts)
            {
                Vector3 a, b;
                if (!now.Contains(pair) && pair.Item1.Bounds(out a, out b) && pair.Item2.Bounds(out a, out b))
                    Send(pair, "Exit");
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Send(Tuple<Collider, Collider> pair, string phase)
        {
            Collider a = pair.Item1, b = pair.Item2;
            if (a.isTrigger || b.isTrigger)
            {
                Host.SendMessage(a.gameObject, "OnTrigger" + phase, b);
                Host.SendMessage(b.gameObject, "OnTrigger" + phase, a);
            }
            else
            {
                Host.SendMessage(a.gameObject, "OnCollision" + phase, new Collision(b));
                Host.SendMessage(b.gameObject, "OnCollision" + phase, new Collision(a));
            }
        }
    }
}
