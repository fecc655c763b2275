/*
 * Fades a marker at a tower in and out depending on whether a monster is inside the tower's range.
 * Update runs a four-state machine, but only while the parent tower is active. Fading changes the
 * alpha of _Color on this object's own material. Start places the marker at the tower's weapon
 * offset and places it again on every upgrade event.
 */
using UnityEngine;

[RequireComponent( typeof(MoveOffsetAnim) )]
public class TowerRBIndicator : MonoBehaviour
{
	enum EState
	{
		HIDE,
		FADE_IN,
		FADE_OUT,
		ACTIVE
	};
	
	private EState		m_eState;
	
	public Tower			_ParentTower;
	
	private MeshRenderer	m_CORenderer;
	private Transform		m_COTransform;
	
	float					m_fBlend;
	Color					m_COCOlor;
	Material				m_COMaterial;
	
	MoveOffsetAnim			m_COAnim;
	
	Transform				m_COTransformTowerRange;
	
	public float			_BlendSpeed = 2.0f;

	// Use this for initialization
	void Awake () 
	{
		m_CORenderer = GetComponent< MeshRenderer >();
		m_CORenderer.enabled = false;
		
		m_COAnim = GetComponent< MoveOffsetAnim >();
		
		m_COTransform = transform;
	}
	
	void Start ()
	{
		_ParentTower._DelegateTowerUpgrade += new Tower.DelegateTowerUpgrade(EvTowerUpgrade);
	
		m_COTransform.position = _ParentTower.transform.position + _ParentTower.WeaponOffset;
		
		// Reading renderer.material gives this object its own copy, so alpha changes leave other
		// users of the shared material alone.
		m_COMaterial = gameObject.renderer.material;
		
		m_COCOlor = m_COMaterial.GetColor("_Color");
		// m_fBlend is still zero here, so the marker starts fully transparent.
		m_COCOlor.a = m_fBlend;
		m_COMaterial.SetColor("_Color", m_COCOlor); 
		
		m_COAnim.enabled = false;
		
		m_COTransformTowerRange = _ParentTower._TowerRangeActive.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( _ParentTower.IsActive )
		{
			switch( m_eState )
			{
			case EState.HIDE:
				UpdateHide();
				break;
			case EState.FADE_IN:
				UpdateFadeIn();
				break;
			case EState.ACTIVE:
				UpdateActive();
				break;
			case EState.FADE_OUT:
				UpdateFadeOut();
				break;
			}
		}
	}
	
	void UpdateHide()
	{
		if( MonsterManager.instance.IstMonsterInRange( m_COTransformTowerRange.position, _ParentTower.Range, _ParentTower ) )
		{
			m_CORenderer.enabled = true;
			m_COAnim.enabled = true;
			
			m_eState = EState.FADE_IN;
		}
	}
	
	void UpdateActive()
	{
		if( !MonsterManager.instance.IstMonsterInRange( m_COTransformTowerRange.position, _ParentTower.Range, _ParentTower ) )
		{
			m_eState = EState.FADE_OUT;
		}
	}
	
	void UpdateFadeIn ()
	{
		if( !MonsterManager.instance.IstMonsterInRange( m_COTransformTowerRange.position, _ParentTower.Range, _ParentTower ) )
		{
			// Losing the target mid-fade reverses from the current blend instead of jumping.
			m_eState = EState.FADE_OUT;
		}
		else
		{
			// At the default speed of 2, a full fade takes 0.5 s.
			m_fBlend += _BlendSpeed * Time.deltaTime;
					
			if( m_fBlend >= 1.0f )
			{
				m_fBlend = 1.0f;
						
				m_eState = EState.ACTIVE;
			}
					
			m_COCOlor.a = m_fBlend;
			m_COMaterial.SetColor("_Color", m_COCOlor); 
		}
	} 
	
	void UpdateFadeOut ()
	{
		if( MonsterManager.instance.IstMonsterInRange( m_COTransformTowerRange.position, _ParentTower.Range, _ParentTower ) )
		{
			m_eState = EState.FADE_IN;
		}
		else
		{
			m_fBlend -= _BlendSpeed * Time.deltaTime;
					
			if( m_fBlend <= 0.0f )
			{
				m_fBlend = 0.0f;
						
				m_eState = EState.HIDE;
				// The renderer and the offset animation stop only once fully faded; UpdateHide
				// enables both again.
				m_CORenderer.enabled = false;
				m_COAnim.enabled = false;
			}
					
			m_COCOlor.a = m_fBlend;
			m_COMaterial.SetColor("_Color", m_COCOlor); 
		}
	}
	
	void OnDestroy()
	{
		// The material copy made in Start belongs to this indicator alone.
		Destroy(m_COMaterial);
	}
	
	public void EvTowerUpgrade()
	{
		m_COTransform.position = _ParentTower.transform.position + _ParentTower.WeaponOffset;
	}
}
