// Stand-in for Unity's 2D physics, plain: a Rigidbody2D moves each fixed step (velocity, MovePosition); a body's
// CircleCollider2D that newly overlaps another enabled collider (circle, or polygon points in world space) sends
// OnTriggerEnter2D (either is a trigger) or OnCollisionEnter2D (neither is; a body stops on a collider without a body) to both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Bodies here get no gravity, drag or mass; Unity pulls a dynamic body down by default.
        /// </summary>
        public Vector2 velocity;
        [NonSerialized] internal Vector2? target;
        public void MovePosition(Vector2 position) => target = position;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            var bodies = Engine.objects.Where(g => g.live).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToArray();
            foreach (var b in bodies)
            {
                var t = b.transform;
                if (b.target.HasValue)
                    t.position = new Vector3(b.target.Value.x, b.target.Value.y, t.position.z);
                else if (b.velocity.x != 0 || b.velocity.y != 0)
                    t.position = t.position + (Vector3)(b.velocity * dt);
                b.target = null;
            }
            var all = Engine.objects.Where(g => g.live).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Only circles whose object has a body start a test, so two polygons never touch here,
            // unlike Unity, which tests every pair of shapes.
            foreach (var a in all.OfType<CircleCollider2D>().Where(c => c.GetComponent<Rigidbody2D>() != null))
                foreach (var b in all)
                    if (b.gameObject != a.gameObject && !now.Contains((b, a)) && Overlap(a, b))
                        now.Add((a, b));
            var fresh = now.Where(p => !overlaps.Contains(p) && !overlaps.Contains((p.Item2, p.Item1))).ToArray();
            overlaps = now;
            foreach (var (a, b) in fresh)
            {
                if (!a.gameObject.live || !b.gameObject.live)
                    continue;
                if (a.isTrigger || b.isTrigger)
                {
                    a.SendMessage("OnTriggerEnter2D", b);
                    b.SendMessage("OnTriggerEnter2D", a);
                    continue;
                }
                // The only response here is stopping a body that hits a bodiless collider; Unity
                // also bounces or pushes, and here two bodies keep their velocities.
                if (b.GetComponent<Rigidbody2D>() == null)
                    a.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, collider = b });
                b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, collider = a });
            }
        }

        static float Radius(CircleCollider2D c)
        {
            var s = c.transform.lossyScale;
            return c.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        static bool Overlap(CircleCollider2D a, Collider2D b)
        {
            Vector2 centre = a.transform.position;
            float r = Radius(a);
            if (b is CircleCollider2D c)
                return ((Vector2)c.transform.position - centre).magnitude <= r + Radius(c);
            if (!(b is PolygonCollider2D p) || p.points.Length < 3)
                return false;
            var pts = p.points.Select(q => (Vector2)p.transform.TransformPoint(q)).ToArray();
            bool inside = false;
            for (int i = 0, j = pts.Length - 1; i < pts.Length; j = i++)
            {
                Vector2 u = pts[i], v = pts[j];
                if ((u.y > centre.y) != (v.y > centre.y) && centre.x < (v.x - u.x) * (centre.y - u.y) / (v.y - u.y) + u.x)
                    inside = !inside;
                if (SegmentDistance(centre, u, v) <= r)
                    return true;
            }
            return inside;
        }

        static float SegmentDistance(Vector2 p, Vector2 u, Vector2 v)
        {
            Vector2 d = v - u;
            float len = d.x * d.x + d.y * d.y;
            float t = len == 0 ? 0 : Math.Clamp(((p.x - u.x) * d.x + (p.y - u.y) * d.y) / len, 0, 1);
            return (p - (u + d * t)).magnitude;
        }
    }
}
