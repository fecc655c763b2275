/*
 * A credits dialog that stays disabled until the main menu's credits event enables it, resets the
 * scroll and starts particles, texture motion and the back arrow. While active, clicks are ignored
 * until the menu camera's Position reaches 0.9; a click on the back button plays its sound and
 * raises EventBtnBackPressed, which the camera script answers by showing the main dialog and
 * moving back. With no mouse button held and the camera at 0.96 or more, the text scrolls on its
 * own and loops. Mouse events from the dialog system are forwarded to _Scroll.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/MenuCredits Norrivio")]
[RequireComponent (typeof (KineticScroll))]
public class MenuCreditsNorrivio : TDialog
{
    public KineticScroll _Scroll = null;
    public ArrowFlasher _ArrowBack;

    public KineticScroll _KineticScroll = null;
	
	public GameObject _ButtonGoBack;
	public MainMenuCameraScript _CameraScrypt = null;

	public ParticleEmitter _Emitter;
	public MoveTextureC _MoveTexture;

	public float AutoScrollSpeed = 0.05f;

	private bool m_bDragObj = false;
	private bool m_bActive = false;

    public static event System.Action EventBtnBackPressed;
    //--------------------------------------------------------------------
    private void Start()
    {
        base.enabled = false;
		_Emitter.emit = false;
		_MoveTexture.enabled = false;

        DialogMainMenu.EventBtnCreditsPressed += this.EvButtonCreditsPressed;
    }
    //-----------------------------------------------------------------------------
    public override void OnDestroy()
    {
        base.OnDestroy();
        DialogMainMenu.EventBtnCreditsPressed -= this.EvButtonCreditsPressed;
        
    }
	//--------------------------------------------------------------------
	private void Update ()
	{
		 if (m_bDragObj == true && Input.GetMouseButtonUp(0) == true)
		 {
		  	m_bDragObj = false;
		 }
		
		 if (m_bActive == true && Input.GetMouseButtonDown(0) == true)
		 {
		  // Waiting for the camera keeps clicks from acting before the credits view is in place.
		  if (_CameraScrypt.Position >= 0.9f)
		  {
		   RaycastHit hitInfo = new RaycastHit();
		   
		   if (_ButtonGoBack.collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, Mathf.Infinity) == true)
		   {
			AudioSource source = _ButtonGoBack.GetComponentInChildren<AudioSource>();
			if(source)
			{
				source.Play();
			}
		    EvBtnBackPressed();
		   }
		   else if (collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, Mathf.Infinity) == true)
		   {
		    m_bDragObj = true;
		   }
		  }
		 }
		 
		 if (m_bActive == true && Input.GetMouseButton(0) == false && _CameraScrypt.Position >= 0.96f)
		 {
		  // AutoScrollSpeed is per second: at 0.05 with a MaxScroll of 1, one loop takes 20
		  // seconds.
		  _KineticScroll.CurrentScroll = _KineticScroll.CurrentScroll + AutoScrollSpeed * Time.deltaTime;
		  
		  if (_KineticScroll.CurrentScroll >= _KineticScroll.MaxScroll )
		  {
			// Reported on every wrap, that is each time the whole text has scrolled past.
			TSingleton<JDAchievements>.singleton.EvWatchedCredits();
		   _KineticScroll.CurrentScroll = 0.0f;
		  }
		 }
		 // Runs whenever the component is enabled, including after back has cleared m_bActive, so
		 // the scroll keeps updating.
		 _Scroll.UpdateScroll();
		
	}
    //-----------------------------------------------
    private void Restart()
    {
        _KineticScroll.CurrentScroll = 0.0f;
    }
    //-----------------------------------------------
    private void EvBtnBackPressed()
    {
        // The component is not disabled here; clearing m_bActive is what stops clicks and
        // auto-scroll.
        m_bActive = false;
		_Emitter.emit = false;
        _ArrowBack.Disable();
		_MoveTexture.enabled = false;
        
    	if (null != MenuCreditsNorrivio.EventBtnBackPressed)
		{
			MenuCreditsNorrivio.EventBtnBackPressed.Invoke();
		}
    }
    //------------------------------------------------
    private void EvButtonCreditsPressed()
    {
        // Enabling the component starts Update running, which Start had switched off.
        base.enabled = true;
        m_bActive = true;
        Restart();
        _ArrowBack.Enable();
		_Emitter.emit = true;
		_MoveTexture.enabled = true;
    }
	//------------------------------------------------
	public override void EvKeyESCPressed()
	{		
		base.EvKeyESCPressed();
		
		EvBtnBackPressed();
	}
	//------------------------------------------------
	public override bool EvMouseButtonDown( int nID, Vector3 vPos, Camera coCamera )
	{
		_Scroll.EvBtnDown( nID );

		return false;
	}
	//------------------------------------------------
	public override void EvMouseButtonUp( int nID, Vector3 vPos, Camera coCamera )
	{
		_Scroll.EvBtnUp( nID );
	}
	//------------------------------------------------
	public override void EvMouseButton( int nID, Vector3 vPos, Camera coCamera )
	{
		_Scroll.EvBtnPressed( nID );
	}
}
