// Stand-in for the Unity engine's 2D physics, kept plain: axis-aligned box colliders, overlap and ray
// queries by layer mask, and a physics step in which bodies gain gravity, move by their velocity and
// are pushed out of the colliders that have no Rigidbody2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>World box: position + offset +- size / 2.</summary>
        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            // The box ignores the transform's rotation and scale, unlike Unity, whose box collider
            // turns and stretches with its transform.
            Vector2 centre = (Vector2)transform.position + offset;
            min = centre - size / 2f;
            max = centre + size / 2f;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        /// <summary>
        /// A body sleeps only when Sleep is called and wakes only through WakeUp, unlike Unity,
        /// which sleeps and wakes bodies on its own.
        /// </summary>
        private bool sleeping;

        public void WakeUp() { sleeping = false; }
        public void Sleep() { sleeping = true; }

        internal bool IsSleeping() { return sleeping; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        internal float distance;
    }

    public static class Physics2D
    {
        private const float Gravity = 9.81f;
        private const float Skin = 1e-4f;

        private static IEnumerable<BoxCollider2D> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (BoxCollider2D c in Colliders(layerMask))
            {
                c.Bounds(out Vector2 min, out Vector2 max);
                float dx = Math.Max(min.x - point.x, Math.Max(0, point.x - max.x));
                float dy = Math.Max(min.y - point.y, Math.Max(0, point.y - max.y));
                if (dx * dx + dy * dy <= radius * radius)
                    return c;
            }
            return null;
        }

        /// <summary>An angle of 90 or -90 degrees swaps the box's sides.</summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            // Angles are rounded to a multiple of 90, so 30 acts as 0 and 60 as 90, unlike Unity,
            // which tests the box turned by the exact angle.
            if (Math.Abs(Math.Round(angle / 90f)) % 2 == 1)
                size = new Vector2(size.y, size.x);
            Vector2 half = size / 2f;
            foreach (BoxCollider2D c in Colliders(layerMask))
            {
                c.Bounds(out Vector2 min, out Vector2 max);
                if (point.x + half.x > min.x && point.x - half.x < max.x && point.y + half.y > min.y && point.y - half.y < max.y)
                    return c;
            }
            return null;
        }

        /// <summary>The nearest box along the ray; a box holding the origin is hit at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            Vector2 d = direction.normalized;
            foreach (BoxCollider2D c in Colliders(layerMask))
            {
                c.Bounds(out Vector2 min, out Vector2 max);
                float enter = 0f, leave = distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref enter, ref leave) || !Slab(origin.y, d.y, min.y, max.y, ref enter, ref leave))
                    continue;
                if (best.collider == null || enter < best.distance)
                    best = new RaycastHit2D { collider = c, distance = enter };
            }
            return best;
        }

        private static bool Slab(float origin, float d, float min, float max, ref float enter, ref float leave)
        {
            if (Math.Abs(d) < 1e-6f)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / d, t2 = (max - origin) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            leave = Math.Min(leave, Math.Max(t1, t2));
            return enter <= leave;
        }

        /// <summary>
        /// One physics step. A body pushed into a collider by its own move is stopped on that axis;
        /// one that a collider moved into is pushed out along the shallower axis. Either way that
        /// velocity component becomes 0.
        /// </summary>
        internal static void Step()
        {
            // Only colliders without a Rigidbody2D push bodies out, so two dynamic bodies pass
            // through each other here, unlike Unity, where they collide.
            List<BoxCollider2D> statics = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.IsSleeping())
                    continue;
                Vector2 v = body.velocity;
                if (!body.isKinematic)
                    v.y -= Gravity * body.gravityScale * Time.fixedDeltaTime;
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                Transform t = body.transform;
                if (body.isKinematic || own == null || !own.enabled)
                {
                    t.position = t.position + (Vector3)(v * Time.fixedDeltaTime);
                    body.velocity = v;
                    continue;
                }
                List<BoxCollider2D> before = statics.Where(c => Overlap(own, c, out _, out _)).ToList();
                t.position = t.position + new Vector3(v.x * Time.fixedDeltaTime, 0, 0);
                foreach (BoxCollider2D c in statics.Except(before))
                    if (Overlap(own, c, out float ox, out _))
                    {
                        t.position = t.position + new Vector3(Side(own, c, true) * ox, 0, 0);
                        v.x = 0;
                    }
                t.position = t.position + new Vector3(0, v.y * Time.fixedDeltaTime, 0);
                foreach (BoxCollider2D c in statics.Except(before))
                    if (Overlap(own, c, out _, out float oy))
                    {
                        t.position = t.position + new Vector3(0, Side(own, c, false) * oy, 0);
                        v.y = 0;
                    }
                foreach (BoxCollider2D c in before)
                    if (Overlap(own, c, out float ox, out float oy))
                    {
                        if (ox < oy)
                        {
                            t.position = t.position + new Vector3(Side(own, c, true) * ox, 0, 0);
                            v.x = 0;
                        }
                        else
                        {
                            t.position = t.position + new Vector3(0, Side(own, c, false) * oy, 0);
                            v.y = 0;
                        }
                    }
                body.velocity = v;
            }
        }

        private static bool Overlap(BoxCollider2D a, BoxCollider2D b, out float ox, out float oy)
        {
            a.Bounds(out Vector2 amin, out Vector2 amax);
            b.Bounds(out Vector2 bmin, out Vector2 bmax);
            ox = Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x);
            oy = Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y);
            return ox > Skin && oy > Skin;
        }

        /// <summary>+1 or -1: the way from the collider's centre to the body's.</summary>
        private static float Side(BoxCollider2D body, BoxCollider2D c, bool xAxis)
        {
            body.Bounds(out Vector2 amin, out Vector2 amax);
            c.Bounds(out Vector2 bmin, out Vector2 bmax);
            float a = xAxis ? amin.x + amax.x : amin.y + amax.y;
            float b = xAxis ? bmin.x + bmax.x : bmin.y + bmax.y;
            return a >= b ? 1f : -1f;
        }
    }
}
