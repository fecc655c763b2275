using UnityEngine;
using System;

/// <summary>
/// Pops a GUI control up: it stays at scale zero for Delay seconds, counted from being enabled or
/// from Delay being set, then grows to its starting scale over _ShowTime along _Anim and raises
/// EventEndShowing. Setting Delay shows it again.
/// </summary>
[AddComponentMenu("Scripts/GUI/GUICtrlAnim")]
public class GUICtrlAnim : MonoBehaviour
{
	public float			_Delay		= 0.0f;
	public float			_ShowTime	= 0.5f;
	public AnimationCurve	_Anim		= AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

	public event Action<GUICtrlAnim> EventEndShowing;

	private float		m_fTimer;
	private bool		m_bShown;
	private Transform	m_COTransform;
	private Vector3		m_vInitScale;

	public float Delay
	{
		get { return _Delay; }
		set
		{
			_Delay = value;
			Restart();
		}
	}

	void Awake()
	{
		m_COTransform = transform;
		m_vInitScale = m_COTransform.localScale;
	}

	void OnEnable()
	{
		Restart();
	}

	void Update()
	{
		if (m_bShown)
			return;

		m_fTimer += Time.deltaTime;
		if (m_fTimer < 0.0f)
			return;

		if (m_fTimer < _ShowTime)
		{
			m_COTransform.localScale = m_vInitScale * _Anim.Evaluate(m_fTimer / _ShowTime);
			return;
		}

		m_COTransform.localScale = m_vInitScale;
		m_bShown = true;
		if (EventEndShowing != null)
			EventEndShowing(this);
	}

	private void Restart()
	{
		// The timer runs from -Delay; showing starts at zero.
		m_fTimer = -_Delay;
		m_bShown = false;
		m_COTransform.localScale = Vector3.zero;
	}
}
