using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tower. It is dragged out of the bar and bought when dropped on a free TowerPlace, then shoots
/// the nearest monster in range. A tap on the tower whose menu is open buys its next level, which
/// is reached after that level's upgrade time; selling pays back part of all it cost. A level is an
/// index into the inspector arrays, which all have the same length.
/// </summary>
[AddComponentMenu("Scripts/Towers/Tower")]
public class Tower : MonoBehaviour
{
	public enum ETowerState
	{
		TOWER_DRAGING,
		TOWER_ACTIVE,
		TOWER_UPGRADING,
	}

	public delegate void DelegateTowerUpgrade();

	/// <summary>
	/// Raised when an upgrade is paid, so the tower's total cost changed.
	/// </summary>
	public static event Action<Tower> EventTowerUpgrade;
	/// <summary>
	/// Raised when the tower reaches its next level.
	/// </summary>
	public event DelegateTowerUpgrade _DelegateTowerUpgrade;

	public int[]		_Cost;				// [0] building, [i] upgrading to level i
	public float[]		_Range;
	public float[]		_Damage;
	public float[]		_FireRate;			// shots a second
	public float[]		_UpgradeTime;		// [i] seconds to reach level i; [0] unused
	public Vector3[]	_WeaponOffset;		// where bullets leave, from the tower's position
	public GameObject	_TowerRangeActive;	// range circle with FadeInOutTowerRange; its position is the range centre
	public float		_BulletSpeed = 5.0f;
	public float		_BulletSize = 0.2f;
	public int			_BulletSprite = 0;	// sprite index in BulletsSpriteManager

	class CBullet
	{
		public Vector3	m_vPos;
		public Vector3	m_vTargetPos;
		public Monster	m_COTarget;
		public float	m_fDamage;
	}

	ETowerState			m_eState;
	int					m_nLevel;
	string				m_strPrefabName;
	float				m_fTotalCost;
	float				m_fUpgradeTimer;
	float				m_fReloadTimer;
	float				m_fTimeSelected;
	TowerPlace			m_COPlace;
	FadeInOutTowerRange	m_CORange;
	Vector3				m_vRangeScale;
	Cannon				m_COCannon;
	GUIIconUpgrade		m_COIconUpgrade;
	List<CBullet>		m_vBullets = new List<CBullet>();
	List<MonsterManager.CMonsterDistPair> m_vTargets = new List<MonsterManager.CMonsterDistPair>();

	public ETowerState TowerState { get { return m_eState; } }

	/// <summary>
	/// Name of the prefab the tower was made from (the copy is named "(Clone)").
	/// </summary>
	public string PrefabName
	{
		get { return m_strPrefabName; }
		set { m_strPrefabName = value; }
	}

	public bool CanBePressed { get { return m_eState != ETowerState.TOWER_DRAGING; } }
	public bool IsActive { get { return m_eState == ETowerState.TOWER_ACTIVE; } }
	public bool IsUpgradeable { get { return m_nLevel + 1 < _Cost.Length; } }
	public int UpgradeCost { get { return IsUpgradeable ? _Cost[m_nLevel + 1] : 0; } }
	public float TotalCost { get { return m_fTotalCost; } }
	public float Range { get { return _Range[m_nLevel]; } }
	public Vector3 WeaponOffset { get { return _WeaponOffset[m_nLevel]; } }

	public float PercentToUpgrade
	{
		get { return m_eState == ETowerState.TOWER_UPGRADING ? m_fUpgradeTimer / _UpgradeTime[m_nLevel + 1] : 0.0f; }
	}

	void Awake()
	{
		m_CORange = _TowerRangeActive.GetComponent<FadeInOutTowerRange>();
		m_vRangeScale = _TowerRangeActive.transform.localScale;
		m_COCannon = GetComponent<Cannon>();
		LogicManager.EventLogicUpdate += EvLogicUpdate;
		LogicManager.EventLogicDraw += EvLogicDraw;
	}

