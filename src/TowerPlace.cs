using UnityEngine;

/// <summary>
/// A spot on the stage where one tower may be dropped. Its collider is what Drag looks for under
/// the finger; its pop-up marks it while it is free.
/// </summary>
[AddComponentMenu("Scripts/Stage/TowerPlace")]
public class TowerPlace : MonoBehaviour
{
	public ScaleInOut _PopUp;	// marker of a free place, shown once TowerPlaceManager pops the places up

	private bool m_bTaken;

	public bool IsTaken
	{
		get { return m_bTaken; }
	}

	public virtual void OnDropTower()
	{
		m_bTaken = true;
		_PopUp.Visible = false;
	}

	/// <summary>
	/// The tower on this place was sold, or the stage restarts.
	/// </summary>
	public void FreePlace()
	{
		m_bTaken = false;
		_PopUp.Visible = true;
	}
}
