/*
 * Fades a mesh's material alpha in and out. The fade durations switch from the drag values to the
 * drop values once EvOnTowerPlace is received. FadeIn shows the mesh with no time limit,
 * FadeIn(float) shows it for a set time, and FadeOut and SwitchState hide it or toggle it. Update
 * moves one shared timer through a four-state machine, and the renderer and this component are
 * disabled while hidden.
 */
using UnityEngine;

public class FadeInOutTowerRange : MonoBehaviour
{
    private float		    m_fTimer;
	private EState		    m_eState;
	/// <summary>
	/// A negative value means stay active until FadeOut is called; UpdateActive only counts while
	/// it is zero or more.
	/// </summary>
	private float			m_fTimeActive            = -1.0f;
	private float			m_fTimeFadeIn			 = 0.25f;
	private float			m_fTimeFadeOut			 = 0.25f;
	
	private Color			m_Color = new Color(1,1,1,0);

    public	MeshRenderer	_COMeshReneder;
    private Material		m_COMaterial;
	public	float			_TimeActive				= 1.0f;
	public	float            _TimeFadeInDrag		    = 0.25f;
	public	float            _TimeFadeOutDrag		    = 0.25f;
	public	float            _TimeFadeInDrop			= 0.25f;
	public	float            _TimeFadeOutDrop		    = 1.0f;
	
	public bool IsVisible
	{
		get
		{
			// True only when fully shown, not during either fade.
			return (m_eState == EState.ACTIVE);
		}
	}	
	
	void Awake()
    {
	    // _COMeshReneder must be assigned before Awake; .material gives this renderer its own
	    // material instance.
	    m_COMaterial				= _COMeshReneder.material;
        _COMeshReneder.enabled		= false;
		m_COMaterial.SetColor("_Color", m_Color);	    
		enabled		= false;
		
		// The working durations start from the drag settings; EvOnTowerPlace swaps in the drop
		// settings.
		m_fTimeActive	= _TimeActive;
		m_fTimeFadeIn	= _TimeFadeInDrag;
		m_fTimeFadeOut	= _TimeFadeOutDrag;
    }
	
    // Update is called once per frame
    void Update()
    {
	    switch (m_eState)
	    {
	    case EState.HIDE:						break;
	    case EState.FADE_IN:	UpdateFadeIn();	break;
	    case EState.FADE_OUT:	UpdateFadeOut();break;
	    case EState.ACTIVE:	    UpdateActive();	break;
	    }		
    }
	
	void UpdateFadeIn()
	{
		m_fTimer += Time.deltaTime;
		if (m_fTimer <= m_fTimeFadeIn)
		{
			m_Color.a = (m_fTimer / m_fTimeFadeIn);
		}
		else 
		{
			m_Color.a		= 1;
			m_fTimer		= 0.0f;
			m_eState		= EState.ACTIVE;
		}

		m_COMaterial.SetColor("_Color", m_Color);
	}
	
	
	void UpdateFadeOut()
	{
		m_fTimer += Time.deltaTime;
		if (m_fTimer <= m_fTimeFadeOut)
		{
			m_Color.a = 1.0f - (m_fTimer / m_fTimeFadeOut);
		}
		else
		{
			m_Color.a		= 0f;
			m_fTimer		= 0.0f;
			m_eState		= EState.HIDE;
            _COMeshReneder.enabled = false;
			
            enabled = false;
		}

		m_COMaterial.SetColor("_Color", m_Color);
	}
	
	void UpdateActive()
	{
		if (m_fTimeActive >= 0.0f)
		{
			m_fTimer += Time.deltaTime;
			if (m_fTimer >= m_fTimeActive)
			{
				m_fTimer		= 0.0f;
				m_eState		= EState.FADE_OUT;
				// Restores the no-limit value so the time limit is used only once.
				m_fTimeActive	= -1.0f;
			}
		}
	}
	
    public void FadeIn()
    {
		m_fTimeActive	= -1.0f;
        if (m_eState == EState.HIDE)
        {
            m_eState                = EState.FADE_IN;
            _COMeshReneder.enabled  = true;

            enabled = true;
        }
        else if (m_eState == EState.FADE_OUT)
        {
            // Turns the current alpha into a fade-in timer: alpha 0.6 with a 0.25 fade in gives
            // 0.15, so the fade continues upward from 0.6.
            m_fTimer        = m_Color.a * m_fTimeFadeIn;
            m_eState        = EState.FADE_IN;
        }
        else if (m_eState == EState.ACTIVE)
		{
			m_fTimer = 0.0f;
		}
    }
	
    public void FadeIn(float fActiveTime)
    {
        FadeIn();
		// FadeIn clears m_fTimeActive, so the limit is set after the call; with 2.0 the mesh stays
		// fully shown for 2 seconds after the fade in ends.
		m_fTimeActive	= fActiveTime;
	}

	public void FadeOut()
    {
        if (m_eState == EState.FADE_IN)
        {
            // Fade out counts up with alpha = 1 - timer / time, so this timer keeps the current
            // alpha, with no jump.
            m_fTimer        = (1.0f - m_Color.a) * m_fTimeFadeOut;
            m_eState        = EState.FADE_OUT;
        }
        else if (m_eState == EState.ACTIVE)
		{
			m_fTimer		= 0.0f;
			m_eState		= EState.FADE_OUT;
		}
	}
	
    public void SwitchState()
    {
        // FADE_OUT and HIDE count as hidden here, so toggling during a fade out reverses it into a
        // fade in.
        if (m_eState == EState.FADE_IN || m_eState == EState.ACTIVE)
		{
			FadeOut();
		}
		else
		{
			FadeIn();
		}
    }
	
	public void EvOnTowerPlace()
	{
		// Takes effect on the next frame, even for a fade already running, because the update
		// methods read these fields every frame.
		m_fTimeFadeIn	= _TimeFadeInDrop;
		m_fTimeFadeOut	= _TimeFadeOutDrop;
	}

    enum EState
    {
        HIDE,
	    FADE_IN,
        ACTIVE,
        FADE_OUT,
    }
}
