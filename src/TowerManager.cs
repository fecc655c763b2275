using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the towers standing on the stage.
/// </summary>
[AddComponentMenu("Scripts/Managers/TowerManager")]
public class TowerManager : MonoBehaviour
{
	public static TowerManager instance;

	public GameObject _IconUpgrade;	// GUIIconUpgrade prefab shown over an upgrading tower

	private List<Tower> m_vTowers = new List<Tower>();
	private bool m_bStartFinished = false;

	public int NumTowers
	{
		get { return m_vTowers.Count; }
	}

	public List<Tower> Towers
	{
		get { return m_vTowers; }
	}

	public bool StartFinished
	{
		get { return m_bStartFinished; }
	}

	void Awake()
	{
		if (instance != null)
			Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
		instance = this;
	}

	void Start()
	{
		m_bStartFinished = true;
	}

	public void AddTower(Tower coTower)
	{
		m_vTowers.Add(coTower);
	}

	public void RemoveTower(Tower coTower)
	{
		m_vTowers.Remove(coTower);
	}

	/// <summary>
	/// True when two towers of the same kind stand within each other's range.
	/// </summary>
	public bool CheckAchiveTwinTowersConnected()
	{
		for (int i = 0; i < m_vTowers.Count; ++i)
		{
			for (int j = i + 1; j < m_vTowers.Count; ++j)
			{
				if (m_vTowers[i].PrefabName != m_vTowers[j].PrefabName)
					continue;
				Vector3 vDist = m_vTowers[i].transform.position - m_vTowers[j].transform.position;
				vDist.y = 0.0f;
				float fRange = Mathf.Min(m_vTowers[i].Range, m_vTowers[j].Range);
				if (vDist.sqrMagnitude <= fRange * fRange)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// No tower is saved (Level.SaveGame only clears IsSaveGame), so there is nothing to read back.
	/// </summary>
	public void Load()
	{
	}

	public void RestartStage()
	{
		for (int i = 0; i < m_vTowers.Count; ++i)
			Destroy(m_vTowers[i].gameObject);
		m_vTowers.Clear();
	}
}
