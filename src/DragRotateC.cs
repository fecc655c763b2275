using UnityEngine;

/// <summary>
/// Turns the planet by dragging: the pointer's move turns it about the main camera's up and right
/// axes (_DegreesPerPixel), so the surface follows the finger. The turn rate is kept in
/// rigidbody.angularVelocity, where it goes on after release and dies away at _Damping per second
/// (StageSelector reads and zeroes it there); this component applies it to the rotation.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Scripts/GUI/DragRotateC")]
public class DragRotateC : MonoBehaviour
{
	public float _DegreesPerPixel = 0.3f;
	public float _Damping = 3.0f;

	private bool		m_bDragEnable = true;
	private bool		m_bDragging;
	private Vector3		m_vLastPos;
	private Transform	m_COTransform;
	private Rigidbody	m_CORigidbody;

	void Awake()
	{
		m_COTransform = transform;
		m_CORigidbody = rigidbody;
	}

	void Update()
	{
		float fDeltaTime = Time.deltaTime;
		if (fDeltaTime <= 0.0f)
			return;

		if (m_bDragEnable && GameplayInput.GetMouseButtonDown(0))
		{
			m_bDragging = true;
			m_vLastPos = Input.mousePosition;
		}
		if (m_bDragging && !GameplayInput.GetMouseButton(0))
		{
			m_bDragging = false;
		}

		if (m_bDragging)
		{
			Vector3 vDelta = Input.mousePosition - m_vLastPos;
			m_vLastPos = Input.mousePosition;
			Transform COCamera = Camera.main.transform;
			// Dragging right turns the near side right, dragging up turns it up.
			Quaternion qTurn = Quaternion.AngleAxis(-vDelta.x * _DegreesPerPixel, COCamera.up) * Quaternion.AngleAxis(vDelta.y * _DegreesPerPixel, COCamera.right);
			float fAngle;
			Vector3 vAxis;
			qTurn.ToAngleAxis(out fAngle, out vAxis);
			m_CORigidbody.angularVelocity = fAngle > 0.0f ? vAxis * (fAngle * Mathf.Deg2Rad / fDeltaTime) : Vector3.zero;
		}
		else
		{
			m_CORigidbody.angularVelocity = Vector3.Lerp(m_CORigidbody.angularVelocity, Vector3.zero, _Damping * fDeltaTime);
		}

		Vector3 vSpin = m_CORigidbody.angularVelocity;
		if (vSpin.sqrMagnitude > 0.0f)
		{
			m_COTransform.rotation = Quaternion.AngleAxis(vSpin.magnitude * fDeltaTime * Mathf.Rad2Deg, vSpin.normalized) * m_COTransform.rotation;
		}
	}

	public void SetDragEnable(bool bEnable)
	{
		m_bDragEnable = bEnable;
		if (!bEnable)
			m_bDragging = false;
	}

	/// <summary>
	/// Re-reads the pointer now: a press already held becomes a drag from where the pointer is.
	/// </summary>
	public void ForceUpdate()
	{
		m_bDragging = m_bDragEnable && GameplayInput.GetMouseButton(0);
		m_vLastPos = Input.mousePosition;
	}
}