	void OnDestroy()
	{
		LogicManager.EventLogicUpdate -= EvLogicUpdate;
		LogicManager.EventLogicDraw -= EvLogicDraw;
	}

	/// <summary>
	/// nIndex would number the tower in a save; this version saves no towers.
	/// </summary>
	public void StartDraging(int nIndex)
	{
		m_eState = ETowerState.TOWER_DRAGING;
		m_CORange.FadeIn();
	}

	/// <summary>
	/// Drag calls this when the finger lifts over a free place; false when the money is short.
	/// </summary>
	public bool EvDropOnPlace(TowerPlace coPlace)
	{
		if (GameStatus.instance.CurrentMoney < _Cost[0])
			return false;

		GameStatus.instance.CurrentMoney -= _Cost[0];
		m_fTotalCost = _Cost[0];
		m_COPlace = coPlace;
		transform.position = HelperClass.instance.CalcPosY(coPlace.transform.position);
		m_eState = ETowerState.TOWER_ACTIVE;
		coPlace.OnDropTower();

		// The range shows for a while with the drop timings, then fades.
		m_CORange.EvOnTowerPlace();
		m_CORange.FadeIn(m_CORange._TimeActive);

		TowerManager.instance.AddTower(this);
		if (m_strPrefabName == "Tower Drop Coins")
			GUICamera.instance.EvBuyTowerDropCoin();
		JDAchievements.singleton.EvTowerDropped(this);
		JDAchievements.singleton.EvTwinTowerBuilded();
		return true;
	}

	public void OnClick()
	{
		GUIMenuTowerSelect coMenu = GUIMenuTowerSelect.instance;
		if (!coMenu.IsOverTower(this))
		{
			coMenu.ShowMenu(this);
			m_fTimeSelected = Time.time;
		}
		// A new tap on the tower whose menu is open buys the next level; the press that opened the
		// menu, still held, does not.
		else if (Time.time - m_fTimeSelected >= GameplayInput.TIME_TO_SHOW_TOWER_MENU &&
			m_eState == ETowerState.TOWER_ACTIVE && IsUpgradeable && GameStatus.instance.CurrentMoney >= UpgradeCost)
		{
			StartUpgrade();
		}
	}

	public void SellTower()
	{
		// Paid as the sell button shows it: rounded to the nearest 10.
		int nValue = (int)(m_fTotalCost * GameStatus.instance.GetPercentSellTower());
		int nModul = nValue % 10;
		nValue += nModul >= 5 ? 10 - nModul : -nModul;
		GameStatus.instance.CurrentMoney += nValue;

		if (GUIMenuTowerSelect.instance.IsOverTower(this))
			GUIMenuTowerSelect.instance.HideMenu();
		if (m_COIconUpgrade)
			m_COIconUpgrade.onSellTower(this);
		m_COPlace.FreePlace();
		if (m_strPrefabName == "Tower Drop Coins")
			GUICamera.instance.EvSellTowerDropCoin();
		TowerManager.instance.RemoveTower(this);
		Destroy(gameObject);
	}

	void StartUpgrade()
	{
		int nCost = UpgradeCost;
		GameStatus.instance.CurrentMoney -= nCost;
		m_fTotalCost += nCost;
		m_fUpgradeTimer = 0.0f;
		m_eState = ETowerState.TOWER_UPGRADING;

		// The icon follows the tower (LateUpdate) and goes away by itself when the upgrade ends.
		GameObject goIcon = Instantiate(TowerManager.instance._IconUpgrade) as GameObject;
		m_COIconUpgrade = goIcon.GetComponent<GUIIconUpgrade>();
		UpdateIconPos();
		m_COIconUpgrade.onClickTower(this);
		m_COIconUpgrade._ScaleShake.InitScale = false;
		m_COIconUpgrade._ScaleShake.StartShowing();
		m_COIconUpgrade.PlaySoundUpgrade();

		if (EventTowerUpgrade != null)
			EventTowerUpgrade(this);
	}

