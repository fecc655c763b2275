/*
 * Shows the end-game button only once "CompletedLastStage" is 1. Awake counts the gems still
 * missing and sets the label. When the last stage was just unlocked, it also schedules the info
 * dialog after _WaitTimeToLaunch. A click launches the "EndGame" stage when no gems are missing,
 * and otherwise toggles the info dialog. Update hides the open dialog on any left mouse press.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/BackToMainMenu")]
public class BtnLaunchEndGame : MonoBehaviour
{
	public TextMesh _Text;
	public DialogInOut _DialogAnim;
	public AudioSource _SfxStoryShow;
	public AudioSource _SfxStoryHide;
	public AudioSource _SfxStoryClick;

	public float _WaitTimeToLaunch = 0.5f;

	/// <summary>
	/// How many gems are left to complete the whole game
	/// </summary>
	int m_nNumGemsLeft = 0;
	
	/// <summary>
	/// Flag for toggling info dialogue
	/// </summary>
	bool m_bVisibleInfo;
	
	/// <summary>
	/// First time flag.
	/// </summary>
	bool m_bFirstTime;

	/// <summary>
	/// Handles the click.
	/// </summary>
	void EvClick()
	{
		if(m_nNumGemsLeft <= 0)
		{
			AudioSource coSFX = gameObject.GetComponentInChildren<AudioSource>();
			if(coSFX)
			{
				coSFX.Play();
			}

			PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "EndGame");
			TSingleton<GUILoadingScreen2>.singleton.ActivateFadeIn();
		}
		else if(!m_bFirstTime)
		{
			// Each branch checks the flag together with the dialog's own state, so a click where
			// the two disagree changes nothing.
			if(m_bVisibleInfo && _DialogAnim.IsActive)
			{
				_SfxStoryHide.Play();
				_SfxStoryClick.Play();
				m_bVisibleInfo = false;
				_DialogAnim.Visible = m_bVisibleInfo;
			}
			else if(!m_bVisibleInfo && !_DialogAnim.Visible)
			{
				m_bVisibleInfo = true;
				_SfxStoryShow.Play();
				_SfxStoryClick.Play();
				_DialogAnim.Visible = m_bVisibleInfo;
			}
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		if(PlayerPrefsWrapper.GetIntSecure("CompletedLastStage", 0) == 1)
		{
			// The formula allows ten gems per stage; with 5 stages and a hi score of 42, 50 - 42 =
			// 8 gems are left, and zero or less selects the completion text.
			m_nNumGemsLeft = StagesNames.NumGameplayStages() * 10 - PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore", 0);
			if(m_nNumGemsLeft > 0)
			{
				_Text.text = string.Format(TSingleton<LocalizationManager>.singleton.GetText("ID_PLANET_5"), m_nNumGemsLeft);
			}
			else
			{
				_Text.text = TSingleton<LocalizationManager>.singleton.GetText("ID_M_17");
			}

			if(PlayerPrefsWrapper.GetIntSecure("JustUnlockedLastStage", 0) == 1)
			{
				m_bFirstTime = true;
				// The key is reset to 0 so the first-time dialog is scheduled on this load only.
				PlayerPrefsWrapper.SetIntSecure("JustUnlockedLastStage", 0);
				Invoke("ShowFirstTime", _WaitTimeToLaunch);
			}
		}
		else
		{
			// Without the completed last stage the whole object is deactivated, so none of its
			// input handling runs.
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if(m_bVisibleInfo && Input.GetMouseButtonDown(0) && _DialogAnim.IsActive)
		{
			_SfxStoryHide.Play();
			_SfxStoryClick.Play();
			m_bVisibleInfo = false;
			_DialogAnim.Visible = m_bVisibleInfo;
		}
	}

	/// <summary>
	/// Shows the first time mode.
	/// </summary>
	void ShowFirstTime()
	{
		m_bVisibleInfo = true;
		_SfxStoryShow.Play();
		_DialogAnim.Visible = m_bVisibleInfo;
		m_bFirstTime = false;
	}
}
