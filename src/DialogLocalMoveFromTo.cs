/*
 * Slides an object's local position between _PositionFrom and _PositionTo along an AnimationCurve,
 * using a four-state show/hide cycle. Update counts m_fTimer up during MOVE_IN and down during
 * MOVE_OUT, and SetPos maps the timer fraction through the curve. Each finished move raises
 * _EvShowingEnd or _EvHidingEnd. SetVisible jumps to either end at once and is applied in Start.
 */
using UnityEngine;

public class DialogLocalMoveFromTo : DialogInOut
{
	public Vector3			_PositionFrom;
	public Vector3			_PositionTo;
	public AnimationCurve	_Anim;
	public float 			_MoveTime		= 0.5f;
	public bool				_HideOnAwake	= true;

	protected EState		m_eState;
	protected float 		m_fTimer;
	protected Transform 	m_COTransform;
	/// <summary>
	/// Cached once in Awake; moving the endpoints later shifts the start through _PositionFrom but
	/// keeps this old offset.
	/// </summary>
	protected Vector3		m_vDir;
	//----------------------------------------------------
	protected enum EState
	{
		HIDE,
		MOVE_IN,
		ACTIVE,
		MOVE_OUT
	}
	//----------------------------------------------------
	public override bool Visible
	{
		get
		{
			return m_eState != EState.HIDE;
		}
		set
		{
			if (value)
			{
				gameObject.SetActive(true);
				// Reversing mid-move continues from the current timer, e.g. re-showing at 0.3 of
				// 0.5 arrives after 0.2 s.
				if (m_eState == EState.HIDE
				|| 	m_eState == EState.MOVE_OUT)
				{
					m_eState = EState.MOVE_IN;
				}
			}
			else
			{
				if (m_eState == EState.ACTIVE
				|| 	m_eState == EState.MOVE_IN)
				{
					m_eState = EState.MOVE_OUT;
				}
			}
		}
	}
	//----------------------------------------------------
	public override bool IsActive
    {
		get
		{
			return m_eState == EState.ACTIVE;
		}
	}
	//----------------------------------------------------
	void Awake()
	{
		m_COTransform = transform;
		m_vDir = _PositionTo - _PositionFrom;
	}
	//----------------------------------------------------
	void Start()
	{
		// Applied in Start, after this object's Awake has cached m_COTransform and m_vDir, which
		// SetPos needs.
		SetVisible(!_HideOnAwake);
	}
	//----------------------------------------------------
	void Update()
	{
		switch (m_eState)
		{
			case EState.HIDE:
				break;
			case EState.MOVE_IN:
				UpdateMoveIn();
				break;
			case EState.ACTIVE:
				break;
			case EState.MOVE_OUT:
				UpdateMoveOut();
				break;
			default:break;
		}
	}
	//----------------------------------------------------
	void UpdateMoveOut()
	{
        m_fTimer -= Time.deltaTime;
        if (m_fTimer > 0.0f)
        {
			SetPos(m_fTimer / _MoveTime);
        }
        else
        {
			m_fTimer = 0.0f;
			SetPos(0);
			// The object stays active after moving out; only SetVisible(false) deactivates it.
			m_eState = EState.HIDE;
			if (_EvHidingEnd != null)
			{
				_EvHidingEnd();
			}
        }
	}
	//----------------------------------------------------
	void UpdateMoveIn()
	{
		m_fTimer += Time.deltaTime;
        if (m_fTimer < _MoveTime)
        {
			SetPos(m_fTimer / _MoveTime);
        }
		else
        {
			m_fTimer = _MoveTime;
			SetPos(1);
			m_eState = EState.ACTIVE;
			if (_EvShowingEnd != null)
			{
				_EvShowingEnd();
			}
        }
	}
	//----------------------------------------------------
	protected virtual void SetPos(float fPos)
	{
		// Example: with _MoveTime 0.5 and timer 0.25 the curve is sampled at 0.5; if it returns
		// 0.8, the object sits 80% of the way from _PositionFrom to _PositionTo. Subclasses can
		// override this mapping.
		m_COTransform.localPosition = _PositionFrom + m_vDir * _Anim.Evaluate(fPos);
	}
	//----------------------------------------------------
	public void SetVisible(bool bVisible)
	{
		if (bVisible)
		{
			SetPos(1);
			m_eState = EState.ACTIVE;
			gameObject.SetActive(true);
			m_fTimer = _MoveTime;
		}
		else
        {
			SetPos(0);
			m_eState = EState.HIDE;
			gameObject.SetActive(false);
			m_fTimer = 0.0f;
		}
	}
	//----------------------------------------------------
	public override void Reset()
	{
		SetVisible(false);
	}
	//----------------------------------------------------
	[ContextMenu("Save Vector From")]
	public void SaveVectorFrom()
	{
		// These editor commands capture or apply the current local position as an endpoint; a
		// capture made in play mode after Awake does not update m_vDir.
		_PositionFrom = transform.localPosition;
	}
	//----------------------------------------------------
	[ContextMenu("Set Vector From")]
	public void SetVectorFrom()
	{
		transform.localPosition = _PositionFrom;
	}
	//----------------------------------------------------
	[ContextMenu("Save Vector To")]
	public void SaveVectorTo()
	{
		_PositionTo = transform.localPosition;
	}
	//----------------------------------------------------
	[ContextMenu("Set Vector To")]
	public void SetVectorTo()
	{
		transform.localPosition = _PositionTo;
	}
}
