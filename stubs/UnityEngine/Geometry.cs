// Stand-in for UnityEngine: Bounds, Ray and RaycastHit.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 m_Center;
        Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

        public Vector3 center => m_Center;
        public Vector3 size => m_Extents * 2f;
        public Vector3 min => m_Center - m_Extents;
        public Vector3 max => m_Center + m_Extents;

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }

        // Slab test; distance is 0 when the ray starts inside.
        public bool IntersectRay(Ray ray, out float distance)
        {
            Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
            float tmin = 0f, tmax = float.PositiveInfinity;
            bool hit = Slab(o.x, d.x, lo.x, hi.x, ref tmin, ref tmax) && Slab(o.y, d.y, lo.y, hi.y, ref tmin, ref tmax)
                && Slab(o.z, d.z, lo.z, hi.z, ref tmin, ref tmax);
            distance = hit ? tmin : 0f;
            return hit;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax)
        {
            if (Math.Abs(d) < 1e-12f)
                return o >= lo && o <= hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            tmin = Math.Max(tmin, Math.Min(t1, t2));
            tmax = Math.Min(tmax, Math.Max(t1, t2));
            return tmin <= tmax;
        }
    }

    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin => m_Origin;
        public Vector3 direction => m_Direction;
    }

    public struct RaycastHit
    {
        // Settable so that Physics.Raycast can fill it in.
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }

        /// <summary>
        /// Always the collider's own transform here; Unity gives the transform of the Rigidbody the
        /// hit collider is attached to, when there is one.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }
}
