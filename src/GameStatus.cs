using System;
using UnityEngine;

/// <summary>
/// State of the stage being played: money, lives (gems), points, speed and the end of the stage.
/// It sits on the Level object. The stage is lost when the last gem leaves it and won once Level
/// reports every wave emitted and every monster gone; the end dialog then reads the results here.
/// </summary>
[AddComponentMenu("Scripts/Stage/GameStatus")]
public class GameStatus : MonoBehaviour
{
	public delegate void delegateEvBool(bool b);
	public static event delegateEvBool EventGamePaused;
	public static event Action EventCameraZoomOutEnded;
	public static event Action<Wave> EventWaveActivated;
	public static event Action<Wave> EventWaveStartedEntering;
	public static event Action<Monster> EventMonsterKilled;

	public static GameStatus instance;

	/// <summary>
	/// Part of a tower's total cost paid back when it is sold.
	/// </summary>
	public float _PercentSellTower = 0.75f;
	/// <summary>
	/// Time points: a win after less than _TimeForPoints seconds of play (real time, so fast
	/// forward and early waves count) earns _PointsPerSecond for every second left.
	/// </summary>
	public float _TimeForPoints = 600.0f;
	public int _PointsPerSecond = 10;
	public int _PointsPerGem = 100;
	/// <summary>
	/// Points per unit of money earned from monsters and coins.
	/// </summary>
	public int _PointsPerMoney = 10;

	private TextMesh m_COTextMoney;
	private TextMesh m_COTextLife;
	private float m_fMoney;
	private int m_nLife;
	private int m_nTimePoints;
	private int m_nMonstersPoints;
	private int m_nGemsPoints;
	private int m_nTowersPoints;
	private int m_nCoinsPoints;
	private int m_nHiScore;
	private int m_nPrevHiScore;
	private int m_nJustUnlockedGems;
	private bool m_bIsPerfect;
	private bool m_bEasyModeEnabled;
	private int m_nNumLost;
	private int m_nSpeedUp = 2;
	private float m_fPlayTime;
	private bool m_bEnded;
	private bool m_bStartFinished;
	private JellyBot2 m_COJellyBot;

	public float CurrentMoney
	{
		get { return m_fMoney; }
		set
		{
			m_fMoney = value;
			if (m_COTextMoney)
				m_COTextMoney.text = ((int)m_fMoney).ToString();
		}
	}

	public int CurrentLife { get { return m_nLife; } }
	public int TimePoints { get { return m_nTimePoints; } }
	public int MonstersPoints { get { return m_nMonstersPoints; } }
	public int GemsPoints { get { return m_nGemsPoints; } }
	public int TowersPoints { get { return m_nTowersPoints; } }
	public int CoinsPoints { get { return m_nCoinsPoints; } }
	public int HiScore { get { return m_nHiScore; } }
	public int PrevHiScore { get { return m_nPrevHiScore; } }
	public int JustUnlockedGems { get { return m_nJustUnlockedGems; } }
	public bool IsPerfect { get { return m_bIsPerfect; } }
	public bool StartFinished { get { return m_bStartFinished; } }
	public JellyBot2 COJellyBot { get { return m_COJellyBot; } }

	/// <summary>
	/// Kept over restarts of the stage, like NumLost.
	/// </summary>
	public bool EasyModeEnabled
	{
		get { return m_bEasyModeEnabled; }
		set { m_bEasyModeEnabled = value; }
	}

	/// <summary>
	/// Stages lost since the stage was loaded.
	/// </summary>
	public int NumLost
	{
		get { return m_nNumLost; }
		set { m_nNumLost = value; }
	}

	/// <summary>
	/// The speed that fast forward switches to.
	/// </summary>
	public int SpeedUp
	{
		get { return m_nSpeedUp; }
		set { m_nSpeedUp = value; }
	}

	void Awake()
	{
		if (instance != null)
			Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
		instance = this;

		// The texts are in the GUI panel, which is loaded before the stage.
		m_COTextMoney = FindText("TextMoney");
		m_COTextLife = FindText("TextLife");
	}

