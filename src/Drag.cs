using UnityEngine;

/// <summary>
/// Carries a tower taken from the bar under the finger that took it. When that finger lifts, the
/// tower is bought and set on the free TowerPlace under it; anywhere else, or without the money,
/// the tower is given up.
/// </summary>
[AddComponentMenu("Scripts/Stage/Drag")]
public class Drag : MonoBehaviour
{
	private GameObject	m_GODragged;
	private Tower		m_CODragged;
	private int			m_nTouchID;
	private Vector3		m_vScreenPos;

	public void StartDraging(GameObject go, Vector2 vPosScreen, int nTouchID)
	{
		m_GODragged = go;
		m_CODragged = go.GetComponent<Tower>();
		m_nTouchID = nTouchID;
		m_vScreenPos = vPosScreen;
		MoveTower();
	}

	public bool IsDragingTower()
	{
		return m_GODragged != null;
	}

	void Update()
	{
		if (m_GODragged == null)
			return;

		if (IsReleased())
		{
			// The last position seen while held is where the finger lifted.
			DropTower();
			m_GODragged = null;
			m_CODragged = null;
		}
		else
		{
			m_vScreenPos = GameInput.GetPosition(m_nTouchID);
			MoveTower();
		}
	}

	bool IsReleased()
	{
		for (int i = 0; i < Input.touchCount; ++i)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.fingerId == m_nTouchID)
				return touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
		}
		// Other fingers only: ours has gone; no touches at all: the mouse stands for the finger.
		return Input.touchCount > 0 || !Input.GetMouseButton(0);
	}

	/// <summary>
	/// Sets the tower where the ray under the finger meets the ground (y = 0), at the height
	/// HelperClass gives that spot.
	/// </summary>
	void MoveTower()
	{
		Ray ray = Camera.main.ScreenPointToRay(m_vScreenPos);
		Vector3 vPos = ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
		m_GODragged.transform.position = HelperClass.instance.CalcPosY(vPos);
	}

	void DropTower()
	{
		RaycastHit[] tHits = Physics.RaycastAll(Camera.main.ScreenPointToRay(m_vScreenPos));
		for (int i = 0; i < tHits.Length; ++i)
		{
			TowerPlace coPlace = tHits[i].collider.gameObject.GetComponent<TowerPlace>();
			if (coPlace != null && !coPlace.IsTaken && m_CODragged.EvDropOnPlace(coPlace))
				return;
		}
		Destroy(m_GODragged);
	}
}
