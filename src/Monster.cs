using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Walks the stage's paths: the wave in-path, then the monsters path to the gems pool, where it
/// takes gems, then the out-path. Carried gems that leave the stage cost a life each; a killed
/// monster drops its gems and gives money. At the end of a path the path object is sent
/// onMonsterReachEndPath (GoToRandPath/ReturnToRandPath), which may send it on another path.
/// </summary>
[AddComponentMenu("Scripts/Stage/Monster")]
public class Monster : MonoBehaviour
{
	public float _Speed = 0.5f;				// world units a second
	public float _Health = 10.0f;			// times Level's armour multiplier
	public float _Money = 5.0f;				// given on a kill
	public float _CoinsMoney = 0.0f;		// dropped as coins on a kill
	public GameObject _PowerUp;				// pickup it carries, thrown beside the path on a kill
	public int _MaxGems = 1;				// gems taken at the pool
	public float _DyingTime = 0.5f;
	public FxManager.EFxId _FxDie = FxManager.EFxId.NONE;
	public float _TornadoFlyTime = 1.0f;
	public float _TornadoFlyDist = 2.0f;

	enum EState
	{
		WALK,
		DYING,
		FLYING,
	}

	enum ELeg
	{
		IN,
		MAIN,
		OUT,
	}

	EState m_eState = EState.WALK;
	ELeg m_eLeg = ELeg.IN;
	GameObject m_goPath;
	RNS m_CORNS;
	float m_fSplinePos;
	float m_fHealth;
	float m_fTimer;
	CObjSlowData m_Slow = new CObjSlowData(1.0f, 0.0f);
	CMonsterFlyData m_Fly = new CMonsterFlyData();
	List<GemTaken> m_Gems = new List<GemTaken>();
	Transform m_COTransform;
	Vector3 m_vPosition;

	public float SplinePos
	{
		get { return m_fSplinePos; }
	}

	public RNS Spline
	{
		get { return m_CORNS; }
	}

	internal bool IsAlive
	{
		get { return m_eState == EState.WALK; }
	}

	void Awake()
	{
		m_COTransform = transform;
		m_fHealth = _Health * Level.instance.GetMonstersExtraArmor();
	}

	void OnEnable()
	{
		LogicManager.EventLogicUpdate += LogicUpdate;
	}

	void OnDisable()
	{
		LogicManager.EventLogicUpdate -= LogicUpdate;
	}

	public void SetPath(GameObject goPath, bool bFromStart)
	{
		m_goPath = goPath;
		m_CORNS = goPath.GetComponentInChildren<RNS>();
		if (bFromStart)
			m_fSplinePos = 0.0f;
		UpdatePosition();
	}

	void LogicUpdate()
	{
		if (Level.instance.StageState != Level.EGameState.MODE_NORMAL)
			return;

		float fDeltaTime = LogicManager.deltaTime;
		switch (m_eState)
		{
		case EState.WALK:
			UpdateWalk(fDeltaTime);
			break;
		case EState.DYING:
			m_fTimer -= fDeltaTime;
			if (m_fTimer <= 0.0f)
				Remove();
			break;
		case EState.FLYING:
			UpdateFly(fDeltaTime);
			break;
		}
	}

	void UpdateWalk(float fDeltaTime)
	{
		float fSpeed = _Speed;
		if (m_Slow.m_fSlowTime > 0.0f)
		{
			m_Slow.m_fSlowTime -= fDeltaTime;
			fSpeed *= m_Slow.m_fSlow;
		}

		m_fSplinePos += fSpeed * fDeltaTime / m_CORNS.MaxDistance;
		if (m_fSplinePos >= 1.0f)
		{
			m_fSplinePos = 1.0f;
			EvPathEnd();
		}
		UpdatePosition();
	}

	void UpdatePosition()
	{
		m_vPosition = m_CORNS.GetPosition(m_fSplinePos);
		HelperClass.instance.CalcPosY(ref m_vPosition);
		m_COTransform.position = m_vPosition;
	}

	void EvPathEnd()
	{
		// End of the monsters path: the gems pool.
		if (m_eLeg == ELeg.MAIN)
			TakeGems();

		// Off the stage: every carried gem is lost.
		if (m_eLeg == ELeg.OUT && m_Gems.Count > 0)
		{
			for (int i = 0; i < m_Gems.Count; ++i)
			{
				m_Gems[i].m_COGemTaken.EvLost();
				GameStatus.instance.EvGemLost();
			}
			m_Gems.Clear();
			Remove();
			return;
		}

		ELeg ePrevLeg = m_eLeg;
		if (m_eLeg != ELeg.OUT)
			++m_eLeg;

		GameObject goPrevPath = m_goPath;
		m_goPath.SendMessage("onMonsterReachEndPath", this, SendMessageOptions.DontRequireReceiver);
		if (m_goPath != goPrevPath)
		{
			// Sent back from the way out (no gem): heads for the pool again.
			if (ePrevLeg == ELeg.OUT)
				m_eLeg = ELeg.MAIN;
			return;
		}

		switch (ePrevLeg)
		{
		case ELeg.IN:
			SetPath(Level.instance.GetMonstersPath(), true);
			break;
		case ELeg.MAIN:
			SetPath(Level.instance.GetWavePathOut(), true);
			break;
		default:
			Remove();
			break;
		}
	}

