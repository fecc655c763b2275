/*
 * Drives a tower's upgrade icon. onClickTower binds a tower, shows the active icon with its
 * upgrade cost, and fills a progress ring from the tower's upgrade percent. Update polls every
 * frame: while the tower is still upgrading it refreshes the ring; otherwise it starts the
 * ScaleShake hide and destroys the icon's GameObject once ScaleShake reports its hiding state. The
 * EventEndHiding handler hooked in Awake turns off every renderer and the ring. onClickTower must
 * run before the first Update, because Update destroys the object when no tower is set.
 */
using UnityEngine;

[RequireComponent(typeof(ScaleShake))]
[AddComponentMenu("Scripts/GUI/GUIIconUpgrade")]
public class GUIIconUpgrade : MonoBehaviour
{
	public ScaleShake		_ScaleShake;
	public GameObject		_TextUpgradePrice;
	public MeshRenderer		_MeshObjActive;
	public MeshRenderer		_MeshObjNotActive;
	public MeshRenderer		_MeshUpgradeProgress;
	public ProgressRing		_ProgressRing;
	public AudioSource		_SfxPressed;
	
	TextMesh				m_COTextUpgradePrice;
	MeshRenderer			m_COMeshUpgradePrice;
	
	Tower					m_COTower;
	
	enum EStatus
	{
		UPGRADING,
		HIDING,
		DESTROYED
	};
	
	/// <summary>
	/// Never assigned before Update, so it starts at UPGRADING, the enum's first value (0).
	/// </summary>
	EStatus					m_eStatus;
	
	void Awake()
	{
		if(transform.childCount==0)
			Debug.Log("Tower button nie ma dziecka z obrazkiem nieaktywnej wiezy");
		
		m_COTextUpgradePrice = _TextUpgradePrice.GetComponent<TextMesh>();
		m_COMeshUpgradePrice = _TextUpgradePrice.GetComponent<MeshRenderer>();
		
		//disable visibility
		_ProgressRing.enabled = false;
		_MeshObjActive.enabled = false;
		_MeshObjNotActive.enabled = false;
		_MeshUpgradeProgress.enabled = false;
		// When ScaleShake finishes hiding, EvEndHiding switches all icon parts off.
		_ScaleShake.EventEndHiding += EvEndHiding;
	}		
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_COTower==null)
		{
			// because if i destroy tower object after first wave this objs stil exist, becouse of LateUpdates in TowerBase
			Destroy(gameObject);
			// Setting DESTROYED before the switch makes it skip the UPGRADING case, which would
			// otherwise read TowerState from the null tower.
			m_eStatus = EStatus.DESTROYED;
		}
		
		switch(m_eStatus)
		{
		case EStatus.UPGRADING:
			if(m_COTower.TowerState == Tower.ETowerState.TOWER_UPGRADING)
				UpdateUpgradeProgress();
			else
			{
				// Once the tower leaves TOWER_UPGRADING, the hide starts once and the state moves
				// on, so it is not restarted every frame.
				onUnselectTower();
				m_eStatus = EStatus.HIDING;
			}
				break;
		case EStatus.HIDING:
			if(_ScaleShake.getState() == ScaleShake.eHEAD_STATE.HEAD_STATE_HIDING)
			{
				// call, becouse in next frame i have destroy GUIIconUpgrade (in TowerBase)
				Destroy(gameObject);
				m_eStatus = EStatus.DESTROYED;
			}
			
			break;
			
		case EStatus.DESTROYED:
			
		break;
		}
	}
	
	void EvClick()
	{
	}
	
	public void PlaySoundUpgrade(){
		_SfxPressed.Play();
	}
	
	public void onClickTower(Tower tower)
	{
		m_COTower = tower;
		
		InitIcon();
		
		UpdateUpgradeProgress();
	}
	
	public void onUnselectTower()
	{
		//set visible
		_ScaleShake.SetVisible();
		_ScaleShake.InitScale = false;
		_ScaleShake.enabled = true;
		_ScaleShake.StartHiding();
	}
	
	public void onSellTower(Tower tower)
	{
		_ScaleShake.StartHiding();
	}
	
	void InitIcon()
	{
		_MeshObjActive.enabled = true;
		// The inactive image is always the inverse of the active one, so here it is hidden.
		_MeshObjNotActive.enabled = !_MeshObjActive.enabled;
		// The price text is visible exactly when the active image is.
		m_COMeshUpgradePrice.enabled = _MeshObjActive.enabled;
		
		m_COTextUpgradePrice.text = m_COTower.UpgradeCost.ToString();
		
	}
	
	public void UpdateUpgradeProgress()
	{
		_MeshObjActive.enabled = true;
		_ProgressRing.enabled = true;
		_MeshUpgradeProgress.enabled = true;
		
		// Copies the tower's current upgrade percent into the ring on each call, so the ring
		// follows the tower frame by frame.
		_ProgressRing.Percent = m_COTower.PercentToUpgrade;
		_ProgressRing.enabled = true;
		
	}
	
	void EvEndHiding()
	{
		_MeshObjActive.enabled = false;
		_MeshObjNotActive.enabled = false;
		m_COMeshUpgradePrice.enabled = false;
		_MeshUpgradeProgress.enabled = false;
		
		_ProgressRing.enabled = false;
	}
	
	public void Restart()
	{
		onUnselectTower();
	}
}
