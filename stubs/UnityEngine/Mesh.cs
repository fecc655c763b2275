// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Mesh and MeshFilter.
// Plain data: the arrays are kept (copied in and out, as Unity does) and bounds are computed from the vertices.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] m_tVertices = new Vector3[0], m_tNormals = new Vector3[0];
        Vector2[] m_tUV = new Vector2[0];
        Color[] m_tColors = new Color[0];
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        internal Object m_Owner;

        static T[] Copy<T>(T[] t) { return t == null ? new T[0] : (T[])t.Clone(); }

        public Vector3[] vertices { get { return Copy(m_tVertices); } set { m_tVertices = Copy(value); } }
        public Vector3[] normals { get { return Copy(m_tNormals); } set { m_tNormals = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_tUV); } set { m_tUV = Copy(value); } }
        public Color[] colors { get { return Copy(m_tColors); } set { m_tColors = Copy(value); } }
        public Bounds bounds { get; set; }

        public int[] triangles
        {
            get { List<int> l = new List<int>(); foreach (int[] t in m_SubMeshes) l.AddRange(t); return l.ToArray(); }
            set { m_SubMeshes = new List<int[]> { Copy(value) }; RecalculateBounds(); }
        }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set { while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1); while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]); }
        }

        /// <summary>
        /// Neither this nor the triangles setter checks the indices against the vertex count, and a
        /// submesh number past the list throws ArgumentOutOfRangeException; Unity instead logs an
        /// error and does not apply the triangles.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh) { m_SubMeshes[submesh] = Copy(triangles); RecalculateBounds(); }

        public void Clear()
        {
            m_tVertices = new Vector3[0]; m_tNormals = new Vector3[0]; m_tUV = new Vector2[0]; m_tColors = new Color[0];
            m_SubMeshes = new List<int[]> { new int[0] }; bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_tVertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(m_tVertices[0], Vector3.zero);
            foreach (Vector3 v in m_tVertices) b.Encapsulate(v);
            bounds = b;
        }

        internal Mesh Clone()
        {
            Mesh m = new Mesh();
            m.name = name; m.m_tVertices = m_tVertices; m.m_tNormals = m_tNormals; m.m_tUV = m_tUV; m.m_tColors = m_tColors;
            m.m_SubMeshes = new List<int[]>(m_SubMeshes); m.bounds = bounds;
            return m;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        // As Unity: reading gives this filter its own copy of the shared mesh (a new empty one if none).
        public Mesh mesh
        {
            get
            {
                Mesh m = sharedMesh;
                if (m != null && m.m_Owner == this) return m;
                m = m != null ? m.Clone() : new Mesh();
                m.m_Owner = this;
                return sharedMesh = m;
            }
            set { sharedMesh = value; if (value != null && value.m_Owner == null) value.m_Owner = this; }
        }
    }
}
