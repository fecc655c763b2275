using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Play bot of the debug console; GameStatus.EnableBot puts it on the Level object. It buys towers
/// from the bar onto free tower places when it has the money and calls the next wave when no monster
/// walks. Playing perfect, it restarts the stage as soon as a gem is lost. Selling towers, it sells
/// its towers once the last wave is killed, so their money counts as points. A win goes on to the
/// planet; a loss restarts, unless NumTriesBeforeReturn restarts have gone by without passing a new
/// wave: then it gives up perfect play, and after a loss goes back to the planet.
/// Waves are counted from 0.
/// </summary>
[AddComponentMenu("Scripts/Debug/JellyBot2")]
public class JellyBot2 : MonoBehaviour
{
	public static JellyBot2 instance;

	public bool _PlayPerfect = true;
	public bool _SellTowers = true;

	public int MaxWaveKilled = -1;									// furthest wave passed
	public int TotalNumTries;										// restarts
	public int CurrNumTries;										// restarts since MaxWaveKilled grew
	public List<int> NumPerfects = new List<int>();					// per wave: passes with no gem lost
	public Dictionary<int, int> NumRestartStage = new Dictionary<int, int>();	// per wave: restarts in it

	private int m_nTriesBeforeReturn;
	private int m_nWave;
	private bool m_bSold;
	private List<Tower> m_vTowers = new List<Tower>();

	public int NumTriesBeforeReturn
	{
		get { return m_nTriesBeforeReturn; }
		set { m_nTriesBeforeReturn = value; }
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		LogicManager.speedUp = GameStatus.instance.SpeedUp;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void Update()
	{
		if (Level.instance.StageState == Level.EGameState.END_GAME)
		{
			EvStageEnded();
			return;
		}
		if (Level.instance.StageState != Level.EGameState.MODE_NORMAL)
			return;

		// A wave is passed when the next one is called.
		int nWave = WaveManager.instance.NumActivated - 1;
		if (nWave != m_nWave)
		{
			if (nWave > m_nWave && m_nWave >= 0)
				EvWavePassed(m_nWave);
			m_nWave = nWave;
		}

		if (_PlayPerfect && GameStatus.instance.CurrentLife < Level.instance.initLife && !IsGivingUp())
		{
			Restart();
			return;
		}

		if (_SellTowers && !m_bSold && WaveManager.instance.IsAllWavesEmited() && MonsterManager.instance.NumMonsters == 0)
		{
			m_bSold = true;
			for (int i = 0; i < m_vTowers.Count; ++i)
				if (m_vTowers[i] != null)
					m_vTowers[i].SellTower();
			m_vTowers.Clear();
		}

		if (!m_bSold)
			BuildTower();

		if (MonsterManager.instance.NumMonsters == 0)
			WaveManager.instance.StartEmittingNow();
	}

	bool IsGivingUp()
	{
		return m_nTriesBeforeReturn > 0 && CurrNumTries >= m_nTriesBeforeReturn;
	}

	/// <summary>
	/// A random bar tower, when affordable, is bought onto a random free place, as a drag from the bar
	/// would.
	/// </summary>
	void BuildTower()
	{
		List<GUITowerButton> vButtons = GUICamera.instance.GetActiveTowers();
		if (vButtons.Count == 0)
			return;
		GUITowerButton coButton = vButtons[Random.Range(0, vButtons.Count)];
		if (coButton.Locked || GameStatus.instance.CurrentMoney < coButton.AvailableTower.GetComponent<Tower>()._Cost[0])
			return;

		List<TowerPlace> vFree = new List<TowerPlace>();
		foreach (TowerPlace coPlace in TowerPlaceManager.instance.GetComponentsInChildren<TowerPlace>())
			if (!coPlace.IsTaken)
				vFree.Add(coPlace);
		if (vFree.Count == 0)
			return;

		GameObject go = Instantiate(coButton.AvailableTower) as GameObject;
		Tower coTower = go.GetComponent<Tower>();
		coTower.StartDraging(TowerManager.instance.NumTowers + 1);
		coTower.PrefabName = coButton.AvailableTower.name;
		coTower.EvDropOnPlace(vFree[Random.Range(0, vFree.Count)]);
		m_vTowers.Add(coTower);
	}

	void EvWavePassed(int nWave)
	{
		if (nWave > MaxWaveKilled)
		{
			MaxWaveKilled = nWave;
			CurrNumTries = 0;
		}
		if (GameStatus.instance.CurrentLife == Level.instance.initLife)
		{
			while (NumPerfects.Count <= nWave)
				NumPerfects.Add(0);
			++NumPerfects[nWave];
		}
	}

	void EvStageEnded()
	{
		if (GameStatus.instance.CurrentLife > 0)
		{
			EvWavePassed(m_nWave);
			GoOn();
		}
		else if (IsGivingUp())
			GoOn();
		else
			Restart();
	}

	/// <summary>
	/// To the planet, as the end dialog's Next does for a bot.
	/// </summary>
	void GoOn()
	{
		enabled = false;
		Level.instance.StartNextStage();
	}

	/// <summary>
	/// As the end dialog's restart: the results hidden, the tower bar and the stage reset.
	/// </summary>
	void Restart()
	{
		++TotalNumTries;
		++CurrNumTries;
		int nNum;
		NumRestartStage.TryGetValue(m_nWave, out nNum);
		NumRestartStage[m_nWave] = nNum + 1;

		if (Level.instance.StageState == Level.EGameState.END_GAME)
			GUICamera.instance.HideEndGameMenu();
		GUICamera.instance.EvRestartStage();
		Level.instance.EvRestartStage();
		m_bSold = false;
		m_vTowers.Clear();
	}
}
