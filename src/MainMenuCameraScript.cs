/*
 * Moves the menu camera along one of four RNS paths as menu dialogs open or close. Button events
 * from the main menu, help and credits choose the path and the direction; Update steps a timer by
 * Speed, maps it through _AnimMove and samples the active path for rotation, position and
 * orthographic size. Position exposes the sampled value so the credits menu can wait for the
 * camera to arrive.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/MainMenuCameraScript")]
public class MainMenuCameraScript : MonoBehaviour
{
	public RNS PathToMain;
	public RNS PathToOptions;
	public RNS PathToAbout;
	public RNS PathToHelp;

    public GUILeaderboardRank _GlobalRank;

	public float Speed;
	
	public GameObject LevelButtonPrefab;		// Prefab with button and debug text

	public GameObject   _FromTitleScreen = null;
    public DialogMoveFromTo _JellypediaLine = null;

	private RNS m_ActiveRNS;
	private float m_fPosition;
	private bool m_bGoBack;	
	private float m_fTimer;
    public AnimationCurve _AnimMove;

	public float Position
	{
		get { return m_fPosition; }
	}
	
	private Transform m_COTransform;
	//===================================================================================
	// Awake is called when the script instance is being loaded.
	void Awake ()
	{
		m_ActiveRNS = PathToMain;
		m_COTransform = transform;
		
        DialogMainMenu.EventBtnCreditsPressed += this.EvBtnCreditsPressed;
		DialogMainMenu.EventBtnHelpPressed += this.EvBtnHelpPressed;

		MenuHelp.EventBtnBackPressed += this.EvBtnBackPressed;
        MenuCreditsNorrivio.EventBtnBackPressed += this.EvBtnBackPressed;
        
	}
	
    //-----------------------------------------------------------------------------
    void OnDestroy()
    {
    
        DialogMainMenu.EventBtnCreditsPressed -= this.EvBtnCreditsPressed;
		DialogMainMenu.EventBtnHelpPressed -= this.EvBtnHelpPressed;

		MenuHelp.EventBtnBackPressed -= this.EvBtnBackPressed;
        MenuCreditsNorrivio.EventBtnBackPressed -= this.EvBtnBackPressed;
    }
    //-----------------------------------------------------------------------------
    void Start()
    {
        // The stored stage name decides the entry: coming from any stage but the title screen
        // fades out the loading screen, otherwise the title-screen object is switched on.
        string lastLevel = PlayerPrefsWrapper.GetStringSecure("LoadingStageName", "TitleScreen");
        if (lastLevel != "TitleScreen")
        {
            TSingleton<GUILoadingScreen2>.singleton.ActivateFadeOut();
        }
        else
        {
            _FromTitleScreen.SetActive(true);
        }
    }
	//-----------------------------------------------------------------------------
	private void Update()
	{
        if (m_fTimer != 0.0f || m_fTimer != 1.0f)
		{

			if (m_bGoBack == false)
			{
				// Speed is added per frame, not scaled by time: with Speed 0.02, going from 0 to 1
				// takes 50 frames.
				m_fTimer += Speed;
			}
			else
			{
				m_fTimer -= Speed;
			}

			// Clamping holds the timer at 0 or 1 at either end, so the camera rests at the start
			// or end of the path.
			m_fTimer = Mathf.Clamp (m_fTimer, 0.0f, 1.0f);
			m_fPosition = _AnimMove.Evaluate(m_fTimer);
			
			// Odczytujemy obrot aparatu z wektora ustawien
			m_COTransform.rotation = Quaternion.Euler(0.0f, m_ActiveRNS.GetAngle(m_fPosition), 0.0f);
			// Declaring camera transform
			m_COTransform.position = m_ActiveRNS.GetPosition(m_fPosition);
			
			// Czytanie i ustawianie Ortographic size
			Camera.main.orthographicSize = m_ActiveRNS.GetOrtographic(m_fPosition);
		}
	}

    //-----------------------------------------------------------------------------
    private void EvRetrieveLocalPlayerGlobalScoreSuccess(IDGameCenterWrapper.GCFriend gcFriend)
    {
        
        // Shows the rank carried by the result on the leaderboard display.
        _GlobalRank.SetRank(gcFriend._Rank);
    }

	//===================================================================================
	//===================================================================================
	//===================================================================================
	// Events
	//-----------------------------------------------------------------------------
	protected void EvBtnCreditsPressed()
	{
		m_bGoBack = false;
		base.enabled = true;
		// Restarting from 0 plays the credits path from its start, whatever path was active
		// before.
		m_fTimer = 0.0f;
		m_fPosition = 0;
		
		m_ActiveRNS = PathToAbout;
	}
	//-----------------------------------------------------------------------------
	protected void EvBtnHelpPressed()
	{
		m_bGoBack = false;
		base.enabled = true;
		
		m_fPosition = 0;
		m_fTimer = 0.0f;
		
		m_ActiveRNS = PathToHelp;

        _JellypediaLine.Visible = false;
	}
	//-----------------------------------------------------------------------------
	public void EvBtnBackPressed()
	{
		TSingleton<DialogManager>.singleton.ShowDialog( "DialogMain" );
		// Going back keeps the current path and runs the timer down to 0, so the camera retraces
		// the path it came along.
		m_bGoBack = true;
		base.enabled = true;
		
        // Undoes the hiding done in EvBtnHelpPressed.
        _JellypediaLine.Visible = true;
	}
}
