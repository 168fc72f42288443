// Stand-in for the game engine's physics: box colliders, plain rigid bodies, rays, overlaps,
// triggers and contacts. Only what the scripts in src/ and the example host call; not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        // A unit box scaled and turned by its transform.
        internal virtual Vector3 half { get { return Abs(transform.lossyScale * 0.5f); } }
        internal virtual Quaternion turn { get { return transform.rotation; } }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    /// <summary>
    /// There is no size or center here: the box is always the unit box of the transform's scale,
    /// whereas the engine's BoxCollider has both fields.
    /// </summary>
    public class BoxCollider : Collider { }

    // An upright box 1 wide and 2 high, scaled.
    public class CharacterController : Collider
    {
        public bool isGrounded;
        internal override Vector3 half { get { return Vector3.Scale(Abs(transform.lossyScale), new Vector3(0.5f, 1, 0.5f)); } }
        internal override Quaternion turn { get { return Quaternion.identity; } }

        /// <summary>
        /// Returns nothing here, whereas the engine's Move returns CollisionFlags; slope limit and
        /// step offset are not used.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled)
            {
                return;
            }
            transform.position += motion;
            isGrounded = false;
            foreach (Collider other in Physics.Colliders(-1))
            {
                if (Physics.Touches(this, other) && Physics.Overlap(this, other, out Vector3 n, out float depth))
                {
                    transform.position += n * depth;
                    isGrounded |= n.y > 0.5f;
                }
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public bool useGravity = true, isKinematic, freezeRotation;

        public void MovePosition(Vector3 position) { transform.position = position; }
        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
        /// <summary>
        /// Turns the torque into angular velocity by dividing by mass, whereas the engine uses the
        /// body's inertia tensor.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForce(force);
            angularVelocity += Vector3.Cross(position - transform.position, force) / mass * Time.fixedDeltaTime;
        }
        // The engine tilts the push upward by moving the centre down by upwardsModifier.
        public void AddExplosionForce(float force, Vector3 centre, float radius, float upwardsModifier = 0)
        {
            float distance = Vector3.Distance(transform.position, centre);
            if (distance < radius)
            {
                AddForce((transform.position - (centre + Vector3.down * upwardsModifier)).normalized * force * (1 - distance / radius));
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        internal static HashSet<(Component, Component)> ignored = new HashSet<(Component, Component)>();
        static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static void IgnoreCollision(Collider a, Collider b) { ignored.Add((a, b)); ignored.Add((b, a)); }

        internal static IEnumerable<T> All<T>() where T : Component
        {
            foreach (GameObject o in Engine.objects.ToArray())
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (c is T t && c != null && c.enabled)
                    {
                        yield return t;
                    }
                }
            }
        }

        internal static List<Collider> Colliders(int mask)
        {
            var found = new List<Collider>();
            foreach (Collider c in All<Collider>())
            {
                if ((mask & (1 << c.gameObject.layer)) != 0)
                {
                    found.Add(c);
                }
            }
            return found;
        }

        static bool Under(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
            {
                if (t == root)
                {
                    return true;
                }
            }
            return false;
        }

        // Whether a body's collider a may be pushed out of b: both solid, not one object, not ignored.
        internal static bool Touches(Component a, Component b)
        {
            return !Under(b.transform, a.transform) && !Under(a.transform, b.transform) && !ignored.Contains((a, b))
                && !(a is Collider ca && ca.isTrigger) && !(b is Collider cb && cb.isTrigger)
                && !(a is Collider2D da && da.isTrigger) && !(b is Collider2D db && db.isTrigger);
        }

        static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        static Vector3 Axis(int i) { return i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward; }

        // Separating axes of the two boxes' faces: the shortest way to push a out of b.
        internal static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth)
        {
            normal = Vector3.zero;
            depth = float.MaxValue;
            Vector3 ha = a.half, hb = b.half, d = a.transform.position - b.transform.position;
            Quaternion ra = a.turn, rb = b.turn;
            for (int i = 0; i < 6; i++)
            {
                Vector3 axis = i < 3 ? ra * Axis(i) : rb * Axis(i - 3);
                float reach = 0, distance = Vector3.Dot(d, axis);
                for (int k = 0; k < 3; k++)
                {
                    reach += Math.Abs(Vector3.Dot(axis, ra * Axis(k))) * At(ha, k) + Math.Abs(Vector3.Dot(axis, rb * Axis(k))) * At(hb, k);
                }
                float overlap = reach - Math.Abs(distance);
                if (overlap <= 0)
                {
                    return false;
                }
                if (overlap < depth)
                {
                    depth = overlap;
                    normal = distance < 0 ? -axis : axis;
                }
            }
            return true;
        }

        /// <summary>
        /// The default mask of -1 takes every layer, while the engine's default skips the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // The nearest collider on the mask, not one that holds the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                Quaternion back = Quaternion.Inverse(c.turn);
                Vector3 o = back * (origin - c.transform.position), d = back * direction, h = c.half;
                float enter = float.MinValue, exit = float.MaxValue;
                int face = -1;
                bool inside = true, miss = false;
                for (int i = 0; i < 3; i++)
                {
                    inside &= Math.Abs(At(o, i)) < At(h, i);
                    if (Math.Abs(At(d, i)) < 1e-8f)
                    {
                        miss |= Math.Abs(At(o, i)) > At(h, i);
                        continue;
                    }
                    float t1 = (-At(h, i) - At(o, i)) / At(d, i), t2 = (At(h, i) - At(o, i)) / At(d, i);
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        face = i;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (inside || miss || face < 0 || enter > exit || enter < 0 || enter > maxDistance || (hitInfo.collider != null && enter >= hitInfo.distance))
                {
                    continue;
                }
                hitInfo = new RaycastHit
                {
                    point = origin + direction * enter,
                    normal = c.turn * Axis(face) * (At(d, face) > 0 ? -1 : 1),
                    distance = enter,
                    collider = c
                };
            }
            return hitInfo.collider != null;
        }

        // Every collider on the mask that comes within the radius of the centre.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).FindAll(c =>
            {
                Vector3 o = Quaternion.Inverse(c.turn) * (position - c.transform.position), h = c.half;
                return (o - new Vector3(Mathf.Clamp(o.x, -h.x, h.x), Mathf.Clamp(o.y, -h.y, h.y), Mathf.Clamp(o.z, -h.z, h.z))).magnitude <= radius;
            }).ToArray();
        }

        static Rigidbody Body(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody b = t.GetComponent<Rigidbody>();
                if (b != null)
                {
                    return b;
                }
            }
            return null;
        }

        // One physics step, after each round of FixedUpdate.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var colliders = Colliders(-1);
            foreach (Rigidbody b in All<Rigidbody>())
            {
                if (b.isKinematic)
                {
                    continue;
                }
                if (b.useGravity)
                {
                    b.velocity += gravity * dt;
                }
                b.transform.position += b.velocity * dt;
                if (!b.freezeRotation && b.angularVelocity.magnitude > 0)
                {
                    b.transform.rotation = Quaternion.AngleAxis(b.angularVelocity.magnitude * dt * Mathf.Rad2Deg, b.angularVelocity) * b.transform.rotation;
                }
                foreach (Collider mine in b.GetComponentsInChildren<Collider>())
                {
                    foreach (Collider other in colliders)
                    {
                        if (!mine.enabled || !Touches(mine, other) || !Overlap(mine, other, out Vector3 n, out float depth))
                        {
                            continue;
                        }
                        Rigidbody o = Body(other);
                        if (o == null || o.isKinematic || o == b)
                        {
                            b.transform.position += n * depth;
                            b.velocity -= n * Math.Min(0, Vector3.Dot(b.velocity, n));
                            continue;
                        }
                        // Two bodies push apart and share their speeds along that way by their masses.
                        float total = b.mass + o.mass, vb = Vector3.Dot(b.velocity, n), vo = Vector3.Dot(o.velocity, n);
                        b.transform.position += n * depth * (o.mass / total);
                        o.transform.position -= n * depth * (b.mass / total);
                        if (vb < vo)
                        {
                            float shared = (b.mass * vb + o.mass * vo) / total;
                            b.velocity += n * (shared - vb);
                            o.velocity += n * (shared - vo);
                        }
                    }
                }
            }
            var now = new HashSet<(Component, Component)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // This fires for any overlapping pair that includes a trigger, with or without
                    // bodies, and only OnTriggerEnter is sent; the engine needs a Rigidbody or
                    // CharacterController on one side and also sends OnTriggerStay, OnTriggerExit
                    // and collision messages.
                    if ((a.isTrigger || b.isTrigger) && !ignored.Contains((a, b)) && a.gameObject != b.gameObject && Overlap(a, b, out Vector3 n, out float d))
                    {
                        Begin(now, touching, a, b, "OnTriggerEnter");
                    }
                }
            }
            touching = now;
            Physics2D.Step();
        }

        // Sends the message to both objects when the pair was not together in the step before.
        internal static void Begin(HashSet<(Component, Component)> now, HashSet<(Component, Component)> before, Component a, Component b, string message)
        {
            now.Add((a, b));
            if (!before.Contains((a, b)))
            {
                Engine.SendTo(a.gameObject, message, b);
                Engine.SendTo(b.gameObject, message, a);
            }
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        internal virtual Vector2 half { get { return Vector2.zero; } }
    }

    public class BoxCollider2D : Collider2D
    {
        /// <summary>
        /// There is no offset field, whereas the engine's box has one; here the box is always
        /// centred on the transform.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 half
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
        }
    }

    /// <summary>
    /// This body has no velocity or gravity, and Physics2D.Step never moves it, so only
    /// MovePosition moves it, unlike the engine's dynamic body.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public bool freezeRotation;

        // Puts the body there, then pushes it out of solid colliders that have no body.
        public void MovePosition(Vector2 position)
        {
            // Moves the body at once, whereas the engine's MovePosition takes effect in the next
            // physics step.
            transform.position = new Vector3(position.x, position.y, transform.position.z);
            foreach (Collider2D mine in GetComponentsInChildren<Collider2D>())
            {
                foreach (Collider2D other in Physics.All<Collider2D>())
                {
                    Vector2 gap = Physics2D.Gap(mine, other);
                    if (gap.x < 0 && gap.y < 0 && Physics.Touches(mine, other) && other.GetComponent<Rigidbody2D>() == null)
                    {
                        float side = gap.x > gap.y ? mine.transform.position.x - other.transform.position.x : mine.transform.position.y - other.transform.position.y;
                        Vector3 push = gap.x > gap.y ? new Vector3(-gap.x, 0, 0) : new Vector3(0, -gap.y, 0);
                        transform.position += push * Mathf.Sign(side);
                    }
                }
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>(), contacts = new HashSet<(Component, Component)>();

        // false makes the pair touch again.
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
        {
            if (ignore)
            {
                Physics.ignored.Add((a, b));
                Physics.ignored.Add((b, a));
            }
            else
            {
                Physics.ignored.Remove((a, b));
                Physics.ignored.Remove((b, a));
            }
        }

        // The space between two boxes along x and y; negative where they overlap.
        internal static Vector2 Gap(Collider2D a, Collider2D b)
        {
            Vector2 d = a.transform.position - b.transform.position;
            return new Vector2(Math.Abs(d.x) - a.half.x - b.half.x, Math.Abs(d.y) - a.half.y - b.half.y);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D { distance = distance };
            direction = direction.normalized;
            foreach (Collider2D c in Physics.All<Collider2D>())
            {
                Vector2 o = origin - (Vector2)c.transform.position, h = c.half;
                // Skips a collider that holds the origin, whereas the engine by default reports
                // that collider.
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (Math.Abs(o.x) < h.x && Math.Abs(o.y) < h.y))
                {
                    continue;
                }
                float enter = 0, exit = float.MaxValue;
                bool miss = false;
                for (int i = 0; i < 2; i++)
                {
                    float p = i == 0 ? o.x : o.y, d = i == 0 ? direction.x : direction.y, e = i == 0 ? h.x : h.y;
                    if (Math.Abs(d) < 1e-8f)
                    {
                        miss |= Math.Abs(p) > e;
                        continue;
                    }
                    enter = Math.Max(enter, Math.Min((-e - p) / d, (e - p) / d));
                    exit = Math.Min(exit, Math.Max((-e - p) / d, (e - p) / d));
                }
                if (!miss && enter <= exit && enter <= best.distance)
                {
                    best = new RaycastHit2D { collider = c, point = origin + direction * enter, distance = enter };
                }
            }
            return best;
        }

        // Triggers that begin to overlap, and solid boxes with a body that overlap or touch.
        internal static void Step()
        {
            var all = new List<Collider2D>(Physics.All<Collider2D>());
            var nowTouching = new HashSet<(Component, Component)>();
            var nowContacts = new HashSet<(Component, Component)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Vector2 gap = Gap(a, b);
                    if (a.gameObject == b.gameObject || Physics.ignored.Contains((a, b)))
                    {
                        continue;
                    }
                    if ((a.isTrigger || b.isTrigger) && gap.x < 0 && gap.y < 0)
                    {
                        Physics.Begin(nowTouching, touching, a, b, "OnTriggerEnter2D");
                    }
                    else if (!a.isTrigger && !b.isTrigger && gap.x <= 0.01f && gap.y <= 0.01f
                        && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null))
                    {
                        nowContacts.Add((a, b));
                        // The other Collider2D is passed, whereas the engine passes a Collision2D;
                        // OnCollisionEnter2D is never sent here.
                        Engine.SendTo(a.gameObject, "OnCollisionStay2D", b);
                        Engine.SendTo(b.gameObject, "OnCollisionStay2D", a);
                    }
                }
            }
            foreach ((Component a, Component b) in contacts)
            {
                if (!nowContacts.Contains((a, b)) && a != null && b != null)
                {
                    Engine.SendTo(a.gameObject, "OnCollisionExit2D", b);
                    Engine.SendTo(b.gameObject, "OnCollisionExit2D", a);
                }
            }
            touching = nowTouching;
            contacts = nowContacts;
        }
    }

    // Moves straight toward its destination at its speed each frame, stopping there.
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public Vector3 velocity;
        Vector3 destination;
        bool going;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            going = true;
            return true;
        }

        /// <summary>
        /// There is no acceleration, no turning toward the way of travel and no path around
        /// obstacles, unlike the engine's agent.
        /// </summary>
        void Update()
        {
            Vector3 way = going ? destination - transform.position : Vector3.zero;
            Vector3 move = Vector3.ClampMagnitude(way, speed * Time.deltaTime);
            transform.position += move;
            velocity = move / Time.deltaTime;
        }
    }
}