	static TextMesh FindText(string strName)
	{
		GameObject go = GameObject.Find(strName);
		return go ? go.GetComponent<TextMesh>() : null;
	}

	void Start()
	{
		InitStage();
		m_bStartFinished = true;
	}

	void Update()
	{
		if (m_bEnded || Level.instance.StageState != Level.EGameState.MODE_NORMAL)
			return;

		m_fPlayTime += Time.deltaTime;
		if (Level.instance.IsLevelComplited())
			StageWon();
	}

	void InitStage()
	{
		CurrentMoney = Level.instance.initMoney;
		m_nLife = Level.instance.initLife;
		UpdateTextLife();
		m_nTimePoints = 0;
		m_nMonstersPoints = 0;
		m_nGemsPoints = 0;
		m_nTowersPoints = 0;
		m_nCoinsPoints = 0;
		m_nJustUnlockedGems = 0;
		m_bIsPerfect = false;
		m_fPlayTime = 0.0f;
		m_bEnded = false;
		m_nPrevHiScore = PlayerPrefsWrapper.GetIntSecure(Level.instance.StageName + "HiScore", 0);
		m_nHiScore = m_nPrevHiScore;
	}

	void UpdateTextLife()
	{
		if (m_COTextLife)
			m_COTextLife.text = m_nLife.ToString();
	}

	void AddMoney(float fMoney)
	{
		// Console cheat: all money doubled.
		if (Console.instance != null && Console.instance._CasualMode)
			fMoney *= 2.0f;
		CurrentMoney = m_fMoney + fMoney;
	}

