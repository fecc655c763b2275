using UnityEngine;

/// <summary>
/// Scale an object/sprite to zero in a time.
/// </summary>
public class ScaleToZero : MonoBehaviour {

	public float _TimeScale = 0.5f;

	Vector3 	m_vBaseScale;
	Transform 	m_COTransform;
	float		m_fTimer;						
	public enum EAction {
		NOTHING,
		COMPONENT_DISABLE,
		DESTROY,
		OBJECT_DEACTIVATE
	}
	
	public EAction _EndAction;
	
	void Awake() {
		m_COTransform = transform;
	}

	void Start () {
		// A _TimeScale of 0 or less hides the object at once and runs the end action in Start.
		if(_TimeScale > 0) {
			m_vBaseScale = m_COTransform.localScale;
			m_fTimer = _TimeScale;
		} else {
			m_COTransform.localScale = Vector3.zero;
			DoAction();

		}
	}
	
	/// <summary>
	/// Updates scaling to zero until the object zero state
	/// </summary>
	void Update () {

		m_fTimer -= Time.deltaTime;

		if(m_fTimer > 0) {
			// The shrink per second is the base scale over _TimeScale, so it reaches zero in
			// _TimeScale seconds.
			m_COTransform.localScale -= m_vBaseScale * (Time.deltaTime / _TimeScale);
		} else {
			m_COTransform.localScale = Vector3.zero;
			// With NOTHING as the end action, Update keeps running and calls DoAction again on
			// every frame.
			DoAction();
		}
	}

	/// <summary>
	/// Performs the selected state action at scaling end.
	/// </summary>
	void DoAction () {
		switch(_EndAction) {
		case EAction.NOTHING:
			break;
			
		case EAction.DESTROY:
			Destroy(gameObject);	
			break;
			
		case EAction.COMPONENT_DISABLE:
			enabled = false;
			break;
			
		case EAction.OBJECT_DEACTIVATE:
			gameObject.SetActive(false);
			break;
		}		
	}
}
