using UnityEngine;

/// <summary>
/// Script for moving an object from point to point
/// </summary>
public class MoveObjFromTo : MonoBehaviour {
	public Vector3 _MoveFrom;
	public Vector3 _MoveTo;
	public bool    _MoveOnLoad;
	public float _MovingTime = 0.5f;

	/// <summary>
	/// Moving states
	/// </summary>
	enum EMovingState {
		STOP,
		MOVING_FROM_TO,
		MOVING_TO_FROM
	}

	EMovingState m_eMovingState;
	EMovingState m_eLastState;
	float 		 m_fTimer;
	Vector3		 m_vDir;
	Transform 	 m_COTransform;

	/// <summary>
	/// Init move from an to.
	/// </summary>
	void Awake () {
		if(_MoveOnLoad) {
			m_eMovingState = EMovingState.MOVING_FROM_TO;
		} else {
			enabled = false;
		}

		// The offset is cached, so editing _MoveFrom or _MoveTo later needs SetFromTo to keep the
		// path in step.
		m_vDir = _MoveTo - _MoveFrom;
		m_COTransform = transform;

	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		switch(m_eMovingState) {
		case EMovingState.MOVING_FROM_TO:
			UpdateFromTo();
			break;

		case EMovingState.MOVING_TO_FROM:
			UpdateToFrom();
			break;
		}

	}

	/// <summary>
	/// Update moving from to
	/// </summary>
	void UpdateFromTo () {
		m_fTimer += Time.deltaTime;
		
		// The timer is clamped before Stop so the last frame lands exactly on _MoveTo instead of
		// overshooting.
		if(m_fTimer >= _MovingTime) {
			m_fTimer = _MovingTime;
			Stop ();
		}

		// Position is from + offset * t/_MovingTime; with _MovingTime 0.5 and a timer of 0.25 the
		// object sits halfway.
		m_COTransform.position = _MoveFrom + m_vDir * (m_fTimer/_MovingTime);
	}

	/// <summary>
	/// Update moving to from
	/// </summary>
	void UpdateToFrom () {
		// The timer runs backwards from its current value, so reversing mid-move continues from
		// the present point.
		m_fTimer -= Time.deltaTime;
		
		if(m_fTimer <= 0) {
			m_fTimer = 0.0f;
			Stop ();
		}
		
		m_COTransform.position = _MoveFrom + m_vDir * (m_fTimer/_MovingTime);

	}

	/// <summary>
	/// Move forward
	/// </summary>
	public void MoveForward () {
		m_eMovingState = EMovingState.MOVING_FROM_TO;
		enabled = true;	
	}

	/// <summary>
	/// Move backward
	/// </summary>
	public void MoveBackward () {
		m_eMovingState = EMovingState.MOVING_TO_FROM;
		enabled = true;
	}

	/// <summary>
	/// Moves back and forth
	/// </summary>
	public void MoveBack () {
		switch(m_eMovingState) {
		case EMovingState.MOVING_FROM_TO:
			m_eMovingState = EMovingState.MOVING_TO_FROM;
			break;
		case EMovingState.MOVING_TO_FROM:
			m_eMovingState = EMovingState.MOVING_FROM_TO;
			break;
		// From STOP the direction is the opposite of the last finished move, so repeated calls
		// ping-pong between the ends.
		case EMovingState.STOP:
			if(m_eLastState == EMovingState.MOVING_FROM_TO) {
				m_eMovingState = EMovingState.MOVING_TO_FROM;
			} else {
				m_eMovingState = EMovingState.MOVING_FROM_TO;
			}

			break;
		}
		enabled = true;
	}

	/// <summary>
	/// Stops the moving.
	/// </summary>
	public void Stop () {
		// The state that just ended is kept so MoveBack and Resume know which way the last move
		// went; a second Stop keeps it.
		if(m_eMovingState != EMovingState.STOP)
			m_eLastState = m_eMovingState;
		m_eMovingState = EMovingState.STOP;
		enabled = false;
	}

	/// <summary>
	/// Resume the moving.
	/// </summary>
	public void Resume () {
		// Restores the state and enables the component that Stop disabled, so Update runs again.
		m_eMovingState =  m_eLastState;
		enabled = true;
	}

	/// <summary>
	/// Sets from and to points.
	/// </summary>
	/// <param name="vFrom">V_from.</param>
	/// <param name="vTo">V_to.</param>
	public void SetFromTo (Vector3 vFrom, Vector3 vTo) {

		_MoveFrom = vFrom;
		_MoveTo = vTo;
		m_vDir = _MoveTo - _MoveFrom;
		// The timer resets to 0, placing the object at vFrom on the next forward update.
		m_fTimer = 0.0f;
	}

}
