/*
 * Fades a set of mesh renderers in and out by driving the alpha of each renderer's "_Color"
 * through a four-state machine that Update advances every frame. Awake caches per-renderer
 * material instances and their starting colours, then SetVisible jumps straight to the fully shown
 * or fully hidden end. The Visible setter instead starts a timed fade. Both fade directions share
 * m_fTimer, so reversing mid-fade resumes from the current blend. The end of each fade raises
 * _EvShowingEnd or _EvHidingEnd.
 */
using UnityEngine;

public class DialogFadeInOut : DialogInOut
{
	public MeshRenderer[]	_Renderers;
	public float			_FadeInOutTime		= 0.5f;
	public float			_MaxBlend			= 1;
	public bool				_HideOnAwake		= true;

	protected EState		m_eState;
	//----------------------------------------------------
	private float			m_fTimer;
	private Material[]		m_COMaterials;
	private Color[]			m_vColor;
	/// <summary>
	/// Reset to zero on each show request and on entering ACTIVE_GLOW; this class never reads it,
	/// leaving it for an overriding UpdateActive.
	/// </summary>
	protected float			m_fActiveTimer;
	//----------------------------------------------------
	protected enum EState
	{
		HIDE_GLOW,
		FADE_IN_GLOW,
		ACTIVE_GLOW,
		FADE_OUT_GLOW
	}
	//----------------------------------------------------
	public override bool Visible
	{
		get
		{
			return m_eState != EState.HIDE_GLOW;
		}
		set
		{
			if (value)
			{
				// Reactivated first because Update does not run on an inactive object, so the fade
				// would never advance.
				gameObject.SetActive(true);
				m_fActiveTimer = 0.0f;
				// Only a hidden or fading-out dialog restarts, and the timer is kept, so reversing
				// at m_fTimer 0.2 of 0.5 finishes fading in after 0.3 s.
				if (m_eState == EState.HIDE_GLOW
				|| 	m_eState == EState.FADE_OUT_GLOW)
				{
					m_eState = EState.FADE_IN_GLOW;
				}
			}
			else
			{
				if (m_eState == EState.ACTIVE_GLOW
				|| 	m_eState == EState.FADE_IN_GLOW)
				{
					m_eState = EState.FADE_OUT_GLOW;
				}
			}
		}
	}
	//----------------------------------------------------
	public override bool IsActive
    {
		get
		{
			return m_eState == EState.ACTIVE_GLOW;
		}
	}
	//----------------------------------------------------
	void Awake()
	{
		m_COMaterials = new Material[_Renderers.Length];
		m_vColor	  = new Color[_Renderers.Length];
        for (int i = 0; i < m_COMaterials.Length; i++)
        {
			m_COMaterials[i] = _Renderers[i].material;
			// The starting colour is cached so SetBlend changes only alpha and keeps RGB.
			m_vColor[i] = _Renderers[i].material.GetColor("_Color");
        }
		// Runs in Awake, so a dialog that hides on awake deactivates its own GameObject before its
		// first frame.
		SetVisible(!_HideOnAwake);
	}
	//----------------------------------------------------
	void Start()
	{
	}
	//----------------------------------------------------
	void Update()
	{
		switch (m_eState)
		{
		case EState.HIDE_GLOW:
			break;
		case EState.FADE_IN_GLOW:
			UpdateFadeInGlow();
			break;
		case EState.ACTIVE_GLOW:
			UpdateActive();
			break;
		case EState.FADE_OUT_GLOW:
			UpdateFadeOutGlow();
			break;
		default:break;
		}
	}
	//----------------------------------------------------
	void UpdateFadeOutGlow()
	{
        m_fTimer -= Time.deltaTime;
        if (m_fTimer > 0.0f)
        {
			// Blend falls linearly with the remaining time, e.g. 0.25 s left of 0.5 gives 0.5.
			SetBlend(m_fTimer / _FadeInOutTime);
        }
        else
        {
			m_fTimer = 0.0f;
			SetBlend(0.0f);
			m_eState = EState.HIDE_GLOW;
			if (_EvHidingEnd != null)
			{
				_EvHidingEnd();
			}
			// Deactivated after the callback, so handlers run while the object is still active;
			// the next show must come through Visible or SetVisible.
			gameObject.SetActive(false);
        }
	}
	//----------------------------------------------------
	void UpdateFadeInGlow()
	{
		m_fTimer += Time.deltaTime;
        if (m_fTimer < _FadeInOutTime)
        {
			SetBlend(m_fTimer / _FadeInOutTime);
        }
		else
        {
			m_fTimer = _FadeInOutTime;
			SetBlend(1);
			m_eState = EState.ACTIVE_GLOW;
			m_fActiveTimer = 0.0f;
			if (_EvShowingEnd != null)
			{
				_EvShowingEnd();
			}
        }
	}
	//----------------------------------------------------
	protected virtual void UpdateActive()
	{}
	//----------------------------------------------------
	void SetBlend(float fBlend)
	{
        for (int i = 0; i < m_COMaterials.Length; i++)
        {
			// Alpha is scaled by _MaxBlend, so full blend 1 with _MaxBlend 0.6 gives alpha 0.6.
			m_vColor[i].a = fBlend * _MaxBlend;
			m_COMaterials[i].SetColor("_Color", m_vColor[i]);
        }
	}
	//----------------------------------------------------
	public void SetVisible(bool bVisible)
	{
		if (bVisible)
		{
			SetBlend(1);
			m_eState = EState.ACTIVE_GLOW;
			gameObject.SetActive(true);
			// The timer is parked at the matching end so a later fade starts from the correct
			// position.
			m_fTimer = _FadeInOutTime;
		}
		else
        {
			SetBlend(0);
			m_eState = EState.HIDE_GLOW;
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
	[ContextMenu("Find Renderers")]
	public void FindRenderers()
	{
		_Renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
	}
}
