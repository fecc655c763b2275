/*
 * Runs the end-of-stage summary dialog. Setting Visible to true resets every counter, picks the
 * won, perfect or lost visuals and requests the player's rank among friends, then disables the
 * component. EvPopUpEnd enables it again, and Update then drives a state machine: it lights life
 * crystals one by one, shows the perfect icon, counts up the time, monster, gem and
 * tower-plus-coin points in turn, and finally reveals the hi-score and the stage rank. A mouse
 * click skips straight to the final figures. The Next and Reset buttons work only after the pop-up
 * ends, and Reset can first route through a tactics message or an easy-mode offer before
 * restarting the stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/Dialogs/DialogEndGame")]
public class DialogEndGame : TDialog
{
	/// <summary>
	/// Update runs one stage each frame, and each Update method sets the next stage when it
	/// finishes. NOTHING leaves the dialog idle with its final figures on screen.
	/// </summary>
	private enum EState
	{
		NOTHING,
		UPDATE_GEMS,
		UPDATE_PERFECT_ICON,
		UPDATE_POINTS_TIME,
		UPDATE_POINTS_MONSTERS,
		UPDATE_POINTS_TOWERS,
		UPDATE_POINTS_GEMS,
		UPDATE_POINTS_COINS,
		UPDATE_HISCORE,
		UPDATE_GLOBAL_RANK
	}

	public delegate void delegateVoid();

	public GUICtrlAnim _PerfectIcon;

	public GameObject _BackgroundWon;

	public GameObject _BackgroundLost;

	public GameObject _FailIcon;

	public GameObject _Poswiata;

	public GameObject _FxWon;

	public DialogScaleInOut _NewHiScore;

	public TextMesh _StageRank;

	public AudioSource _SfxPerfectIcon;

	public AudioSource _SfxArcadePoints;

	public SoundEffects _SfxWinBackground;

	public AudioSource _SfxButtonNextPressed;

	public AudioSource _SfxButtonRestartPressed;

	/// <summary>
	/// Seconds between two crystals appearing. UpdatePerfectIcon uses the same delay before showing
	/// its icon.
	/// </summary>
	public float _ShowTimeBtwCrystals = 0.5f;

	public Texture2D _GemTexture;

	public Texture2D _NewGemTexture;

	/// <summary>
	/// Length in seconds of each point count-up. It is also the pause before the hi-score appears
	/// and before the rank appears.
	/// </summary>
	public float _TimeShowingPoints = 0.5f;

	/// <summary>
	/// Sampled with progress from 0 to 1, and the result is multiplied by the final value. For
	/// example, with a linear curve, a 0.5 s duration and 1000 time points, at 0.25 s the display
	/// shows 1000 × 0.5 = 500.
	/// </summary>
	public AnimationCurve _AnimShowingPoints;

	public AudioSource _SfxNewHiScore;

	public AudioSource _SfxGlobalScore;

	public TextMesh _TextHiScore;

	public TextMesh _TextNamePoints;

	public TextMesh _TextPoints;

	public TextMesh _TextTotalPoints;

	public TextMesh _TextNameTotalPoints;

	public string[] _GeneralTextEasyMode;

	public string[] _GeneralTextChangeTactics;

	/// <summary>
	/// EvBtnResetPressed compares these thresholds with GameStatus.NumLost, and only while easy
	/// mode is off.
	/// </summary>
	public int _NumLosesForEasyMode = 5;

	public int _NumLosesForChangeTactics = 3;

	/// <summary>
	/// Holds the inspector value so the easy-mode threshold can be restored after EvBtnResetPressed
	/// raises it by one.
	/// </summary>
	private int m_nInitNumLosesForEasyMode = 5;

	public GameObject[] _GreenCrystals;

	private int m_nHiScore;

	private float m_fTimer;

	private int m_nCurrentCrystal;

	private Vector3 m_vInitScaleFailed;

	/// <summary>
	/// The last this many lit crystals use _NewGemTexture instead of _GemTexture.
	/// </summary>
	private int m_nJustUnlockedGems;

	private float m_fTimerShowingPoints;

	private EState m_eCurrentState;

	private int m_nCurrentPointsTime;

	private int m_nCurrentPointsMonsters;

	private int m_nCurrentPointsTowers;

	private int m_nCurrentPointsGems;

	private int m_nCurrentPointsCoins;

	private int m_nCurrentPointsTotal;

	/// <summary>
	/// True in the tutorial and after a loss. It stops the sequence after the perfect-icon stage
	/// and blocks hi-score updates.
	/// </summary>
	private bool m_bShowingPointsDisabled;

	/// <summary>
	/// Stays false from the moment the dialog is shown until EvPopUpEnd, so ButtonPressed ignores
	/// clicks during the pop-up animation.
	/// </summary>
	private bool m_bEndShowing;

	/// <summary>
	/// Set while the tactics message or the easy-mode confirm is open. IsVisible keeps reporting
	/// true after HideEndGameMenu has hidden this dialog.
	/// </summary>
	private bool m_bIsWatingToConfirm;

	private bool m_bIsBonusStage;

	private bool m_bIsTutorial;

	public bool IsVisible
	{
		get
		{
			return Visible || m_bIsWatingToConfirm;
		}
	}

	public bool IsBonusStage
	{
		get
		{
			return m_bIsBonusStage;
		}
		set
		{
			m_bIsBonusStage = value;
		}
	}

	public bool IsTutorial
	{
		get
		{
			return m_bIsTutorial;
		}
		set
		{
			m_bIsTutorial = value;
		}
	}

	/// <summary>
	/// Raised after each restart path, whether it is direct, after the tactics message, or after
	/// the easy-mode confirm.
	/// </summary>
	public static event delegateVoid EventBtnRestartPressed;

	/// <summary>
	/// Records the starting scale and the inspector easy-mode threshold before anything changes
	/// them. It also subscribes to friend-rank results for the dialog's whole lifetime, and
	/// OnDestroy removes those handlers.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		m_vInitScaleFailed = base.transform.localScale;
		m_nInitNumLosesForEasyMode = _NumLosesForEasyMode;
		IDGameCenterWrapper.EventRetrieveAppFriendsFailed += EvRetrieveAppFriendsFailed;
		IDGameCenterWrapper.EventRetrieveAppFriendsSuccess += EvRetrieveAppFriendsSuccess;
	}

	public override void OnDestroy()
	{
		IDGameCenterWrapper.EventRetrieveAppFriendsFailed -= EvRetrieveAppFriendsFailed;
		IDGameCenterWrapper.EventRetrieveAppFriendsSuccess -= EvRetrieveAppFriendsSuccess;
		// The back-button handler is added by the Visible setter, so it is removed here as well in
		// case the dialog is destroyed while shown.
		GameInput.EventBtnBackPressed -= EvBtnBackPressed;
		base.OnDestroy();
	}

	private void Update()
	{
		switch (m_eCurrentState)
		{
		case EState.UPDATE_GEMS:
			UpdateGems();
			break;
		case EState.UPDATE_PERFECT_ICON:
			UpdatePerfectIcon();
			break;
		case EState.UPDATE_POINTS_TIME:
			UpdatePointsTime();
			break;
		case EState.UPDATE_POINTS_MONSTERS:
			UpdatePointsMonsters();
			break;
		case EState.UPDATE_POINTS_GEMS:
			UpdatePointsGems();
			break;
		case EState.UPDATE_POINTS_TOWERS:
			UpdatePointsTowers();
			break;
		case EState.UPDATE_POINTS_COINS:
			UpdatePointsCoins();
			break;
		case EState.UPDATE_HISCORE:
			UpdatePointsHiscore();
			break;
		case EState.UPDATE_GLOBAL_RANK:
			UpdateStagelRank();
			break;
		}
		// Clicks are ignored while crystals are still appearing. In any later stage, the click
		// jumps every counter to its final value and rebuilds the full text. As in
		// UpdatePointsTowers, the fourth row holds tower plus coin points.
		if (Input.GetMouseButtonDown(0) && m_eCurrentState != EState.NOTHING && m_eCurrentState != EState.UPDATE_GEMS)
		{
			_TextHiScore.gameObject.SetActive(true);
			m_nCurrentPointsTime = GameStatus.instance.TimePoints;
			m_nCurrentPointsMonsters = GameStatus.instance.MonstersPoints;
			m_nCurrentPointsGems = GameStatus.instance.GemsPoints;
			m_nCurrentPointsTowers = GameStatus.instance.TowersPoints + GameStatus.instance.CoinsPoints;
			m_nCurrentPointsTotal = m_nCurrentPointsTime + m_nCurrentPointsMonsters + m_nCurrentPointsGems + m_nCurrentPointsTowers;
			_TextPoints.text = m_nCurrentPointsTime + "\n" + m_nCurrentPointsMonsters + "\n" + m_nCurrentPointsGems + "\n" + m_nCurrentPointsTowers + "\n";
			m_fTimerShowingPoints = 0f;
			_SfxArcadePoints.Stop();
			_StageRank.gameObject.SetActive(true);
			// The template carries every label row, the divider and the {4} label, so the skipped
			// view matches what the stage sequence would have built.
			_TextNamePoints.text = FormatSummaryText("{0}:\n{1}\n{2}\n{3}\n-----------------------\n\n\n{4}\n");
			_TextTotalPoints.text = m_nCurrentPointsTotal.ToString();
			_TextNameTotalPoints.text = TSingleton<LocalizationManager>.singleton.GetText("ID_M_18");
			// Safe to reach after the hi-score stage has already run, because m_nHiScore then
			// equals HiScore and no banner or sound repeats.
			UpdateHiScorePoints();
			CheckFailAnim();
			m_eCurrentState = EState.NOTHING;
		}
	}

	/// <summary>
	/// Fills the template with six localized arguments. string.Format ignores arguments that the
	/// template never references, so each stage passes a longer template to reveal one more label
	/// row. The sixth argument is ID_M_6 formatted with an empty string.
	/// </summary>
	private string FormatSummaryText(string strText)
	{
		strText = string.Format(strText, TSingleton<LocalizationManager>.singleton.GetText("ID_M_9"), TSingleton<LocalizationManager>.singleton.GetText("ID_M_10"), TSingleton<LocalizationManager>.singleton.GetText("ID_M_11"), TSingleton<LocalizationManager>.singleton.GetText("ID_M_12"), TSingleton<LocalizationManager>.singleton.GetText("ID_M_13"), string.Format(TSingleton<LocalizationManager>.singleton.GetText("ID_M_6"), string.Empty));
		return strText;
	}

	/// <summary>
	/// Same approach as FormatSummaryText, with ID_M_19, ID_M_20 and ID_M_18 as the fourth to sixth
	/// labels. Only UpdatePointsCoins uses it.
	/// </summary>
	private string FormatSummaryTextWithCoins(string strText)
	{
		strText = string.Format(strText, TSingleton<LocalizationManager>.singleton.GetText("ID_M_9"), TSingleton<LocalizationManager>.singleton.GetText("ID_M_10"), TSingleton<LocalizationManager>.singleton.GetText("ID_M_11"), TSingleton<LocalizationManager>.singleton.GetText("ID_M_19"), TSingleton<LocalizationManager>.singleton.GetText("ID_M_20"), TSingleton<LocalizationManager>.singleton.GetText("ID_M_18"));
		return strText;
	}

	/// <summary>
	/// Lights at most min(_GreenCrystals.Length, CurrentLife) crystals, and none in a bonus stage.
	/// When the limit is reached, including immediately with zero lives, it moves on to the perfect
	/// icon.
	/// </summary>
	private void UpdateGems()
	{
		if (m_nCurrentCrystal < _GreenCrystals.Length && m_nCurrentCrystal < GameStatus.instance.CurrentLife && !IsBonusStage)
		{
			m_fTimer += Time.deltaTime;
			if (m_fTimer >= _ShowTimeBtwCrystals)
			{
				m_fTimer = 0f;
				_GreenCrystals[m_nCurrentCrystal].SetActive(true);
				_GreenCrystals[m_nCurrentCrystal].GetComponent<AudioSource>().Play();
				// Example: with CurrentLife 5 and JustUnlockedGems 2, the threshold is 3. Crystals
				// 0 to 2 get the normal texture and crystals 3 and 4 get the new one.
				if (m_nCurrentCrystal >= GameStatus.instance.CurrentLife - m_nJustUnlockedGems)
				{
					_GreenCrystals[m_nCurrentCrystal].renderer.material.SetTexture("_MainTex", _NewGemTexture);
				}
				else
				{
					_GreenCrystals[m_nCurrentCrystal].renderer.material.SetTexture("_MainTex", _GemTexture);
				}
				m_nCurrentCrystal++;
			}
		}
		else
		{
			m_eCurrentState = EState.UPDATE_PERFECT_ICON;
		}
	}

	/// <summary>
	/// Waits only when the icon was enabled by the Visible setter and is not yet active. m_fTimer
	/// was reset when the last crystal appeared, so the icon shows one crystal interval later. If
	/// no crystal appeared, m_fTimer still holds its starting value and the icon shows on the first
	/// frame.
	/// </summary>
	private void UpdatePerfectIcon()
	{
		if (!_PerfectIcon.gameObject.activeSelf && _PerfectIcon.enabled)
		{
			m_fTimer += Time.deltaTime;
			if (m_fTimer >= _ShowTimeBtwCrystals)
			{
				_PerfectIcon.gameObject.SetActive(true);
			}
		}
		else if (!m_bShowingPointsDisabled)
		{
			m_eCurrentState = EState.UPDATE_POINTS_TIME;
			// Shows only the first label row, and starts the arcade sound looping for the whole
			// count-up.
			_TextNamePoints.text = FormatSummaryText("{0}");
			_SfxArcadePoints.loop = true;
			_SfxArcadePoints.Play();
		}
		else
		{
			m_eCurrentState = EState.NOTHING;
			CheckFailAnim();
		}
	}

	/// <summary>
	/// Each frame sets the displayed value to the total times the curve value at the elapsed
	/// fraction. When the time is up it snaps to the exact total, because the int cast can fall
	/// short.
	/// </summary>
	private void UpdatePointsTime()
	{
		m_fTimerShowingPoints += Time.deltaTime;
		if (m_fTimerShowingPoints < _TimeShowingPoints)
		{
			m_nCurrentPointsTime = (int)((float)GameStatus.instance.TimePoints * _AnimShowingPoints.Evaluate(m_fTimerShowingPoints / _TimeShowingPoints));
			_TextPoints.text = m_nCurrentPointsTime.ToString();
		}
		else
		{
			m_nCurrentPointsTime = GameStatus.instance.TimePoints;
			m_fTimerShowingPoints = 0f;
			m_eCurrentState = EState.UPDATE_POINTS_MONSTERS;
			_TextNamePoints.text = FormatSummaryText("{0}\n{1}");
			// The new monster row starts at 0, the value reset by the Visible setter.
			_TextPoints.text = m_nCurrentPointsTime + "\n" + m_nCurrentPointsMonsters;
		}
		// Running sum of the rows revealed so far. UpdatePointsTowers replaces it with the full
		// sum when it finishes.
		m_nCurrentPointsTotal = m_nCurrentPointsTime;
	}

	private void UpdatePointsMonsters()
	{
		m_fTimerShowingPoints += Time.deltaTime;
		if (m_fTimerShowingPoints < _TimeShowingPoints)
		{
			m_nCurrentPointsMonsters = (int)((float)GameStatus.instance.MonstersPoints * _AnimShowingPoints.Evaluate(m_fTimerShowingPoints / _TimeShowingPoints));
			_TextPoints.text = m_nCurrentPointsTime + "\n" + m_nCurrentPointsMonsters;
		}
		else
		{
			m_nCurrentPointsMonsters = GameStatus.instance.MonstersPoints;
			m_fTimerShowingPoints = 0f;
			m_eCurrentState = EState.UPDATE_POINTS_GEMS;
			_TextNamePoints.text = FormatSummaryText("{0}\n{1}\n{2}");
			_TextPoints.text = m_nCurrentPointsTime + "\n" + m_nCurrentPointsMonsters + "\n" + m_nCurrentPointsGems;
		}
		m_nCurrentPointsTotal = m_nCurrentPointsTime + m_nCurrentPointsMonsters;
	}

	private void UpdatePointsGems()
	{
		m_fTimerShowingPoints += Time.deltaTime;
		if (m_fTimerShowingPoints < _TimeShowingPoints)
		{
			m_nCurrentPointsGems = (int)((float)GameStatus.instance.GemsPoints * _AnimShowingPoints.Evaluate(m_fTimerShowingPoints / _TimeShowingPoints));
			_TextPoints.text = m_nCurrentPointsTime + "\n" + m_nCurrentPointsMonsters + "\n" + m_nCurrentPointsGems;
		}
		else
		{
			m_nCurrentPointsGems = GameStatus.instance.GemsPoints;
			m_fTimerShowingPoints = 0f;
			m_eCurrentState = EState.UPDATE_POINTS_TOWERS;
			_TextNamePoints.text = FormatSummaryText("{0}\n{1}\n{2}\n{3}");
			_TextPoints.text = m_nCurrentPointsTime + "\n" + m_nCurrentPointsMonsters + "\n" + m_nCurrentPointsGems + "\n" + m_nCurrentPointsTowers;
		}
		m_nCurrentPointsTotal = m_nCurrentPointsTime + m_nCurrentPointsMonsters + m_nCurrentPointsGems;
	}

	/// <summary>
	/// Counts the fourth row as tower points plus coin points together.
	/// </summary>
	private void UpdatePointsTowers()
	{
		m_fTimerShowingPoints += Time.deltaTime;
		if (m_fTimerShowingPoints < _TimeShowingPoints)
		{
			m_nCurrentPointsTowers = (int)((float)(GameStatus.instance.TowersPoints + GameStatus.instance.CoinsPoints) * _AnimShowingPoints.Evaluate(m_fTimerShowingPoints / _TimeShowingPoints));
			_TextPoints.text = m_nCurrentPointsTime + "\n" + m_nCurrentPointsMonsters + "\n" + m_nCurrentPointsGems + "\n" + m_nCurrentPointsTowers;
		}
		else
		{
			m_nCurrentPointsTowers = GameStatus.instance.TowersPoints + GameStatus.instance.CoinsPoints;
			m_fTimerShowingPoints = 0f;
			// On finishing, this stage goes straight to the hi-score stage. It stops the looping
			// sound and writes the total into its own label and value meshes.
			m_eCurrentState = EState.UPDATE_HISCORE;
			_SfxArcadePoints.Stop();
			m_nCurrentPointsTotal = m_nCurrentPointsTime + m_nCurrentPointsMonsters + m_nCurrentPointsGems + m_nCurrentPointsTowers;
			_TextNamePoints.text = FormatSummaryText("{0}\n{1}\n{2}\n{3}\n-----------------------\n\n\n");
			_TextPoints.text = m_nCurrentPointsTime + "\n" + m_nCurrentPointsMonsters + "\n" + m_nCurrentPointsGems + "\n" + m_nCurrentPointsTowers + "\n";
			_TextTotalPoints.text = m_nCurrentPointsTotal.ToString();
			_TextNameTotalPoints.text = TSingleton<LocalizationManager>.singleton.GetText("ID_M_18");
			_SfxGlobalScore.Play();
		}
	}

	/// <summary>
	/// Counts coins as a separate fifth row and writes the total into the same column, two lines
	/// below. It then moves to the hi-score stage.
	/// </summary>
	private void UpdatePointsCoins()
	{
		m_fTimerShowingPoints += Time.deltaTime;
		if (m_fTimerShowingPoints < _TimeShowingPoints)
		{
			m_nCurrentPointsCoins = (int)((float)GameStatus.instance.CoinsPoints * _AnimShowingPoints.Evaluate(m_fTimerShowingPoints / _TimeShowingPoints));
			m_nCurrentPointsTotal = m_nCurrentPointsTime + m_nCurrentPointsMonsters + m_nCurrentPointsGems + m_nCurrentPointsTowers + m_nCurrentPointsCoins;
			_TextPoints.text = m_nCurrentPointsTime + "\n" + m_nCurrentPointsMonsters + "\n" + m_nCurrentPointsGems + "\n" + m_nCurrentPointsTowers + "\n" + m_nCurrentPointsCoins;
		}
		else
		{
			m_nCurrentPointsCoins = GameStatus.instance.CoinsPoints;
			m_fTimerShowingPoints = 0f;
			m_eCurrentState = EState.UPDATE_HISCORE;
			_SfxArcadePoints.Stop();
			m_nCurrentPointsTotal = m_nCurrentPointsTime + m_nCurrentPointsMonsters + m_nCurrentPointsGems + m_nCurrentPointsTowers + m_nCurrentPointsCoins;
			_TextNamePoints.text = FormatSummaryTextWithCoins("{0}\n{1}\n{2}\n{3}\n{4}\n-----------------------\n{5}");
			_TextPoints.text = m_nCurrentPointsTime + "\n" + m_nCurrentPointsMonsters + "\n" + m_nCurrentPointsGems + "\n" + m_nCurrentPointsTowers + "\n" + m_nCurrentPointsCoins + "\n\n" + m_nCurrentPointsTotal;
			_SfxGlobalScore.Play();
		}
	}

	/// <summary>
	/// Only a pause of _TimeShowingPoints, then it shows the hi-score text and checks for a new
	/// record.
	/// </summary>
	private void UpdatePointsHiscore()
	{
		m_fTimerShowingPoints += Time.deltaTime;
		if (m_fTimerShowingPoints >= _TimeShowingPoints)
		{
			m_eCurrentState = EState.UPDATE_GLOBAL_RANK;
			m_fTimerShowingPoints = 0f;
			_TextHiScore.gameObject.SetActive(true);
			_TextNamePoints.text = FormatSummaryText("{0}\n{1}\n{2}\n{3}:\n-----------------------\n\n\n{4}");
			UpdateHiScorePoints();
		}
	}

	/// <summary>
	/// After another pause of _TimeShowingPoints, it shows the rank text and adds the {5} label
	/// row. The state machine ends here.
	/// </summary>
	private void UpdateStagelRank()
	{
		m_fTimerShowingPoints += Time.deltaTime;
		if (m_fTimerShowingPoints >= _TimeShowingPoints)
		{
			m_eCurrentState = EState.NOTHING;
			m_fTimerShowingPoints = 0f;
			_StageRank.gameObject.SetActive(true);
			_TextNamePoints.text = FormatSummaryText("{0}\n{1}\n{2}\n{3}\n-----------------------\n\n\n{4}\n{5}");
			CheckFailAnim();
		}
	}

	/// <summary>
	/// m_nHiScore starts at PrevHiScore. The banner and sound fire only if GameStatus.HiScore is
	/// higher, and storing the new value keeps later calls from firing them again.
	/// </summary>
	private void UpdateHiScorePoints()
	{
		if (!m_bShowingPointsDisabled)
		{
			int hiScore = GameStatus.instance.HiScore;
			if (hiScore > m_nHiScore)
			{
				m_nHiScore = hiScore;
				_TextHiScore.text = m_nHiScore.ToString();
				_NewHiScore.Visible = true;
				_SfxNewHiScore.Play();
			}
		}
	}

	/// <summary>
	/// Runs only when no lives are left. The activeSelf check stops a second call, for example from
	/// a click, from restarting the animation.
	/// </summary>
	private void CheckFailAnim()
	{
		if (GameStatus.instance.CurrentLife == 0 && !_FailIcon.activeSelf)
		{
			_FailIcon.SetActive(true);
			_FailIcon.animation.Rewind();
			_FailIcon.animation.Play();
		}
	}

	public override bool Visible
	{
		get
		{
			// Reports whether the game object itself is active, not the value that was last set.
			return base.gameObject.activeSelf;
		}
		set
		{
			base.Visible = value;
			// Blocks the buttons until EvPopUpEnd, on both showing and hiding.
			m_bEndShowing = false;
			if (value)
			{
				m_fTimerShowingPoints = 0f;
				// Starting at the full interval makes the first crystal appear on the first
				// updated frame.
				m_fTimer = _ShowTimeBtwCrystals;
				m_eCurrentState = EState.UPDATE_GEMS;
				m_nCurrentPointsTime = 0;
				m_nCurrentPointsMonsters = 0;
				m_nCurrentPointsTowers = 0;
				m_nCurrentPointsGems = 0;
				m_nCurrentPointsCoins = 0;
				m_nCurrentPointsTotal = 0;
				_TextNameTotalPoints.text = string.Empty;
				_TextTotalPoints.text = string.Empty;
				// Baseline that UpdateHiScorePoints compares against.
				m_nHiScore = GameStatus.instance.PrevHiScore;
				_TextHiScore.text = m_nHiScore.ToString();
				_TextPoints.text = string.Empty;
				_TextNamePoints.text = string.Empty;
				m_nJustUnlockedGems = GameStatus.instance.JustUnlockedGems;
				MusicManager.instance.FadeOut();
				// Update does not run while the component is disabled, so the sequence waits until
				// EvPopUpEnd enables it.
				base.enabled = false;
				// Restores the scale recorded in Awake before replaying the pop-up animation.
				base.transform.localScale = m_vInitScaleFailed;
				base.animation.Rewind("DlgEndGamePopUp");
				base.animation.Play("DlgEndGamePopUp");
				if (_GreenCrystals.Length > 0)
				{
					for (int i = 0; i < _GreenCrystals.Length; i++)
					{
						_GreenCrystals[i].SetActive(false);
					}
				}
				// Off by default. Only the full-life, non-bonus win branch turns it on, and
				// UpdatePerfectIcon checks that flag.
				_PerfectIcon.enabled = false;
				m_nCurrentCrystal = 0;
				if (GameStatus.instance.CurrentLife > 0)
				{
					// Example: with initLife 5, ending with 5 lives on a normal stage takes the
					// else branch and earns the perfect icon. Ending with 4 lives, or any bonus
					// stage, does not.
					if (GameStatus.instance.CurrentLife < Level.instance.initLife || IsBonusStage)
					{
						_BackgroundWon.SetActive(true);
						_PerfectIcon.gameObject.SetActive(false);
						_Poswiata.SetActive(false);
					}
					else
					{
						_BackgroundWon.SetActive(true);
						_PerfectIcon.gameObject.SetActive(false);
						_PerfectIcon.enabled = true;
						_Poswiata.SetActive(true);
					}
					_FxWon.SetActive(false);
					_NewHiScore.SetVisible(false);
					_BackgroundLost.SetActive(false);
					_FailIcon.SetActive(false);
					_SfxWinBackground.FadeIn();
					// The tutorial hides the points panel, so the sequence stops after the
					// crystals.
					if (IsTutorial)
					{
						m_bShowingPointsDisabled = true;
						_TextPoints.transform.parent.gameObject.SetActive(false);
					}
					else
					{
						_TextPoints.transform.parent.gameObject.SetActive(true);
						m_bShowingPointsDisabled = false;
					}
					_TextHiScore.gameObject.SetActive(false);
					_StageRank.gameObject.SetActive(false);
				}
				else
				{
					_BackgroundWon.SetActive(false);
					_PerfectIcon.gameObject.SetActive(false);
					_BackgroundLost.SetActive(true);
					_NewHiScore.SetVisible(false);
					m_bShowingPointsDisabled = true;
					_TextPoints.transform.parent.gameObject.SetActive(false);
					_TextHiScore.gameObject.SetActive(false);
					_StageRank.gameObject.SetActive(false);
					// Rewinds and stops the shake animation so none of it is still playing when
					// the lost view appears.
					base.animation.Rewind("DlgEndGameShake");
					base.animation.Stop("DlgEndGameShake");
					_FailIcon.SetActive(false);
				}
				if (GameStatus.instance.COJellyBot != null)
				{
					ButtonPressed("ButtonNext");
				}
				if (TSingleton<IDGameCenterWrapper>.singleton.IsLoggedIn)
				{
					// A placeholder until the friends request answers with the rank or the not-ranked text.
					_StageRank.text = "...";
					TSingleton<IDGameCenterWrapper>.singleton.RetrieveAppFriends("id.JD." + Level.instance.StageName);
				}
				else
				{
					_StageRank.text = TSingleton<LocalizationManager>.singleton.GetText("ID_M_5");
				}
				// Removing the handler before adding it keeps repeated showings from subscribing
				// it twice.
				GameInput.EventBtnBackPressed -= EvBtnBackPressed;
				GameInput.EventBtnBackPressed += EvBtnBackPressed;
			}
			else
			{
				GameInput.EventBtnBackPressed -= EvBtnBackPressed;
				// Fades out the win background only after a win, matching the FadeIn in the won
				// branch.
				if (GameStatus.instance.CurrentLife > 0)
				{
					_SfxWinBackground.FadeOut();
				}
			}
		}
	}

	/// <summary>
	/// Public, and the only shown place that enables the component again and opens the buttons.
	/// After a win it also turns on the win effect.
	/// </summary>
	public void EvPopUpEnd()
	{
		base.enabled = true;
		m_bEndShowing = true;
		if (GameStatus.instance.CurrentLife > 0)
		{
			_FxWon.SetActive(true);
		}
	}

	/// <summary>
	/// Ignored until the pop-up has ended. Any button name other than the two listed does nothing.
	/// </summary>
	protected override void ButtonPressed(string strName)
	{
		if (m_bEndShowing)
		{
			switch (strName)
			{
			case "ButtonNext":
				EvBtnNextPressed();
				break;
			case "ButtonReset":
				EvBtnResetPressed();
				break;
			}
		}
	}

	/// <summary>
	/// Starts the next stage and then pushes the save data to the cloud.
	/// </summary>
	private void EvBtnNextPressed()
	{
		_SfxButtonNextPressed.Play();
		Level.instance.StartNextStage();
		TSingleton<IDCloudManager>.singleton.SendDataToCloud();
	}

	/// <summary>
	/// Three paths, checked in order: the tactics message, the easy-mode offer, or a plain restart.
	/// The first two restart later from the closing dialog's handler.
	/// </summary>
	private void EvBtnResetPressed()
	{
		if (!GameStatus.instance.EasyModeEnabled && GameStatus.instance.NumLost == _NumLosesForChangeTactics)
		{
			DialogGeneral.EventMessageEndShow += EvGeneralIsHided;
			GUICamera.instance.HideEndGameMenu();
			// Random.Range with ints excludes the maximum, so any entry of the array can be
			// picked.
			GUICamera.instance.ShowDialogGeneral(bVisible: true, _GeneralTextChangeTactics[UnityEngine.Random.Range(0, _GeneralTextChangeTactics.Length)], DialogGeneral.EMessageType.MESSAGE);
			m_bIsWatingToConfirm = true;
		}
		else if (!GameStatus.instance.EasyModeEnabled && GameStatus.instance.NumLost == _NumLosesForEasyMode)
		{
			DialogConfirm.EventButtonPressed += EvBtnRestartConfirmed;
			GUICamera.instance.HideEndGameMenu();
			GUICamera.instance.ShowDialogGeneral(bVisible: true, _GeneralTextEasyMode[UnityEngine.Random.Range(0, _GeneralTextEasyMode.Length)], DialogGeneral.EMessageType.TASK_TO_DO);
			GUICamera.instance.ShowDialogConfirm(bVisible: true, DialogConfirm.EType.NEED_HELP);
			// With the defaults, NumLost drops from 5 back to 3, and the offer threshold becomes 5
			// + 1 = 6.
			GameStatus.instance.NumLost = _NumLosesForChangeTactics;
			_NumLosesForEasyMode = m_nInitNumLosesForEasyMode + 1;
			m_bIsWatingToConfirm = true;
		}
		else
		{
			if (GameStatus.instance.CurrentLife > 0)
			{
				// Restarting after a win turns easy mode off and gives the waves back the share
				// WaveManager starts the stage with. A win without easy mode resets the offer threshold.
				if (GameStatus.instance.EasyModeEnabled)
				{
					// The finished-game count is clamped to 0–3. For example, 0 gives −0.2, 1
					// gives 0.0 and 3 gives 0.4.
					WaveManager.instance.EnableEasyMode(-0.2f + 0.2f * Mathf.Clamp(PlayerPrefsWrapper.GetIntSecure("NumFinishedGame", 0), 0, 3));
					GameStatus.instance.EasyModeEnabled = false;
				}
				else
				{
					_NumLosesForEasyMode = m_nInitNumLosesForEasyMode;
				}
			}
			// Shared by every restart path. The stage restarts, the sound plays, and then
			// listeners are told.
			Level.instance.EvRestartStage();
			_SfxButtonRestartPressed.Play();
			if (DialogEndGame.EventBtnRestartPressed != null)
			{
				DialogEndGame.EventBtnRestartPressed();
			}
		}
	}

	/// <summary>
	/// Unsubscribes at once so the handler runs for a single answer. Yes turns on easy mode with
	/// −0.4. Re-entering EvBtnResetPressed then checks NumLost against both thresholds again before
	/// any restart.
	/// </summary>
	private void EvBtnRestartConfirmed(EButtonType eButtonType, DialogConfirm.EType eType)
	{
		m_bIsWatingToConfirm = false;
		DialogConfirm.EventButtonPressed -= EvBtnRestartConfirmed;
		GUICamera.instance.HideDialogGeneral();
		if (eButtonType == EButtonType.YES)
		{
			GameStatus.instance.EasyModeEnabled = true;
			WaveManager.instance.EnableEasyMode(-0.4f);
		}
		EvBtnResetPressed();
	}

	/// <summary>
	/// One-shot handler for the end of the tactics message. It restarts the same way as the plain
	/// Reset path.
	/// </summary>
	private void EvGeneralIsHided()
	{
		m_bIsWatingToConfirm = false;
		DialogGeneral.EventMessageEndShow -= EvGeneralIsHided;
		Level.instance.EvRestartStage();
		_SfxButtonRestartPressed.Play();
		if (DialogEndGame.EventBtnRestartPressed != null)
		{
			DialogEndGame.EventBtnRestartPressed();
		}
	}

	/// <summary>
	/// Any failure shows the same ID_M_5 text that is used when not logged in.
	/// </summary>
	private void EvRetrieveAppFriendsFailed(string strError)
	{
		_StageRank.text = TSingleton<LocalizationManager>.singleton.GetText("ID_M_5");
	}

	/// <summary>
	/// Sorts the friends by score, highest first, and shows the player's 1-based position. For
	/// example, with scores 900, 700 (the player) and 500, it shows "2". If the player's id is
	/// absent, it shows ID_M_5. Because List.Sort is unstable, the order among equal scores is not
	/// fixed.
	/// </summary>
	private void EvRetrieveAppFriendsSuccess(string streLeaderboardID, Dictionary<string, IDGameCenterWrapper.GCFriend> vAppFriends)
	{
		List<IDGameCenterWrapper.GCFriend> list = new List<IDGameCenterWrapper.GCFriend>(vAppFriends.Values);
		list.Sort(SortFriends);
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i]._Id == TSingleton<IDGameCenterWrapper>.singleton.PlayerIdentifier)
			{
				_StageRank.text = (i + 1).ToString();
				return;
			}
		}
		_StageRank.text = TSingleton<LocalizationManager>.singleton.GetText("ID_M_5");
	}

	/// <summary>
	/// Descending comparer: a lower _Value sorts after a higher one.
	/// </summary>
	private int SortFriends(IDGameCenterWrapper.GCFriend cFr1, IDGameCenterWrapper.GCFriend cFr2)
	{
		if (cFr1._Value < cFr2._Value)
		{
			return 1;
		}
		if (cFr1._Value > cFr2._Value)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// The back key acts like Next, but it calls the handler directly and so skips the
	/// m_bEndShowing check in ButtonPressed.
	/// </summary>
	public void EvBtnBackPressed()
	{
		EvBtnNextPressed();
	}
}
