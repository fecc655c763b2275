/*
 * Fades a mesh's material alpha in, holds it at full for a set time, then fades it out and hides
 * the mesh again. Activate starts the cycle or extends it. Update drives a four-state machine that
 * shares one timer, and the timer goes back to zero at each state change. When hidden, both the
 * renderer and this component are disabled, so nothing runs until the next Activate.
 */
using UnityEngine;

[RequireComponent( typeof( MeshRenderer ) )]
public class FadeInOutItem : MonoBehaviour
{
    private float			          m_fTimer;
	public	float			          _TimeFadeIn				= 0.5f;
	public	float			          _TimeActive				= 1.0f;
	public	float			          _TimeFadeOut			    = .5f;
	
	private EState			          m_eState;
	private Color			          m_Color = new Color(1,1,1,1);
	
	private MeshRenderer	          m_COMeshReneder;
	private Material		          m_COMaterial;

    // Use this for initialization
    void Awake()
    {
	    m_COMeshReneder = GetComponent<MeshRenderer>();
	    // Reading .material gives this renderer its own material instance, so alpha changes here
	    // leave other meshes that share the asset unchanged.
	    m_COMaterial	= m_COMeshReneder.material;
        m_COMeshReneder.enabled = false;
        enabled = false;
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
		if (m_fTimer <= _TimeFadeIn)
		{
			// With _TimeFadeIn 0.5, a timer of 0.25 gives alpha 0.5.
			m_Color.a = (m_fTimer / _TimeFadeIn);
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
		if (m_fTimer <= _TimeFadeOut)
		{
			m_Color.a = 1.0f - (m_fTimer / _TimeFadeOut);
		}
		else
		{
			m_Color.a		= 0f;
			m_fTimer		= 0.0f;
			m_eState		= EState.HIDE;
            m_COMeshReneder.enabled = false;
            enabled = false;
		}
	
		m_COMaterial.SetColor("_Color", m_Color);
	}
	
	void UpdateActive()
	{
		m_fTimer += Time.deltaTime;
		if (m_fTimer >= _TimeActive)
		{
			m_fTimer		= 0.0f;
			m_eState		= EState.FADE_OUT;
		}
	}

    public void Activate()
    {
	    if (m_eState == EState.HIDE)
	    {
		    m_eState		        = EState.FADE_IN;
		    m_COMeshReneder.enabled = true;
            enabled                 = true;
	    }
	    else if (m_eState == EState.FADE_OUT)
	    {
		    // Turns the current fade-out alpha into a fade-in timer so the fade reverses from
		    // where it is; alpha 0.4 with _TimeFadeIn 0.5 gives a timer of 0.2.
		    m_fTimer		= m_Color.a * _TimeFadeIn;
		    m_eState		= EState.FADE_IN;
	    }
	    else if (m_eState == EState.ACTIVE)
		{
			// Activating while fully shown restarts the hold time instead of fading again.
			m_fTimer = 0.0f;
		}
    }
	
    enum EState
    {
        HIDE,
	    FADE_IN,
        ACTIVE,
        FADE_OUT,
    }
}
