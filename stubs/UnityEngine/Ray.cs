// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Ray and RaycastHit.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_vOrigin, m_vDirection;
        public Ray(Vector3 origin, Vector3 direction) { m_vOrigin = origin; m_vDirection = direction.normalized; }
        public Vector3 origin { get { return m_vOrigin; } set { m_vOrigin = value; } }
        public Vector3 direction { get { return m_vDirection; } set { m_vDirection = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_vOrigin + m_vDirection * distance; }
        public override string ToString() { return "Origin: " + m_vOrigin + ", Dir: " + m_vDirection; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector2 textureCoord { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
