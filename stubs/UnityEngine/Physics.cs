// Stand-in for the engine's physics queries and triggers: box colliders, sphere sweeps, raycasts, OnTriggerEnter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
        internal Vector3 halfSize
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        }

        internal float Distance(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (point - worldCenter), h = halfSize;
            Vector3 outside = new Vector3(Math.Max(Mathf.Abs(local.x) - h.x, 0), Math.Max(Mathf.Abs(local.y) - h.y, 0), Math.Max(Mathf.Abs(local.z) - h.z, 0));
            return outside.magnitude;
        }

        internal Vector3 WorldExtents()
        {
            Quaternion q = transform.rotation;
            Vector3 h = halfSize, ax = q * Vector3.right * h.x, ay = q * Vector3.up * h.y, az = q * Vector3.forward * h.z;
            return new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Waypoints", "RotationTrigger" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly List<BoxCollider> colliders = new List<BoxCollider>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        internal static void Clear()
        {
            touching.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        static IEnumerable<BoxCollider> Enabled()
        {
            return colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
        }

        /// <summary>
        /// A sphere swept along the normalised direction; colliders that already overlap at the start count, with
        /// distance 0. The distance from a box to the moving centre is convex in the travel, so its least value is found
        /// by ternary search and the first touch by bisection.
        /// </summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = AllLayers)
        {
            Vector3 dir = direction.normalized;
            float length = Math.Min(maxDistance, 100000f);
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider c in Enabled())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Func<float, float> distance = t => c.Distance(origin + dir * t);
                float lo = 0, hi = length;
                for (int i = 0; i < 100 && hi - lo > 1e-5f; i++)
                {
                    float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                    if (distance(m1) <= distance(m2)) hi = m2; else lo = m1;
                }
                float closest = (lo + hi) / 2;
                if (distance(closest) > radius + 1e-4f) continue;
                float first = 0;
                if (distance(0) > radius + 1e-4f)
                {
                    lo = 0;
                    hi = closest;
                    for (int i = 0; i < 60; i++)
                    {
                        float mid = (lo + hi) / 2;
                        if (distance(mid) > radius) lo = mid; else hi = mid;
                    }
                    first = hi;
                }
                // An overlap at the start gives point = origin here, where Unity gives
                // Vector3.zero. Unity also leaves the order of the hits undefined.
                hits.Add(new RaycastHit { collider = c, distance = first, point = origin + dir * first });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = AllLayers)
        {
            // A ray starting inside a box hits it here at distance 0, which Unity does not report.
            // The default mask also includes Ignore Raycast, which Unity's default raycast mask
            // leaves out.
            RaycastHit[] hits = SphereCastAll(origin, 0f, direction, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>Every pair of enabled colliders that starts to overlap sends OnTriggerEnter(other) to both objects.</summary>
        internal static void SendTriggers()
        {
            List<BoxCollider> live = Enabled().ToList();
            List<(Vector3 centre, Vector3 extents)> boxes = live.Select(c => (c.worldCenter, c.WorldExtents())).ToList();
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            List<(BoxCollider, BoxCollider)> entered = new List<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Vector3 d = boxes[i].centre - boxes[j].centre, e = boxes[i].extents + boxes[j].extents;
                    // Tested on the axis-aligned bounds of each box, so rotated boxes can overlap
                    // here where Unity's exact shapes would not.
                    if (Mathf.Abs(d.x) >= e.x || Mathf.Abs(d.y) >= e.y || Mathf.Abs(d.z) >= e.z) continue;
                    (int, int) key = (live[i].id, live[j].id);
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add((live[i], live[j]));
                }
            }
            touching = now;
            foreach ((BoxCollider a, BoxCollider b) in entered)
            {
                // Unity sends OnTriggerEnter only when one collider is a trigger and a Rigidbody
                // is involved; here any overlapping pair gets it.
                if (!a.destroyed && !b.destroyed) Host.Send(a.gameObject, "OnTriggerEnter", b);
                if (!a.destroyed && !b.destroyed) Host.Send(b.gameObject, "OnTriggerEnter", a);
            }
        }
    }
}
