// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Renderer and MeshRenderer.
// Plain data: what is drawn is only recorded (enabled, materials); bounds come from the transform or the MeshFilter's mesh.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_tMaterials = new Material[1];

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return m_tMaterials.Length > 0 ? m_tMaterials[0] : null; } set { if (m_tMaterials.Length == 0) m_tMaterials = new Material[1]; m_tMaterials[0] = value; } }
        // As Unity: the first access gives this renderer its own copy of the shared material.
        public Material material { get { return Own(0); } set { sharedMaterial = value; } }
        public Material[] materials
        {
            get { Material[] t = new Material[m_tMaterials.Length]; for (int i = 0; i < t.Length; i++) t[i] = Own(i); return t; }
            set { m_tMaterials = (Material[])value.Clone(); }
        }

        Material Own(int i)
        {
            Material m = i < m_tMaterials.Length ? m_tMaterials[i] : null;
            if (m == null || m.m_Owner == this) return m;
            m = new Material(m); m.name += " (Instance)"; m.m_Owner = this;
            return m_tMaterials[i] = m;
        }

        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Mesh mesh = f != null ? f.sharedMesh : null;
                if (mesh == null)
                {
                    Vector3 s = transform.lossyScale;
                    return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
                }
                Bounds lb = mesh.bounds, b = new Bounds(transform.TransformPoint(lb.min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? lb.max.x : lb.min.x, (i & 2) != 0 ? lb.max.y : lb.min.y, (i & 4) != 0 ? lb.max.z : lb.min.z)));
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }
}
