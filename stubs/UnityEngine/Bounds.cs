// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Bounds (axis-aligned box).
namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box kept as centre and half-extents; unlike Unity's Bounds, it has no
    /// Expand, SqrDistance or IntersectRay.
    /// </summary>
    public struct Bounds
    {
        Vector3 m_vCenter, m_vExtents;
        public Bounds(Vector3 center, Vector3 size) { m_vCenter = center; m_vExtents = size * 0.5f; }

        public Vector3 center { get { return m_vCenter; } set { m_vCenter = value; } }
        public Vector3 extents { get { return m_vExtents; } set { m_vExtents = value; } }
        public Vector3 size { get { return m_vExtents * 2f; } set { m_vExtents = value * 0.5f; } }
        public Vector3 min { get { return m_vCenter - m_vExtents; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return m_vCenter + m_vExtents; } set { SetMinMax(min, value); } }

        public void SetMinMax(Vector3 min, Vector3 max) { m_vExtents = (max - min) * 0.5f; m_vCenter = min + m_vExtents; }
        public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
        public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
        public bool Contains(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.y >= a.y && p.z >= a.z && p.x <= b.x && p.y <= b.y && p.z <= b.z;
        }
        public bool Intersects(Bounds o)
        {
            Vector3 a = min, b = max, c = o.min, d = o.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }
        public override string ToString() { return "Center: " + m_vCenter + ", Extents: " + m_vExtents; }
    }
}
