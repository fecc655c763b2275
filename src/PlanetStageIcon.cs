/*
 * Tracks one stage marker on a planet map. Its status is loaded from and saved to secure player
 * prefs under keys built from the stage file name, so Init must run before anything else reads or
 * writes a key. Unlocking flows along _UnlockStages: a follow-up is opened or set to wait for
 * perfects, reported to PlanetIconManager and has its story flagged. Its own follow-ups are then
 * locked. UpdateIconImage shows the child of the StageIcon prefab that matches the status, and
 * PlayStory later queues flagged stories on PlanetStoryPlayer.
 */
using UnityEngine;
using System.Linq;

[AddComponentMenu("Scripts/GUI/PlanetStageIcon")]
public class PlanetStageIcon : MonoBehaviour
{
	public GameObject 	StageIcon;
    public int          StageNumber;

	/// <summary>
	/// SetAvailable and CheckIsWatingToUnlock give AVAILABLE once the perfect count reaches this
	/// value, and WAIT_TO_UNLOCK below it; e.g. 3 with 2 perfects waits.
	/// </summary>
	public int			_NumPerfectsToUnlock;
	
	public Vector3		_ObeliskRotation;
	
	public Texture2D	_Minimap;
	
	public GameObject	_Story;
	
	public PlanetStageIcon _UnlockedByStage;
	
	public Renderer		_Path;

	public bool			_IsTutorial;
	public bool 		_IsDownloable;
	public string		_DownloadURL;

	/// <summary>
	/// Each entry must carry a PlanetStageIcon, found by GetComponent when opening and by
	/// GetComponentInChildren in UnlockStages.
	/// </summary>
	public GameObject[] _UnlockStages;


	Texture m_COButtonTex;
	GameObject m_GOSelectedIcon;

    private string m_strStageName;
	private EStageStatus m_eStageStatus;

    private bool m_bStageJustFinished;
	
	// New unlock stage:
	public float TimeFadeIn = 2f;
	private bool m_bAddScaleInOut = true;
	/// <summary>
	/// Set by SetAvailable and cleared by EvIconEndPopUp; while set, UpdateIconImage leaves the
	/// pulse off an AVAILABLE icon and EvIconEndPopUp adds it.
	/// </summary>
	private bool m_bStageJustUnlocked;
	
	public EStageStatus StageStatus { get { return m_eStageStatus; } }

	public string StageName  { get { return m_strStageName; } }

    public bool IsStageJustFinished 
    { 
        get { return m_bStageJustFinished; } 
        set { m_bStageJustFinished = value; } 
    }

    public bool IsStageJustUnlocked 
    { 
        get { return m_bStageJustUnlocked; } 
        set { m_bStageJustUnlocked = value; } 
    }

	public bool AddScaleInOut
	{
		get { return m_bAddScaleInOut; }
		set { m_bAddScaleInOut = value; }
	}
	
	public GameObject GoSelectedIcon { get { return m_GOSelectedIcon; } }

    /// <summary>
    /// These integers are what prefs store under the "State" key, so renumbering would misread
    /// saved progress.
    /// </summary>
    public enum EStageStatus
	{
        STAGE_STATE_HIDE = 0,
		STAGE_STATE_COMPLETED = 1,
		STAGE_STATE_AVAILABLE = 2,
		STAGE_STATE_NOT_AVAILABLE = 3,
		STAGE_STATE_PERFECT = 4,
		STAGE_STATE_WAIT_TO_UNLOCK = 5
    };

	void Awake ()
	{
	}

	public void Init()
	{
        m_strStageName = StagesNames.GetStageFileName(StageNumber);

		// -1 means no saved entry; the stage starts HIDE and that default is written back.
		int IStageSate = PlayerPrefsWrapper.GetIntSecure(m_strStageName + "State", -1);
		if (IStageSate == -1)
		{
            Debug.LogWarning("Nie udalo sie zalodowac stage z sava - " + StagesNames.GetStageFileName(StageNumber) + " ID = " + StageNumber);
			m_eStageStatus = EStageStatus.STAGE_STATE_HIDE;
			
			PlayerPrefsWrapper.SetIntSecure(m_strStageName + "State", (int)m_eStageStatus);
		}
		else
		{
			m_eStageStatus = (EStageStatus)IStageSate;
		}

        // One-shot flag: once read as 1 it is reset to 0, so the next Init does not report it
        // again.
        if (PlayerPrefsWrapper.GetIntSecure(m_strStageName + "StageJustFinished", -1) == 1)
        {
            PlayerPrefsWrapper.SetIntSecure(m_strStageName + "StageJustFinished", 0);
            IsStageJustFinished = true;
        }
	}

