using UnityEngine;

/// <summary>
/// A button of the tower bar (built by GUICamera). Pressing it starts dragging a new copy of its
/// tower when the tower is affordable and the button is neither locked nor taken off the bar. The
/// greyed "Tower-off" child shows instead of the icon while it cannot be used; the "Price" child
/// shows the building cost.
/// </summary>
[AddComponentMenu("Scripts/GUI/GUITowerButton")]
public class GUITowerButton : MonoBehaviour
{
	private const float BOUNCE_SCALE = 0.2f;	// extra scale at the top of a bounce
	private const float BOUNCE_TIME = 0.5f;		// seconds a bounce

	public GameObject AvailableTower = null;	// tower prefab

	private bool			m_bLocked = false;
	private bool			m_bEnableBounce = false;
	private bool			m_bEnabledTower = false;
	private float			m_fTowerCost;
	private float			m_fBounceTimer;
	private Vector3			m_vInitScale;
	private MeshRenderer	m_COMeshActive;
	private GameObject		m_GONotActive;

	public bool Locked
	{
		get { return m_bLocked; }
		set { m_bLocked = value; }
	}

	/// <summary>
	/// Bounces the button to point the player at it.
	/// </summary>
	public bool EnableBounce
	{
		get { return m_bEnableBounce; }
		set
		{
			m_bEnableBounce = value;
			m_fBounceTimer = 0.0f;
			transform.localScale = m_vInitScale;
		}
	}

	void Awake()
	{
		m_COMeshActive = GetComponent<MeshRenderer>();
		m_GONotActive = transform.FindChild("Tower-off").gameObject;
		// Starts usable; Update greys it out when it is not.
		m_COMeshActive.enabled = true;
		m_GONotActive.SetActive(false);
		m_vInitScale = transform.localScale;
		m_fTowerCost = AvailableTower.GetComponent<Tower>()._Cost[0];
		transform.FindChild("Price").GetComponent<TextMesh>().text = ((int)m_fTowerCost).ToString();
	}

	void Update()
	{
		bool bUsable = IsUsable();
		if (bUsable != m_COMeshActive.enabled)
		{
			m_COMeshActive.enabled = bUsable;
			m_GONotActive.SetActive(!bUsable);
		}

		if (m_bEnableBounce)
		{
			m_fBounceTimer += Time.deltaTime;
			transform.localScale = m_vInitScale * (1.0f + BOUNCE_SCALE * Mathf.Abs(Mathf.Sin(m_fBounceTimer * Mathf.PI / BOUNCE_TIME)));
		}
	}

	bool IsUsable()
	{
		return !m_bLocked && GameStatus.instance.CurrentMoney >= m_fTowerCost;
	}

	/// <summary>
	/// Shows or hides the icon's parts, at once or fading.
	/// </summary>
	public void SetVisible(bool bVisible, bool bFade)
	{
		FadeInOutTowerIcon[] tFades = GetComponentsInChildren<FadeInOutTowerIcon>();
		for (int i = 0; i < tFades.Length; ++i)
		{
			if (bVisible)
			{
				if (bFade)
					tFades[i].StartFadeIn();
				else
					tFades[i].ShowObj();
			}
			else
			{
				if (bFade)
					tFades[i].StartFadeOut();
				else
					tFades[i].HideObj();
			}
		}
	}

	/// <summary>
	/// False while the button is being taken off the bar.
	/// </summary>
	public void SetEnabledTower(bool b)
	{
		m_bEnabledTower = b;
	}

	/// <summary>
	/// Sent by GUICamera when the button is pressed.
	/// </summary>
	void EvClick(int nTouchID)
	{
		// A press reaches the bar through both input scripts; the second finds the drag started.
		if (m_bEnabledTower && IsUsable() && Level.instance.StageState == Level.EGameState.MODE_NORMAL && !Level.instance.IsDragingTower())
			Level.instance.CreateTowerToDrag(AvailableTower, GameInput.GetPosition(nTouchID), nTouchID);
	}
}
