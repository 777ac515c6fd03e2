// Stand-in for Unity's 3D physics, as far as the game uses it: box colliders, trigger enter events
// and raycasts against axis-aligned world boxes (centre and size scaled, rotation ignored). Leaves
// out rigidbody motion, collisions, gravity, other collider shapes and OnTriggerStay/Exit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        internal virtual bool WorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = default(Vector3);
            return false;
        }

        internal bool Live { get { return this != null && m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position + Vector3.Scale(center, s);
            Vector3 h = Vector3.Scale(size, s) * 0.5f;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            min = c - h;
            max = c + h;
            return true;
        }
    }

    /// Marks an object (and its children's colliders) as a body for trigger events; nothing moves it.
    public class Rigidbody : Component
    {
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "UI", 5 }, { "Cannon", 8 }, { "Obs", 9 },
        };

        public static int NameToLayer(string layerName)
        {
            int layer;
            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics
    {
        // Pairs that overlapped in the last step, so OnTriggerEnter is sent once per new overlap.
        static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

        struct Box
        {
            public Collider c;
            public Vector3 min, max;
            public bool body;
        }

        static List<Box> LiveBoxes()
        {
            var boxes = new List<Box>();
            foreach (Collider c in EngineLoop.LiveComponents<Collider>())
            {
                Box b = new Box { c = c };
                if (!c.Live || !c.WorldBox(out b.min, out b.max)) continue;
                b.body = c.GetComponentInParent<Rigidbody>() != null;
                boxes.Add(b);
            }
            return boxes;
        }

        /// Called by EngineLoop.Step at the end of each frame.
        internal static void Step()
        {
            List<Box> boxes = LiveBoxes();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Box a = boxes[i], b = boxes[j];
                    if (!a.c.isTrigger && !b.c.isTrigger) continue;
                    if (!a.body && !b.body) continue;
                    if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y
                        || a.min.z > b.max.z || b.min.z > a.max.z) continue;
                    now.Add((a.c, b.c));
                    if (!overlapping.Contains((a.c, b.c)) && !overlapping.Contains((b.c, a.c))) entered.Add((a.c, b.c));
                }
            }
            overlapping = now;
            foreach (var (a, b) in entered)
            {
                // A script may have switched off either side for the rest of this step.
                if (a.Live && b.Live) a.gameObject.SendMessageToScripts("OnTriggerEnter", b);
                if (a.Live && b.Live) b.gameObject.SendMessageToScripts("OnTriggerEnter", a);
            }
        }

        /// Nearest box on the masked layers that the ray enters within maxDistance; a box holding
        /// the ray's origin is not hit (as in Unity).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool hit = false;
            float nearest = 0;
            foreach (Box b in LiveBoxes())
            {
                if ((layerMask & (1 << b.c.gameObject.layer)) == 0) continue;
                float t = Enter(ray, b.min, b.max);
                if (t < 0 || t > maxDistance || (hit && t >= nearest)) continue;
                hit = true;
                hitInfo.m_Collider = b.c;
                nearest = t;
            }
            return hit;
        }

        // Slab test: distance at which the ray enters the box, -1 if it misses or starts inside.
        static float Enter(Ray ray, Vector3 min, Vector3 max)
        {
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
            for (int k = 0; k < 3; k++)
            {
                if (Math.Abs(d[k]) < 1e-9f)
                {
                    if (o[k] < lo[k] || o[k] > hi[k]) return -1;
                    continue;
                }
                float t1 = (lo[k] - o[k]) / d[k], t2 = (hi[k] - o[k]) / d[k];
                tIn = Math.Max(tIn, Math.Min(t1, t2));
                tOut = Math.Min(tOut, Math.Max(t1, t2));
            }
            return tIn <= tOut && tIn >= 0 ? tIn : -1;
        }
    }
}