	public void MakeStagesAvailable(int numPerfect, PlanetIconManager coManager)
	{
		coManager.AddIconJustUnlocked(this);
		
		for (int i = 0; i < _UnlockStages.Length; ++i)
		{
			PlanetStageIcon psIcon = _UnlockStages[i].GetComponent<PlanetStageIcon>();
			
			// Only HIDE or NOT_AVAILABLE follow-ups are opened; any state further along is kept.
			if (psIcon.StageStatus == EStageStatus.STAGE_STATE_NOT_AVAILABLE || psIcon.StageStatus == EStageStatus.STAGE_STATE_HIDE)
			{
				_UnlockStages[i].SetActive(true);
				
				psIcon.SetAvailable(numPerfect);
				coManager.AddIconJustUnlocked(psIcon);
				psIcon.UnlockStory();

				// Called on the newly opened icon, so its hidden follow-ups become locked.
				psIcon.UnlockStages(coManager);
			}
		}
	}

	/// <summary>
	/// Like MakeStagesAvailable, but opens only HIDE follow-ups, leaves NOT_AVAILABLE ones locked
	/// and does not report this icon itself.
	/// </summary>
	public void MakeHidenStagesAvailable(int numPerfect, PlanetIconManager coManager)
	{
		for (int i = 0; i < _UnlockStages.Length; ++i)
		{
			PlanetStageIcon psIcon = _UnlockStages[i].GetComponent<PlanetStageIcon>();
			
			if (psIcon.StageStatus == EStageStatus.STAGE_STATE_HIDE)
			{
				_UnlockStages[i].SetActive(true);
				
				psIcon.SetAvailable(numPerfect);
				coManager.AddIconJustUnlocked(psIcon);
				psIcon.UnlockStory();

				psIcon.UnlockStages(coManager);
			}
		}
	}
	
	/// <summary>
	/// Locks every follow-up that is hidden or locked; one already further along (open, waiting,
	/// completed or perfect) keeps its state.
	/// </summary>
	public void UnlockStages(PlanetIconManager coManager)
	{
		for (int i = 0; i < _UnlockStages.Length; ++i)
		{

			// The object is activated even when its state is kept.
			_UnlockStages[i].SetActive(true);
			
			PlanetStageIcon psIcon = _UnlockStages[i].GetComponentInChildren<PlanetStageIcon>();

			if (psIcon.StageStatus == EStageStatus.STAGE_STATE_NOT_AVAILABLE || psIcon.StageStatus == EStageStatus.STAGE_STATE_HIDE)
			{
				psIcon.SetNotAvailable();
				coManager.AddIconJustUnlocked(psIcon);
			}
			
		}
	}
	
	
	public void SetNotAvailable()
	{
		m_eStageStatus = EStageStatus.STAGE_STATE_NOT_AVAILABLE;
		PlayerPrefsWrapper.SetIntSecure(m_strStageName + "State",(int)m_eStageStatus);
	}
	
	public void SetAvailable(int nNumPerfects)
	{
		if (_NumPerfectsToUnlock <= nNumPerfects)
		{
			m_eStageStatus = EStageStatus.STAGE_STATE_AVAILABLE;
		}
		else
		{
			m_eStageStatus = EStageStatus.STAGE_STATE_WAIT_TO_UNLOCK;
		}

		PlayerPrefsWrapper.SetIntSecure(m_strStageName + "State",(int)m_eStageStatus);
		
		m_bStageJustUnlocked = true;
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawSphere(transform.position, 0.05f);
	}

	/// <summary>
	/// Reading does not clear the flag; only PlayStory deletes it.
	/// </summary>
	public bool CheckStory()
	{
		if (_Story && PlayerPrefsWrapper.GetIntSecure(m_strStageName + "UnlockStory", 0) == 1)
		{
			return true;
		}
	
		return false;
	}
	
	public void UnlockStory()
	{
		PlayerPrefsWrapper.SetIntSecure(m_strStageName + "UnlockStory", 1);
	}
	
	public void PlayStory()
	{
        if (_Story && PlayerPrefsWrapper.GetIntSecure(m_strStageName + "UnlockStory", 0) == 1 )
		{
			PlanetStoryPlayer.instance.AddStory(_Story);
			// Deleting the key makes the story play once; later checks read the default 0.
			PlayerPrefsWrapper.DeleteKeySecure(m_strStageName + "UnlockStory");  
		}
	}