	void TakeGems()
	{
		GemsPool coPool = Level.instance.COMainGemsPool;
		while (m_Gems.Count < _MaxGems)
		{
			GameObject goGem = coPool.TakeGem();
			if (goGem == null)
				break;
			m_Gems.Add(new GemTaken(this, goGem, coPool));
		}
	}

	public void Hit(float fDamage)
	{
		if (m_eState != EState.WALK)
			return;

		m_fHealth -= fDamage;
		if (m_fHealth <= 0.0f)
		{
			Kill();
			m_eState = EState.DYING;
			m_fTimer = _DyingTime;
		}
	}

	public void EvHitByTesla(float fPower)
	{
		Hit(fPower);
	}

	public bool EvHitByTornado(Vector3 vPos)
	{
		if (m_eState != EState.WALK)
			return false;

		Kill();

		// Thrown away from the tornado and up, then gone.
		Vector3 vDir = m_COTransform.position - vPos;
		vDir.y = 0.0f;
		vDir.Normalize();
		vDir.y = 1.0f;
		m_Fly.m_vDir = vDir.normalized;
		m_Fly.m_fFlyTime = _TornadoFlyTime;
		m_Fly.m_fSpeed = _TornadoFlyDist / _TornadoFlyTime;
		m_Fly.m_fMaxZ = Level.instance.RightBottomScreenBound.z;
		m_eState = EState.FLYING;
		return true;
	}

	public void EvStayInSlowCloud(float fTime, float fSlow)
	{
		m_Slow.m_fSlow = fSlow;
		m_Slow.m_fSlowTime = fTime;
	}

	void UpdateFly(float fDeltaTime)
	{
		m_Fly.m_fFlyTime -= fDeltaTime;
		m_vPosition = m_COTransform.position + m_Fly.m_vDir * (m_Fly.m_fSpeed * fDeltaTime);
		if (m_Fly.m_fFlyTime <= 0.0f || m_vPosition.z < m_Fly.m_fMaxZ)
		{
			Remove();
			return;
		}
		m_COTransform.position = m_vPosition;
	}

	void Kill()
	{
		// Carried gems fall where the monster dies and wait to be tapped.
		for (int i = 0; i < m_Gems.Count; ++i)
			m_Gems[i].m_COGemTaken.EvDrop(m_COTransform.position);
		m_Gems.Clear();

		GameStatus.instance.EvMonsterKilled(this, _Money);

		Vector3 vSplineDir = m_CORNS.GetPosition(Mathf.Clamp(m_fSplinePos + 0.05f, 0.0f, 1.0f)) - m_CORNS.GetPosition(Mathf.Clamp(m_fSplinePos - 0.05f, 0.0f, 1.0f));
		if (_CoinsMoney > 0.0f)
			CoinsManager.instance.CreateCoins(m_COTransform.position, vSplineDir, _CoinsMoney);

		if (_PowerUp != null)
		{
			GameObject goPowerUp = Instantiate(_PowerUp, m_COTransform.position, _PowerUp.transform.rotation) as GameObject;
			PowerUpStage coPowerUp = goPowerUp.GetComponent<PowerUpStage>();
			coPowerUp.SetSplineDir(vSplineDir);
			coPowerUp.SetMonsterCarring(this);
			CoinsManager.instance.AddPowerUp(goPowerUp);
		}

		if (_FxDie != FxManager.EFxId.NONE)
			FxManager.instance.EmitFx(_FxDie, m_COTransform.position);

		EvStartDying();
	}

	protected virtual void EvStartDying()
	{
	}

	void Remove()
	{
		MonsterManager.instance.RemoveMonster(this);
		enabled = false;
		Destroy(gameObject);
	}

	internal void EvRestartStage()
	{
		// Gems go back under the pool before the monster is destroyed with its children.
		for (int i = 0; i < m_Gems.Count; ++i)
			m_Gems[i].m_COGemTaken.ReturnToPool();
		m_Gems.Clear();
		enabled = false;
		Destroy(gameObject);
	}
}
