/*
 * Builds one textured quad mesh for GUI drawing. Build allocates the vertex, normal, colour, UV
 * and triangle arrays, creates the Mesh once and hands it to the MeshFilter. UpdateSize then
 * places the corners from Pozycja, Wymiary and Zaczepienie, and UpdateUVs maps UvStart and UvEnd.
 * UpdateSize, UpdateUVs and UpdateColor write into the arrays Build allocated, so Build must run
 * first: Awake does this in play mode and OnDrawGizmos in the editor.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("Scripts/GUI/FastGUITextureC")]	
public class FastGUITextureC : MonoBehaviour
{
	public enum eZaczepienie
	{
		LewyGorny,
		PrawyGorny,
		LewyDolny,
		PrawyDolny,
		Center		
	}
	
	public Vector2 UvStart = new Vector2();
	public Vector2 UvEnd = new Vector2();
	public Vector2 Pozycja = new Vector2();
	public Vector2 Wymiary = new Vector2();
	public eZaczepienie Zaczepienie = eZaczepienie.LewyGorny;
	
	private Vector3[] newVertices;
	private Color[] newColor;
	private Vector3[] newNormals;
	private int[] newTriangles;
	private Vector2[] newUVs;
	private Mesh mesh;
	private float org_pos;
	
	void Awake()
	{
		Build();		
	}
	
	public void Build()
	{
		newVertices = new Vector3[4];
		newNormals = new Vector3[4];
		
		newColor = new Color[4] { new Color(1, 1, 1, 1), new Color(1, 1, 1, 1), new Color(1, 1, 1, 1), new Color(1, 1, 1, 1) };
		
		newUVs = new Vector2[4];
		// Vertices run top-left, top-right, bottom-right, bottom-left, so triangles 0-1-3 and
		// 1-2-3 split the quad along the diagonal from vertex 1 to vertex 3.
		newTriangles = new int[6];
		newTriangles[0] = 0;
		newTriangles[1] = 1;
		newTriangles[2] = 3;
		newTriangles[3] = 1;
		newTriangles[4] = 2;
		newTriangles[5] = 3;
		
		// The mesh is created once per component; later Build calls clear and refill the same mesh
		// rather than making a new one.
		if(!mesh)
		{
            mesh = new Mesh();				
			GetComponent<MeshFilter>().mesh = mesh;
        }
		
		mesh.Clear();
		UpdateSize();
		
		mesh.normals = newNormals;
		mesh.colors = newColor;
		UpdateUVs();
		mesh.subMeshCount = 1;
        mesh.SetTriangles(newTriangles, 0);
		
		mesh.RecalculateBounds();
	}
	
	public void UpdateUVs()
	{
		// V is flipped as 1 - y, so UvStart and UvEnd are given with y growing downward; UvStart
		// (0.625, 0.5) and UvEnd (0.71875, 0.6875) give v from 0.5 down to 0.3125.
		newUVs[0] = new Vector2(UvStart.x, 1.0f - UvStart.y);
		newUVs[1] = new Vector2(UvEnd.x, 1.0f - UvStart.y);
		newUVs[2] = new Vector2(UvEnd.x, 1.0f - UvEnd.y);
		newUVs[3] = new Vector2(UvStart.x, 1.0f - UvEnd.y);
		
		mesh.uv = newUVs;
	}
	
	public void UpdateSize()
	{
		// Corners are laid out from the top-left with y going down by Wymiary.y, so under
		// LewyGorny, which the switch leaves untouched, Pozycja is the top-left corner.
		newVertices[0] = new Vector3(0,0,0);
		newVertices[1] = new Vector3(Wymiary.x,0,0);
		newVertices[2] = new Vector3(Wymiary.x, -Wymiary.y, 0);
		newVertices[3] = new Vector3(0, -Wymiary.y,0);
		
		Vector2 vZaczepienie = Pozycja;
		
		switch(Zaczepienie)
		{
			case eZaczepienie.Center:
				// Example: Pozycja (10, 10) and Wymiary (4, 2) under Center give corner (8, 11),
				// so the quad spans x 8 to 12 and y 11 to 9, centred on (10, 10).
				vZaczepienie.x -= (Wymiary.x / 2.0f);
				vZaczepienie.y += (Wymiary.y / 2.0f);
				break;
			
			case eZaczepienie.PrawyGorny:
				vZaczepienie.x -= Wymiary.x;
				break;
			
			case eZaczepienie.LewyDolny:
				vZaczepienie.y += Wymiary.y;
				break;
			case eZaczepienie.PrawyDolny:
				vZaczepienie.x -= Wymiary.x;
				vZaczepienie.y += Wymiary.y;
				break;
		}
		
		newVertices[0].x += vZaczepienie.x;
		newVertices[0].y += vZaczepienie.y;
		newVertices[1].x += vZaczepienie.x;
		newVertices[1].y += vZaczepienie.y;
		newVertices[2].x += vZaczepienie.x;
		newVertices[2].y += vZaczepienie.y;
		newVertices[3].x += vZaczepienie.x;
		newVertices[3].y += vZaczepienie.y;
		  
		mesh.vertices = newVertices;

	}
	
	public void UpdateColor(Color coColor)
	{
		// Overwrites the white colours Build set, so it needs Build to have run; the colours last
		// until the next Build resets them.
		for(int i = 0; i < 4; i++)
		{
			newColor[i] = coColor;
		}
		
		mesh.colors = newColor;
	}
	
	void OnDrawGizmos()
	{
		// In edit mode each gizmo pass rebuilds the quad so inspector changes show; in play mode
		// the mesh from Awake is kept.
		if(Application.isPlaying)
			return;
		
		Build();
    }

}
