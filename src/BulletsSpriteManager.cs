/*
 * Batches many small textured quads into one mesh that is refilled every frame. Build sizes the
 * vertex, color and UV arrays for SpritesNumber+10 quads, uploads the mesh once and then parks
 * every vertex at m_vCleanPos. During a frame, callers reach the manager through the static
 * instance, and each draw call writes one quad into the next free slot, counted by
 * queue_sprite_id. In LateUpdate, clearQueue parks the slots left over from the previous frame,
 * uploads the arrays to the mesh and resets the counter for the next frame.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[AddComponentMenu("Scripts/Managers/BulletsSpriteManager")]
public class BulletsSpriteManager : MonoBehaviour
{
	
	/// <summary>
	/// Highest quad count seen at the start of any clearQueue call, before leftover slots are
	/// parked.
	/// </summary>
	private int MaxSpriteUsed;
	
	public int SpritesNumber = 1;
	private Quaternion rotation = new Quaternion();
	[Serializable]
	public class Sprite
	{
		public Vector2 UvStart = new Vector2();
		public Vector2 UvSize = new Vector2();
		
		private Vector2[] baseUVs;
		
		/// <summary>
		/// Builds the four corner UVs in the same corner order as baseVertices, flipping y so
		/// UvStart is measured from the top of the texture. Example: UvStart (0.25,0) and UvSize
		/// (0.25,0.5) give (0.25,1), (0.5,1), (0.5,0.5) and (0.25,0.5). It must run before GetUV,
		/// which otherwise indexes a null array.
		/// </summary>
		public void Init()
		{
			baseUVs=new Vector2[4];
			baseUVs[0] = new Vector2(UvStart.x, 1-UvStart.y);
			baseUVs[1] = new Vector2(UvStart.x+UvSize.x, 1-UvStart.y);
			baseUVs[2] = new Vector2(UvStart.x+UvSize.x, 1-(UvStart.y+UvSize.y));
			baseUVs[3] = new Vector2(UvStart.x, 1-(UvStart.y+UvSize.y));
		}
		
		public Vector2 GetUV(int index)
		{
			return baseUVs[index];	
		}
		
	}
	
	public enum eZaczepienie { LewyGorny, PrawyGorny, LewyDolny, PrawyDolny, Center }
	public eZaczepienie Zaczepienie;
	
	/// <summary>
	/// Indexed by the id argument of every draw method; Build calls Init on each entry.
	/// </summary>
	public Sprite[] sprajty;
	
	private Vector3[] baseVertices;
	private Vector3[] newVertices;
	private Vector3[] newNormals;
	private Color[] newColors;
	private int[] newTriangles;
	private Vector2[] newUVs;
	Mesh mesh;
	private float org_pos;
		
	void Awake()
	{
		queue_sprite_id=0;
		Build();
		
		if (instance != null) {
			Debug.Log ("Warning:  Already an instance of a manager.  Should only be one class "+name, this);	
		}		
		instance = this;		
	}
	
    void Build()
	{
		for(int i=0; i!=sprajty.Length; i++)
		{
			Sprite s = sprajty[i];
			s.Init();
		}
		
		Vector2 size = new Vector2(1,1);
		
		// A unit quad in the XZ plane that spreads toward +x and -z from corner 0; draw calls
		// rotate, scale and move copies of it.
		baseVertices=new Vector3[4];
		
		// Quad capacity. A frame that draws more quads than this writes past the arrays and
		// throws.
		int max_spawn_bullets = SpritesNumber + 10;
		
		newVertices=new Vector3[4*(max_spawn_bullets)];
		newNormals=new Vector3[4*(max_spawn_bullets)];
		newColors=new Color[4*(max_spawn_bullets)];
		newUVs=new Vector2[4*(max_spawn_bullets)];
		// Only the first SpritesNumber quads get indices in createTriangles, so the remaining
		// index entries stay zero.
		newTriangles=new int[2*(max_spawn_bullets)*3];
		
		baseVertices[0]=new Vector3(0,0,0);
		baseVertices[1]=new Vector3(size.x,0,0);
		baseVertices[2]=new Vector3(size.x,0,-size.y);
		baseVertices[3]=new Vector3(0,0,-size.y);
		
		Vector2 offset=new Vector2(0,0);
		// Shifts the quad so that pos lands on the chosen corner or on the centre. For Center the
		// offset is (-0.5, +0.5), so the corners span x -0.5 to 0.5 and z 0.5 to -0.5. The default
		// enum value keeps corner 0 at pos.
		switch(Zaczepienie)
		{
		case eZaczepienie.Center:
			offset.x-=size.x/2; 
			offset.y+=size.y/2;
			break;
		case eZaczepienie.PrawyGorny:
			offset.x-=size.x;
			break;
		case eZaczepienie.LewyDolny:
			offset.y+=size.y;
			break;
		case eZaczepienie.PrawyDolny:
			offset.x-=size.x;
			offset.y+=size.y;
			break;
		}
		
		baseVertices[0].x+=offset.x; baseVertices[0].z+=offset.y;
		baseVertices[1].x+=offset.x; baseVertices[1].z+=offset.y;
		baseVertices[2].x+=offset.x; baseVertices[2].z+=offset.y;
		baseVertices[3].x+=offset.x; baseVertices[3].z+=offset.y;
		
		createTriangles ();
		
		if(!mesh)
		{
			mesh= new Mesh();
			GetComponent<MeshFilter>().mesh=mesh;
		}
		
		mesh.Clear();
		mesh.vertices=newVertices;
		mesh.normals=newNormals;
		mesh.uv=newUVs;
		mesh.colors=newColors;
		mesh.subMeshCount=1;
		mesh.SetTriangles(newTriangles, 0);
		mesh.RecalculateBounds();
		
		// Parks the working copy after the upload, so later frames start with every quad at
		// m_vCleanPos instead of at the origin.
		for( int i = 0; i < newVertices.Length; i++  )
		{
			newVertices[i] = m_vCleanPos;
		}
		
	}
	
	void LateUpdate()
	{		
		clearQueue();
	}
	private int m_nLastNumQueue = 0;
	
	
	
	Vector3 m_vCleanPos = new Vector3(115.0f,0,0);
	public void clearQueue()
	{
		if( queue_sprite_id > MaxSpriteUsed )
		{
			MaxSpriteUsed = queue_sprite_id;
		}
		
		// Each DrawSpriteT call here also advances queue_sprite_id, so this parks one quad per
		// slot from this frame's count up to last frame's. Example: with 10 quads last frame and 4
		// now, slots 4 to 9 are parked and queue_sprite_id ends at 10.
		for( int i = queue_sprite_id; i < m_nLastNumQueue; ++i )
		{
			DrawSpriteT(m_vCleanPos, 1, 0 );
		}
		
		mesh.vertices = newVertices;
		mesh.uv = newUVs;
		mesh.colors = newColors;
		
		
		// This stores the larger of the two counts, because the parking loop has already advanced
		// queue_sprite_id.
		m_nLastNumQueue = queue_sprite_id;
		queue_sprite_id=0;
	}
	
	/// <summary>
	/// Skips calls whose size or blend is zero or negative, then picks the cheapest variant. Size 2
	/// with angle 0 goes to DrawSpriteTS, and size 1 with angle 0 goes to DrawSpriteT.
	/// </summary>
	public void drawSprite(Vector3 pos, float size, float angle, float blend, int id)
	{
		if( size > 0 && blend > 0 )
		{
			if( size != 1 && angle != 0 )
				DrawSpriteTRS(pos, angle, size, blend, id);
			else if(size!=1)
				DrawSpriteTS(pos,size, blend, id);
			else if(angle!=0)
				DrawSpriteTR(pos, angle, blend, id);
			else
				DrawSpriteT(pos, blend, id);
		}
	}
  
	public void DrawSpriteT(Vector3 pos, float blend, int id)
	{
		Sprite s = sprajty[id];
		// Each slot owns four consecutive vertices, so slot 3 writes entries 12 to 15.
		int ltid=queue_sprite_id*4;
		
		for(int i=0; i!=4; i++)
		{
			newVertices[ltid] = baseVertices[i] + pos;
			// Only alpha is written, so the RGB parts keep the array's default of zero.
			newColors[ltid].a=blend;
			newUVs[ltid] = s.GetUV(i);
			
			ltid++;
		}
		queue_sprite_id++;
	}
	
	public void DrawSpriteTR(Vector3 pos, float angle, float blend, int id)
	{
		Sprite s = sprajty[id];
		int ltid=queue_sprite_id*4;
		// The angle is in degrees around world up, and the rotation is applied before the move to
		// pos.
		rotation = Quaternion.AngleAxis(angle, Vector3.up);
		
		for(int i=0; i!=4; i++)
		{
			newVertices[ltid] = rotation*baseVertices[i] + pos;
			newColors[ltid].a=blend;
			newUVs[ltid] = s.GetUV(i);
			ltid++;
		}
		queue_sprite_id++;
	}
	
	public void DrawSpriteTS(Vector3 pos, float size, float blend, int id)
	{
		Sprite s = sprajty[id];
		int ltid=queue_sprite_id*4;
		
		for(int i=0; i!=4; i++)
		{
			newVertices[ltid] = baseVertices[i]*size + pos;
			newColors[ltid].a=blend;
			newUVs[ltid] = s.GetUV(i);
			ltid++;
		}
		queue_sprite_id++;
	}
	
	public void DrawSpriteTRS(Vector3 pos, float angle, float size, float blend, int id)
	{
		Sprite s = sprajty[id];
		int ltid=queue_sprite_id*4;
		rotation = Quaternion.AngleAxis(angle, Vector3.up);
		for(int i=0; i!=4; i++)
		{
			// Rotates, then scales uniformly by size, then moves to pos.
			newVertices[ltid] = rotation*baseVertices[i]*size + pos;
			newColors[ltid].a=blend;
			newUVs[ltid] = s.GetUV(i);
			ltid++;
		}
		queue_sprite_id++;
	}
	
	/// <summary>
	/// Scales x and z separately before rotating; size.y is ignored because the quad lies flat. The
	/// size argument is passed by ref but never written.
	/// </summary>
	public void DrawSpriteTRS(Vector3 pos, float angle, ref Vector3 size, float blend, int id)
	{
		Sprite s = sprajty[id];
		int ltid=queue_sprite_id*4;
		rotation = Quaternion.AngleAxis(angle, Vector3.up);
		for(int i=0; i!=4; i++)
		{
			newVertices[ltid] = baseVertices[i];
			newVertices[ltid].x = newVertices[ltid].x * size.x;
			newVertices[ltid].z = newVertices[ltid].z * size.z;
			newVertices[ltid] = rotation*newVertices[ltid] + pos;
			newColors[ltid].a=blend;
			newUVs[ltid] = s.GetUV(i);
			ltid++;
		}
		queue_sprite_id++;
	}
	
	private int queue_sprite_id;
	
	/// <summary>
	/// Makes two triangles per quad, over corners (0,1,3) and (1,2,3), which share the 1-3
	/// diagonal; v advances 4 per quad.
	/// </summary>
	void createTriangles()
	{
		int t=0;
		int v=0;
		
		for(int i=0;i!=SpritesNumber; i++)
		{
			newTriangles[t++]=v;
			newTriangles[t++]=v+1;
			newTriangles[t++]=v+3;
			newTriangles[t++]=v+1;
			newTriangles[t++]=v+2;
			newTriangles[t++]=v+3;
			v+=4;
		}
	}
	
	void OnDrawGizmos()
	{
	}
	
	public static BulletsSpriteManager instance;
}
