using UnityEngine;
using System;

/// <summary>
/// One wave of a stage: after it is activated it waits _Delay seconds (or until StartEmittingNow),
/// then emits its monsters onto the stage's in-path one every _EmitInterval seconds.
/// Driven by WaveManager, which holds the waves as its children.
/// </summary>
[AddComponentMenu("Scripts/Stage/Wave")]
public class Wave : MonoBehaviour
{
	public static event Action<Wave> EventWaveStartedEmiting;
	public static event Action<Wave> EventWaveEndedEmiting;

	// Monster prefabs, emitted group by group; _NumMonsters[i] of _Monsters[i].
	public GameObject[] _Monsters;
	public int[] _NumMonsters;
	public float _EmitInterval = 1.0f;
	// Seconds from activation (the end of the previous wave) to the first monster.
	public float _Delay = 10.0f;
	// A monster met here for the first time: its tutorial page waits behind the new-enemy button.
	public MenuHelp.EUnlockHelp _NewEnemy = MenuHelp.EUnlockHelp.HELP_UNLOCK_NOTHING;

	enum EState
	{
		IDLE,
		WAITING,
		EMITTING,
		ENDED,
	}

	EState m_eState = EState.IDLE;
	float m_fTimer;
	int m_nGroup;
	int m_nEmitted;
	int m_nWaveID;

	public int WaveID
	{
		get { return m_nWaveID; }
	}

	internal void Init(int nWaveID)
	{
		m_nWaveID = nWaveID;
		m_eState = EState.IDLE;
	}

	internal void Restart()
	{
		m_eState = EState.IDLE;
	}

	internal void Activate()
	{
		m_eState = EState.WAITING;
		m_fTimer = _Delay;
		if (_NewEnemy != MenuHelp.EUnlockHelp.HELP_UNLOCK_NOTHING)
			GUICamera.instance.ShowButtonNewEnemy(true, _NewEnemy);
	}

	internal void StartNow()
	{
		if (m_eState == EState.WAITING)
			StartEmitting();
	}

	internal void UpdateWave(float fDeltaTime)
	{
		switch (m_eState)
		{
		case EState.WAITING:
			m_fTimer -= fDeltaTime;
			if (m_fTimer <= 0.0f)
				StartEmitting();
			break;
		case EState.EMITTING:
			m_fTimer -= fDeltaTime;
			while (m_fTimer <= 0.0f && m_eState == EState.EMITTING)
			{
				EmitMonster();
				m_fTimer += _EmitInterval;
			}
			break;
		}
	}

	void StartEmitting()
	{
		m_eState = EState.EMITTING;
		m_fTimer = 0.0f;
		m_nGroup = 0;
		m_nEmitted = 0;

		WaveManager.instance.EvWaveStartedEmiting(this);
		if (EventWaveStartedEmiting != null)
			EventWaveStartedEmiting(this);
		GameStatus.instance.EvWaveStartedEntering(this);
	}

	int GroupCount(int nGroup)
	{
		// ExtraMonstersInWave scales every group; a group keeps at least one monster.
		int nNum = Mathf.FloorToInt(_NumMonsters[nGroup] * (1.0f + WaveManager.instance.ExtraMonstersInWave) + 0.5f);
		return nNum > 0 ? nNum : 1;
	}

	void EmitMonster()
	{
		GameObject goMonster = Instantiate(_Monsters[m_nGroup]) as GameObject;
		Monster coMonster = goMonster.GetComponent<Monster>();
		MonsterManager.instance.AddMonster(coMonster);
		coMonster.SetPath(Level.instance.GetWavePathIn(), true);

		if (++m_nEmitted >= GroupCount(m_nGroup))
		{
			m_nEmitted = 0;
			++m_nGroup;
		}

		if (m_nGroup >= _Monsters.Length)
		{
			m_eState = EState.ENDED;
			if (EventWaveEndedEmiting != null)
				EventWaveEndedEmiting(this);
			WaveManager.instance.EvWaveEndedEmiting(this);
		}
	}
}
