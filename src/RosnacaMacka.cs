/*
 * Rebuilds a tube mesh every frame that bends between PunktA and PunktB. Control points are spread
 * evenly between them with fixed random offsets, fed to the Spine spline, and ringed with vertices
 * whose radius comes from the Radius curve scaled by Grubosc. Triangle indices depend only on
 * SectionsNumber and Resolution, so they are built and uploaded once. Vertices and UVs are
 * rewritten on each Update.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class RosnacaMacka : MonoBehaviour {
	
	private int vertices_needed;
	private int vertices_no;
	private int triangles_no;
	private int active_sections_no;
	
	private Vector3[] vertices;
	private Vector3[] normals;
	private Vector2[] UVs;
	private int[] triangles;
	
	private Mesh mesh;
	
	private MeshFilter mesh_filter_component;
	
	/// <summary>
	/// Radius profile, sampled from 0 at the tube's start to 1 at its end.
	/// </summary>
	public AnimationCurve Radius;
	
	public FastRNS Spine;
	
	private Vector3[] Ctrls;
	
	
	/// <summary>
	/// Set to 4 in Awake before any array is sized from it.
	/// </summary>
	private int IloscZgiec;
	private float timer;
	
	[HideInInspector]
	public int ID;
	
	private int prev_palec_no;
 
	/// <summary>
	/// Part of the spline the tube covers. Positions are sampled up to Grow while the radius curve
	/// still runs over its full range, so 0.5 squeezes the whole profile onto the first half of the
	/// spline.
	/// </summary>
	public float Grow;
	
	public float Grubosc = 1;


	/// <summary>
	/// Read once in Awake to size the arrays, and it must be at least 2: the step divides by
	/// SectionsNumber-1 and the loops stop on equality.
	/// </summary>
	public int SectionsNumber = 10;
	
	/// <summary>
	/// Each ring stores Resolution+1 vertices; the last one repeats the first position so UV x can
	/// reach 1 at the seam.
	/// </summary>
	private int Resolution = 7;
	
	private bool updateUV = true;
	
	/// <summary>
	/// Triangles are uploaded on the first BuildBranch only.
	/// </summary>
	private bool updateTriangles = true;
	
	public Transform PunktA;
	
	public Transform PunktB;
	
	public  MeshRenderer m_COMeshRenderer;
	
	private void Awake()
	{

		
		
		m_COMeshRenderer = GetComponent<MeshRenderer>();
		

		
		IloscZgiec = 4;
		
		 Rands = new Vector3[IloscZgiec];
		  for(int i = 0 ; i != IloscZgiec ; i++ ) 
			{
			    Rands[i] = Random.insideUnitSphere * 0.5f;
			}
		
		// Only the inner points get a random offset within radius 0.5. With four points that is
		// index 2 alone, and the ends stay exactly on PunktA and PunktB.
		Rands[0] = Vector3.zero;
		Rands[1] = Vector3.zero;
		Rands[IloscZgiec-1] = Vector3.zero;
		
		Ctrls = new Vector3[IloscZgiec];


		vertices_needed = (SectionsNumber+1)*(Resolution+1); 
		vertices = new Vector3[vertices_needed];
		UVs = new Vector2[vertices_needed];
		// Two triangles per quad, Resolution quads for each of the SectionsNumber-1 pairs of
		// neighbouring rings.
		triangles = new int[(SectionsNumber-1)*Resolution*2*3];
		mesh= new Mesh();
		
		buildTriangles();
		
		
	}
	
	// Use this for initialization
	void Start () {
		
		mesh_filter_component = (MeshFilter)GetComponent(typeof(MeshFilter));
		mesh_filter_component.mesh = mesh;
		
		Spine.Init(IloscZgiec);
		
		Losuj();
		
	}
	
	
	/// <summary>
	/// Recomputed on each Update so the tube follows PunktA and PunktB as they move, while the
	/// Rands offsets keep the bend's shape. With four points the lerp factors are 0, 1/3, 2/3 and
	/// 1.
	/// </summary>
	private void Losuj()
	{
		   for(int i = 0 ; i != IloscZgiec ; i++ ) 
			{
			     
				    Ctrls[i] = Vector3.Lerp(PunktA.position,PunktB.position,(float)i / (float)(IloscZgiec-1));
				    Ctrls[i] += Rands[i];
				
				
			}
	}

	
	// Update is called once per frame
	void Update () {
	 
		Losuj();
		AnimateAndDraw();
		
	}
	
	private void AnimateAndDraw()
	{
	
	     for(int i = 0 ; i != IloscZgiec ; i++ ) 
			{
			    Spine.moveNode(i, Ctrls[i]);
			}

		// The spline is rebuilt only after all nodes have moved.
		Spine.BuildSpline();
		
		BuildBranch();
		
	}
	
	
	
	public void  BuildBranch () {
	
		GenerateSections();
		mesh.vertices = vertices;
		mesh.uv = UVs;
		if(updateTriangles)
		{
			updateTriangles = false;
			mesh.SetTriangles(triangles, 0);
		}
		
	}
	
	
	public float GetRadiusAtPoint(float unit_pos)
	{
		return Radius.Evaluate(unit_pos);
		
	}
	
	private Vector3[] Rands;
	
	
	 /// <summary>
	 /// Takes the tangent from two samples 0.05 apart. It tilts that 30 to 60 degrees about world
	 /// z, then spins it around the tangent by (unit_pos*5 ± 0.4)*450 degrees, so each call gives a
	 /// new random direction.
	 /// </summary>
	 public Vector3 GetDirAtPoint(float unit_pos)
	{
		Vector3 Pos1 = Spine.GetPosition(unit_pos);
		Vector3 Pos2 = Spine.GetPosition(unit_pos + 0.05f);
		
		Vector3 D = (Pos2-Pos1).normalized;
		
		Vector3 R = D;
		
			R = Quaternion.AngleAxis(50 + Random.Range(-20f,10f),Vector3.forward) * R;
			
			R = Quaternion.AngleAxis((unit_pos * 5 + Random.Range(-0.4f,0.4f)) * 450 ,D) * R;
		
		
		return R;
		
	}
	
	
	/// <summary>
	/// Lays SectionsNumber rings: one at the start and one per step. The radius position advances
	/// by 1/(SectionsNumber-1) and the spline position by that times Grow; with 10 sections and
	/// Grow 0.5, the radius reaches 1 while the spline position reaches 0.5.
	/// </summary>
	private void GenerateSections()
	{
		float poz1 = 0;
		float poz2 = 0;
		
		vertices_no = 0;
		triangles_no = 0;
		
		float increment = 1.0f/(SectionsNumber-1);
		float prev1_incremet = increment * Grow;
		
			Vector3 pos1;
		    Vector3 pos2;
			float radius1;
		
			pos1 = Spine.GetPosition(poz1);
			
		    pos2 = Spine.GetPosition(poz1 + prev1_incremet);
			
			radius1 = Radius.Evaluate(poz1);
		    Vector3 slope = pos2 - pos1;
			
			// Only the first ring's slope drops its z part.
			slope.z = 0;
			
			slope.Normalize();
			
		    addSection(pos1, slope, radius1, poz1);
		
		
		for ( int i = 0; i != SectionsNumber - 1; i++ ) 
		{
				poz1 += increment;
				poz2 += prev1_incremet;
			
 
				pos2 = Spine.GetPosition(poz2);
				radius1 = Radius.Evaluate(poz1);
				
				
				// Each later ring is tilted by the chord from the previous ring's center.
				slope = pos2 - pos1;
				
				slope.Normalize();
				
				addSection(pos2, slope, radius1, poz2);
				
				pos1 = pos2;
			
		}
		
		
		
	}

	
    /// <summary>
    /// Builds one ring: a circle of radius times Grubosc in the XZ plane, turned so world up aligns
    /// with slope, then moved to position. UV x runs 0 to 1 around the ring and UV y is the spine
    /// position.
    /// </summary>
    private void addSection(Vector3 position, Vector3 slope,float radius,float unit_pos)
	{
	
		Vector3 point;
		Vector2 UV;
	    
		
		UV = new Vector2();
		point = new Vector3(0,0,0);
		Quaternion R = new Quaternion();
		
		R.SetFromToRotation(Vector3.up,slope);
		
		
		for ( int i = 0; i != Resolution + 1; i++ ) 
		{
			float ii = (float)i;
			
			ii /= (float)Resolution;
		 
			point.x = Mathf.Cos(ii * 3.141592654f * 2.0f) * radius * Grubosc;
			point.y = 0;
			point.z = Mathf.Sin(ii * 3.141592654f * 2.0f) * radius * Grubosc;
			
			
			point = R *  point; //prostopadla
			
			point += position;
			vertices[vertices_no] = point;
			
			if(updateUV)
			{
				UV.x = ii * 1.0f; // width
		
				UV.y = unit_pos; // lenght
		
				UVs[vertices_no] = UV;
			}
			
			vertices_no++;
		}
	}
	

	/// <summary>
	/// Two triangles for each quad between neighbouring rings. The modulo never wraps, because
	/// vertex stays below Resolution. With Resolution 7 (ring stride 8), the first quad gives
	/// (8,1,0) and (1,8,9).
	/// </summary>
	private void buildTriangles()
	{
 
		int offset = 0;
		int v1, v2, v3;
		
		for ( int section = 0; section != SectionsNumber - 1;section++ ) 
		{
			for ( int vertex = 0; vertex != Resolution; vertex++ ) {
				v1 = vertex;
				v2 = (vertex+1)%(Resolution+1);
				v3 = v2+Resolution;
				

                triangles[triangles_no++] = offset + v3;
                triangles[triangles_no++] = offset + v2;
                triangles[triangles_no++] = offset + v1;


				v1 = (vertex+1)%(Resolution+1);
				v2 = v1+Resolution;
				v3 = v2+1;
				
                triangles[triangles_no++] = offset + v1;
                triangles[triangles_no++] = offset + v2;
                triangles[triangles_no++] = offset + v3;

			}
			// Matches addSection's ring size.
			offset += Resolution+1;
		}	
		
		
	}	  
	
	
}