	/// <summary>
	/// Only WAIT_TO_UNLOCK can change here, and it is saved even when it stays waiting.
	/// </summary>
	public void CheckIsWatingToUnlock(int nNumPerfects)
	{
		if (m_eStageStatus == EStageStatus.STAGE_STATE_WAIT_TO_UNLOCK)
		{
			if (_NumPerfectsToUnlock <= nNumPerfects)
			{
				m_eStageStatus = EStageStatus.STAGE_STATE_AVAILABLE;
			}

			PlayerPrefsWrapper.SetIntSecure(m_strStageName + "State",(int)m_eStageStatus);
		}
	}
	
	
	// Update stage icon image:
	public void UpdateIconImage()
	{
		// Destroy prev icon:
		if (m_GOSelectedIcon != null)
		{
			// Detaching takes the old icon out of this transform's children at once, because
			// Destroy only finishes at the end of the frame.
			m_GOSelectedIcon.transform.parent = null;
			Destroy(m_GOSelectedIcon);
		}
		
		// Instantiate stage icon:
		GameObject goIconObject = Instantiate(StageIcon) as GameObject;

		switch (m_eStageStatus)
		{
		case EStageStatus.STAGE_STATE_AVAILABLE:
			m_GOSelectedIcon = goIconObject.transform.FindChild("ico02_available").gameObject;
			m_GOSelectedIcon.transform.position = transform.position;
			m_GOSelectedIcon.transform.parent = transform;
			if (!IsStageJustUnlocked)
			{
				m_GOSelectedIcon.AddComponent<PlanetStageIconScale>();
			}

			break;
		case EStageStatus.STAGE_STATE_COMPLETED:
			if (!_IsTutorial)
			{
				m_GOSelectedIcon = goIconObject.transform.FindChild("ico01_completed").gameObject;
			}
			else
			{
				m_GOSelectedIcon = goIconObject.transform.FindChild("ico06_tutorial").gameObject;
			}

			m_GOSelectedIcon.transform.position = transform.position;
			m_GOSelectedIcon.transform.parent = transform;
			break;
		case EStageStatus.STAGE_STATE_NOT_AVAILABLE:
			m_GOSelectedIcon = goIconObject.transform.FindChild("ico03_notavailable").gameObject;
			m_GOSelectedIcon.transform.position = transform.position;
			m_GOSelectedIcon.transform.parent = transform;
			break;
		case EStageStatus.STAGE_STATE_PERFECT:
			m_GOSelectedIcon = goIconObject.transform.FindChild("ico04_perfect").gameObject;
			m_GOSelectedIcon.transform.position = transform.position;
			m_GOSelectedIcon.transform.parent = transform;
			break;
		// HIDE still attaches the not-available child, then deactivates this whole stage object.
		case EStageStatus.STAGE_STATE_HIDE:
			m_GOSelectedIcon = goIconObject.transform.FindChild("ico03_notavailable").gameObject;
			m_GOSelectedIcon.transform.position = transform.position;
			m_GOSelectedIcon.transform.parent = transform;

            gameObject.SetActive(false);

			break;
		case EStageStatus.STAGE_STATE_WAIT_TO_UNLOCK:
			m_GOSelectedIcon = goIconObject.transform.FindChild("ico05_wait_for_perfect").gameObject;
			m_GOSelectedIcon.transform.position = transform.position;
			m_GOSelectedIcon.transform.parent = transform;
			break;
		default:
			break;
		}
		
		// The chosen child was reparented out of the copy, so destroying the copy leaves only that
		// child.
		Destroy(goIconObject);
	}
	
	/// <summary>
	/// The just-unlocked flag is cleared whether or not the pulse is added.
	/// </summary>
	public void EvIconEndPopUp()
	{
		if (m_eStageStatus == EStageStatus.STAGE_STATE_AVAILABLE && m_bAddScaleInOut)
		{
			m_GOSelectedIcon.AddComponent<PlanetStageIconScale>();
		}
		
		m_bStageJustUnlocked = false;
	}
	
	public void AddComponentIconScale()
	{
		m_GOSelectedIcon.AddComponent<PlanetStageIconScale>();
	}
	
	[ContextMenu("Copy rotation from obelisk")]
	public void CopyRotationFromObelisk()
	{
		// Needs an object named ObeliskHolder in the scene.
		_ObeliskRotation = GameObject.Find("ObeliskHolder").transform.localRotation.eulerAngles;
	}
}
