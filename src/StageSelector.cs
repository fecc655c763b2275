/*
 * Drives a planet-shaped stage map: a tap is raycast to either a GUI button or a stage icon, and
 * picking an icon spins the planet over RotateTime until that icon faces the camera, after which
 * the start-stage dialog can store the stage for loading and fade in. Update dispatches on
 * m_ePlanetState, which the intro coroutines, the fade-out handler and the icon-show callback move
 * between INTRO, JUST_FINISHED_STAGES and FREE. The planet's rotation and selected index are kept
 * in PlayerPrefsWrapper, restored in Awake and saved when a selection finishes, a stage starts or
 * the player leaves. A one-time intro sequence plays until the PlanetAnimStartGame flag is stored
 * as 1.
 */
using System.Collections;
using UnityEngine;

/**
 * Selecting stages and opening them.
 */ 
[AddComponentMenu("Scripts/GUI/StageSelector")]
public class StageSelector : MonoBehaviour 
{	
	public AnimationCurve _ClickRotation;
	public GameObject FxIconSelected;
	public GameObject _SpaceShipKiwi;
	public GameObject _PlanetParachuter;
	public GameObject _BackToMainMenu;
	public GameObject _ButtonNextStage;
	public GameObject _ButtonPrevStage;
	public GameObject _ButtonLaunchEndGame;
	public GameObject _Diploglob;
	public PlanetIconManager _IconManager;
	public DragRotateC _PlanetDragRotate;
	public StartStageButton _StartStageDialog;
	public AudioSource _SfxParachuter;
	public AudioSource _SfxChalwaKiwi;
	public AudioSource _SfxEnterPlanet;
	public AudioSource _SfxPlanetHello;
	public AudioSource _SfxIconSelected;
	public AudioSource _SfxIconNotActive;
	public AudioSource _SfxIconAppear;
	public DialogInOut _DialogSaveAllCrystals;
	public GameObject[] _IntroStory;
	public static StageSelector instance;
	public float m_fCameraZoomSpeed = 0.1f;
	
	private enum EPlanetState
	{
		FREE,
		INTRO,
		ROTATING_SELECTED_ICON,
		JUST_FINISHED_STAGES
	}

	/// <summary>
	/// Returns the squared magnitude of the rigidbody's angular velocity, not the speed itself; an
	/// angular velocity of (0, 3, 4) yields 25, so compare it against squared thresholds.
	/// </summary>
	public float RotateSpeed
	{
		get { return rigidbody.angularVelocity.sqrMagnitude;	}
	}
	
	private void Awake()
	{
		if(instance != null)Debug.Log( "Warning:  Already an instance of a manager.  Should only be one class " + name, this );
		instance = this;
		// The transform is cached before the rotation is saved or loaded below, because both
		// helpers read and write m_COTransform.
		m_COTransform = transform;
		
		// Game speed and time scale are reset to normal so that a speed-up left over from a stage
		// does not carry into the map.
		LogicManager.speedUp = 1;
		Time.timeScale = 1f;
		
		// With nothing stored yet, the current rotation and selected index are written as the
		// baseline; otherwise they are restored.
		if( !PlayerPrefsWrapper.HasKeySecure( "PlanetRotX" ) )
		{
			SavePlanetRotation();
		}
		else
		{
			LoadPlanetRotation();
		}	
		
		if(!FxIconSelected)
			Debug.LogError("Prosze ustawic w Planecie -> pole FxIconSelected");		
		
		m_oStartRot = Quaternion.identity;
		m_oEndRot = Quaternion.identity;
			
		// The selection effect is cloned and parented to the planet so it turns with it; its
		// emitters are gathered once and switched off until an icon finishes rotating into view.
		m_GOFxIconSelected 	= Instantiate(FxIconSelected) as GameObject;	
		m_GOFxIconSelected.transform.parent = transform;
		m_FxIconSelected 	= m_GOFxIconSelected.GetComponentsInChildren<ParticleEmitter>();	
		EnableFxSelectIcon( false );	
		
		// The Diploglob animation state is cached so the intro can jump it to a point and freeze
		// or resume it by changing its speed.
		_AnimDiploglob = _Diploglob.animation["Take 001"];
		// OnDestroy removes each of these subscriptions so the static events stop calling into a
		// destroyed selector.
		GUILoadingScreen2.EvEndFadeOut += EvFadeOutEnd;
		
		PlanetIconManager.EventEndShowingIcons += EvEndShowingIcons;
		PlanetStoryPlayer.EventEndStory += EvEndStory;
		BackToMainMenu.EventBtnPressed += EvBtnBackToMainMenuPressed;
	}
	
