/*
 * Repeatedly waits _WaitTime seconds, then slides the object a distance _MoveDistance along a
 * fixed direction, starting from its initial position shifted by a random 0 to _RangeX on x.
 * MoveMaterialOffset is enabled only while moving.
 */
using UnityEngine;

[RequireComponent(typeof(MoveMaterialOffset))]
public class SpaceKiwiMove : MonoBehaviour
{
	public float _AngleDir = 30;
	public float _MoveDistance = 5;
	public float _WaitTime = 8;
	public float _RangeX = 3;
	public float _Speed = 0.1f;

	enum EState{
		WAITING,
		MOVING
	}

	Vector3 m_vDir;
	Vector3 m_vInitPos;
	Vector3 m_vStartPos;
	Vector3 m_vDestPos;
	Transform m_COTransform;
	float m_fTimer = 0;
	EState m_eState = EState.WAITING;
	MoveMaterialOffset m_COMoveMaterial;

	void Awake ()
	{
		// The direction is world right turned _AngleDir degrees about Y and is read once here: 30
		// gives (0.866, 0, -0.5), so a 5-unit move ends 4.33 along x and -2.5 along z.
		m_vDir = Quaternion.Euler(0,_AngleDir,0)*Vector3.right;
		m_COTransform = transform;
		m_vInitPos = m_COTransform.position;
		m_vStartPos = m_vInitPos;
		m_vDestPos = m_vStartPos+m_vDir*_MoveDistance;
		m_COMoveMaterial = GetComponent<MoveMaterialOffset>();
		m_COMoveMaterial.enabled = false;
	}
	// Update is called once per frame
	void Update ()
	{
		switch(m_eState)
		{
		case EState.MOVING:
			UpdateMoving();
			break;
		case EState.WAITING:
			UpdateWaiting();
			break;
		}
	}

	void UpdateWaiting ()
	{
		m_fTimer += Time.deltaTime;
		if (m_fTimer >= _WaitTime)
		{
			m_eState = EState.MOVING;
			m_fTimer = 0;
			m_vStartPos = m_vInitPos;
			m_vStartPos.x += Random.Range (0,_RangeX);
			m_vDestPos = m_vStartPos+m_vDir*_MoveDistance;
			
			m_COTransform.position = m_vStartPos;
			m_COMoveMaterial.enabled = true;
		}
	}

	void UpdateMoving ()
	{
		// _Speed is a distance per frame; MoveTowards returns the target exactly once within that
		// step, so the equality test ends the run.
		m_COTransform.position = Vector3.MoveTowards(m_COTransform.position,m_vDestPos,_Speed);
		if (m_COTransform.position == m_vDestPos)
		{
			m_eState = EState.WAITING;
			m_COMoveMaterial.enabled = false;
		}
	}
}
