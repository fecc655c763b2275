/*
 * Fades the colour alpha of the FastGUITextureC on this object. It starts in ACTIVE with a full
 * timer, so the texture begins visible and a first fade out runs its whole length. Update runs a
 * state machine in which fade in raises m_fTimer to _FadeInOutTime and fade out lowers it to zero,
 * with alpha at m_fBaseBlend times the timer's fraction, so a change of direction continues from
 * the current alpha. The delayed Start methods wait in DELAY_ACTION before starting a fade,
 * HideObj and ShowObj jump straight to the end states, and finished fades send EvFadeInEnd or
 * EvFadeOutEnd to the object.
 */
using UnityEngine;

public class FastGUIFadeInOut : MonoBehaviour
{
	public	EFadeOutAction	_FadeOutAction;
	public	float			_FadeInOutTime					    = 0.2f;
	
	/// <summary>
	/// Starting in ACTIVE means the texture is shown from the start; Awake sets m_fTimer to match.
	/// </summary>
	private EObjState	    m_eObjState						    = EObjState.ACTIVE;
	
	private EObjState	    m_eObjNextState					    = EObjState.ACTIVE;
	private float		    m_fTimer;
	private float		    m_fDelayTimer;
	private float			m_fBaseBlend;
	
	private Renderer		m_CORenderer;
	private FastGUITextureC	m_COFastGUI;
	private Color			m_COCOlor							= new Color(1, 1, 1, 1);

    public bool Visible
    {
        get
        {
            // Reports false as soon as a fade out begins, and true during fade in and
            // DELAY_ACTION.
            return (m_eObjState == EObjState.HIDE || m_eObjState == EObjState.FADE_OUT) ? false : true;
        }

        set
        {
            if (value == true)
            {
                if (m_eObjState == EObjState.HIDE)
                {
                    m_COCOlor.a = 0;
                    m_COFastGUI.UpdateColor(m_COCOlor);
                    enabled = true;
                    gameObject.SetActive(true);
                    m_eObjState = EObjState.FADE_IN;
                }
                else if (m_eObjState == EObjState.FADE_OUT)
                {
                    // The timer is kept, so fade in rises from the alpha the fade out had reached.
                    m_eObjState = EObjState.FADE_IN;
                }
            }
            else
            {
                // Hiding is ignored in DELAY_ACTION, so a pending delayed fade still fires.
                if (m_eObjState == EObjState.ACTIVE || m_eObjState == EObjState.FADE_IN)
                {
                    m_eObjState = EObjState.FADE_OUT;
                    enabled     = true;
                }
            }

        }
    }    
    // Use this for initialization
    void Awake()
    {
        // Matches the timer to the starting ACTIVE state; if it were zero, a first StartFadeOut
        // from ACTIVE would end at once on the next Update.
        m_fTimer = _FadeInOutTime;				
        m_fBaseBlend = m_COCOlor.a;		
        m_COFastGUI = GetComponent<FastGUITextureC>();
    }
    // Update is called once per frame
    void Update()
    {
        switch (m_eObjState)
        {
        case EObjState.DELAY_ACTION:	UpdateDelayAction();    break;
        case EObjState.ACTIVE:										break;
        case EObjState.FADE_IN:	        UpdateFadeIn();				break;
        case EObjState.FADE_OUT:	    UpdateFadeOut();			break;
        case EObjState.HIDE:										break;
        }
    }

    void UpdateFadeIn()
    {
	    m_fTimer += Time.deltaTime;
	    
		if (m_fTimer >= _FadeInOutTime)
	    {
			// Clamp example: a timer of 0.22 with a fade time of 0.2 becomes 0.2, giving alpha
			// exactly 1.
			m_fTimer = _FadeInOutTime;
		    m_eObjState = EObjState.ACTIVE;
	        gameObject.SendMessage("EvFadeInEnd", SendMessageOptions.DontRequireReceiver);
	    }
		
		// Example: a timer of 0.15 out of 0.2 gives alpha 0.75.
		m_COCOlor.a = m_fBaseBlend * (m_fTimer / _FadeInOutTime);
		m_COFastGUI.UpdateColor(m_COCOlor);
    }
    
