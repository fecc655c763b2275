using UnityEngine;

/// <summary>
/// Draws flat sprites (shadows and the like) in one mesh: callers queue sprites each frame and
/// LateUpdate uploads the queue and resets it. The texture is a grid of _TilesX by _TilesY sprites,
/// numbered left to right from the top row.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[AddComponentMenu("Scripts/Managers/SpriteManager")]
public class SpriteManager : MonoBehaviour
{
	public static SpriteManager instance;

	public int _TilesX = 4;
	public int _TilesY = 4;
	public int _MaxSprites = 100;

	private Vector2[][] m_vUVs;
	private Vector3[] m_vBaseVertices;
	private Vector3[] m_vVertices;
	private Vector2[] m_vMeshUVs;
	private Color[] m_Colors;
	private Mesh m_Mesh;
	private int m_nQueue;
	private int m_nLastQueue;
	private Vector3 m_vCleanPos = new Vector3(115.0f, 0, 0);

	void Awake()
	{
		if (instance != null)
			Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
		instance = this;

		m_vUVs = new Vector2[_TilesX * _TilesY][];
		for (int i = 0; i < m_vUVs.Length; ++i)
		{
			float u0 = (float)(i % _TilesX) / _TilesX;
			float u1 = u0 + 1.0f / _TilesX;
			float v0 = 1.0f - (float)(i / _TilesX) / _TilesY;
			float v1 = v0 - 1.0f / _TilesY;
			m_vUVs[i] = new Vector2[] { new Vector2(u0, v0), new Vector2(u1, v0), new Vector2(u1, v1), new Vector2(u0, v1) };
		}

		// Unit quad in the XZ plane centred on the sprite's position.
		m_vBaseVertices = new Vector3[] { new Vector3(-0.5f, 0, 0.5f), new Vector3(0.5f, 0, 0.5f), new Vector3(0.5f, 0, -0.5f), new Vector3(-0.5f, 0, -0.5f) };

		m_vVertices = new Vector3[4 * _MaxSprites];
		m_vMeshUVs = new Vector2[4 * _MaxSprites];
		m_Colors = new Color[4 * _MaxSprites];
		int[] tTriangles = new int[6 * _MaxSprites];
		for (int i = 0; i < _MaxSprites; ++i)
		{
			for (int j = 0; j < 4; ++j)
			{
				m_vVertices[i * 4 + j] = m_vCleanPos;
				m_Colors[i * 4 + j] = Color.white;
			}
			tTriangles[i * 6] = i * 4;
			tTriangles[i * 6 + 1] = i * 4 + 1;
			tTriangles[i * 6 + 2] = i * 4 + 3;
			tTriangles[i * 6 + 3] = i * 4 + 1;
			tTriangles[i * 6 + 4] = i * 4 + 2;
			tTriangles[i * 6 + 5] = i * 4 + 3;
		}

		m_Mesh = new Mesh();
		GetComponent<MeshFilter>().mesh = m_Mesh;
		m_Mesh.vertices = m_vVertices;
		m_Mesh.uv = m_vMeshUVs;
		m_Mesh.colors = m_Colors;
		m_Mesh.SetTriangles(tTriangles, 0);
		m_Mesh.RecalculateBounds();
	}

	void LateUpdate()
	{
		// Quads drawn last frame but not this one are parked out of view.
		for (int i = m_nQueue * 4; i < m_nLastQueue * 4; ++i)
			m_vVertices[i] = m_vCleanPos;

		m_Mesh.vertices = m_vVertices;
		m_Mesh.uv = m_vMeshUVs;
		m_Mesh.colors = m_Colors;

		m_nLastQueue = m_nQueue;
		m_nQueue = 0;
	}

	/// <summary>
	/// Queues sprite nSpriteId at vPos for this frame, scaled by fScale, with alpha fAlpha.
	/// </summary>
	public void DrawSpriteTS(Vector3 vPos, float fScale, float fAlpha, int nSpriteId)
	{
		if (m_nQueue >= _MaxSprites)
			return;

		Vector2[] vUV = m_vUVs[nSpriteId];
		int n = m_nQueue * 4;
		for (int i = 0; i < 4; ++i)
		{
			m_vVertices[n + i] = m_vBaseVertices[i] * fScale + vPos;
			m_vMeshUVs[n + i] = vUV[i];
			m_Colors[n + i].a = fAlpha;
		}
		++m_nQueue;
	}

	/// <summary>
	/// The four UVs of a sprite, in the order top-left, top-right, bottom-right, bottom-left.
	/// </summary>
	public Vector2[] GetUV(int nSpriteId)
	{
		return m_vUVs[nSpriteId];
	}
}
