/*
 * Drives the stage information panel of a stage selector. It shows or hides the start button with
 * fade animations, fills the name, high score and unlock texts for the selected PlanetStageIcon,
 * blends the minimap to the stage's picture and shows the player's rank among app friends.
 * SetVisible starts the HIDE to SHOWING and ACTIVE to HIDING transitions, and the animation-end
 * handlers finish them, so the fade animations must call those handlers. SetSelIcon picks one of
 * four layouts by stage status, and each layout ends in SetMinimap, which starts the timed blend
 * that Update runs.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/GUI/StartStageButton")]
public class StartStageButton : MonoBehaviour
{
	private enum EButtonState { HIDE, HIDING, ACTIVE, SHOWING };
	public DialogFadeInOut _ButtonStartStage;
	public GameObject _ButtonStartStageBlink;
	public TextMesh _COTxtStageName;
	public TextMesh _COTxtHiScore;
	public TextMesh _COStrTxtHiScore;
	public DialogFadeInOut _TextNumPerfectToUnlock;
	public TextMesh _COTxtNumPerfectsToUnlock;
	public DialogFadeInOut _TextStageToUnlock;
	public TextMesh _COTxtStageNameToUnlock;
	public DialogFadeInOut _TextStageDownload;
	public GameObject _GOMiniMap;
	public Texture2D _TextureStageLocked;
	public Macka2Selector _MackaSelectora;
	public TextMesh _GameCenterRank;
	
	public AudioSource _SfxShow;
	public AudioSource _SfxHide;
	public AudioSource _SfxClick;
	public AudioSource _SfxStartStage;

	public float _TimeBlendStageMinimap = 0.4f;

	private float m_fTimer;
	private EButtonState m_eButtonState = EButtonState.HIDE;
	private int m_nNumPerfectLevels;
	private Color m_COColor;
	
	/// <summary>
	/// Assigned in Awake, so it refers to the last object that ran Awake.
	/// </summary>
	public static StartStageButton instance;

	/// <summary>
	/// True only when fully hidden, never while a fade is running.
	/// </summary>
	public bool CanShow
	{
		get
		{
			return m_eButtonState == EButtonState.HIDE;
		}
	}
	public bool CanHide
	{
		get
		{
			return m_eButtonState == EButtonState.ACTIVE;
		}
	}

	void Awake()
	{
		instance = this;
		// Read once, so the perfect count in the unlock text stays the same while this object
		// lives.
		m_nNumPerfectLevels = PlayerPrefsWrapper.GetIntSecure("NumPerfectLevels", 0);
		_ButtonStartStage._EvShowingEnd += EvButtonPlayeFadeInEnd;

		// Static events, removed again in OnDestroy so a destroyed panel is not called.
		IDGameCenterWrapper.EventRetrieveAppFriendsFailed += EvRetrieveAppFriendsFailed;
		IDGameCenterWrapper.EventRetrieveAppFriendsSuccess += EvRetrieveAppFriendsSuccess;
	}

	void OnDestroy()
	{
		IDGameCenterWrapper.EventRetrieveAppFriendsFailed -= EvRetrieveAppFriendsFailed;
		IDGameCenterWrapper.EventRetrieveAppFriendsSuccess -= EvRetrieveAppFriendsSuccess;
	}

	void Start () 
	{
	}
	
	void Update () 
	{
		// The timer counts down from _TimeBlendStageMinimap while alpha rises from 0 toward 1,
		// e.g. 0.4 s with 0.1 s left gives alpha 0.75. At zero, _SecTex becomes the main texture
		// and alpha returns to 0.
		if (m_fTimer > 0)
		{
			m_fTimer -= Time.deltaTime;
			if (m_fTimer > 0)
			{
				m_COColor.a = 1 - (m_fTimer/_TimeBlendStageMinimap);
				_GOMiniMap.renderer.material.SetColor("_Color", m_COColor);
			}
			else
			{
				m_COColor.a = 0;
				m_fTimer = 0;
				_GOMiniMap.renderer.material.SetTexture("_MainTex", _GOMiniMap.renderer.material.GetTexture("_SecTex"));
				_GOMiniMap.renderer.material.SetColor("_Color", m_COColor);
			}
		}
	}


	/// <summary>
	/// Requests are acted on only from HIDE (show) or ACTIVE (hide). Calls made during a fade are
	/// dropped, not queued. Showing turns planet dragging off, and hiding turns it back on and
	/// forces an update.
	/// </summary>
	public void SetVisible(bool visible)
	{
		if (visible)
		{
			if (m_eButtonState == EButtonState.HIDE)
			{
				m_eButtonState = EButtonState.SHOWING;
				gameObject.animation.Play("ButStartStageFadeIn");
				_SfxShow.Play();

				StageSelector.instance._PlanetDragRotate.SetDragEnable(false);
			}
			else if (m_eButtonState == EButtonState.HIDING)
			{
				//DO NOTHING
			}
		}
		else
		{
			if (m_eButtonState == EButtonState.ACTIVE)
			{
				m_eButtonState = EButtonState.HIDING;
				gameObject.animation.Play("ButStartStageFadeOut");
				_MackaSelectora.ShowMacka = false;
				_SfxHide.Play();
				_SfxClick.Play();

				StageSelector.instance._PlanetDragRotate.SetDragEnable(true);
				StageSelector.instance._PlanetDragRotate.ForceUpdate();
			}
			else if (m_eButtonState == EButtonState.SHOWING)
			{
				//DO NOTHING
			}
		}
	}

	public void SetSelIcon(PlanetStageIcon icon)
	{
		// Placeholder rank. Only SetActive starts a friends lookup, so the other layouts keep it.
		_GameCenterRank.text = string.Format(LocalizationManager.singleton.GetText("ID_M_6"), "...");

		switch(icon.StageStatus)
		{
		case PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED:
		case PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE:
		case PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT:
			{
				// A downloadable stage counts as playable only when its URL is cached at version
				// 1. Otherwise the download layout is shown.
				if (icon._IsDownloable)
				{
					if (Caching.IsVersionCached(icon._DownloadURL, 1))
					{
						SetActive(icon);
					}
					else
					{
						SetNotDownloaded(icon);
					}
				}
				else
				{
					SetActive(icon);
				}
			}
			break;

		case PlanetStageIcon.EStageStatus.STAGE_STATE_NOT_AVAILABLE:
			{
				SetNotActive(icon);
			}
			break;

		case PlanetStageIcon.EStageStatus.STAGE_STATE_WAIT_TO_UNLOCK:
			{
				SetWaitToActive(icon);
			}
			break;

		// Leaves the panel as it was, apart from the rank placeholder set above.
		case PlanetStageIcon.EStageStatus.STAGE_STATE_HIDE:
			{
				
			}
			break;
		}
	}

	private void SetActive(PlanetStageIcon icon)
	{
		_COTxtHiScore.gameObject.SetActive(true);
		_COStrTxtHiScore.gameObject.SetActive(true);

		if (icon)
		{
			_COTxtHiScore.text = PlayerPrefsWrapper.GetIntSecure(StagesNames.GetStageFileName(icon.StageNumber) + "HiScore", 0).ToString();
			_COTxtStageName.text = StagesNames.GetStageName(icon.StageNumber);

			// Leaderboard id is built from the stage file name, and the answer arrives through the
			// two friends-retrieval handlers.
			IDGameCenterWrapper.singleton.RetrieveAppFriends("id.JD." + StagesNames.GetStageFileName(icon.StageNumber));
		}
		else
		{
			Debug.LogError("Plansza nie ma PlanetStageIcon");
		}
		// The start button is shown even when the icon is missing, and SetMinimap then falls back
		// to the locked texture.
		_ButtonStartStage.Visible = true;
		_TextNumPerfectToUnlock.Visible = false;
		_TextStageDownload.Visible = false;
		_TextStageToUnlock.Visible = false;
		
		SetMinimap(icon, false);
	}

	private void SetNotActive(PlanetStageIcon icon)
	{
		_TextNumPerfectToUnlock.Visible = false;
		_TextStageDownload.Visible = false;
		_TextStageToUnlock.Visible = true;
		
		if (icon)
		{
			_COTxtStageName.text = StagesNames.GetStageName(icon.StageNumber);
			// The unlock text names the stage that unlocks this one.
			if(icon._UnlockedByStage)
			{
				_COTxtStageNameToUnlock.text = StagesNames.GetStageName(icon._UnlockedByStage.StageNumber);
			}
			else
			{
				Debug.LogError("Icona Levelu " + gameObject.name + " nie ma ustawionego pola _UnlockedByStage" );
			}
		}
		else
		{
			Debug.LogError("Plansza nie ma PlanetStageIcon");
		}
		
		_COTxtHiScore.gameObject.SetActive(false);
		_COStrTxtHiScore.gameObject.SetActive(false);
		
		_ButtonStartStage.Visible = false;
		_ButtonStartStageBlink.SetActive(false);

		SetMinimap(icon, true);
	}

	private void SetNotDownloaded(PlanetStageIcon icon)
	{
		_TextNumPerfectToUnlock.Visible = false;
		_TextStageToUnlock.Visible = false;
		_TextStageDownload.Visible = true;

		if (icon)
		{
			_COTxtStageName.text = StagesNames.GetStageName(icon.StageNumber);
		}
		
		_COTxtHiScore.gameObject.SetActive(false);
		_COStrTxtHiScore.gameObject.SetActive(false);

		_ButtonStartStage.Visible = false;
		_ButtonStartStageBlink.SetActive(false);
		
		SetMinimap(icon, true);
	}

	private void SetWaitToActive(PlanetStageIcon icon)
	{
		_TextNumPerfectToUnlock.Visible = true;
		_TextStageDownload.Visible = false;
		_TextStageToUnlock.Visible = false;
		
		if (icon)
		{
			_COTxtStageName.text = StagesNames.GetStageName(icon.StageNumber);
			_COTxtNumPerfectsToUnlock.gameObject.SetActive(true);
			// The format receives the current perfect count and then the count required by the
			// icon.
			_COTxtNumPerfectsToUnlock.text = string.Format(LocalizationManager.singleton.GetText("ID_PLANET_10"), 
			                                               m_nNumPerfectLevels.ToString(), 
			                                               icon._NumPerfectsToUnlock.ToString());
		}
		else
		{
			Debug.LogError("Plansza nie ma PlanetStageIcon");
		}
		
		_COTxtHiScore.gameObject.SetActive(false);
		_COStrTxtHiScore.gameObject.SetActive(false);
		
		_ButtonStartStage.Visible = false;
		_ButtonStartStageBlink.SetActive(false);
		
		SetMinimap(icon, true);
	}

	/// <summary>
	/// Uses the locked texture when bLocked is set, or when the icon or its minimap is missing. In
	/// every case the blend timer restarts, so Update fades the new picture in.
	/// </summary>
	private void SetMinimap(PlanetStageIcon icon, bool bLocked)
	{
		if (icon && icon._Minimap)
		{
			if(!bLocked)
			{	
				_GOMiniMap.renderer.material.SetTexture("_SecTex", icon._Minimap);
				m_fTimer = _TimeBlendStageMinimap;
			}
			else
			{
				_GOMiniMap.renderer.material.SetTexture("_SecTex", _TextureStageLocked);
				m_fTimer = _TimeBlendStageMinimap;
			}
		}
		else
		{
			_GOMiniMap.renderer.material.SetTexture("_SecTex", _TextureStageLocked);
			m_fTimer = _TimeBlendStageMinimap;
		}
	}

	public void EvClick()
	{
		// The start sound plays only when the button's own object is active.
		if(_ButtonStartStage.gameObject.activeSelf)
			_SfxStartStage.Play();
	}
	public void EvEndAnimationFadeIn()
	{
		m_eButtonState = EButtonState.ACTIVE;
		_MackaSelectora.ShowMacka = true;
	}

	public void EvEndAnimationFadeOut()
	{
		m_eButtonState = EButtonState.HIDE;
	}

	public void EvButtonPlayeFadeInEnd()
	{
		_ButtonStartStageBlink.SetActive(true);
	}

	private void EvRetrieveAppFriendsFailed(string strError)
	{
		_GameCenterRank.text = string.Format(LocalizationManager.singleton.GetText("ID_M_6"), LocalizationManager.singleton.GetText("ID_M_5"));
	}
	/// <summary>
	/// Copies the friends, sorts them by _Value from high to low and reports the player's 1-based
	/// position. For example, values 500, 300 and 100 with the player at 300 give rank 2. A player
	/// not in the list gets the same text as a failed lookup.
	/// </summary>
	private void EvRetrieveAppFriendsSuccess(string streLeaderboardID, Dictionary<string, IDGameCenterWrapper.GCFriend> vAppFriends)
	{
		List<IDGameCenterWrapper.GCFriend> vFriends= new List<IDGameCenterWrapper.GCFriend>(vAppFriends.Values);
		vFriends.Sort(SortFriends);

		for (int i = 0; i < vFriends.Count; ++i)
		{
			if (vFriends[i]._Id == IDGameCenterWrapper.singleton.PlayerIdentifier)
			{
				_GameCenterRank.text = string.Format(LocalizationManager.singleton.GetText("ID_M_6"), (i + 1).ToString());
				return;
			}
		}
		_GameCenterRank.text = string.Format(LocalizationManager.singleton.GetText("ID_M_6"), LocalizationManager.singleton.GetText("ID_M_5"));
	}
	/// <summary>
	/// Descending comparator. List.Sort is unstable, so friends with equal values may come in
	/// either order.
	/// </summary>
	private int SortFriends(IDGameCenterWrapper.GCFriend cFr1, IDGameCenterWrapper.GCFriend cFr2)
	{
		if (cFr1._Value < cFr2._Value)
			return 1;
		if (cFr1._Value > cFr2._Value)
			return -1;
		return 0;
	}
}
