// Stand-in for Unity's physics, plain: box colliders in world space (scaled, axis-aligned), bodies
// that move by their velocity and drag with no gravity, push-out from static or heavier colliders
// along x or z, trigger messages, OverlapSphere and AddExplosionForce.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r)
                        return r;
                return null;
            }
        }

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
        internal virtual (Vector3 min, Vector3 max) Bounds => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
                Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2f;
                return (c - half, c + half);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = position - explosionPosition;
            float falloff = 1f - d.magnitude / explosionRadius;
            if (falloff > 0)
                velocity += Vector3.Normalize(d) * (explosionForce * falloff * Time.fixedDeltaTime / mass);
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

        static List<Collider> All() => Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        internal static void Step(float dt)
        {
            List<Collider> all = All();
            foreach (Rigidbody rb in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
                if (!rb.isKinematic)
                {
                    rb.position += rb.velocity * dt;
                    rb.velocity *= Math.Max(0f, 1f - rb.drag * dt);
                }
            List<Collider> solid = all.Where(c => !c.isTrigger).ToList();
            foreach (Collider a in solid)
            {
                Rigidbody ra = a.attachedRigidbody;
                if (ra == null || ra.isKinematic)
                    continue;
                foreach (Collider b in solid)
                {
                    Rigidbody rbb = b.attachedRigidbody;
                    // Two moving bodies of equal mass pass through each other here, and a heavier
                    // body is never moved by a lighter one; Unity's solver moves both colliding
                    // bodies whatever their masses.
                    if (rbb == ra || (rbb != null && rbb.mass <= ra.mass))
                        continue;
                    var ba = a.Bounds;
                    var bb = b.Bounds;
                    if (!Overlap(ba, bb))
                        continue;
                    float dx = Math.Min(ba.max.x - bb.min.x, bb.max.x - ba.min.x), dz = Math.Min(ba.max.z - bb.min.z, bb.max.z - ba.min.z);
                    Vector3 ca = (ba.min + ba.max) / 2f, cb = (bb.min + bb.max) / 2f;
                    Vector3 v = ra.velocity;
                    if (dx < dz)
                    {
                        ra.position += new Vector3(ca.x < cb.x ? -dx : dx, 0, 0);
                        v.x = 0;
                    }
                    else
                    {
                        ra.position += new Vector3(0, 0, ca.z < cb.z ? -dz : dz);
                        v.z = 0;
                    }
                    ra.velocity = v;
                }
            }
            Triggers(all.Where(c => c.Live).ToList());
        }

        // Enter, Stay and Exit go to both objects while a trigger overlaps another collider and one of
        // the two has a body. A collider that is disabled or destroyed leaves without an Exit, as in Unity.
        static void Triggers(List<Collider> live)
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            var body = live.Select(c => (rb: c.attachedRigidbody, box: c.Bounds)).ToList();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && (body[i].rb != null || body[j].rb != null) && body[i].rb != body[j].rb && Overlap(body[i].box, body[j].box))
                        now.Add((live[i], live[j]));
            HashSet<(Collider, Collider)> before = pairs;
            pairs = now;
            foreach (var p in now)
                Send(p, before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in before.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live))
                Send(p, "OnTriggerExit");
        }

        static void Send((Collider a, Collider b) p, string message)
        {
            foreach (MonoBehaviour m in p.a.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Call(m, message, p.b);
            foreach (MonoBehaviour m in p.b.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Call(m, message, p.a);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            All().Where(c => c.Live).Where(c =>
            {
                var (min, max) = c.Bounds;
                Vector3 q = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return (q - position).sqrMagnitude <= radius * radius;
            }).ToArray();
    }
}
