using UnityEngine;

/// <summary>
/// Holds the stage's waves (its children, in order) and activates them one after another: the
/// first by ActivateWave after the intro zoom, each next one when the previous has emitted all
/// its monsters.
/// </summary>
[AddComponentMenu("Scripts/Managers/WaveManager")]
public class WaveManager : MonoBehaviour
{
	public static WaveManager instance;

	Wave[] m_Waves;
	int m_nActivated;
	int m_nStarted;
	int m_nEnded;
	float m_fExtraMonstersInWave;
	bool m_bStartFinished = false;

	public bool StartFinished
	{
		get { return m_bStartFinished; }
	}

	// Share of monsters added to (or, below zero, taken from) every wave.
	public float ExtraMonstersInWave
	{
		get { return m_fExtraMonstersInWave; }
		set { m_fExtraMonstersInWave = value; }
	}

	public int NumWaves
	{
		get { return m_Waves.Length; }
	}

	// Waves that have not started emitting yet.
	public int NumWavesLeft
	{
		get { return m_Waves.Length - m_nStarted; }
	}

	public int NumActivated
	{
		get { return m_nActivated; }
	}

	void Awake()
	{
		if (instance != null)
		{
			Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
		}
		instance = this;

		m_Waves = new Wave[transform.childCount];
		for (int i = 0; i < m_Waves.Length; ++i)
		{
			m_Waves[i] = transform.GetChild(i).GetComponent<Wave>();
			m_Waves[i].Init(i);
		}

		// Same rule as the debug console: every finished game adds monsters, up to three times.
		m_fExtraMonstersInWave = -0.2f + 0.2f * Mathf.Clamp(PlayerPrefsWrapper.GetIntSecure("NumFinishedGame", 0), 0, 3);
	}

	void Start()
	{
		m_bStartFinished = true;
	}

	void OnEnable()
	{
		LogicManager.EventLogicUpdate += LogicUpdate;
	}

	void OnDisable()
	{
		LogicManager.EventLogicUpdate -= LogicUpdate;
	}

	void LogicUpdate()
	{
		if (Level.instance.StageState != Level.EGameState.MODE_NORMAL)
			return;

		int nActivated = m_nActivated;
		for (int i = 0; i < nActivated; ++i)
			m_Waves[i].UpdateWave(LogicManager.deltaTime);
	}

	public void ActivateWave()
	{
		if (m_nActivated < m_Waves.Length)
		{
			Wave coWave = m_Waves[m_nActivated++];
			coWave.Activate();
			GameStatus.instance.EvWaveActivated(coWave);
		}
	}

	public void StartEmittingNow()
	{
		if (m_nActivated > 0)
			m_Waves[m_nActivated - 1].StartNow();
	}

	public void EnableEasyMode(float fExtraMonsters)
	{
		m_fExtraMonstersInWave = fExtraMonsters;
	}

	public bool IsAllWavesEmited()
	{
		return m_nEnded >= m_Waves.Length;
	}

	internal void EvWaveStartedEmiting(Wave coWave)
	{
		++m_nStarted;
	}

	internal void EvWaveEndedEmiting(Wave coWave)
	{
		++m_nEnded;
		ActivateWave();
	}

	public void Load()
	{
		// Nothing of the waves is saved; a resumed stage skips the intro that would start them.
		if (m_nActivated == 0)
			ActivateWave();
	}

	public void RestartStage()
	{
		// The first wave shows its new enemy again.
		GUICamera.instance.ShowButtonNewEnemy(false, MenuHelp.EUnlockHelp.HELP_UNLOCK_NOTHING);
		for (int i = 0; i < m_Waves.Length; ++i)
			m_Waves[i].Restart();
		m_nActivated = 0;
		m_nStarted = 0;
		m_nEnded = 0;
	}
}
