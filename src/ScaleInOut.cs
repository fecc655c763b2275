using UnityEngine;

/// <summary>
/// Script for scaling in and out an obj using a Curve
/// </summary>
public class ScaleInOut : MonoBehaviour {
	public float _ScaleInTime = 0.5f;
	public float _ScaleOutTime = 0.5f;
	public AnimationCurve _ScaleInCurve;
	public AnimationCurve _ScaleOutCurve;

	public enum EState {
		HIDE,
		SCALE_OUT,
		ACTIVE,
		SCALE_IN
	}

	/// <summary>
	/// Possible actions when finished the scaling out
	/// </summary>
	public enum EScaleOutAction {
		NOTHING,
		DISABLE,
		DESTROY,
		HIDE
	}

	Transform 	m_COTransform;
	Vector3 	m_vInitScaleIn;
	EState 		m_eState;
	float 		m_fTimer;

	public EState _InitState;
	public EScaleOutAction _ScaleOutAction;

	/// <summary>
	/// Visible state of the object
	/// </summary>
	public bool Visible {
	set{
			if(value) {
				if(m_eState == EState.HIDE) {
					m_eState = EState.SCALE_IN;
					if(!gameObject.activeSelf) {
						gameObject.SetActive(true);
					}
					enabled = true;
				} else if (m_eState == EState.SCALE_OUT) {
					m_eState = EState.SCALE_IN;
					// Switching from scale out to scale in rescales the timer between the two
					// durations so the curve resumes near the same progress.
					m_fTimer = m_fTimer/_ScaleOutTime * _ScaleInTime;
				}
			} else {
				// Hiding from HIDE or SCALE_OUT does nothing.
				if(m_eState == EState.ACTIVE) {
					m_eState = EState.SCALE_OUT;
				} else if(m_eState == EState.SCALE_IN) {
					m_eState = EState.SCALE_OUT;
					m_fTimer = m_fTimer/_ScaleInTime * _ScaleOutTime;
				}
			}
		}
	}

	/// <summary>
	/// Init the initial state of the object
	/// </summary>
	void Awake () {
		m_COTransform = transform;
		m_vInitScaleIn = m_COTransform.localScale;

		// Objects starting hidden or scaling in begin at zero scale; the scale set in the editor
		// is kept as the target.
		if(_InitState == EState.HIDE || _InitState == EState.SCALE_IN) {
			m_COTransform.localScale = Vector3.zero;
			m_fTimer = 0.0f;
		} else {
			// Other start states begin with the scale-out timer full, so a later hide plays the
			// whole scale out.
			m_fTimer = _ScaleOutTime;
		}

		m_eState = _InitState;

	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	
	}
	
	/// <summary>
	/// Update scaling in and out, using the provided curves
	/// </summary>
	void Update () {

		switch(m_eState) {
		case EState.SCALE_IN:
			UpdateScaleIn();
			break;
		case EState.ACTIVE:
			break;
		case EState.SCALE_OUT:
			UpdateScaleOut();
			break;
		case EState.HIDE:
			break;
		}


	}

	/// <summary>
	/// Update scaling in
	/// </summary>
	void UpdateScaleIn () {
		m_fTimer += Time.deltaTime;
		if(m_fTimer < _ScaleInTime) {
			m_COTransform.localScale = m_vInitScaleIn * _ScaleInCurve.Evaluate(m_fTimer/_ScaleInTime);
		} else {
			m_COTransform.localScale = m_vInitScaleIn;
			// The timer is set to the scale-out length so the next hide starts the out curve from
			// its beginning.
			m_fTimer = _ScaleOutTime;
			m_eState = EState.ACTIVE;
		}
	}

	/// <summary>
	/// Update scaling out
	/// </summary>
	void UpdateScaleOut() {
		m_fTimer -= Time.deltaTime;
		if(m_fTimer > 0) {
			// The out curve is sampled with the timer going down, so it is evaluated from 1
			// towards 0.
			m_COTransform.localScale = m_vInitScaleIn* _ScaleOutCurve.Evaluate(m_fTimer/_ScaleOutTime);
		} else {
			m_COTransform.localScale = Vector3.zero;
			m_fTimer = 0;
			m_eState = EState.HIDE;
			// The end action runs once, after the state is already HIDE.
			switch(_ScaleOutAction) {
				case EScaleOutAction.NOTHING:
					break;
				case EScaleOutAction.DESTROY:
					Destroy(gameObject);
				break;
				case EScaleOutAction.DISABLE:
					enabled = false;
					break;
				case EScaleOutAction.HIDE:
					gameObject.SetActive(false);
					break;
			}

		}

	}

	/// <summary>
	/// Forces hidding
	/// </summary>
	public void HideObj () {
		// The state becomes HIDE, so a later show scales the object in again.
		m_eState = EState.HIDE;
		m_COTransform.localScale = Vector3.zero;
		m_fTimer = 0;
		switch(_ScaleOutAction) {
			case EScaleOutAction.NOTHING:
				break;
			case EScaleOutAction.DESTROY:
				Destroy(gameObject);
			break;
			case EScaleOutAction.DISABLE:
				enabled = false;
				break;
			case EScaleOutAction.HIDE:
				gameObject.SetActive(false);
				break;
		}
	}
}
