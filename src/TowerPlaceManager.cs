using UnityEngine;

/// <summary>
/// Holds the stage's tower places, its children.
/// </summary>
[AddComponentMenu("Scripts/Managers/TowerPlaceManager")]
public class TowerPlaceManager : MonoBehaviour
{
	public static TowerPlaceManager instance;

	private TowerPlace[] m_tPlaces;

	void Awake()
	{
		if (instance != null)
			Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
		instance = this;

		m_tPlaces = GetComponentsInChildren<TowerPlace>();
	}

	/// <summary>
	/// When the stage starts: the free places show their markers.
	/// </summary>
	public void ActivatePopUp()
	{
		for (int i = 0; i < m_tPlaces.Length; ++i)
		{
			if (!m_tPlaces[i].IsTaken)
				m_tPlaces[i]._PopUp.Visible = true;
		}
	}

	public void RestartStage()
	{
		for (int i = 0; i < m_tPlaces.Length; ++i)
			m_tPlaces[i].FreePlace();
	}
}
