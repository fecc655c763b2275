/*
 * Keeps the list of monsters on the stage, parents each added one under itself, and answers range
 * queries for towers and power-ups. A monster counts only while IsAlive is true; dying ones stay
 * listed until removed and are skipped by the counts and queries. Distances ignore height and are
 * compared squared.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the stage's monsters (as its children) and answers range queries for towers and
/// power-ups. Distances are measured on the ground plane (x, z) and kept squared.
/// </summary>
[AddComponentMenu("Scripts/Managers/MonsterManager")]
public class MonsterManager : MonoBehaviour
{
	public static MonsterManager instance;

	public class CMonsterDistPair
	{
		public float m_fDist;
		public Monster m_COObj;

		public CMonsterDistPair(float fDist, Monster coMonster)
		{
			m_fDist = fDist;
			m_COObj = coMonster;
		}
	}

	/// <summary>
	/// Holds walking and dying monsters alike until RemoveMonster or RestartStage takes them out.
	/// </summary>
	List<Monster> m_Monsters = new List<Monster>();
	bool m_bStartFinished = false;

	public bool StartFinished
	{
		get { return m_bStartFinished; }
	}

	// Monsters walking the stage.
	public int NumMonsters
	{
		get
		{
			int nNum = 0;
			for (int i = 0; i < m_Monsters.Count; ++i)
				if (m_Monsters[i].IsAlive)
					++nNum;
			return nNum;
		}
	}

	// Killed monsters still playing their end.
	public int NumMonstersDying
	{
		// Everything listed that isn't alive: 5 listed with 3 walking gives 2.
		get { return m_Monsters.Count - NumMonsters; }
	}

	void Awake()
	{
		if (instance != null)
		{
			Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
		}
		instance = this;
	}

	void Start()
	{
		m_bStartFinished = true;
	}

	internal void AddMonster(Monster coMonster)
	{
		coMonster.transform.parent = transform;
		m_Monsters.Add(coMonster);
	}

	internal void RemoveMonster(Monster coMonster)
	{
		m_Monsters.Remove(coMonster);
	}

	public void GetMonstersInRange(ref List<CMonsterDistPair> list, Vector3 vPos, float fRange)
	{
		// The caller's list is reused and emptied first, so its previous results are lost.
		list.Clear();
		// Squared once so each monster is compared by sqrMagnitude with no square root; a range of
		// 3 compares against 9. The stored m_fDist is squared too, which keeps the nearest-first
		// order.
		fRange = fRange * fRange;
		for (int i = 0; i < m_Monsters.Count; ++i)
		{
			if (!m_Monsters[i].IsAlive)
				continue;
			Vector3 vDist = m_Monsters[i].transform.position - vPos;
			vDist.y = 0.0f;
			float fDist = vDist.sqrMagnitude;
			// A monster exactly on the range edge is left out.
			if (fDist < fRange)
				list.Add(new CMonsterDistPair(fDist, m_Monsters[i]));
		}
	}

	// Nearest first.
	public void GetMonstersInRangeSorted(ref List<CMonsterDistPair> list, Vector3 vPos, float fRange)
	{
		GetMonstersInRange(ref list, vPos, fRange);
		list.Sort(delegate(CMonsterDistPair a, CMonsterDistPair b) { return a.m_fDist.CompareTo(b.m_fDist); });
	}

	public bool IstMonsterInRange(Vector3 vPos, float fRange, Tower coTower)
	{
		fRange = fRange * fRange;
		for (int i = 0; i < m_Monsters.Count; ++i)
		{
			if (!m_Monsters[i].IsAlive)
				continue;
			Vector3 vDist = m_Monsters[i].transform.position - vPos;
			vDist.y = 0.0f;
			if (vDist.sqrMagnitude < fRange)
				return true;
		}
		return false;
	}

	public void Load()
	{
		// No monster is saved.
	}

	public void RestartStage()
	{
		// Monster.EvRestartStage does not call RemoveMonster, so the list stays unchanged during
		// the loop and is emptied afterwards.
		for (int i = 0; i < m_Monsters.Count; ++i)
			m_Monsters[i].EvRestartStage();
		m_Monsters.Clear();
	}
}
