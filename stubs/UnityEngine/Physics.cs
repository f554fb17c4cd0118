// Stand-in for Unity's engine (UnityEngine): 3D physics queries against the colliders' own
// positions and sizes (colliders' boxes axis-aligned, scaled, not rotated; a queried box may
// be turned); nothing is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        // Distance from point to the collider's volume (0 inside).
        internal virtual float DistanceTo(Vector3 point) { return float.PositiveInfinity; }

        // Whether the box (centre, half extents, turned by orientation) touches the collider.
        internal virtual bool Overlaps(Vector3 center, Vector3 halfExtents, Quaternion orientation) { return false; }

        // Distance along the ray (direction normalized) to the collider's surface, or -1.
        internal virtual float Hit(Vector3 origin, Vector3 direction) { return -1f; }

        internal Vector3 WorldCenter(Vector3 center) { return transform.TransformPoint(center); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        private Vector3 Half
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2f;
            }
        }

        internal override float DistanceTo(Vector3 point)
        {
            Vector3 c = WorldCenter(center), h = Half;
            Vector3 d = new Vector3(Math.Max(0f, Math.Abs(point.x - c.x) - h.x), Math.Max(0f, Math.Abs(point.y - c.y) - h.y), Math.Max(0f, Math.Abs(point.z - c.z) - h.z));
            return d.magnitude;
        }

        // Separating axes: the turned box's three, then the collider's own (the world's) three.
        internal override bool Overlaps(Vector3 boxCenter, Vector3 halfExtents, Quaternion orientation)
        {
            Vector3 c = WorldCenter(center), h = Half, d = c - boxCenter;
            Vector3[] axes = { orientation * new Vector3(1f, 0f, 0f), orientation * Vector3.up, orientation * Vector3.forward };
            float[] e = { halfExtents.x, halfExtents.y, halfExtents.z };
            Vector3 reach = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                Vector3 a = axes[i];
                if (Math.Abs(Vector3.Dot(d, a)) > e[i] + Math.Abs(a.x) * h.x + Math.Abs(a.y) * h.y + Math.Abs(a.z) * h.z)
                {
                    return false;
                }
                reach = reach + new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z)) * e[i];
            }
            return Math.Abs(d.x) <= h.x + reach.x && Math.Abs(d.y) <= h.y + reach.y && Math.Abs(d.z) <= h.z + reach.z;
        }

        // Slab test; a ray starting inside does not hit, as in Unity.
        internal override float Hit(Vector3 origin, Vector3 direction)
        {
            Vector3 c = WorldCenter(center), h = Half;
            float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z }, d = { direction.x, direction.y, direction.z }, e = { h.x, h.y, h.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (Math.Abs(o[i]) > e[i])
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0f ? near : -1f;
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; private set; }
        public Vector3 direction { get; private set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        /// <summary>
        /// This is always the collider's transform. Unity gives the transform of the attached
        /// Rigidbody when there is one.
        /// </summary>
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        // Enabled colliders on active objects.
        private static List<Collider> Colliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject o in Engine.Objects)
            {
                if (o.activeInHierarchy)
                {
                    foreach (Component c in o._components)
                    {
                        if (c is Collider && ((Collider)c).enabled)
                        {
                            found.Add((Collider)c);
                        }
                    }
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().FindAll(c => c.DistanceTo(position) <= radius).ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            return OverlapBox(center, halfExtents, Quaternion.identity);
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            return Colliders().FindAll(c => c.Overlaps(center, halfExtents, orientation)).ToArray();
        }

        /// <summary>
        /// Every enabled collider can be hit because there are no layers. Unity's overloads without
        /// a layer mask skip colliders on the Ignore Raycast layer.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders())
            {
                float t = c.Hit(origin, d);
                if (t >= 0f && t <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = c, point = origin + d * t, distance = t });
                }
            }
            return hits.ToArray();
        }

        // The nearest hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            foreach (RaycastHit hit in RaycastAll(ray.origin, ray.direction, maxDistance))
            {
                if (hitInfo.collider == null || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
