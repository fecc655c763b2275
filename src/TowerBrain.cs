using UnityEngine;

/// <summary>
/// The brain on the stage: a tap on it opens GUIMenuTowerBrain; a tower bought there is researched
/// over its research time, one at a time, and then joins the tower bar.
/// </summary>
[AddComponentMenu("Scripts/Towers/TowerBrain")]
public class TowerBrain : MonoBehaviour
{
	public static TowerBrain instance;

	public TowerResearchData[] _Research;

	private GuiButtonBrainTower	m_COButton;		// research in progress
	private TowerResearchData	m_COData;
	private float				m_fTimer;
	private bool				m_bShown;

	void Awake()
	{
		if (instance != null)
			Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
		instance = this;

		LogicManager.EventLogicUpdate += EvLogicUpdate;
	}

	void OnDestroy()
	{
		LogicManager.EventLogicUpdate -= EvLogicUpdate;
	}

	/// <summary>
	/// Sent by GameplayInput when the brain is tapped.
	/// </summary>
	void EvMouseLBClick(Vector3 vPos)
	{
		if (m_COButton == null)
			GUIMenuTowerBrain.instance.ShowMenu();
	}

	public bool IsAvailableTower(GameObject go)
	{
		return GetTowerResearchData(go) != null;
	}

	public TowerResearchData GetTowerResearchData(GameObject go)
	{
		for (int i = 0; i < _Research.Length; ++i)
		{
			if (_Research[i]._Tower.name == go.name)
				return _Research[i];
		}
		return null;
	}

	/// <summary>
	/// The button has taken the money already.
	/// </summary>
	public void EvButtonBrainTowerClick(GuiButtonBrainTower btn)
	{
		m_COButton = btn;
		m_COData = GetTowerResearchData(btn.AvailableTower);
		m_fTimer = 0.0f;
		m_bShown = false;
	}

	void EvLogicUpdate()
	{
		if (m_COButton == null || Level.instance.StageState != Level.EGameState.MODE_NORMAL)
			return;

		// Shown on the next update: the button hides the whole menu right after its click.
		if (!m_bShown)
		{
			m_COButton.InitAsResearchIcon();
			GUIMenuTowerBrain.instance.ShowResearchTower(m_COButton);
			m_bShown = true;
		}

		m_fTimer += LogicManager.deltaTime;
		m_COButton.SetIconVisible(Mathf.Min(m_fTimer / m_COData._ResearchTime, 1.0f));
		if (m_fTimer >= m_COData._ResearchTime)
		{
			GUIMenuTowerBrain coMenu = GUIMenuTowerBrain.instance;
			coMenu.ShowResearchComplited(m_COButton);
			coMenu.UnparentThinkingIcon();
			coMenu._ThinkingIcon.SetActive(false);
			m_COButton.onUnselectTower();
			// The bar knows its towers by the prefab it registered under this name.
			GUICamera.instance.UnlockTower(GUICamera.instance.GetActiveTower(m_COData._Tower.name));
			JDAchievements.singleton.EvTowerInvented();
			m_COButton = null;
		}
	}

	public void RestartStage()
	{
		m_COButton = null;
	}

	/// <summary>
	/// No research is saved (Level.SaveGame only clears IsSaveGame), so there is nothing to read back.
	/// </summary>
	public void Load()
	{
	}
}
