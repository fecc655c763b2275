using UnityEngine;

/// <summary>
/// Menu of the tapped tower: shows its range and, drawn by the GUI camera over the tower, the sell
/// button (GuiButtonSell, a child of this object).
/// </summary>
[AddComponentMenu("Scripts/GUI/GUIMenuTowerSelect")]
public class GUIMenuTowerSelect : MonoBehaviour
{
	public static GUIMenuTowerSelect instance;

	private Tower m_COTower;
	private float m_fInitZPos;

	void Awake()
	{
		if (instance != null)
			Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
		instance = this;

		m_fInitZPos = transform.position.z;
	}

	// Follows the tower while the map moves under it.
	void LateUpdate()
	{
		if (m_COTower)
			UpdatePos();
	}

	public bool IsOverTower(Tower t)
	{
		return m_COTower != null && m_COTower == t;
	}

	public void ShowMenu(Tower coTower)
	{
		HideMenu();
		m_COTower = coTower;
		UpdatePos();
		coTower._TowerRangeActive.GetComponent<FadeInOutTowerRange>().FadeIn();
		GuiButtonSell.instance.onClickTower(coTower);
	}

	public void HideMenu()
	{
		if (m_COTower)
		{
			m_COTower._TowerRangeActive.GetComponent<FadeInOutTowerRange>().FadeOut();
			GuiButtonSell.instance.onUnselectTower();
		}
		m_COTower = null;
	}

	/// <summary>
	/// The towers are gone with the restart; only the buttons are reset.
	/// </summary>
	public void Restart()
	{
		m_COTower = null;
		GuiButtonSell.instance.Restart();
	}

	void UpdatePos()
	{
		Vector3 vPos = GUICamera.instance.COGUICamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(m_COTower.transform.position));
		vPos.z = m_fInitZPos;
		transform.position = vPos;
	}
}
