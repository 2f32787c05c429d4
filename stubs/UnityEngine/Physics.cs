// Stand-in for the game engine (Unity): plain physics (axis-aligned box colliders, raycasts,
// rigidbodies, trigger and collision messages, push-out) and straight-line navigation. Written
// from what src/ calls; see shared/engine.md.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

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
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
        internal abstract void Bounds(out Vector3 min, out Vector3 max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Builds the box from position, lossy scale, center and size only, so it stays
        /// axis-aligned whatever the object's rotation, unlike Unity, where a box collider turns
        /// with its transform.
        /// </summary>
        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 c = transform.position + Vector3.Scale(center, scale);
            Vector3 s = Vector3.Scale(size, scale);
            Vector3 half = new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)) / 2;
            min = c - half;
            max = c + half;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        // With a mass of 1, an impulse and a velocity change are the same.
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct LayerMask
    {
        int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { ignored.Clear(); touching.Clear(); }

        public static void IgnoreCollision(Collider collider1, Collider collider2) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, ~(1 << 2));

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                if (Cast(ray, min, max, out float t, out Vector3 normal) && t <= maxDistance && (!found || t < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t, normal = normal };
                }
            }
            return found;
        }

        // Slab test; a box that holds the origin is not hit.
        static bool Cast(Ray ray, Vector3 min, Vector3 max, out float enter, out Vector3 normal)
        {
            enter = 0;
            normal = Vector3.zero;
            float exit = float.PositiveInfinity;
            bool inside = true;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(min, axis), hi = Get(max, axis);
                inside &= o >= lo && o <= hi;
                if (System.Math.Abs(d) < 1e-7f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter) { enter = t1; normal = Set(Vector3.zero, axis, d > 0 ? -1 : 1); }
                exit = System.Math.Min(exit, t2);
            }
            return !inside && enter <= exit;
        }

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        static Vector3 Set(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
            return v;
        }

        static Collider[] Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();

        static bool Overlap(Collider a, Collider b)
        {
            a.Bounds(out Vector3 amin, out Vector3 amax);
            b.Bounds(out Vector3 bmin, out Vector3 bmax);
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        internal static void Step()
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                // Bodies never rotate in this stub, so the FreezeRotation flags have no effect,
                // unlike Unity, where contacts can spin a body unless those flags are set.
                if (rb.useGravity) rb.velocity += gravity * Time.deltaTime;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) rb.velocity.x = 0;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) rb.velocity.y = 0;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) rb.velocity.z = 0;
                rb.transform.position += rb.velocity * Time.deltaTime;
            }
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
                if (agent.enabled) agent.Move();

            Collider[] colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || ignored.Contains((a, b)) || !a.Live || !b.Live || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool started = !touching.Contains((a, b)) && !touching.Contains((b, a));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = started ? "OnTriggerEnter" : "OnTriggerStay";
                        a.gameObject.SendMessage(message, b);
                        b.gameObject.SendMessage(message, a);
                    }
                    else if (started)
                    {
                        // Only OnCollisionEnter is sent for solid contacts; Unity also sends
                        // OnCollisionStay while they touch and OnCollisionExit when they part,
                        // which this stub never does.
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = (rb ?? (Component)b).gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = (ra ?? (Component)a).gameObject });
                    }
                }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && !now.Contains((b, a)) && a.Live && b.Live && (a.isTrigger || b.isTrigger))
                {
                    a.gameObject.SendMessage("OnTriggerExit", b);
                    b.gameObject.SendMessage("OnTriggerExit", a);
                }
            touching = now;

            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                foreach (Collider own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
                    foreach (Collider other in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body))
                        if (own.Live && other.Live && !ignored.Contains((own, other)) && Overlap(own, other))
                            PushOut(body, own, other);
        }

        // Moves the body out along the axis of least overlap and drops its velocity into the other.
        static void PushOut(Rigidbody body, Collider own, Collider other)
        {
            own.Bounds(out Vector3 amin, out Vector3 amax);
            other.Bounds(out Vector3 bmin, out Vector3 bmax);
            int best = 0;
            float push = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float up = Get(bmax, axis) - Get(amin, axis), down = Get(amax, axis) - Get(bmin, axis);
                float move = up < down ? up : -down;
                if (System.Math.Abs(move) < System.Math.Abs(push)) { push = move; best = axis; }
            }
            body.transform.position = Set(body.transform.position, best, Get(body.transform.position, best) + push);
            if (Get(body.velocity, best) * push < 0) body.velocity = Set(body.velocity, best, 0);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasTarget;

        public Vector3 destination
        {
            get => hasTarget ? target : transform.position;
            set { target = value; hasTarget = true; }
        }

        // Straight toward the destination in the horizontal plane at 3.5 per second, facing that way.
        internal void Move()
        {
            if (!hasTarget) return;
            Vector3 d = target - transform.position;
            d.y = 0;
            float distance = d.magnitude;
            if (distance < 1e-3f) return;
            // Heads straight for the target with no path search and at full speed from the first
            // frame, unlike Unity, whose agent plans a route over the baked navigation mesh and
            // accelerates up to its speed.
            transform.position += d / distance * System.Math.Min(3.5f * Time.deltaTime, distance);
            // Faces the move direction at once, whereas a Unity agent turns toward it at its
            // angular speed.
            transform.rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }
}