	private void OnDestroy()
	{
		GUILoadingScreen2.EvEndFadeOut -= EvFadeOutEnd;
		PlanetIconManager.EventEndShowingIcons -= EvEndShowingIcons;
		PlanetStoryPlayer.EventEndStory -= EvEndStory;		
		BackToMainMenu.EventBtnPressed -= EvBtnBackToMainMenuPressed;
	}	
	
	// Use this for initialization
	void Start () 
	{
		TSingleton<GUILoadingScreen2>.singleton.ActivateFadeOut();

		
		_SpaceShipKiwi.SetActive( false );
		_PlanetParachuter.SetActive( false );
		_PlanetDragRotate.SetDragEnable( false );
		
		// The flag stays 0 until EvAnimationStartGameEnded stores 1, so the intro sequence plays
		// on each visit until it has once run to its end.
		if( PlayerPrefsWrapper.GetIntSecure( "PlanetAnimStartGame", 0 ) == 0 )
		{	
			StartCoroutine( EnableAnimationStartGame() );
		}
	}

	public float RotateTime = 0.6f;
	private float m_fTimerRotate;
	private Quaternion m_oStartRot;
	private Quaternion m_oEndRot;
	private GameObject m_GOPlanetIcon;
	private GameObject m_GOFxIconSelected;
	private PlanetStageIcon m_COPlanetIcon;
	private ParticleEmitter[] m_FxIconSelected;
	private CinematicScreen m_COCinematicScreen;
    private int m_nSelectedStage;
	private AnimationState _AnimDiploglob;
	private Transform m_COTransform;
	
	private float m_fTimePressed;
	
	private EPlanetState m_ePlanetState;
	void Update ()
	{
		switch( m_ePlanetState )
		{
			case EPlanetState.FREE:
				UpdateFree();
				break;
			case EPlanetState.INTRO:
				UpdateIntro();
				break;
			// Nothing runs per frame here; input stays blocked until EvEndShowingIcons returns the
			// state to FREE.
			case EPlanetState.JUST_FINISHED_STAGES:
				break;
			case EPlanetState.ROTATING_SELECTED_ICON:
				UpdateRotateSelectedIcon();			
				break;
		}
	}
	
	private void UpdateIntro()
	{
		
	}
	
	/// <summary>
	/// Counts m_fTimerRotate down from RotateTime and sets the rotation each frame; when the timer
	/// reaches zero the highlight effect is moved onto the icon, the state returns to FREE and the
	/// rotation is saved.
	/// </summary>
	private void UpdateRotateSelectedIcon()
	{
		if( m_fTimerRotate > 0.0f )
		{
			m_fTimerRotate -= Time.deltaTime;
			if( m_fTimerRotate <= 0 )
			{
				m_fTimerRotate = 0.0f;		
				EnableFxSelectIcon( true );
				
				m_GOFxIconSelected.transform.position = m_GOPlanetIcon.transform.position;
				m_ePlanetState = EPlanetState.FREE;
				SavePlanetRotation();
			}	
			// Progress is 1 - timer / RotateTime fed through _ClickRotation; with RotateTime 0.6
			// and 0.3 s left the curve is evaluated at 0.5, and with none left at 1, giving the
			// full m_oEndRot. The partial turn is multiplied on the left of m_oStartRot so it is
			// applied in world space on top of where the planet started.
			m_COTransform.rotation = Quaternion.Slerp(Quaternion.identity, m_oEndRot, _ClickRotation.Evaluate( ( 1.0f - m_fTimerRotate / RotateTime) )  ) * m_oStartRot;		
		}
	}
	
