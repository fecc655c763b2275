/*
 * Steps a material's texture down through _NumRows rows, one row per _AnimTotalTime/_NumRows
 * seconds, then holds the last row.
 */
using UnityEngine;

public class TowerRBTrail : MonoBehaviour
{
	public float			_AnimTotalTime = 4.0f;
	public int				_NumRows = 1;
	
	private float			m_fTimer = 0;
	private Vector2			m_vOffset = new Vector2();
	private Vector2			m_vDeltaOffset = new Vector2();
	
	private float			m_fAnimSpeed = 1.00f;
	
	private int				m_nCurrentRow = 0;
	
	private Material		m_COMaterial;

	// Use this for initialization
	void Awake() 
	{
		m_vDeltaOffset.y = 1.0f / _NumRows;
		
		// The timer reaches 1 once per row period. For example, 4 rows over 4 s give speed 1 and
		// offsets of -0.25, -0.5 and -0.75 at 1, 2 and 3 s.
		m_fAnimSpeed = _NumRows / _AnimTotalTime;
		
		m_COMaterial = renderer.material;
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_fTimer += Time.deltaTime * m_fAnimSpeed;
		
	   if( m_fTimer >= 1.0f )
		{
			// Subtracting 1 keeps the overshoot, so uneven frame times do not make the steps
			// drift.
			m_fTimer--;
			
			if( (m_nCurrentRow + 1) < _NumRows )
			{
				m_nCurrentRow++;
			}
			
			m_vOffset.y = -m_vDeltaOffset.y*m_nCurrentRow;
			
			m_COMaterial.SetTextureOffset("_MainTex", m_vOffset );
		}
	}
	
	void OnDestroy()
	{
		Destroy( m_COMaterial );
	}
}
