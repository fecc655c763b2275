/*
 * A buy button for one tower research: it shows whether the player can afford the cost read in
 * InitButton, spends that cost on a click and reports the purchase to TowerBrain. Awake splits the
 * icon's UV range and height into a fixed top band (OffsetDelta, a fifth) and a variable part that
 * SetIconVisible scales by a percentage. A ScaleShake child drives showing and hiding, and when
 * hiding ends EvEndHiding undoes any research-icon layout and deactivates the whole object. Once
 * pressed, the button ignores money changes until Restart clears the flag.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GuiButtonSell")]
public class GuiButtonBrainTower : MonoBehaviour
{
	public GameObject AvailableTower= null; //Get Value From Inspector!!!

	ScaleShake      m_COScaleShake	 =null;
	FastGUITextureC m_COFastGUI		 =null;
	bool            m_bWasPressed	 =false;
	
    Vector2         m_vDeltaUV		 = Vector2.zero;
    float           m_fOffsetDeltaUV = 0;
    float			m_fOffsetDeltaSize=0;
    
    Vector2 		m_vStartUV = Vector2.zero;
	Vector2 		m_vEndUV   = Vector2.zero;
	float			m_fSizeY   = 0.0f;
	
	MeshRenderer 	m_COMeshActive		= null; 
	/// <summary>
	/// Stays -1 until InitButton runs, so before that any money at or above -1 counts as enough.
	/// </summary>
	float			m_fTowerCost		= -1;

    float OffsetDelta = 0.2f;

    FastGUITextureC m_COFastGUINotActive= null;
    GameObject      m_GONotActive = null;
    public GameObject GONotActive
    {
        get { return m_GONotActive; }
    }
    GameObject m_GOPrice = null;
    public GameObject GOPrice
    {
        get { return m_GOPrice; }
    }

	//==================================================================================
	public bool WasPressed {
		get { return m_bWasPressed; }
		set { m_bWasPressed = value; }
	}
	//==================================================================================
	public ScaleShake COScaleShake {
		get { return m_COScaleShake; }
	}
	//==================================================================================
	void Awake() {
		m_COScaleShake = GetComponentInChildren<ScaleShake>();
		m_COMeshActive = GetComponent<MeshRenderer>();
		m_COFastGUI    = GetComponent<FastGUITextureC>();
        
		m_vStartUV = m_COFastGUI.UvStart;
        m_vEndUV = m_COFastGUI.UvEnd;
		m_vDeltaUV = m_COFastGUI.UvEnd-m_COFastGUI.UvStart;
        // Example with UvStart.y 0 and UvEnd.y 1: the fixed band becomes 0.2 in UV and the
        // variable part 0.8.
        m_fOffsetDeltaUV = OffsetDelta * m_vDeltaUV.y;
		m_vDeltaUV.y = (1.0f - OffsetDelta)*m_vDeltaUV.y;
		
		// Same split for the height: an original height of 100 gives a fixed 20 and a variable 80,
		// which EvEndHiding adds back together.
		m_fSizeY = m_COFastGUI.Wymiary.y;
		m_fOffsetDeltaSize = OffsetDelta * m_fSizeY;
		m_fSizeY = (1.0f - OffsetDelta) * m_fSizeY;
        
		// Both children must exist under these names, or FindChild returns null and reading
		// gameObject throws; the greyed overlay and the price label are reached through them.
		m_GONotActive = gameObject.transform.FindChild("Tower-off").gameObject;
        m_GOPrice = gameObject.transform.FindChild("Price").gameObject;
        
        m_COFastGUINotActive = m_GONotActive.GetComponent<FastGUITextureC>();
		m_COScaleShake.EventEndHiding += this.EvEndHiding;
	}
	//==================================================================================
	void Start() {
		
	}
	//----------------------------------------------------------------------------------
	public void Update() {
		// State is swapped only when it differs from the current renderer state, so the overlay
		// toggles once per crossing of the cost, not every frame.
		if (false==m_bWasPressed && null!=GameStatus.instance) {
			if ((GameStatus.instance.CurrentMoney<m_fTowerCost)&&m_COMeshActive.enabled == true) {
                m_COMeshActive.enabled = false;
                GONotActive.SetActive(true);

			}
			else if (m_COMeshActive.enabled==false && GameStatus.instance.CurrentMoney>=m_fTowerCost) {
                m_COMeshActive.enabled = true;
                GONotActive.SetActive(false);
			}
		}
	}
	
	//----------------------------------------------------------------------------------
	void  EvClick() {
		// A click counts only while the ScaleShake is fully shown, so clicks during the show or
		// hide animation do nothing.
		if (false==m_bWasPressed && GameStatus.instance.CurrentMoney>=m_fTowerCost && m_COScaleShake.getState()==ScaleShake.eHEAD_STATE.HEAD_STATE_SHOW) {
			GameStatus.instance.CurrentMoney -= m_fTowerCost;
			// Set before notifying TowerBrain so that Update stops toggling the affordability
			// overlay after the purchase.
			m_bWasPressed = true;
			TowerBrain.instance.EvButtonBrainTowerClick(this);
			GUIMenuTowerBrain.instance.HideMenu();
		}
	}

	//----------------------------------------------------------------------------------
	public void onClickTower() {
		m_COScaleShake.StartShowing();
	}
	//----------------------------------------------------------------------------------
	public void onUnselectTower() {
		m_COScaleShake.StartHiding();
	}
	//----------------------------------------------------------------------------------
	private void EnableHideObject() {
		m_COScaleShake.StartHiding();
	}
	//----------------------------------------------------------------------------------
	private void EvEndHiding() {
		// The layout is reset only if InitAsResearchIcon set the bottom-left anchor or
		// SetIconVisible or SetUV moved the UV start away from the one saved in Awake.
		if (FastGUITextureC.eZaczepienie.LewyDolny==m_COFastGUI.Zaczepienie || m_COFastGUI.UvStart != m_vStartUV) {
            m_COFastGUI.Zaczepienie = FastGUITextureC.eZaczepienie.Center;
            m_COFastGUI.UvStart = m_vStartUV;
            m_COFastGUI.UvEnd = m_vEndUV;
            // Fixed band plus variable part gives back the full height read in Awake.
            m_COFastGUI.Wymiary.y = m_fSizeY + m_fOffsetDeltaSize;
            m_COFastGUI.Build();
            
            m_COFastGUINotActive.Zaczepienie = FastGUITextureC.eZaczepienie.Center;
            m_COFastGUINotActive.Build();
		}
        // Re-enables the main mesh so the next show does not start greyed out; Update then
        // re-checks affordability.
        m_COMeshActive.enabled = true;
        gameObject.SetActive(false);
	}
	//----------------------------------------------------------------------------------
	public void Restart() {
		m_bWasPressed = false;
		// Hiding ends in EvEndHiding, so after a restart the button ends up inactive.
		onUnselectTower();
	}
	//----------------------------------------------------------------------------------
	public void SetIconVisible(float fPercent) {
		// Keeps the fixed top band and reveals an fPercent share of the rest downward. With the
		// Awake example (UvEnd.y 1, band 0.2, variable 0.8, heights 20 and 80), fPercent 0.5 gives
		// UvStart.y 0.4 and height 60; 0 leaves only the 20-high band and 1 shows the full icon.
		m_COFastGUI.UvStart.y = m_vEndUV.y-m_fOffsetDeltaUV-m_vDeltaUV.y*fPercent;
        m_COFastGUI.Wymiary.y   = m_fOffsetDeltaSize+m_fSizeY*fPercent;
		m_COFastGUI.Build();
	}
	//----------------------------------------------------------------------------------
    public void InitAsResearchIcon()
    {
        // Anchoring bottom-left keeps the bottom edge in place while SetIconVisible changes the
        // height.
        m_COFastGUI.Zaczepienie = FastGUITextureC.eZaczepienie.LewyDolny;
        m_COFastGUI.Build();
        m_COFastGUINotActive.Zaczepienie = FastGUITextureC.eZaczepienie.LewyDolny;
        m_COFastGUINotActive.Build();
    }
    //-----------------------------------------------------------------------------
    public void InitAsTowerIcon()
    {
        m_COFastGUI.Zaczepienie = FastGUITextureC.eZaczepienie.Center;
        m_COFastGUI.Build();
        m_COFastGUINotActive.Zaczepienie = FastGUITextureC.eZaczepienie.Center;
        m_COFastGUINotActive.Build();
    }
    //-----------------------------------------------------------------------------
    public void SetUV(Vector2 uvStart, Vector2 uvEnd)
    {
        m_COFastGUI.UvStart = uvStart;
        m_COFastGUI.UvEnd = uvEnd;
        
        m_COFastGUI.Build();
    }
    //-----------------------------------------------------------------------------
    public void InitButton()
    {
        // Needs TowerBrain to hold research data for AvailableTower; the label shows the cost
        // truncated to a whole number.
        m_fTowerCost = TowerBrain.instance.GetTowerResearchData(AvailableTower)._ResearchCost;
        m_GOPrice.GetComponent<TextMesh>().text = ((int)m_fTowerCost).ToString() ;
    }

}