	void EndUpgrade()
	{
		++m_nLevel;
		m_eState = ETowerState.TOWER_ACTIVE;
		_TowerRangeActive.transform.localScale = m_vRangeScale * (_Range[m_nLevel] / _Range[0]);
		if (_DelegateTowerUpgrade != null)
			_DelegateTowerUpgrade();
		JDAchievements.singleton.EvTowerUpgrade(this);
	}

	void EvLogicUpdate()
	{
		if (Level.instance.StageState != Level.EGameState.MODE_NORMAL)
			return;

		float fDelta = LogicManager.deltaTime;
		if (m_eState == ETowerState.TOWER_UPGRADING)
		{
			m_fUpgradeTimer += fDelta;
			if (m_fUpgradeTimer >= _UpgradeTime[m_nLevel + 1])
				EndUpgrade();
		}
		else if (m_eState == ETowerState.TOWER_ACTIVE)
		{
			m_fReloadTimer -= fDelta;
			if (m_fReloadTimer <= 0.0f)
			{
				MonsterManager.instance.GetMonstersInRangeSorted(ref m_vTargets, _TowerRangeActive.transform.position, Range);
				if (m_vTargets.Count > 0)
				{
					Shoot(m_vTargets[0].m_COObj);
					m_fReloadTimer += 1.0f / _FireRate[m_nLevel];
				}
				else
				{
					// Ready to fire as soon as a monster comes in range.
					m_fReloadTimer = 0.0f;
				}
			}
		}
		UpdateBullets(fDelta);
	}

	void Shoot(Monster coMonster)
	{
		CBullet coBullet = new CBullet();
		coBullet.m_vPos = transform.position + WeaponOffset;
		coBullet.m_COTarget = coMonster;
		coBullet.m_vTargetPos = coMonster.transform.position;
		coBullet.m_fDamage = _Damage[m_nLevel];
		m_vBullets.Add(coBullet);

		if (m_COCannon)
			Instantiate(m_COCannon.FxShoot, transform.position + m_COCannon.FxOffsetPos, m_COCannon.FxShoot.transform.rotation);
	}

	void UpdateBullets(float fDelta)
	{
		for (int i = m_vBullets.Count - 1; i >= 0; --i)
		{
			CBullet coBullet = m_vBullets[i];
			// A bullet whose monster is gone flies on to where it was last seen.
			if (coBullet.m_COTarget != null)
				coBullet.m_vTargetPos = coBullet.m_COTarget.transform.position;

			Vector3 vDir = coBullet.m_vTargetPos - coBullet.m_vPos;
			float fStep = _BulletSpeed * fDelta;
			if (vDir.magnitude <= fStep)
			{
				if (coBullet.m_COTarget != null)
					coBullet.m_COTarget.Hit(coBullet.m_fDamage);
				m_vBullets.RemoveAt(i);
			}
			else
			{
				coBullet.m_vPos += vDir.normalized * fStep;
			}
		}
	}

	void EvLogicDraw()
	{
		for (int i = 0; i < m_vBullets.Count; ++i)
			BulletsSpriteManager.instance.drawSprite(m_vBullets[i].m_vPos, _BulletSize, 0.0f, 1.0f, _BulletSprite);
	}

	void LateUpdate()
	{
		if (m_COIconUpgrade)
			UpdateIconPos();
	}

	/// <summary>
	/// Puts the upgrade icon, drawn by the GUI camera, over the tower; the icon keeps its own depth.
	/// </summary>
	void UpdateIconPos()
	{
		Vector3 vPos = GUICamera.instance.COGUICamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(transform.position));
		vPos.z = m_COIconUpgrade.transform.position.z;
		m_COIconUpgrade.transform.position = vPos;
	}
}
