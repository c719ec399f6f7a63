// Stand-in for Unity's physics as the game uses it: box colliders (bounds as axis-aligned boxes in x and y),
// rigidbodies moved by their velocity once a frame, OnTriggerEnter / OnCollisionEnter when two colliders start
// to overlap, a layer collision matrix, and Physics2D.Raycast against BoxCollider2D. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            // In this stub, bounds ignore the transform's scale and rotation, with size used as is
            // around position plus center, unlike Unity's BoxCollider.
            get { return new Bounds(transform.position + center, size); }
        }
    }

    public class BoxCollider2D : Component
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        [NonSerialized] internal Vector3 previous;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit2D
    {
        public float distance;
        public Vector2 normal;
        public BoxCollider2D collider;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            foreach (var pair in new[] { (layer1, layer2), (layer2, layer1) })
                if (ignore) ignoredLayers.Add(pair); else ignoredLayers.Remove(pair);
        }

        internal static void Reset(bool settingsToo = true)
        {
            touching.Clear();
            if (settingsToo) ignoredLayers.Clear();
        }

        internal static void Step(float dt)
        {
            List<GameObject> live = Host.objects.Where(o => o.activeInHierarchy && !o.destroyed).ToList();
            foreach (Rigidbody body in live.SelectMany(o => o.components.OfType<Rigidbody>()))
            {
                body.previous = body.transform.position;
                // In this stub, bodies get no gravity and only their set velocity moves them,
                // unlike Unity, where a Rigidbody uses gravity by default.
                body.transform.position += body.velocity * dt;
            }
            List<Collider> colliders = live.SelectMany(o => o.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider a, Collider b)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    // In this stub, pairs with a trigger go on even when neither side has a
                    // Rigidbody, while Unity sends trigger messages only when one of the two has
                    // one.
                    if (!a.isTrigger && !b.isTrigger && a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
                    if (!Overlap(a.bounds, b.bounds)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                    continue;
                }
                // a solid body stops where it touched
                foreach (Rigidbody body in new[] { a.GetComponent<Rigidbody>(), b.GetComponent<Rigidbody>() })
                    if (body != null) body.transform.position = body.previous;
                Send(a, "OnCollisionEnter", new Collision { collider = b });
                Send(b, "OnCollisionEnter", new Collision { collider = a });
            }
        }

        static void Send(Collider to, string message, object arg)
        {
            foreach (Component c in to.gameObject.components.ToList()) Host.Call(c, message, arg);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            // Only x and y are compared, so colliders apart in z still overlap in this stub,
            // unlike Unity's 3D physics.
            return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = default;
            foreach (GameObject go in Host.objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                // In this stub, only BoxCollider2D is hit, while Unity's Physics2D.Raycast hits
                // any 2D collider.
                foreach (BoxCollider2D box in go.components.OfType<BoxCollider2D>())
                {
                    Vector2 c = go.transform.position + (Vector3)box.offset;
                    Vector2 half = box.size * 0.5f;
                    float near = 0, far = distance;
                    Vector2 normal = -direction;
                    if (Slab(origin.x, direction.x, c.x - half.x, c.x + half.x, Vector2.right, ref near, ref far, ref normal)
                        && Slab(origin.y, direction.y, c.y - half.y, c.y + half.y, Vector2.up, ref near, ref far, ref normal)
                        && (!best || near < best.distance))
                        best = new RaycastHit2D { collider = box, distance = near, normal = normal };
                }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, Vector2 axis, ref float near, ref float far, ref Vector2 normal)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            if (t1 > near) { near = t1; normal = axis * -Math.Sign(d); }
            far = Math.Min(far, t2);
            return near <= far;
        }
    }
}
