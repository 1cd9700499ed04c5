// Stand-in for UnityEngine's 2D physics queries: box and circle colliders, CircleCast and overlap tests (no simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The collider's offset is not modelled: every shape is centred on the transform position,
    /// whereas Unity's Collider2D adds its offset property to that position.
    /// </summary>
    public class Collider2D : Behaviour
    {
        // The transform position; scale is ignored.
        internal Vector2 Center => transform.position;

        // Distance from p to the shape's surface (negative inside).
        internal virtual float SurfaceDistance(Vector2 p) => float.PositiveInfinity;

        // Ray (unit direction) against the shape grown by radius; t and the outward normal at the contact.
        internal virtual bool Cast(Vector2 origin, Vector2 dir, float radius, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = Vector2.zero;
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size { get => m_Size; set => m_Size = value; }

        /// <summary>
        /// The box always stays axis-aligned because the transform's rotation is ignored here,
        /// whereas Unity's BoxCollider2D turns with its transform.
        /// </summary>
        internal override float SurfaceDistance(Vector2 p)
        {
            Vector2 d = p - Center;
            float dx = Math.Abs(d.x) - m_Size.x / 2f;
            float dy = Math.Abs(d.y) - m_Size.y / 2f;
            float outside = new Vector2(Math.Max(dx, 0f), Math.Max(dy, 0f)).magnitude;
            return outside + Math.Min(Math.Max(dx, dy), 0f);
        }

        // Rounded box: slab test against the box grown by radius, then the corner circles.
        internal override bool Cast(Vector2 origin, Vector2 dir, float radius, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = Vector2.zero;
            Vector2 c = Center;
            Vector2 h = m_Size / 2f;
            float tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 2; i++)
            {
                float o = origin[i] - c[i];
                float e = h[i] + radius;
                if (Math.Abs(dir[i]) < 1e-12f)
                {
                    if (Math.Abs(o) > e)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-e - o) / dir[i];
                float t2 = (e - o) / dir[i];
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    axis = i;
                }
                tExit = Math.Min(tExit, t2);
            }
            if (tEnter > tExit || tExit < 0f)
            {
                return false;
            }
            float tStart = Math.Max(tEnter, 0f);
            Vector2 p = origin + dir * tStart - c;
            bool outX = Math.Abs(p.x) > h.x + 1e-4f;
            bool outY = Math.Abs(p.y) > h.y + 1e-4f;
            if (outX && outY)
            {
                // Corner region of the grown box: only the corner circle can be hit from here.
                Vector2 corner = c + new Vector2(Math.Sign(p.x) * h.x, Math.Sign(p.y) * h.y);
                if (!CircleCollider2D.RayCircle(origin, dir, corner, radius, out t))
                {
                    return false;
                }
                normal = (origin + dir * t - corner).normalized;
                return true;
            }
            if (axis < 0 || tEnter < 0f)
            {
                return false;
            }
            t = tEnter;
            normal = axis == 0 ? new Vector2(-Math.Sign(dir.x), 0f) : new Vector2(0f, -Math.Sign(dir.y));
            return true;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { get => m_Radius; set => m_Radius = value; }

        internal override float SurfaceDistance(Vector2 p) => (p - Center).magnitude - m_Radius;

        // Circle of the summed radii.
        internal override bool Cast(Vector2 origin, Vector2 dir, float radius, out float t, out Vector2 normal)
        {
            normal = Vector2.zero;
            if (!RayCircle(origin, dir, Center, m_Radius + radius, out t))
            {
                return false;
            }
            normal = (origin + dir * t - Center).normalized;
            return true;
        }

        internal static bool RayCircle(Vector2 origin, Vector2 dir, Vector2 center, float r, out float t)
        {
            t = 0f;
            Vector2 m = origin - center;
            float b = Vector2.Dot(m, dir);
            float c = Vector2.Dot(m, m) - r * r;
            if (c > 0f && b > 0f)
            {
                return false;
            }
            float disc = b * b - c;
            if (disc < 0f)
            {
                return false;
            }
            t = Math.Max(0f, -b - (float)Math.Sqrt(disc));
            return true;
        }
    }

    /// <summary>
    /// Only collider, normal and distance are filled in this stub; Unity's RaycastHit2D also gives
    /// point, centroid and fraction, and converts to bool according to whether a collider was hit.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        // Colliders count when enabled, active in the hierarchy, not destroyed and on a layer in the mask.
        private static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (Component c in Runtime.components.ToArray())
            {
                if (c is Collider2D col && !col.destroyed && col.enabled && col.gameObject.activeInHierarchy
                    && ((1 << col.gameObject.layer) & layerMask) != 0)
                {
                    yield return col;
                }
            }
        }

        // The nearest hit wins. A collider that the circle already overlaps or touches at the origin is
        // ignored, so a ball resting against a wall can move away from it.
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = default(RaycastHit2D);
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero)
            {
                return best;
            }
            float bestT = float.PositiveInfinity;
            foreach (Collider2D col in Colliders(layerMask))
            {
                // Unity instead reports such a collider as a hit at distance 0 while
                // Physics2D.queriesStartInColliders is true, which is its default.
                if (col.SurfaceDistance(origin) <= radius + 1e-5f)
                {
                    continue;
                }
                if (col.Cast(origin, dir, radius, out float t, out Vector2 normal) && t <= distance && t < bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D
                    {
                        collider = col,
                        normal = normal,
                        distance = t
                    };
                }
            }
            return best;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            var result = new List<Collider2D>();
            foreach (Collider2D col in Colliders(layerMask))
            {
                if (col.SurfaceDistance(point) <= radius)
                {
                    result.Add(col);
                }
            }
            return result.ToArray();
        }
    }
}
