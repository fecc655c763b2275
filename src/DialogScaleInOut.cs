using UnityEngine;

/// <summary>
/// Scales the object up from zero to its starting scale to show it and back to zero to hide it,
/// linearly over _FadeInOutTime; hidden, it is deactivated after the hiding event.
/// </summary>
public class DialogScaleInOut : DialogInOut
{
	public float			_FadeInOutTime	= 0.5f;
	public bool				_HideOnAwake	= true;

	protected EState		m_eState		= EState.HIDE_SCALE;
	protected float			m_fTimer;
	protected Transform		m_COTransform;
	protected Vector3		m_vInitScale;
	//----------------------------------------------------
	protected enum EState
	{
		HIDE_SCALE,
		SCALE_IN,
		SCALE_OUT,
		ACTIVE
	}
	//----------------------------------------------------
	public override bool Visible
	{
		get { return m_eState != EState.HIDE_SCALE; }
		set
		{
			if (value)
			{
				gameObject.SetActive(true);
				// Reversing from scale-out keeps m_fTimer, so it grows back from the current size.
				if (m_eState == EState.HIDE_SCALE || m_eState == EState.SCALE_OUT)
					m_eState = EState.SCALE_IN;
			}
			else if (m_eState == EState.ACTIVE || m_eState == EState.SCALE_IN)
			{
				m_eState = EState.SCALE_OUT;
			}
		}
	}
	//----------------------------------------------------
	public override bool IsActive
	{
		get { return m_eState == EState.ACTIVE; }
	}
	//----------------------------------------------------
	void Awake()
	{
		m_COTransform = transform;
		m_vInitScale = m_COTransform.localScale;
		SetVisible(!_HideOnAwake);
	}
	//----------------------------------------------------
	void Update()
	{
		switch (m_eState)
		{
		case EState.SCALE_IN:
			UpdateScaleIn();
			break;
		case EState.SCALE_OUT:
			UpdateScaleOut();
			break;
		}
	}
	//----------------------------------------------------
	protected virtual void UpdateScaleOut()
	{
		m_fTimer -= Time.deltaTime;
		if (m_fTimer > 0.0f)
		{
			SetScale(m_fTimer / _FadeInOutTime);
		}
		else
		{
			m_fTimer = 0.0f;
			SetScale(0.0f);
			m_eState = EState.HIDE_SCALE;
			if (_EvHidingEnd != null)
				_EvHidingEnd();
			gameObject.SetActive(false);
		}
	}
	//----------------------------------------------------
	protected virtual void UpdateScaleIn()
	{
		m_fTimer += Time.deltaTime;
		if (m_fTimer < _FadeInOutTime)
		{
			SetScale(m_fTimer / _FadeInOutTime);
		}
		else
		{
			m_fTimer = _FadeInOutTime;
			SetScale(1.0f);
			m_eState = EState.ACTIVE;
			if (_EvShowingEnd != null)
				_EvShowingEnd();
		}
	}
	//----------------------------------------------------
	protected virtual void SetScale(float fScale)
	{
		m_COTransform.localScale = m_vInitScale * fScale;
	}
	//----------------------------------------------------
	/// <summary>
	/// Jumps straight to the end state, without scaling and without the end events.
	/// </summary>
	public void SetVisible(bool bVisible)
	{
		if (bVisible)
		{
			SetScale(1.0f);
			m_eState = EState.ACTIVE;
			gameObject.SetActive(true);
			m_fTimer = _FadeInOutTime;
		}
		else
		{
			SetScale(0.0f);
			m_eState = EState.HIDE_SCALE;
			gameObject.SetActive(false);
			m_fTimer = 0.0f;
		}
	}
	//----------------------------------------------------
	public override void Reset()
	{
		SetVisible(false);
	}
}
