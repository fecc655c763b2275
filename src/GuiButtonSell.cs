/*
 * A press-and-hold sell button for the selected tower. onClickTower binds the tower, shows the
 * button and its rounded sell price unless Locked, and resets progress; EvClick starts a hold only
 * while the button is visible and its DialogScaleInOut is active. Update adds held time to the
 * progress ring and sells once _TimeToPress is reached; an early release stops the hold and the
 * ring drains back at the same rate. One static instance is kept, and the upgrade event keeps the
 * shown price current for the bound tower.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GuiButtonSell")]

/// <summary>
/// Tower sell script
/// </summary>
public class GuiButtonSell : MonoBehaviour
{
    public float _TimeToPress = 0.5f;
    public float _ScaleAfterPressed = 1.2f;
	public GameObject FxTowerSell=null;

    public GameObject       _TextSellPrice = null;
    public DialogScaleInOut _ScaleShake=null;
    public MeshRenderer     _MeshUpgradeProgress = null;
    public ProgressRing     _ProgressRing = null;

    MeshRenderer    m_COMeshObj         = null;
    Tower           m_COTower           = null;
    MeshRenderer    m_COMeshSellPrice   = null;
    TextMesh        m_COTextSellPrice   = null;

    /// <summary>
    /// Set in Awake; a second instance logs a warning and replaces the first.
    /// </summary>
    public static GuiButtonSell instance = null;
    
    float m_fTimePressed = 0.0f;
    bool  m_bPressed = false;
    bool  m_bLocked = false;
    public bool Locked
    {
        // Locking also hides the button and price, so EvClick takes no press; unlocking leaves
        // them hidden until the next onClickTower shows them.
        set 
        { 
            m_bLocked = value;
            if (true == value)
            {
                m_COMeshObj.enabled = false;
                m_COMeshSellPrice.enabled = false;
            }
        }
        get { return m_bLocked; }
    }

    // Vector3 for restore scale;
    Vector3 m_vInitScale;
        
    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        if (instance != null)
        {
            Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
        }
        instance = this;
        
        // Removed in OnDestroy so the static event does not keep calling a destroyed button.
        Tower.EventTowerUpgrade += this.EvUpgradeTower;
    }
    
    // Use this for initialization
    void Start()
    {
        m_COMeshObj = GetComponent<MeshRenderer>();
        m_COMeshObj.enabled = false;

        m_COTextSellPrice = _TextSellPrice.GetComponent<TextMesh>();
        m_COMeshSellPrice = _TextSellPrice.GetComponent<MeshRenderer>();
        m_COMeshSellPrice.enabled = false;
        
        SetVisibleProgress(false);
        _ProgressRing.Percent = 0.0f;
        
        // When the dialog finishes hiding, EvEndHiding turns off the button, price and progress
        // renderers.
        _ScaleShake._EvHidingEnd += this.EvEndHiding;
        _ScaleShake.SetVisible(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bPressed)
        {
            if (Input.GetMouseButton(0))
            {
                // Example with _TimeToPress 0.5: after 0.25 s of holding, the ring shows 0.5.
                m_fTimePressed += Time.deltaTime;
                
                if (m_fTimePressed >= _TimeToPress)
                {
                    // Clamped and the hold ended before selling, so the sale happens once and the
                    // ring shows exactly 1.
                    m_fTimePressed = _TimeToPress;
                    m_bPressed = false;
                    SellTower();
                }

                _ProgressRing.Percent = m_fTimePressed / _TimeToPress;
            }
            else
            {
                // The hold ends on the frame the button is released, which also restores the scale
                // saved in EvClick.
                if (Input.GetMouseButtonUp(0))
                {
                    m_bPressed = false;
                    
                    transform.localScale = m_vInitScale;
                }
            } 
        }
        else
        {
            // After a release the time counts down one second per second, so a 0.3 s hold empties
            // the ring in 0.3 s, but only while the dialog is active.
            if (m_fTimePressed > 0 && _ScaleShake.IsActive == true)
            {
                m_fTimePressed -= Time.deltaTime;
                
                if (m_fTimePressed < 0)
                {
                    m_fTimePressed = 0;
                }

                _ProgressRing.Percent = m_fTimePressed / _TimeToPress;
            }
        }
    }
    
    //----------------------------------------------------------------------------------
    void EvClick()
    {
        if (true == m_COMeshObj.enabled && true == _ScaleShake.IsActive)
        {
            m_bPressed = true;
            // The scale at press time is saved so the release in Update can undo the enlargement.
            m_vInitScale = transform.localScale;
            transform.localScale = m_vInitScale * _ScaleAfterPressed;
        }
    }
    
    //----------------------------------------------------------------------------------
    void SellTower()
    {
        SoundManager.instance.PlaySound(SoundManager.ESoundID.TOWER_SELL);
        m_COTower.SellTower();
		if (FxTowerSell)
		{
			Instantiate( FxTowerSell,m_COTower.transform.position,FxTowerSell.transform.localRotation);
		}
    }
    //----------------------------------------------------------------------------------
    public void onClickTower(Tower tower)
    {
        // The tower is bound even while locked, so its sell price is still computed.
        m_COTower = tower;
        
        if (false == m_bLocked)
        {
            m_COMeshObj.enabled = true;
            m_COMeshSellPrice.enabled = true;
            SetVisibleProgress(true);
        }
        
        // A new selection always starts with an empty ring and no held time.
        _ProgressRing.Percent = 0.0f;
        m_fTimePressed = 0;
        
        UpdateTowerCost();

		_ScaleShake.Reset();
		_ScaleShake.Visible = true;
    }
    //----------------------------------------------------------------------------------
    public void onUnselectTower()
    {
        m_bPressed = false;
        _ScaleShake.Visible = false;
    }
    //----------------------------------------------------------------------------------
    public void onSellTower(Tower tower)
    {
        // The tower argument is not used; selling ends any hold and hides the dialog as an
        // unselect does.
        m_bPressed = false;
        _ScaleShake.Visible = false;
    }
    //----------------------------------------------------------------------------------
    void EvEndHiding()
    {
        m_COMeshSellPrice.enabled = false;
        m_COMeshObj.enabled = false;
        SetVisibleProgress(false);
    }
    //----------------------------------------------------------------------------------
    public void Restart()
    {
        onUnselectTower();
    }
    //----------------------------------------------------------------------------------
    void EvUpgradeTower(Tower coTower)
    {
        // Upgrades of other towers are ignored; only the bound tower's price is refreshed.
        if (null != m_COTower && m_COTower == coTower)
        {
            UpdateTowerCost();
        }
    }
    //----------------------------------------------------------------------------------
    private void UpdateTowerCost()
    {
        // The tower's total cost times the sell percentage, truncated, then rounded to the nearest
        // ten with halves going up: a cost of 137 at 0.5 gives 68.5, truncated to 68, shown as 70;
        // 64 becomes 60 and 65 becomes 70.
        int tValue = (int)(m_COTower.TotalCost*GameStatus.instance.GetPercentSellTower());
        int modul = tValue%10;
        if(modul>=5){
            tValue += 10-modul; 
        }else{
            tValue -=modul;
        }
        m_COTextSellPrice.text = tValue.ToString();
    }
    //----------------------------------------------------------------------------------
    void OnDestroy()
    {
        Tower.EventTowerUpgrade -= this.EvUpgradeTower;
    }

    //----------------------------------------------------------------------------------
    void SetVisibleProgress(bool bVisible)
    {
        // Shows or hides the upgrade-progress mesh together with the ring component.
        _MeshUpgradeProgress.enabled = bVisible;
        _ProgressRing.enabled = bVisible;
    }
}
