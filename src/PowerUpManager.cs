using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Power-ups of the stage. A killed monster that carries a pickup throws it beside the path; a tapped
/// pickup flies to the gems pool and is kept here (AddPowerUp), filling the power-up button, or
/// waiting behind the one on it. Dragging the button fires its power-up (ActivatePowerUp). One
/// effect of a kind at a time: while one runs, its kind goes back on the button; the effect reports
/// its end (EndPower*). It sits in the GUI panel, beside the button.
/// </summary>
[AddComponentMenu("Scripts/Managers/PowerUpManager")]
public class PowerUpManager : TSingleton<PowerUpManager>
{
	public GUIButtonPowerUp _Button;
	public GameObject _SlowCloud;						// slow cloud prefab, started at the gems pool

	private List<PowerUpStage> m_vCashed = new List<PowerUpStage>();
	private StormCloud m_COStormCloud;
	private Tornado m_COTornado;
	private SlowCloud m_COSlowCloud;

	public void AddPowerUp(PowerUpStage p)
	{
		m_vCashed.Add(p);
		if (_Button != null && _Button.ActivePowerUp == null)
			_Button.ActivePowerUp = GetCashedPowerUp();
	}

	/// <summary>
	/// Takes the next kept power-up, or null when none is left.
	/// </summary>
	public PowerUpStage GetCashedPowerUp()
	{
		if (m_vCashed.Count == 0)
			return null;
		PowerUpStage p = m_vCashed[0];
		m_vCashed.RemoveAt(0);
		return p;
	}

	public void ActivatePowerUp(PowerUpStage p)
	{
		PowerUpStage.EPowerUp eType = p.PowerUpType;
		// A kind whose effect still runs goes back to the button.
		if ((eType == PowerUpStage.EPowerUp.STORM_CLOUD && m_COStormCloud != null) ||
			(eType == PowerUpStage.EPowerUp.TORNADO && m_COTornado != null) ||
			(eType == PowerUpStage.EPowerUp.SLOW_CLOUD && m_COSlowCloud != null))
		{
			m_vCashed.Insert(0, p);
			return;
		}

		switch (eType)
		{
		case PowerUpStage.EPowerUp.STORM_CLOUD:
			// The storm cloud and the tornado start under the pointer where the button was let go.
			m_COStormCloud = (Instantiate(((PowerUpStormCloud)p)._PowerUpData._StormCloud) as GameObject).GetComponent<StormCloud>();
			m_COStormCloud.Visible = true;
			break;
		case PowerUpStage.EPowerUp.TORNADO:
			m_COTornado = (Instantiate(((PowerUpTornado)p)._PowerUpData._Tornado) as GameObject).GetComponent<Tornado>();
			m_COTornado.Visible = true;
			break;
		case PowerUpStage.EPowerUp.SLOW_CLOUD:
			// It drifts from the gems pool towards its offset from there.
			m_COSlowCloud = (Instantiate(_SlowCloud, Level.instance.GOMainGemsPool.transform.position, _SlowCloud.transform.rotation) as GameObject).GetComponent<SlowCloud>();
			break;
		case PowerUpStage.EPowerUp.UPGRADE_ALL_TOWERS:
			UpgradeAllTowers();
			break;
		}
		Destroy(p.gameObject);
	}

	public void EndPowerStormCloud()
	{
		m_COStormCloud = null;
	}

	public void EndPowerPowerTornado()
	{
		m_COTornado = null;
	}

	public void EndPowerSlowCloud()
	{
		m_COSlowCloud = null;
	}

	/// <summary>
	/// The pickups themselves are destroyed by CoinsManager, which holds them.
	/// </summary>
	public void RestartStage()
	{
		m_vCashed.Clear();
		if (_Button != null)
			_Button.ActivePowerUp = null;
		if (m_COStormCloud != null)
			Destroy(m_COStormCloud.gameObject);
		if (m_COTornado != null)
			Destroy(m_COTornado.gameObject);
		if (m_COSlowCloud != null)
			Destroy(m_COSlowCloud.gameObject);
		m_COStormCloud = null;
		m_COTornado = null;
		m_COSlowCloud = null;
	}

	/// <summary>
	/// Every standing tower starts its next level at no cost.
	/// </summary>
	void UpgradeAllTowers()
	{
		foreach (Tower coTower in TowerManager.instance.Towers)
		{
			if (coTower.IsActive && coTower.IsUpgradeable)
			{
				GameStatus.instance.CurrentMoney += coTower.UpgradeCost;
				coTower.gameObject.SendMessage("StartUpgrade");
			}
		}
	}
}
