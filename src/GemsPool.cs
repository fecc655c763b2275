using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The stage's gems: the Gem children of this object, each with its place in the pool.
/// </summary>
[AddComponentMenu("Scripts/Stage/GemsPool")]
public class GemsPool : MonoBehaviour
{
	List<Gem> m_Gems = new List<Gem>();
	bool m_bStartFinished = false;

	public bool StartFinished
	{
		get { return m_bStartFinished; }
	}

	void Awake()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			Gem coGem = transform.GetChild(i).GetComponent<Gem>();
			if (coGem != null)
			{
				coGem.Init(this);
				m_Gems.Add(coGem);
			}
		}
	}

	void Start()
	{
		m_bStartFinished = true;
	}

	// A gem lying in the pool, or null when none is left.
	public GameObject TakeGem()
	{
		for (int i = 0; i < m_Gems.Count; ++i)
			if (m_Gems[i].GemState == Gem.EGemState.IN_POOL)
				return m_Gems[i].gameObject;
		return null;
	}

	public void Load()
	{
		// Gems are saved only with the monsters carrying them (GemTaken), and no monster is saved.
	}

	public void Restart()
	{
		for (int i = 0; i < m_Gems.Count; ++i)
			m_Gems[i].ReturnToPool();
	}
}
