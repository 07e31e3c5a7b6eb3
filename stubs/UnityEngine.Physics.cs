// Plain stand-in for Unity's physics: box colliders, the character controller, rigidbodies,
// raycasts and trigger messages, with the ground plane y = 0 as the floor. It is not the engine:
// it holds only what the game's scripts and the example host call, written from those callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

        /// <summary>The world-space axis-aligned box around the collider.</summary>
        internal abstract (Vector3 min, Vector3 max) Box(Vector3 position);

        internal static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override (Vector3 min, Vector3 max) Box(Vector3 position)
        {
            Quaternion rotation = transform.rotation;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int corner = 0; corner < 8; corner++)
            {
                Vector3 local = center;
                for (int axis = 0; axis < 3; axis++) local[axis] += size[axis] * (((corner >> axis) & 1) - 0.5f);
                Vector3 p = position + rotation * local;
                for (int axis = 0; axis < 3; axis++)
                {
                    min[axis] = MathF.Min(min[axis], p[axis]);
                    max[axis] = MathF.Max(max[axis], p[axis]);
                }
            }
            return (min, max);
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }

    /// <summary>An upright box of radius and height that walks, stopping at solid colliders.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        internal override (Vector3 min, Vector3 max) Box(Vector3 position)
        {
            Vector3 half = new Vector3(radius, height * 0.5f, radius);
            return (position + center - half, position + center + half);
        }

        /// <summary>
        /// Moves one axis at a time; an axis whose step would run into a solid collider is not
        /// taken, and the hit is sent as OnControllerColliderHit. The ground plane stops a fall.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position, position = start;
            bool blockedDown = false;
            for (int axis = 0; axis < 3; axis++)
            {
                float delta = motion[axis];
                if (delta == 0f) continue;
                Vector3 next = position;
                next[axis] += delta;
                if (next.y < 0f)
                {
                    next.y = 0f;
                    blockedDown = true;
                }
                Collider blocker = Physics.SolidColliders(this).FirstOrDefault(c => Overlap(Box(next), c.Box(c.transform.position)) && !Overlap(Box(position), c.Box(c.transform.position)));
                if (blocker != null)
                {
                    if (axis == 1 && delta < 0f) blockedDown = true;
                    EngineLoop.SendToObject(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = blocker, moveDirection = motion.normalized });
                    continue;
                }
                position = next;
            }
            transform.position = position;
            isGrounded = blockedDown || position.y <= 0f;
            velocity = Time.deltaTime > 0f ? (position - start) / Time.deltaTime : Vector3.zero;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * Time.deltaTime / mass; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool queriesHitTriggers = true;

        internal static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders() => EngineLoop.AliveComponents().OfType<Collider>().Where(c => c.Live);

        internal static IEnumerable<Collider> SolidColliders(Collider mover) => Colliders().Where(c =>
            !c.isTrigger && c.gameObject != mover.gameObject && !ignoredPairs.Contains((c, mover)) && !ignoredPairs.Contains((mover, c)));

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore)
            {
                ignoredPairs.Add((collider1, collider2));
            }
            else
            {
                ignoredPairs.Remove((collider1, collider2));
                ignoredPairs.Remove((collider2, collider1));
            }
        }

        /// <summary>Colliders read their transforms when asked, so there is nothing to push.</summary>
        public static void SyncTransforms() { }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);

        /// <summary>
        /// The nearest enabled collider on the mask's layers along the ray; a ray that starts inside
        /// a box does not hit that box.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            bool hitTriggers = queryTriggerInteraction == QueryTriggerInteraction.Collide ||
                (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            float nearest = maxDistance;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !hitTriggers)) continue;
                if (Enter(c.Box(c.transform.position), origin, d, out float t) && t <= nearest)
                {
                    nearest = t;
                    hitInfo = new RaycastHit { collider = c, point = origin + d * t };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Enter((Vector3 min, Vector3 max) box, Vector3 o, Vector3 d, out float tEnter)
        {
            tEnter = float.MinValue;
            float tExit = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Mathf.Abs(d[axis]) < 1e-9f)
                {
                    if (o[axis] < box.min[axis] || o[axis] > box.max[axis]) return false;
                    continue;
                }
                float t1 = (box.min[axis] - o[axis]) / d[axis], t2 = (box.max[axis] - o[axis]) / d[axis];
                tEnter = Math.Max(tEnter, Math.Min(t1, t2));
                tExit = Math.Min(tExit, Math.Max(t1, t2));
            }
            return tEnter <= tExit && tEnter >= 0f;
        }

        /// <summary>
        /// Moves rigidbodies by their velocity, then sends OnTriggerEnter, OnTriggerStay and
        /// OnTriggerExit to both objects of each trigger box that overlaps another collider.
        /// </summary>
        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody body in EngineLoop.AliveComponents().OfType<Rigidbody>())
                if (!body.isKinematic) body.transform.position += body.velocity * deltaTime;

            List<Collider> colliders = Colliders().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject &&
                        Collider.Overlap(a.Box(a.transform.position), b.Box(b.transform.position)))
                        now.Add((a, b));
                }
            }
            foreach ((Collider a, Collider b) in now)
                SendTrigger(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching.Where(pair => !now.Contains(pair)).ToList())
                if (a.Live && b.Live) SendTrigger(a, b, "OnTriggerExit");
            touching = now;
        }

        static void SendTrigger(Collider a, Collider b, string message)
        {
            EngineLoop.SendToObject(a.gameObject, message, b);
            EngineLoop.SendToObject(b.gameObject, message, a);
        }
    }
}
