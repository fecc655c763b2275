using UnityEngine;

/// <summary>
/// What researching one tower in the TowerBrain costs and takes.
/// </summary>
[System.Serializable]
public class TowerResearchData
{
	public GameObject	_Tower;			// tower prefab, matched by name
	public float		_ResearchCost;
	public float		_ResearchTime;	// seconds of play
}
