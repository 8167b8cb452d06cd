// Stand-in for UnityEngine's 2D physics: box and circle colliders, a rigidbody moved by its
// velocity (no gravity), ray and shape queries against the live, enabled colliders of the masked
// layers (axis-aligned), and OnTriggerEnter2D for triggers with a rigidbody, honouring the layer
// pairs that the project settings make ignore each other.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        internal Vector2 WorldCenter
        {
            get { return transform.TransformPoint(offset); }
        }

        /// <summary>Half the extent of the axis-aligned box that bounds the collider.</summary>
        internal abstract Vector2 HalfSize { get; }

        internal virtual bool Overlaps(Vector2 center, Vector2 half)
        {
            // The box is tested axis-aligned and the object's rotation is ignored, whereas Unity
            // turns the collider with its transform.
            Vector2 c = WorldCenter, h = HalfSize;
            return Math.Abs(c.x - center.x) <= h.x + half.x && Math.Abs(c.y - center.y) <= h.y + half.y;
        }

        internal virtual bool OverlapsCircle(Vector2 center, float radius)
        {
            Vector2 c = WorldCenter, h = HalfSize;
            float dx = Math.Max(Math.Abs(center.x - c.x) - h.x, 0f);
            float dy = Math.Max(Math.Abs(center.y - c.y) - h.y, 0f);
            return dx * dx + dy * dy <= radius * radius;
        }

        internal bool Overlaps(Collider2D other)
        {
            CircleCollider2D circle = other as CircleCollider2D;
            return circle != null ? OverlapsCircle(circle.WorldCenter, circle.WorldRadius) : Overlaps(other.WorldCenter, other.HalfSize);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        internal override Vector2 HalfSize
        {
            get { return new Vector2(WorldRadius, WorldRadius); }
        }

        internal override bool Overlaps(Vector2 center, Vector2 half)
        {
            Vector2 c = WorldCenter;
            float dx = Math.Max(Math.Abs(c.x - center.x) - half.x, 0f);
            float dy = Math.Max(Math.Abs(c.y - center.y) - half.y, 0f);
            return dx * dx + dy * dy <= WorldRadius * WorldRadius;
        }

        internal override bool OverlapsCircle(Vector2 center, float otherRadius)
        {
            float r = WorldRadius + otherRadius;
            Vector2 d = WorldCenter - center;
            return d.x * d.x + d.y * d.y <= r * r;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public float fraction { get; set; }
    }

    public static class Physics2D
    {
        internal static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (Collider2D c in StandIn.Host.LiveComponents<Collider2D>())
            {
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                    yield return c;
            }
        }

        /// <summary>The first collider along the ray; one that holds the origin is hit at fraction 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            Vector3 dir = ((Vector3)direction).normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                // Circles are hit as their bounding square here, so a ray can hit the corners
                // outside the circle, whereas Unity tests the circle itself.
                Vector2 center = c.WorldCenter, half = c.HalfSize;
                float tMin = 0f, tMax = distance;
                if (!Slab(origin.x, dir.x, center.x - half.x, center.x + half.x, ref tMin, ref tMax)
                    || !Slab(origin.y, dir.y, center.y - half.y, center.y + half.y, ref tMin, ref tMax))
                    continue;
                if (tMin < bestT)
                {
                    bestT = tMin;
                    best.collider = c;
                    best.fraction = distance > 0f ? tMin / distance : 0f;
                }
            }
            return best;
        }

        private static bool Slab(float origin, float dir, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(dir) < 1e-7f)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }

        /// <summary>The colliders that the box touches where it stands; the scripts cast with distance 0 only.</summary>
        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            int count = 0;
            foreach (Collider2D c in Colliders(layerMask))
            {
                // Angle, direction and distance are ignored, so only overlaps at origin are found,
                // whereas Unity sweeps the box along direction for distance.
                if (count < results.Length && c.Overlaps(origin, size / 2f))
                    results[count++] = new RaycastHit2D { collider = c };
            }
            return count;
        }

        /// <summary>The colliders that the circle touches where it stands; the scripts cast with distance 0 only.</summary>
        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            int count = 0;
            foreach (Collider2D c in Colliders(layerMask))
            {
                // Direction and distance are ignored here as well, whereas Unity sweeps the circle
                // along direction.
                if (count < results.Length && c.OverlapsCircle(origin, radius))
                    results[count++] = new RaycastHit2D { collider = c };
            }
            return count;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return StandIn.ProjectSettings.IgnoresCollision(layer1, layer2);
        }

        private static readonly HashSet<long> touching = new HashSet<long>();

        /// <summary>One physics step: bodies move by their velocity, then new trigger contacts are sent.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in StandIn.Host.LiveComponents<Rigidbody2D>())
            {
                if (body.bodyType != RigidbodyType2D.Static)
                    body.transform.position += (Vector3)(body.velocity * deltaTime);
            }
            List<Collider2D> colliders = new List<Collider2D>(Colliders(-1));
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isActiveAndEnabled || !b.isActiveAndEnabled)
                        continue;
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (!(a.isTrigger || b.isTrigger) || (bodyA == null && bodyB == null) || bodyA == bodyB
                        || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || !a.Overlaps(b))
                        continue;
                    long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
                    now.Add(key);
                    if (touching.Contains(key))
                        continue;
                    // Only OnTriggerEnter2D is sent, whereas Unity also sends OnTriggerStay2D,
                    // OnTriggerExit2D and the collision messages, none of which this step sends.
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        internal static void Clear()
        {
            touching.Clear();
        }
    }
}
