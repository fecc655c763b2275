/*
 * Generates a mesh of two quads hanging down from the local origin: a background Wymiary.x wide
 * and Wymiary.y tall, and a fill whose width is Wymiary.x times Value. The mesh is rebuilt in
 * Awake, in Update only when Value changes, and on each gizmo draw in the editor.
 */
using UnityEngine;

[RequireComponent(typeof( MeshFilter ))]
[RequireComponent(typeof( MeshRenderer ))]
[AddComponentMenu("Scripts/GUI/MyProgressBar")]
public class MyProgressBar : MonoBehaviour {

private Vector3[] newVertices;
private Vector3[] newNormals;
private int[] newTriangles;
private Vector2[] newUVs;
private const int m_nNumVertices = 8;

private Mesh mesh;
private float org_pos ;
private Vector2 UvStart = new Vector2();
private Vector2 UvEnd = new Vector2();
public Vector2 Wymiary = new Vector2();
public float Value = 1.0f;
private float m_fPrevValue;

// Awake is called when the script instance is being loaded.
void  Awake() {
	m_fPrevValue = Value;
	UvStart.x = 0.0f;
	UvStart.y = 0.5f;
	UvEnd.x = 1.0f;
	UvEnd.y = 1.0f;
	
	Build();
}

void Update(){
	if(Value != m_fPrevValue){
		m_fPrevValue = Value;
		Build();
	}
}

void Build(){
	// Value is clamped first, so the fill never extends past the background; e.g. Wymiary.x 2 and
	// Value 0.25 give a fill quad from x 0 to 0.5.
	Value = Mathf.Clamp(Value, 0, 1);
	
	newVertices = new Vector3[m_nNumVertices];
	newNormals = new Vector3[m_nNumVertices];
	newUVs = new Vector2[m_nNumVertices];
	newTriangles = new int[12];

	newVertices[0] = new Vector3(0, 					   0                     , 0);
	newVertices[1] = new Vector3(Wymiary.x                 , 0.0f                , 0);
	newVertices[2] = new Vector3(Wymiary.x                 , - Wymiary.y         , 0.0f);
	newVertices[3] = new Vector3(0          				   , - Wymiary.y		 , 0.0f);
	
	
	newVertices[4] = new Vector3(0, 					   0                     , 0);
	newVertices[5] = new Vector3(Wymiary.x * Value       , 0.0f                , 0);
	newVertices[6] = new Vector3(Wymiary.x * Value              , - Wymiary.y                , 0.0f);
	newVertices[7] = new Vector3(0          				   , - Wymiary.y		 , 0.0f);
	
	// The background samples the upper half of the texture (v 0.5 to 1) and the fill the lower
	// half through UvStart and UvEnd (v 0.5 down to 0). The fill's u always spans 0 to 1, so the
	// texture is squeezed to the fill width rather than cut off.
	newUVs[0] = new Vector2(0,1);
	newUVs[1] = new Vector2(1,1);
	newUVs[2] = new Vector2(1,0.5f);
	newUVs[3] = new Vector2(0,0.5f);
	
	
	newUVs[4] = new Vector2(UvStart.x,1 - UvStart.y);
	newUVs[5] = new Vector2(UvEnd.x,1 - UvStart.y);
	newUVs[6] = new Vector2(UvEnd.x,1 - UvEnd.y);
	newUVs[7] = new Vector2(UvStart.x,1 - UvEnd.y);
	
	// Each quad is two triangles over its own four vertices, 0,1,3 and 1,2,3, and the fill repeats
	// that pattern offset by 4.
	newTriangles[0] = 0;
	newTriangles[1] = 1;
	newTriangles[2] = 3;
	newTriangles[3] = 1;
	newTriangles[4] = 2;
	newTriangles[5] = 3;
	
	newTriangles[6] = 4;
	newTriangles[7] = 5;
	newTriangles[8] = 7;
	newTriangles[9] = 5;
	newTriangles[10] = 6;
	newTriangles[11] = 7;


	// The mesh is created once and handed to the MeshFilter; later builds clear and refill it.
	if ( ! mesh ) {
		mesh = new Mesh();
		GetComponent < MeshFilter > ().mesh = mesh;
	}

	mesh.Clear();
	mesh.vertices = newVertices;
	mesh.normals = newNormals;
	mesh.uv = newUVs;
	mesh.subMeshCount = 1;
	mesh.SetTriangles(newTriangles, 0);
	mesh.RecalculateBounds();	

}

void OnDrawGizmos() {
	Build();
}

}
