/*
 * Shows a star as either an active or an inactive instance, destroying the other kind before
 * spawning from its prefab. The inactive one gets a random Z rotation, is detached after placement
 * and is scaled by fScale.
 */
using UnityEngine;

public class StarProgress : MonoBehaviour
{
	public GameObject _Active;
	public GameObject _NotActive;

	GameObject m_vGOActive;
	GameObject m_vGONotActive;
	// Use this for initialization
	void Awake ()
	{
	}
	
	public void SetStarActive(float fBlend)
	{
		if (m_vGONotActive)
		{
			Destroy(m_vGONotActive);
		}

		m_vGOActive = Instantiate(_Active,Vector3.zero,_Active.transform.rotation) as GameObject;
		m_vGOActive.transform.parent = transform;
		m_vGOActive.transform.localPosition = _Active.transform.position;
	}

	public void SetStarNotActive(float fScale)
	{
		if (m_vGOActive)
		{
			Destroy(m_vGOActive);
		}
		
		m_vGONotActive = Instantiate(_NotActive,Vector3.zero,Quaternion.Euler(0,0,Random.Range(0,359))) as GameObject;
		m_vGONotActive.transform.parent = transform;
		m_vGONotActive.transform.localPosition = _NotActive.transform.position;
		// Detached after placing, so it keeps its world pose and its localScale becomes its world
		// scale.
		m_vGONotActive.transform.parent = null;
		m_vGONotActive.transform.localScale*=fScale;		
	}

    void OnDrawGizmos ()
	{
		Gizmos.DrawSphere(transform.position,0.2f);
	}
}