    void UpdateFadeOut()
    {
	    m_fTimer -= Time.deltaTime;
	    
		if (m_fTimer <= 0.0f)
	    {
		    // Clamped so the last alpha written below is exactly 0.
		    m_fTimer		= 0.0f;
		    m_eObjState		= EObjState.HIDE;

			// The end message is sent before the fade-out action, while the object is still active.
			gameObject.SendMessage("EvFadeOutEnd", SendMessageOptions.DontRequireReceiver);
		    // The final colour update below still runs after this switch, even when the object has
		    // just been deactivated.
		    switch (_FadeOutAction)
		    {
		    case EFadeOutAction.ACTIVE_FALSE:	gameObject.SetActive(false);	break;
		    case EFadeOutAction.ENABLED_FALSE:	enabled   = false;				break;
		    }
	    }
		
		m_COCOlor.a = m_fBaseBlend * (m_fTimer / _FadeInOutTime);
		m_COFastGUI.UpdateColor(m_COCOlor);
    }

    public void StartDelayFadeIn(float fTime)
    {
	    m_fTimer			    = 0.0f;
		m_COCOlor.a			    = 0.0f;
		m_COFastGUI.UpdateColor(m_COCOlor);
        
        // An fTime of 0.3 starts the countdown at -0.3, and the fade begins after roughly 0.3
        // seconds of frame time.
        m_fDelayTimer           = -fTime;
        m_eObjNextState			= EObjState.FADE_IN;
        m_eObjState				= EObjState.DELAY_ACTION;
        enabled					= true;
		gameObject.SetActive(true);
    }

    public void StartDelayFadeOut(float fTime)
    {
	    // Alpha 1 is shown during the wait; the later fade out counts down from the full timer.
	    m_fTimer			    = _FadeInOutTime;
		m_COCOlor.a				= 1.0f;
		m_COFastGUI.UpdateColor(m_COCOlor);

        m_fDelayTimer           = -fTime;
        m_eObjNextState			= EObjState.FADE_OUT;
        m_eObjState				= EObjState.DELAY_ACTION;
        enabled					= true;
		gameObject.SetActive(true);
    }

    public void UpdateDelayAction()
    {
	    m_fDelayTimer += Time.deltaTime;
	    if (m_fDelayTimer >= 0.0f)
	    {
		    // The state is still DELAY_ACTION, so the Start methods skip their resets and keep
		    // what the delay setup wrote.
		    switch (m_eObjNextState)
		    {
		    case EObjState.FADE_IN:		StartFadeIn();		break;
		    case EObjState.FADE_OUT:	StartFadeOut();		break;
		    }
	    }
    }

    public void StartFadeIn()
    {
	    // From ACTIVE or HIDE the fade starts at alpha 0; from FADE_IN, FADE_OUT or DELAY_ACTION
	    // the timer carries over.
	    if (m_eObjState == EObjState.ACTIVE || m_eObjState == EObjState.HIDE)
	    {
		    m_fTimer		        = 0.0f;
			m_COCOlor.a				= 0.0f;
			m_COFastGUI.UpdateColor(m_COCOlor);
		}
	    m_eObjState			        = EObjState.FADE_IN;
		gameObject.SetActive(true);
		enabled				        = true;
    }

    public void StartFadeOut()
    {
	    // From ACTIVE the timer is already full after Awake, a finished fade in or ShowObj, so
	    // only HIDE needs the reset.
	    if (m_eObjState == EObjState.HIDE)
	    {
		    m_fTimer		        = _FadeInOutTime;
			m_COCOlor.a				= 1.0f;
			m_COFastGUI.UpdateColor(m_COCOlor);
	    }
	    m_eObjState			        = EObjState.FADE_OUT;
		gameObject.SetActive(true);
		enabled				        = true;
    }

    public void HideObj()
    {
	    // Instant hide; no EvFadeOutEnd is sent.
	    m_eObjState			        = EObjState.HIDE;
	    m_fTimer			        = 0.0f;
		m_COCOlor.a				    = 0.0f;
		m_COFastGUI.UpdateColor(m_COCOlor);

	    switch (_FadeOutAction)
	    {
	    case EFadeOutAction.ACTIVE_FALSE:	gameObject.SetActive(false);	break;
	    case EFadeOutAction.ENABLED_FALSE:	enabled   = false;				break;
	    }
    }

    public void ShowObj()
    {
        m_eObjState			        = EObjState.ACTIVE;
        m_fTimer			        = _FadeInOutTime;
		m_COCOlor.a				    = 1.0f;
		m_COFastGUI.UpdateColor(m_COCOlor);

        // Disabled because ACTIVE needs no updates; setting Visible false or calling StartFadeOut
        // turns it back on.
        enabled						= false;
		gameObject.SetActive(true);
    }
	
	public enum EFadeOutAction
	{
        ENABLED_FALSE,
		ACTIVE_FALSE,
	};
    private enum EObjState
    {
	    HIDE,
        FADE_IN,
        FADE_OUT,
        ACTIVE,
        DELAY_ACTION,
	};
}
