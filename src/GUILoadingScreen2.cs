/*
 * Runs a persistent singleton loading screen with an Update-driven state machine. ActivateFadeIn
 * fades the background in over FadeTime, then fades in the screen image, progress bar and tip over
 * _FadeTimeJelly, then sends cloud data and loads the "LoadingScreen" scene. ActivateFadeOut
 * reverses this: once no level is loading, the image parts fade out first, then the background,
 * after which gameplay input is re-enabled and EvEndFadeOut fires. Every fade shares one timer and
 * one color, m_vBgrColor, whose alpha is written to each material's "_Color". The HIDE and VISIBLE
 * cases switch the component, camera and screen off.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUILoadingScreen")]
public class GUILoadingScreen2 : TSingleton<GUILoadingScreen2>
{
	public enum EScreenState
	{
		HIDE,
		FADE_IN,
		FADE_IN_IMG,
		DOWNLOAD,
		FADE_OUT,
		FADE_OUT_IMG,
		VISIBLE,
		ERROR
	};
	
	public GameObject	_Screen;
	public GameObject	_ProgressBar;
	public GameObject	_Background;
	public Camera		_Camera;
	public TextMesh		_StrGameTip;
    // game tips, logos
    public string[] _GameTips;
	
	public float		FadeTime = 1.0f;
	/// <summary>
	/// Duration of the image-part fades, in seconds; FadeTime times the background fades.
	/// </summary>
	float				_FadeTimeJelly = 0.5f;
	
	
	float				m_fTimer = 0.0f;
	/// <summary>
	/// White with zero alpha, so Start leaves every part fully transparent.
	/// </summary>
	Color				m_vBgrColor = new Color(1,1,1,0);
	EScreenState		m_eScreenState = EScreenState.HIDE;
	GameObject			m_GOLoadingStr;
	GameObject			m_GOProgressBarBgr;
	Vector3				m_vProgressScale = Vector3.zero;
	Color				m_vTextColor;
	float				m_fLoadingProgress = 0.0f;
	/// <summary>
	/// Full X scale of the progress fill, read from the scene in Awake; LoadingProgress scales from
	/// it.
	/// </summary>
	float				m_fMaxScaleX;
	// materials
	Material			m_COScreenMaterial;
	Material			m_COBackgroundMaterial;
	Material			m_COProgressBarMaterial;
	Material			m_COProgressBarBgrMaterial;
	Material			m_COStrGameTipMaterial;
	WWW					m_COWWW = null;
	
	public EScreenState ScreenState { get { return m_eScreenState; } }
	public float LoadingProgress
	{
		get { return m_fLoadingProgress; }
		set { 
				m_fLoadingProgress = value; 

				// No clamping: with a max scale of 2 and a progress of 0.25, X becomes 0.5, and a
				// progress above 1 stretches the bar past full.
				m_vProgressScale.x = m_fMaxScaleX * m_fLoadingProgress;
				
				m_GOProgressBarBgr.transform.localScale = m_vProgressScale;
			}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		// Only the instance that is the singleton is kept across scene loads and caches its
		// objects and materials.
		if(this == singleton)
		{
			DontDestroyOnLoad (gameObject);
			
			// The first child of the progress bar is the fill that LoadingProgress scales.
			m_GOProgressBarBgr = _ProgressBar.transform.GetChild(0).gameObject;
			
			m_vProgressScale = m_GOProgressBarBgr.transform.localScale;
			m_fMaxScaleX = m_vProgressScale.x;
			// The bar starts empty, but its full width was saved just above.
			m_vProgressScale.x = 0;
			m_GOProgressBarBgr.transform.localScale = m_vProgressScale;
			
			
			
			// renderer.material gives each object its own material instance, so the alpha changes
			// don't affect other users of the shared material.
			m_COScreenMaterial = _Screen.renderer.material;
			m_COBackgroundMaterial = _Background.renderer.material;
			m_COProgressBarMaterial  = _ProgressBar.renderer.material;
			m_COProgressBarBgrMaterial  = m_GOProgressBarBgr.renderer.material;
			m_COStrGameTipMaterial  = _StrGameTip.renderer.material;
		}

	}
	// Use this for initialization
	void Start ()
	{
		m_COScreenMaterial.SetColor("_Color", m_vBgrColor);
		m_COBackgroundMaterial.SetColor("_Color", m_vBgrColor);
		m_COProgressBarMaterial.SetColor("_Color", m_vBgrColor);
		m_COProgressBarBgrMaterial.SetColor("_Color", m_vBgrColor);
		m_COStrGameTipMaterial.SetColor("_Color", m_vBgrColor);
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(m_eScreenState)
		{
		case EScreenState.HIDE:
				enabled = false;
				_Camera.enabled = false;
				_Screen.SetActive(false);
			break;
		case EScreenState.FADE_IN:
				UpdateFadeIn();
			break;
		case EScreenState.FADE_IN_IMG:
				UpdateFadeInImg();
			break;
		case EScreenState.FADE_OUT:
				UpdateFadeOut();
			break;
		case EScreenState.FADE_OUT_IMG:
				UpdateFadeOutImg();
			break;
		case EScreenState.VISIBLE:
				enabled = false;
				_Screen.SetActive(false);
				_Camera.enabled = false;
			break;
		case EScreenState.DOWNLOAD:
				UpdateDownloading();
			break;
		case EScreenState.ERROR:
				UpdateError();
			break;
		}
	}
	
	void UpdateFadeIn()
	{
		// for PauseMenu, when we want to freeze the game just after fadein screen

		if(Time.timeScale != 1)
		{
			// Dividing by timeScale turns scaled time back into real time, so the fade keeps its
			// length under slow motion: at timeScale 0.5 a 0.01 s step counts as 0.02 s. When time
			// is frozen, deltaTime is 0, so fixedDeltaTime is used as the step.
			if(Time.timeScale > 0)
			{
				m_fTimer -= Time.deltaTime/Time.timeScale;
			}
			else
			{
				m_fTimer -= Time.fixedDeltaTime;
			}
		}
		else
		{
			m_fTimer -= Time.deltaTime;
		}
		if(m_fTimer > 0)
		{
			// The alpha rises as the timer falls: with FadeTime 1 and 0.25 s left, alpha is 0.75.
			m_vBgrColor.a = 1.0f - (m_fTimer/FadeTime);
			m_COBackgroundMaterial.SetColor("_Color", m_vBgrColor);
		}
		else
		{
			// Normal time is restored before the scene change.
			Time.timeScale = 1;
			m_vBgrColor.a = 1.0f; 
			m_COBackgroundMaterial.SetColor("_Color", m_vBgrColor);
			// The background stays opaque; the alpha is reset to 0 so the image fade starts from
			// transparent.
			m_vBgrColor.a = 0.0f; 
			m_fTimer = _FadeTimeJelly;
			m_eScreenState = EScreenState.FADE_IN_IMG;
		}
	}

	
	void UpdateFadeInImg()
	{
		// Unlike the background fade, this uses scaled time.
		m_fTimer -= Time.deltaTime;
		
		if(m_fTimer > 0)
		{
			m_vBgrColor.a = 1.0f - (m_fTimer/_FadeTimeJelly);
			m_COScreenMaterial.SetColor("_Color", m_vBgrColor);
			
			m_COProgressBarMaterial.SetColor("_Color", m_vBgrColor);
			m_COProgressBarBgrMaterial.SetColor("_Color", m_vBgrColor);
			m_COStrGameTipMaterial.SetColor("_Color", m_vBgrColor);
		}
		else
		{
			m_vBgrColor.a = 1.0f;
			m_COScreenMaterial.SetColor("_Color", m_vBgrColor);
			
			m_COProgressBarMaterial.SetColor("_Color", m_vBgrColor);
			m_COProgressBarBgrMaterial.SetColor("_Color", m_vBgrColor);
			m_COStrGameTipMaterial.SetColor("_Color", m_vBgrColor);
			//send player action to http
			TSingleton<IDCloudManager>.singleton.SendDataToCloud();

			// The timer is not reset, so the state stays here with an expired timer until another
			// call changes the state.
			Application.LoadLevel("LoadingScreen");
		}

	}

	
	void UpdateFadeOut()
	{
		//wait for level loading (Awake());
		if(!Application.isLoadingLevel)
		{
			// The timer only runs once the new level has finished loading, so the fade happens
			// over the loaded scene.
			m_fTimer -= Time.deltaTime;
			
			if(m_fTimer > 0)
			{
				// The alpha falls from 1 to 0 as the timer runs down.
				m_vBgrColor.a = (m_fTimer/FadeTime);
				m_COBackgroundMaterial.SetColor("_Color", m_vBgrColor);
			}
			else
			{
				m_vBgrColor.a = 0.0f;
				m_COBackgroundMaterial.SetColor("_Color", m_vBgrColor);
				m_eScreenState = EScreenState.HIDE;
				enabled = false;
				_Screen.SetActive(false);
				_Camera.enabled = false;
				// Gives back the gameplay input that ActivateFadeIn switched off.
				GameplayInput.IsActive = true;
				
				// The event is null when nothing has subscribed.
				if(EvEndFadeOut != null)
					EvEndFadeOut();
			}
		}
	}

	
	void UpdateFadeOutImg()
	{
		//wait for level loading (Awake());
		if(!Application.isLoadingLevel)
		{
			m_fTimer -= Time.deltaTime;
			
			if(m_fTimer > 0)
			{
				m_vBgrColor.a = (m_fTimer/_FadeTimeJelly);
				m_COScreenMaterial.SetColor("_Color", m_vBgrColor);
				
				m_COProgressBarMaterial.SetColor("_Color", m_vBgrColor);
				m_COProgressBarBgrMaterial.SetColor("_Color", m_vBgrColor);
				m_COStrGameTipMaterial.SetColor("_Color", m_vBgrColor);
			}
			else
			{
				m_vBgrColor.a = 0.0f;
				m_COScreenMaterial.SetColor("_Color", m_vBgrColor);
				
				m_COProgressBarMaterial.SetColor("_Color", m_vBgrColor);
				m_COProgressBarBgrMaterial.SetColor("_Color", m_vBgrColor);
				m_COStrGameTipMaterial.SetColor("_Color", m_vBgrColor);
				
				// The image parts are now transparent; the alpha is set back to 1 and the timer to
				// FadeTime, so the background fade starts fully opaque.
				m_vBgrColor.a = 1.0f;
				m_eScreenState = EScreenState.FADE_OUT;
				m_fTimer = FadeTime;
			}
		}
	}

	
	void UpdateDownloading()
	{
		// Turns the 0–1 download progress into a whole percent for the localized "ID_M_7" format;
		// the cast truncates, so 0.456 shows 45.
		_StrGameTip.text = string.Format(TSingleton<LocalizationManager>.singleton.GetText("ID_M_7"), (int)(m_COWWW.progress*100));
	}
	
	void UpdateError()
	{
		// Any tap or click stores MainMenu3D as the stage to load and reloads the LoadingScreen
		// scene.
		if(Input.GetMouseButtonDown(0))
		{
			PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "MainMenu3D");
			TSingleton<IDCloudManager>.singleton.SendDataToCloud();
			Application.LoadLevel("LoadingScreen");
		}
	}
	
	/// <summary>
	/// Starts fully opaque with a full bar and drops the download handle, so the DOWNLOAD state can
	/// no longer read it.
	/// </summary>
	public void ActivateFadeOut()
	{
		m_COWWW = null;
		m_fTimer = _FadeTimeJelly;
		m_vBgrColor.a = 1.0f;
		m_eScreenState = EScreenState.FADE_OUT_IMG;
		m_COScreenMaterial.SetColor("_Color", m_vBgrColor);
		m_COBackgroundMaterial.SetColor("_Color", m_vBgrColor);
		enabled = true;
		_Camera.enabled = true;
		_Screen.SetActive(true);
		
		LoadingProgress = 1.0f;
		
		m_COProgressBarMaterial.SetColor("_Color", m_vBgrColor);
		m_COProgressBarBgrMaterial.SetColor("_Color", m_vBgrColor);
		m_COStrGameTipMaterial.SetColor("_Color", m_vBgrColor);
	}
	
	/// <summary>
	/// Needs at least one entry in _GameTips, because Random.Range with ints excludes the upper
	/// bound and picks an index from 0 to Length-1. Gameplay input stays off until the fade-out
	/// finishes.
	/// </summary>
	public void ActivateFadeIn()
	{
		GameplayInput.IsActive = false;
		m_fTimer = FadeTime;
		m_eScreenState = EScreenState.FADE_IN;
		m_vBgrColor.a = 0.0f;
		m_COScreenMaterial.SetColor("_Color", m_vBgrColor);
		m_COBackgroundMaterial.SetColor("_Color", m_vBgrColor);
		
        _StrGameTip.text = TSingleton<LocalizationManager>.singleton.GetText(_GameTips[Random.Range(0, _GameTips.Length)]);
		
		enabled = true;
		_Camera.enabled = true;
		_Screen.SetActive(true);
		
		LoadingProgress = 0.0f;
		
		m_COProgressBarMaterial.SetColor("_Color", m_vBgrColor);
		m_COProgressBarBgrMaterial.SetColor("_Color", m_vBgrColor);
		m_COStrGameTipMaterial.SetColor("_Color", m_vBgrColor);
		
		_ProgressBar.SetActive(true);

        // The Unity object's bool conversion skips the music fade when no manager exists.
        if (MusicManager.instance)
            MusicManager.instance.FadeOut();
	}
	
	/// <summary>
	/// Shows the screen at once, fully opaque with the camera on. The component is disabled, so no
	/// fade runs until an Activate call.
	/// </summary>
	public void SetVisible()
	{
		m_fTimer = 0.0f;
		m_eScreenState = EScreenState.VISIBLE;
		m_vBgrColor.a = 1.0f; 
		m_COBackgroundMaterial.SetColor("_Color", m_vBgrColor);
		m_COScreenMaterial.SetColor("_Color", m_vBgrColor);
		_ProgressBar.SetActive(true);
		
		m_COProgressBarMaterial.SetColor("_Color", m_vBgrColor);
		m_COProgressBarBgrMaterial.SetColor("_Color", m_vBgrColor);
		m_COStrGameTipMaterial.SetColor("_Color", m_vBgrColor);
		
		m_vBgrColor.a = 1.0f; 
		
		enabled = false;
		_Camera.enabled = true;
		_Screen.SetActive(true);
	}
	
	/// <summary>
	/// Only changes the text and state; visibility is left as is. From then on Update rewrites the
	/// percentage from the WWW progress every frame.
	/// </summary>
	public void EnabledDownloading(WWW coWWW)
	{
		m_eScreenState = EScreenState.DOWNLOAD;
		_StrGameTip.text = string.Format(TSingleton<LocalizationManager>.singleton.GetText("ID_M_7"), 0);
		m_COWWW = coWWW;
		enabled = true;
	}
	
	/// <summary>
	/// Shows a fixed message and waits in the ERROR state for a tap.
	/// </summary>
	public void EnableError(string strError)
	{
		_StrGameTip.text = "Error Downloading Stage!\nTap to return";
		m_eScreenState = EScreenState.ERROR;
		enabled = true;
	}
	

	/// <summary>
	/// Static event raised once the background fade-out completes.
	/// </summary>
	public static event System.Action EvEndFadeOut;
	
}
