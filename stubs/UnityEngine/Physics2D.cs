// Stand-in for Unity's 2D physics (Rigidbody2D, BoxCollider2D, Physics2D). Not Box2D: bodies fall
// under gravity each fixed step and are stopped by solid boxes they land on; OnCollisionEnter2D
// when two solid boxes begin to touch, OnTriggerEnter2D when a trigger begins to overlap a box;
// raycasts against boxes on the mask's layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
    }

    public class Collider2D : Component
    {
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                // The box stays axis-aligned whatever the transform's rotation, unlike Unity's
                // BoxCollider2D, which turns with it.
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        private const float Touch = 0.01f;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        private static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();

        private static List<Collider2D> Colliders()
        {
            return Engine.ActiveObjects().SelectMany(g => g.m_components.OfType<Collider2D>()).ToList();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var end = new Vector2(origin.x + direction.x * distance, origin.y + direction.y * distance);
            // Returns the first box hit in collider list order, not the nearest along the ray as
            // Unity does.
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                if (SegmentHits(origin, new Vector2(end.x - origin.x, end.y - origin.y), b)) return new RaycastHit2D { collider = c };
            }
            return new RaycastHit2D();
        }

        private static bool SegmentHits(Vector2 p, Vector2 d, Bounds b)
        {
            double t0 = 0, t1 = 1;
            var min = b.min; var max = b.max;
            for (int axis = 0; axis < 2; axis++)
            {
                double o = axis == 0 ? p.x : p.y, dir = axis == 0 ? d.x : d.y;
                double lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(dir) < 1e-9) { if (o < lo || o > hi) return false; continue; }
                double a = (lo - o) / dir, c = (hi - o) / dir;
                t0 = Math.Max(t0, Math.Min(a, c));
                t1 = Math.Min(t1, Math.Max(a, c));
                if (t0 > t1) return false;
            }
            return true;
        }

        internal static void Simulate(float dt)
        {
            var colliders = Colliders();
            foreach (var body in colliders.Select(c => c.GetComponent<Rigidbody2D>()).Where(r => r != null).Distinct().ToList())
                Move(body, colliders, dt);
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i]; var b = colliders[j];
                    if (a.gameObject == b.gameObject) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Trigger pairs pass even with no Rigidbody2D on either side, whereas Unity
                    // sends trigger messages only when one of the two has a Rigidbody2D.
                    if (!trigger && a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    if (!Overlap(a.bounds, b.bounds, trigger ? 0 : -Touch)) continue;
                    now.Add((a, b));
                    if (!s_touching.Contains((a, b))) entered.Add((a, b));
                }
            s_touching = now;
            foreach (var (a, b) in entered)
            {
                if (a.IsDead || b.IsDead) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    var points = ContactPoints(a.bounds, b.bounds);
                    Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = points });
                    Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = points });
                }
            }
        }

        private static void Send(GameObject go, string message, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (var b in go.m_components.OfType<MonoBehaviour>().ToList()) b.Message(message, arg);
        }

        private static bool Overlap(Bounds a, Bounds b, float margin)
        {
            return a.min.x < b.max.x + margin && b.min.x < a.max.x + margin
                && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;
        }

        /// <summary>Falls under gravity; a solid box under (or, with inverted gravity, over) the body stops it.</summary>
        private static void Move(Rigidbody2D body, List<Collider2D> colliders, float dt)
        {
            var box = body.GetComponent<Collider2D>();
            var before = box.bounds;
            var v = body.velocity;
            // Only gravity.y is applied and gravity.x is ignored, unlike Unity, which applies both
            // components.
            v.y += gravity.y * body.gravityScale * dt;
            var t = body.transform;
            t.position = t.position + new Vector3(v.x * dt, v.y * dt, 0);
            foreach (var other in colliders)
            {
                if (other.isTrigger || other.gameObject == body.gameObject) continue;
                var now = box.bounds; var o = other.bounds;
                if (!Overlap(now, o, 0)) continue;
                if (v.y <= 0 && before.min.y >= o.max.y - Touch)
                {
                    t.position = t.position + new Vector3(0, o.max.y - now.min.y, 0);
                    v.y = 0;
                }
                else if (v.y >= 0 && before.max.y <= o.min.y + Touch)
                {
                    t.position = t.position + new Vector3(0, o.min.y - now.max.y, 0);
                    v.y = 0;
                }
            }
            body.velocity = v;
        }

        /// <summary>The two ends of the edge where the boxes meet: b's top or bottom, or b's left side.</summary>
        private static ContactPoint2D[] ContactPoints(Bounds a, Bounds b)
        {
            float left = Math.Max(a.min.x, b.min.x), right = Math.Min(a.max.x, b.max.x);
            float bottom = Math.Max(a.min.y, b.min.y), top = Math.Min(a.max.y, b.max.y);
            Vector2 p1, p2;
            if (top - bottom <= right - left)
            {
                float y = a.center.y > b.center.y ? b.max.y : b.min.y;
                p1 = new Vector2(left, y); p2 = new Vector2(right, y);
            }
            else
            {
                float x = a.center.x < b.center.x ? b.min.x : b.max.x;
                p1 = new Vector2(x, bottom); p2 = new Vector2(x, top);
            }
            return new[] { new ContactPoint2D { point = p1 }, new ContactPoint2D { point = p2 } };
        }
    }
}