	private void UpdateFree()
	{
		// The press time lets the release tell a short tap from a drag.
		if( GameplayInput.GetMouseButtonDown(0) )
		{
			m_fTimePressed = Time.time;
		}
		
		if( GameplayInput.GetMouseButtonUp(0) )
		{
			// this is to avoid Mouse Up when (swiping)
			if( Time.time - m_fTimePressed <=  0.250f )	
			{          
		        CheckRayHit();
			}
			else
			{
	      		// After a press longer than 0.25 s only GUI buttons react; hitting an icon or the
	      		// planet, or missing everything, clears the selection.
	      		RaycastHit hit = new RaycastHit();
				Ray ray = Camera.main.ScreenPointToRay( new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
				if (Physics.Raycast(ray, out hit, float.PositiveInfinity)) 
				{				
					if( !CheckHitGUI( hit ) )
					{
						UnselectPlanetIcon();
			        }
				}
				else
				{
					UnselectPlanetIcon();
				}

			}
		}
		
		// While an icon is selected the planet's spin is cancelled every frame, so drag momentum
		// cannot turn the chosen icon away from the camera.
		if( m_COPlanetIcon )
			rigidbody.angularVelocity = Vector3.zero;
	}
	
	     
	
	/// <summary>
	/// Returns true for any collider tagged PlanetButton, whether or not an action ran, so callers
	/// skip further hit tests. The start button with an icon selected stores the stage's file name
	/// and download settings before fading in; without a selection it just hides the dialog. Other
	/// buttons receive an EvClick message.
	/// </summary>
	private bool CheckHitGUI( RaycastHit hit)
	{
		if( hit.collider.gameObject.tag == "PlanetButton" )
		{
			if( hit.collider.gameObject.name == "ButtonStartStage" )
			{
				if( m_COPlanetIcon )
				{
					SavePlanetRotation();
					
					_StartStageDialog.EvClick();
					// GetStageFileName throws KeyNotFoundException if the icon's StageNumber is
					// not registered in StagesNames.
					PlayerPrefsWrapper.SetStringSecure( "LoadingStageName", StagesNames.GetStageFileName( m_COPlanetIcon.StageNumber ));
					if( !m_COPlanetIcon._IsDownloable )
					{
						PlayerPrefsWrapper.SetIntSecure( "DownloadStage", 0 );
					}
					else
					{
						PlayerPrefsWrapper.SetIntSecure( "DownloadStage", 1 );
						PlayerPrefsWrapper.SetStringSecure( "DownloadURL", m_COPlanetIcon._DownloadURL );
					}
					
						TSingleton<GUILoadingScreen2>.singleton.ActivateFadeIn();
				}
				else
				{
					_StartStageDialog.SetVisible(false);
					EnableFxSelectIcon( false );
				}
			}
			else
				hit.collider.gameObject.SendMessage( "EvClick" );
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Reacts only while nothing is selected; an icon hit then returns true even if the dialog can
	/// neither show nor hide. When the dialog can show, the planet turns to the icon and
	/// m_nSelectedStage becomes its index in _Icons, found by reference; if the icon is not in the
	/// array the old index is kept.
	/// </summary>
	private bool CheckHitPlanetIcon( RaycastHit hit)
	{
		if( !m_COPlanetIcon && hit.collider.gameObject.tag == "PlanetIcon"  )
		{
			// is not selected or icon selected is not the same as old one
			if( m_GOPlanetIcon != hit.collider.gameObject )
			{

				if( _StartStageDialog.CanShow )
				{
					RotatePlanetToSelectedIcon( hit.collider.gameObject, hit.collider.transform.parent.GetComponent<PlanetStageIcon>() );					
					for( int i = 0; i < _IconManager._Icons.Length; i++ )
					{
						if( _IconManager._Icons[i] == m_COPlanetIcon )
						{
							m_nSelectedStage = i;
							break;
						}
					}
				}
				else if(_StartStageDialog.CanHide)
				{
					HideStartStageButton();
				}	
			}
			return true;
		}
			
		return false;
	}
	
	/// <summary>
	/// Stores the new selection, shows the dialog for it and enters ROTATING_SELECTED_ICON;
	/// dragging stays off until EvEndShowingIcons or EvAnimationStartGameEnded enables it.
	/// </summary>
	private void RotatePlanetToSelectedIcon(GameObject goIcon, PlanetStageIcon coIcon)
	{	
		m_GOPlanetIcon = goIcon;		
		m_COPlanetIcon = coIcon;
		// update colors
		_StartStageDialog.SetVisible(true);	
		_StartStageDialog.SetSelIcon( m_COPlanetIcon );
		
		EnableFxSelectIcon( false );	//  wyłączam wcześniej
		
		m_fTimerRotate = RotateTime;
		m_ePlanetState = EPlanetState.ROTATING_SELECTED_ICON;
		rigidbody.angularVelocity = Vector3.zero;
		// m_oEndRot turns the direction from planet centre to icon onto the direction from planet
		// centre to camera, so applying it fully leaves the icon facing the camera.
		m_oEndRot.SetFromToRotation( m_GOPlanetIcon.transform.position - m_COTransform.position, Camera.main.transform.position - m_COTransform.position );
		m_oStartRot = m_COTransform.rotation;
		
		_PlanetDragRotate.SetDragEnable( false );
		// Locked or waiting-to-unlock icons still rotate into view but play the not-active sound.
		if( ( m_COPlanetIcon.StageStatus != PlanetStageIcon.EStageStatus.STAGE_STATE_NOT_AVAILABLE ) && ( m_COPlanetIcon.StageStatus != PlanetStageIcon.EStageStatus.STAGE_STATE_WAIT_TO_UNLOCK ) )
		{
			_SfxIconSelected.Play();
		}
		else
		{
			_SfxIconNotActive.Play();
		}
	}
	
	private void HideStartStageButton()
	{
		_StartStageDialog.SetVisible(false);	
		m_COPlanetIcon = null;
		m_GOPlanetIcon = null;
		m_fTimerRotate = 0.0f;
		EnableFxSelectIcon( false );
	}
	
	/// <summary>
	/// Moves to the next icon, wrapping to index 0 when the next one is past the end or inactive;
	/// with five icons, index 4 goes to 0, and index 1 with icon 2 inactive also goes to 0.
	/// </summary>
	public void RotateToNextStage()
	{
		if( m_nSelectedStage+1 < _IconManager._Icons.Length &&  _IconManager._Icons[m_nSelectedStage+1].gameObject.activeSelf )
		{
			m_nSelectedStage = m_nSelectedStage + 1;
		}
		else
		{
			m_nSelectedStage = 0;
		}
		
		RotatePlanetToSelectedIcon( _IconManager._Icons[m_nSelectedStage].GoSelectedIcon, _IconManager._Icons[m_nSelectedStage] );
	}
	
	/// <summary>
	/// Moves back one, or, when at 0 or the previous icon is inactive, jumps to the last active
	/// icon; with icons 0 to 2 active and 3 to 4 inactive, index 0 goes to 2.
	/// </summary>
	public void RotateToPrevStage()
	{
		if( m_nSelectedStage > 0 &&  _IconManager._Icons[m_nSelectedStage-1].gameObject.activeSelf )
		{
			m_nSelectedStage = m_nSelectedStage - 1;
		}
		else
		{
			for( int i = _IconManager._Icons.Length - 1; i >= 0 ; i-- )
			{
				if( _IconManager._Icons[i].gameObject.activeSelf )
				{
					m_nSelectedStage = i;
					break;
				}
			}
		}
		
		RotatePlanetToSelectedIcon( _IconManager._Icons[m_nSelectedStage].GoSelectedIcon, _IconManager._Icons[m_nSelectedStage] );
	}
	
	private void UnselectPlanetIcon()
	{		
		_StartStageDialog.SetVisible(false);
		EnableFxSelectIcon( false );
		m_COPlanetIcon = null;
		m_GOPlanetIcon = null;
		m_fTimerRotate = 0.0f;
	}
	
	/// <summary>
	/// Taps are ignored while the save-all-crystals dialog is visible. GUI buttons are tested
	/// before icons, and anything else clears the selection.
	/// </summary>
	private void CheckRayHit()
	{
		if( !_DialogSaveAllCrystals.Visible )
		{
			RaycastHit hit = new RaycastHit();
			Ray ray = Camera.main.ScreenPointToRay( new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
			{
				if( !CheckHitGUI( hit ) )
				{					
					if( !CheckHitPlanetIcon( hit ) )
					{
						UnselectPlanetIcon();
			        }   
			    }
			}
			else
			{
				UnselectPlanetIcon();	
			}
		}
	}			
	
	/// <summary>
	/// Jumps Diploglob to normalized time 0.53 and freezes it after a frame, hides icons, obelisk
	/// and navigation buttons, and shows one frame of EnterPlanet before playing it after 5 s. The
	/// single-frame yields let each animation apply a pose before its speed is zeroed or the clip
	/// is stopped.
	/// </summary>
	private IEnumerator EnableAnimationStartGame()
	{
		_AnimDiploglob.normalizedTime = 0.53f;
		m_ePlanetState = EPlanetState.INTRO;
		yield return null ; // wait for first frame
		_AnimDiploglob.speed = 0;
		
		_IconManager.SetActiveRecursively( false );
		_IconManager._Obelisk.SetActive(false);
		
		_BackToMainMenu.SetActive( false );
		_ButtonNextStage.SetActive( false );
		_ButtonPrevStage.SetActive( false );
		
		m_COTransform.parent.gameObject.animation.Play( "EnterPlanet" );
		yield return null ; // wait for first frame
		m_COTransform.parent.gameObject.animation.Stop( "EnterPlanet" );	
		yield return new WaitForSeconds( 5 );
		m_COTransform.parent.gameObject.animation.Play( "EnterPlanet" );
	}
	
	/// <summary>
	/// Toggles emission on every emitter gathered from the clone in Awake.
	/// </summary>
	public virtual void EnableFxSelectIcon( bool enable_fx)
	{
		if( FxIconSelected )
		{			
			for( int i = 0; i < m_FxIconSelected.Length; i++ )
			{
				m_FxIconSelected[i].emit = enable_fx;
			}
		}
	}
	
	/// <summary>
	/// Runs when the loading screen's fade-out ends. A stored BotStartLevel is consumed once and
	/// sent straight into loading with LoadBotInLevel set; otherwise the intro shows the cinematic,
	/// and any other state blocks input in JUST_FINISHED_STAGES while the icon manager shows icons.
	/// </summary>
	public void EvFadeOutEnd()
	{
		if( PlayerPrefsWrapper.HasKeySecure( "BotStartLevel" ))
		{
			string level = PlayerPrefsWrapper.GetStringSecure( "BotStartLevel", "Stage1.1" );
			
			PlayerPrefsWrapper.DeleteKeySecure( "BotStartLevel" );
			
			PlayerPrefsWrapper.SetStringSecure( "LoadingStageName", level );
			PlayerPrefsWrapper.SetIntSecure( "LoadBotInLevel", 1 );
			
			TSingleton<GUILoadingScreen2>.singleton.ActivateFadeIn();
		}
		else if( m_ePlanetState == EPlanetState.INTRO )
		{
			// m_COCinematicScreen is assigned only here, so EvAnimationStartGameEnded relies on
			// the intro having passed through this branch.
			m_COCinematicScreen = GetComponent<CinematicScreen>();
			m_COCinematicScreen.ShowCinematic();		
		}	
		else
		{
			GameplayInput.IsActive = false;
			m_ePlanetState = EPlanetState.JUST_FINISHED_STAGES;
			_IconManager.StartShowingIcons();
		}
	}
	
	/// <summary>
	/// Stores PlanetAnimStartGame as 1, returns to FREE, enables dragging and fades the navigation
	/// buttons in; a new FadeIn component is added on each call.
	/// </summary>
	public void EvAnimationStartGameEnded()
	{
		_SpaceShipKiwi.SetActive( false );
		_PlanetDragRotate.SetDragEnable( true );
		_SfxChalwaKiwi.Stop();
		
		PlayerPrefsWrapper.SetIntSecure( "PlanetAnimStartGame", 1 );
		
		m_COCinematicScreen.HideCinematic();
		m_ePlanetState = EPlanetState.FREE;
		
		//show gui stuff
		_BackToMainMenu.SetActive( true );
		_BackToMainMenu.AddComponent<FadeIn>().Activate();
		_ButtonPrevStage.SetActive( true );
		_ButtonPrevStage.AddComponent<FadeIn>().Activate();
		_ButtonNextStage.SetActive( true );
		_ButtonNextStage.AddComponent<FadeIn>().Activate();
		
		_IconManager.EvAnimacionEnterPlanetEnded();
	}
	
	public void EvAnimStartGameEnableSpaceShip()
	{
		_SpaceShipKiwi.SetActive( true );
		// PlayDelayed takes seconds, so this ratio delays the sound by about 0.55 s.
		_SfxChalwaKiwi.PlayDelayed( 24100f / 44100f );
		_SfxPlanetHello.Play();
		// Unfreezes the Diploglob animation, stopped in EnableAnimationStartGame, after 1.5 s.
		StartCoroutine( PlayAnimWithDelay( 1.5f ) );
	}
	
	private IEnumerator PlayAnimWithDelay(float fDelay)
	{
		yield return new WaitForSeconds( fDelay );
		_AnimDiploglob.speed = 1;
	}
	
	/// <summary>
	/// Pauses EnterPlanet by disabling its state, then after 2 s queues the intro story; EvEndStory
	/// re-enables it and is called directly when there is no story, so the intro does not stall.
	/// </summary>
	public void EvAnimStartGameEnableParachuterLanded()
	{
		_PlanetParachuter.SetActive( false );
		_IconManager.InitIconsForIntro();
		m_COTransform.parent.gameObject.animation["EnterPlanet"].enabled = false;
		StartCoroutine( EnableIntroStory() );
	}
	
	private IEnumerator EnableIntroStory()
	{
		yield return new WaitForSeconds( 2 );
		for( int i = 0; i < _IntroStory.Length; i++ )
			PlanetStoryPlayer.instance.AddStory( _IntroStory[i] );
		if( _IntroStory.Length == 0 )
			EvEndStory();
	}	
	
	/// <summary>
	/// EvEndStory restarts the material scrolling and sound halted here.
	/// </summary>
	public void EvAnimStartGameEnableParachuter()
	{
		_PlanetParachuter.SetActive( true );
		_SpaceShipKiwi.GetComponent<MoveMaterialOffset>().enabled = false;
		_SfxParachuter.Play();
		_SfxChalwaKiwi.Pause();
	}
	
	public void EvEndStory()
	{
		// The ship is only activated during the intro sequence, so stories ending at other times
		// leave the animation and sounds alone.
		if( _SpaceShipKiwi.activeSelf )
		{
			m_COTransform.parent.gameObject.animation["EnterPlanet"].enabled = true;
			_SpaceShipKiwi.GetComponent<MoveMaterialOffset>().enabled = true;
			_SfxChalwaKiwi.Play();
		}
	}
	
	/// <summary>
	/// Ends the icon reveal begun in EvFadeOutEnd: back to FREE with dragging and input on again.
	/// </summary>
	private void EvEndShowingIcons()
	{
		m_ePlanetState = EPlanetState.FREE;
		_PlanetDragRotate.SetDragEnable( true );
		GameplayInput.IsActive = true;
	}
	
	/// <summary>
	/// Stores rotation as axis and angle in degrees plus the selected index; LoadPlanetRotation
	/// rebuilds it with Quaternion.AngleAxis. A 90 degree turn about Y saves (0, 1, 0) and 90.
	/// </summary>
	private void SavePlanetRotation()
	{
		Vector3 axis;
		float angle = 0;
		m_COTransform.rotation.ToAngleAxis( out angle, out axis );
		HelperClass.SaveVectorToPrefs( ref axis, "PlanetRot" );
		PlayerPrefsWrapper.SetFloatSecure( "PlanetRotAngle", angle );
		PlayerPrefsWrapper.SetIntSecure( "CurrSelStage", m_nSelectedStage );
	}
	
	/// <summary>
	/// Inspector context-menu helper printing the same values SavePlanetRotation stores.
	/// </summary>
	[ContextMenu( "Show Rotation" )]
	private void ShowPlanetRotation()
	{
		Vector3 axis;
		float angle = 0;
		m_COTransform.rotation.ToAngleAxis( out angle, out axis );	
		print( "Vector = " + axis );
		print( "Angle = " + angle );
		print( "CurrSelStage = " + m_nSelectedStage );
	}
	
	private void LoadPlanetRotation()
	{
		Vector3 axis;
		axis = new Vector3();
		HelperClass.LoadVectorFromPrefs( ref axis, "PlanetRot", false );
		// A missing angle defaults to 0, which gives the identity rotation whatever the axis.
		m_COTransform.rotation = Quaternion.AngleAxis( PlayerPrefsWrapper.GetFloatSecure( "PlanetRotAngle", 0f ), axis );
		m_nSelectedStage = PlayerPrefsWrapper.GetIntSecure( "CurrSelStage", 0 );
	}
	
	private void EvBtnBackToMainMenuPressed()
	{		
		// Leaving for the main menu keeps rotation and selected stage for the next visit.
		SavePlanetRotation();
	}
	
};
