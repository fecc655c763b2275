using UnityEngine;

/// <summary>
/// The eye is drawn looking along its local +X. LookAt turns it about its local Z to the given angle
/// (degrees, counterclockwise from +X: 315 is down-right, 225 down-left), easing there at _TurnSpeed.
/// </summary>
[AddComponentMenu("Scripts/GUI/MenuMonsterEye")]
public class MenuMonsterEye : MonoBehaviour
{
	public float _TurnSpeed = 8.0f;

	private Transform	m_COTransform;
	private Quaternion	m_qTarget;

	void Awake()
	{
		m_COTransform = transform;
		m_qTarget = m_COTransform.localRotation;
	}

	void Update()
	{
		m_COTransform.localRotation = Quaternion.Slerp(m_COTransform.localRotation, m_qTarget, Time.deltaTime * _TurnSpeed);
	}

	public void LookAt(float fAngle)
	{
		m_qTarget = Quaternion.Euler(0.0f, 0.0f, fAngle);
	}
}