	void StageWon()
	{
		string strStage = Level.instance.StageName;
		m_nGemsPoints = m_nLife * _PointsPerGem;
		m_nTowersPoints = (int)m_fMoney;
		m_nTimePoints = (int)(Mathf.Max(0.0f, _TimeForPoints - m_fPlayTime) * _PointsPerSecond);
		m_bIsPerfect = m_nLife == Level.instance.initLife;

		int nTotal = m_nTimePoints + m_nMonstersPoints + m_nGemsPoints + m_nTowersPoints + m_nCoinsPoints;
		if (nTotal > m_nPrevHiScore)
		{
			m_nHiScore = nTotal;
			PlayerPrefsWrapper.SetIntSecure(strStage + "HiScore", nTotal);
			IDGameCenterWrapper.singleton.ReportScore(nTotal, "id.JD." + strStage, false);
			// The global board sums the best score of every stage.
			AddScore("id.JD.Rank.Global", nTotal - m_nPrevHiScore);
		}

		// Gems kept are the stage's gem record (10 of 10 is perfect); those above the old record
		// are new and count towards the total.
		if (!Level.instance.IsBonusStage)
		{
			int nPrevGems = PlayerPrefsWrapper.GetIntSecure(strStage + "GemHiScore", 0);
			if (m_nLife > nPrevGems)
			{
				m_nJustUnlockedGems = m_nLife - nPrevGems;
				PlayerPrefsWrapper.SetIntSecure(strStage + "GemHiScore", m_nLife);
				PlayerPrefsWrapper.SetIntSecure("TotalGemHiScore", PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore", 0) + m_nJustUnlockedGems);
			}
		}

		Level.instance.UpdateStageStatus();
		JDAchievements.singleton.EvFinishedStage();
		EndStage();
	}

	void StageLost()
	{
		++m_nNumLost;
		EndStage();
	}

	void EndStage()
	{
		m_bEnded = true;
		// Read by Level.StartNextStage: new gems lead to the progress screen.
		PlayerPrefsWrapper.SetIntSecure("JustUnlockedGems", m_nJustUnlockedGems);
		Level.instance.StageState = Level.EGameState.END_GAME;

		DialogEndGame coDialog = GUICamera.instance._CODialogEndGame;
		coDialog.IsBonusStage = Level.instance.IsBonusStage;
		coDialog.IsTutorial = Level.instance.StageName == "Stage1.0";
		GUICamera.instance.ShowEndGameMenu();
	}

	/// <summary>
	/// Adds to a running score kept under the board's name + "Scores" and reports the new value.
	/// </summary>
	void AddScore(string strBoard, int nPoints)
	{
		int nScore = PlayerPrefsWrapper.GetIntSecure(strBoard + "Scores", 0) + nPoints;
		PlayerPrefsWrapper.SetIntSecure(strBoard + "Scores", nScore);
		IDGameCenterWrapper.singleton.ReportScore(nScore, strBoard, false);
	}

	public void EvMonsterKilled(Monster coMonster, float fMoney)
	{
		AddMoney(fMoney);
		m_nMonstersPoints += (int)(fMoney * _PointsPerMoney);
		if (EventMonsterKilled != null)
			EventMonsterKilled(coMonster);
	}

	public void EvCoinTaken(float fMoney)
	{
		AddMoney(fMoney);
		m_nCoinsPoints += (int)(fMoney * _PointsPerMoney);
	}

	/// <summary>
	/// A gem left the stage: one life less; the last one ends the stage, unless the console's god
	/// mode is on.
	/// </summary>
	public void EvGemLost()
	{
		if (m_bEnded || m_nLife == 0)
			return;

		--m_nLife;
		UpdateTextLife();
		if (m_nLife == 0 && !Console.GodMode)
			StageLost();
	}

	public void EvWaveActivated(Wave coWave)
	{
		if (EventWaveActivated != null)
			EventWaveActivated(coWave);
	}

	public void EvWaveStartedEntering(Wave coWave)
	{
		if (EventWaveStartedEntering != null)
			EventWaveStartedEntering(coWave);
	}

	/// <summary>
	/// End of the camera's entry move: the level takes its screen bounds and the tower pop-up
	/// opens, as CameraStageEnter does itself when the move is skipped.
	/// </summary>
	public void EvCameraZoomOutEnd()
	{
		Level.instance.EvCameraZoomOutEnded();
		TowerPlaceManager.instance.ActivatePopUp();
		if (EventCameraZoomOutEnded != null)
			EventCameraZoomOutEnded();
	}

	public void EvGamePaused(bool bPaused)
	{
		if (EventGamePaused != null)
			EventGamePaused(bPaused);
	}

	/// <summary>
	/// Fast forward button: switches between normal speed and SpeedUp; true when now sped up.
	/// </summary>
	public bool ButtonPlayPressed()
	{
		LogicManager.speedUp = LogicManager.speedUp > 1 ? 1 : m_nSpeedUp;
		return LogicManager.speedUp > 1;
	}

	public float GetPercentSellTower()
	{
		return _PercentSellTower;
	}

	/// <summary>
	/// Called every frame by the console while its bot is on; the bot lives on this object.
	/// </summary>
	public void EnableBot(bool bEnable, bool bPlayPerfect, bool bSellTowers)
	{
		if (bEnable)
		{
			if (m_COJellyBot == null)
				m_COJellyBot = gameObject.AddComponent<JellyBot2>();
			m_COJellyBot._PlayPerfect = bPlayPerfect;
			m_COJellyBot._SellTowers = bSellTowers;
		}
		else if (m_COJellyBot != null)
		{
			Destroy(m_COJellyBot);
			m_COJellyBot = null;
			LogicManager.speedUp = 1;
		}
	}

	public void RestartStage()
	{
		InitStage();
		// Play restarts at normal speed, as the fast forward icon does; a bot keeps its speed.
		LogicManager.speedUp = m_COJellyBot != null ? m_nSpeedUp : 1;
	}

	/// <summary>
	/// Nothing of this class is saved (Level.SaveGame only clears IsSaveGame), so a resumed stage
	/// keeps the values Start set.
	/// </summary>
	public void Load()
	{
	}
}
