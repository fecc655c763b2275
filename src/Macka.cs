/*
 * Builds a vertical ribbon mesh of _KonarLiczbaQuadow stacked quads and bends it every frame.
 * Awake allocates the arrays, fixes the triangle indices and UVs, and assigns the mesh once.
 * Update then calls InitGalaz, which recomputes only the vertex positions from Time.time and
 * writes them back into the same mesh.
 */
using UnityEngine;

[RequireComponent( typeof( MeshFilter ) )]
[RequireComponent( typeof( MeshRenderer ) ) ]
public class Macka : MonoBehaviour
{
    public AnimationCurve _AnimationCurve;
    public float _KonarSzerokosc = 2f;
    public float _KonarWysokosc = 4f;
    public int _KonarLiczbaQuadow = 6;

    private MeshFilter m_COMeshFilter;
    private Vector3[] m_tVertices;
    private Color[] m_tColor;
    private Vector3[] m_tNormals;
    private int[] m_tTriangles;
    private Vector2[] m_tUVs;

    private Mesh m_COMesh;

    private float m_fQuadHeight;
    private int m_nNumVerticesPerBranch;

    void Awake()
    {
        // Example: a height of 4 over 6 quads gives rows 0.667 apart and 2 + 2*6 = 14 vertices,
        // one left-right pair per row, base included.
        m_fQuadHeight = _KonarWysokosc / _KonarLiczbaQuadow;
        m_nNumVerticesPerBranch = 2 + 2 * _KonarLiczbaQuadow;

        m_COMeshFilter = GetComponent<MeshFilter>();
        m_COMesh = new Mesh();

        m_tVertices = new Vector3[ m_nNumVerticesPerBranch ];
        m_tNormals = new Vector3[ m_nNumVerticesPerBranch ];
        m_tColor = new Color[ m_nNumVerticesPerBranch ];
        m_tUVs = new Vector2[ m_nNumVerticesPerBranch ];
        
        m_tTriangles = new int[_KonarLiczbaQuadow * 6];

        int firstIndex = 0;
        int firstVertex = 0;
        for ( int i = 0; i < _KonarLiczbaQuadow; i++ )
        {
            // Quad i joins pairs 2i,2i+1 and 2i+2,2i+3 with two triangles; for i = 0 these are
            // (2,1,0) and (1,2,3).
            firstIndex = 6 * i;
            firstVertex = 2 * i;
            m_tTriangles[firstIndex + 0] = firstVertex + 2;
            m_tTriangles[firstIndex + 1] = firstVertex + 1;
            m_tTriangles[firstIndex + 2] = firstVertex + 0;
            m_tTriangles[firstIndex + 3] = firstVertex + 1;
            m_tTriangles[firstIndex + 4] = firstVertex + 2;
            m_tTriangles[firstIndex + 5] = firstVertex + 3;
        }

        InitUV( 0 );
                
        m_COMesh.vertices = m_tVertices;
        m_COMesh.normals = m_tNormals;
        m_COMesh.uv = m_tUVs;
        m_COMesh.colors = m_tColor;

        m_COMesh.subMeshCount = 1;
        m_COMesh.SetTriangles( m_tTriangles, 0 );
        m_COMesh.RecalculateBounds();

        m_COMeshFilter.mesh = m_COMesh;
    }

	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
        // Rebuilds the vertices every frame from the current time, in the object's local space; the
        // mesh itself is reused.
        Vector3 vNextVect = new Vector3( 0, m_fQuadHeight, 0 );
        Vector3 leftVec = Vector3.left * _KonarSzerokosc;
        Vector3 p0 = leftVec;
        Vector3 p1 = -leftVec;
        InitGalaz( 0, p0, p1, vNextVect, leftVec, 0, 0.2f );
	}

    void InitUV( int startIndex )
    {
        // v steps by 4/N per row, so the texture repeats four times up the strip; u stays 0 on
        // even (left) vertices and is set to 1 on odd ones.
        float height = 4f / _KonarLiczbaQuadow;
        int i = startIndex;
        for ( int j = 0; j < _KonarLiczbaQuadow; j++ )
        {
            i = startIndex + j * 2;
            m_tUVs[i].y = j * height;
            m_tUVs[i + 1].x = 1f;
            m_tUVs[i + 1].y = m_tUVs[i].y;
            m_tUVs[i + 2].y = m_tUVs[i + 1].y + height;
            m_tUVs[i + 3].x = 1f;
            m_tUVs[i + 3].y = m_tUVs[i + 2].y;
        }
    }

    void InitGalaz( int nStartIndex, Vector3 p1, Vector3 p2, Vector3 nextVect, Vector3 leftVec, int nGalazIndex, float fSpeed )
    {
        Vector3 point;

        // The bend angle swings between -45 and 45 degrees with the sine of time.
        float zRot = Mathf.Sin( Time.time ) * 45;

        int i = nStartIndex;
        float currenth = 0;
        m_tVertices[i] = p1;
        m_tVertices[i + 1] = p2;				        

        for ( int j = 0; j < _KonarLiczbaQuadow; j++ )
        {
            i = nStartIndex + j * 2;
            currenth += 1f / _KonarLiczbaQuadow;
            point = (p1 + p2) * 0.5f + nextVect;
            // Each row is centred one step above the previous row's midpoint, with its half-width
            // scaled by the curve at 1 - currenth, so the top row samples the curve at 0.
            m_tVertices[i + 2] = point + leftVec * _AnimationCurve.Evaluate( 1f - currenth );
            m_tVertices[i + 3] = point - leftVec * _AnimationCurve.Evaluate( 1f - currenth );
            p1 = m_tVertices[i + 2];
            p2 = m_tVertices[i + 3];
            // Rotation comes after placing the row, so the first quad stands straight and bending
            // starts with the second; the step angle grows by fSpeed each time, e.g. 10, 12, 14.4
            // degrees with 0.2.
            nextVect = Quaternion.Euler( 0f, 0f, zRot ) * nextVect;
            leftVec = Quaternion.Euler( 0f, 0f, zRot ) *  leftVec;
            zRot = zRot + zRot * fSpeed;
        }

        m_COMesh.vertices = m_tVertices;        
        m_COMesh.RecalculateBounds();
    }
}
