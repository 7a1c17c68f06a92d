// Stand-in of the Unity engine, written for this project from what its scripts call (not Unity's
// code): plain physics with sphere colliders, bodies that move by their velocity, trigger messages
// and queries. No gravity and no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>
        /// The body's mass is 1.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) =>
            velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;

        public void MovePosition(Vector3 position) => this.position = position;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> _ignored = new HashSet<(int, int)>();
        static HashSet<(SphereCollider, SphereCollider)> _touching = new HashSet<(SphereCollider, SphereCollider)>();

        /// <summary>
        /// The host's part, as the project's layer settings: the two layers send each other no
        /// trigger messages.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            _ignored.Add((layer1, layer2));
            _ignored.Add((layer2, layer1));
        }

        static List<SphereCollider> Colliders(int layerMask = ~0) => PlayerLoop.Objects.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
            .SelectMany(g => g.Components.OfType<SphereCollider>()).Where(c => c.enabled).ToList();

        static bool Live(Collider c) => c.enabled && c.gameObject.activeInHierarchy;

        /// <summary>
        /// Moves each body by its velocity, drag slowing it, then sends OnTriggerEnter to both
        /// objects of each pair that has just started to overlap where one is a trigger.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in PlayerLoop.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<Rigidbody>()).ToList())
            {
                body.velocity *= Mathf.Clamp01(1 - body.drag * dt);
                body.position += body.velocity * dt;
            }
            List<SphereCollider> all = Colliders();
            var touching = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    SphereCollider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && !_ignored.Contains((a.gameObject.layer, b.gameObject.layer))
                        && (a.transform.position - b.transform.position).magnitude <= a.radius + b.radius)
                        touching.Add((a, b));
                }
            foreach (var (a, b) in touching.Where(p => !_touching.Contains(p)).ToList())
                if (Live(a) && Live(b))
                {
                    Send(a, b);
                    Send(b, a);
                }
            _touching = touching;
        }

        static void Send(Collider to, Collider other)
        {
            foreach (MonoBehaviour m in to.gameObject.Components.OfType<MonoBehaviour>().ToList())
                PlayerLoop.Call(m, "OnTriggerEnter", other);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => (c.transform.position - position).magnitude <= radius + c.radius).ToArray();

        /// <summary>
        /// An axis-aligned box, on every layer.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => Colliders().Where(c =>
        {
            Vector3 d = c.transform.position - center;
            var outside = new Vector3(Mathf.Max(Mathf.Abs(d.x) - halfExtents.x, 0), Mathf.Max(Mathf.Abs(d.y) - halfExtents.y, 0), Mathf.Max(Mathf.Abs(d.z) - halfExtents.z, 0));
            return outside.magnitude <= c.radius;
        }).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        /// <summary>
        /// The nearest sphere along the ray; a sphere around the origin is hit at distance 0.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 d = direction.normalized;
            if (d == Vector3.zero)
                return false;
            foreach (SphereCollider c in Colliders(layerMask))
            {
                Vector3 m = origin - c.transform.position;
                float b = Vector3.Dot(m, d), k = m.sqrMagnitude - c.radius * c.radius;
                if ((k > 0 && b > 0) || b * b - k < 0)
                    continue;
                float t = Mathf.Max(0, -b - Mathf.Sqrt(b * b - k));
                if (t > maxDistance || t >= hitInfo.distance)
                    continue;
                Vector3 point = origin + d * t;
                hitInfo = new RaycastHit { point = point, normal = (point - c.transform.position).normalized, distance = t, collider = c };
            }
            return hitInfo.collider != null;
        }
    }
}
