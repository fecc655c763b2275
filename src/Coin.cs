using UnityEngine;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// A coin thrown out beside the path (or, with a GemLikeCoin, out of a boss). Tapped in flight or
/// while it lies there, it gives its money; after its active time, or landing off the coin mask or below
/// the screen, it is lost.
/// </summary>
[AddComponentMenu("Scripts/Inne/Coin")]
public class Coin : MonoBehaviour
{
	public static event Action<Coin> EventCoinPressed;
	public static event Action<Coin> EventCoinLost;

	public float _ActiveTime = 5.0f;
	public float _FlyTime = 0.5f;
	public float _FlyAmplitude = 0.3f;
	public float _MinThrowDist = 0.25f;
	public float _MaxThrowDist = 0.4f;
	public float _ScaleOutTime = 0.3f;

	enum ECoinState
	{
		FLY,
		FLY_LIKE_GEM,
		ACTIVE,
		SCALE_OUT,
	}

	ECoinState m_eState = ECoinState.FLY;
	float m_fMoney;
	float m_fActiveTime;
	float m_fTimer;
	Vector3 m_vPosition;
	Vector3 m_vStartPos;
	Vector3 m_vThrow;
	Vector3 m_vBasicScale;
	Transform m_COTransform;

	void Awake()
	{
		m_COTransform = transform;
		m_vBasicScale = m_COTransform.localScale;
		m_vPosition = m_COTransform.position;
		m_vStartPos = m_vPosition;
		m_fActiveTime = _ActiveTime;
		m_fTimer = _FlyTime;

		// A boss coin is flown by its GemLikeCoin, which says when it has come to rest.
		GemLikeCoin coGemLikeCoin = GetComponent<GemLikeCoin>();
		if (coGemLikeCoin != null)
		{
			m_eState = ECoinState.FLY_LIKE_GEM;
			coGemLikeCoin.EventFlyLikeGemEnded += EvFlyLikeGemEnded;
		}
	}

	void OnEnable()
	{
		LogicManager.EventLogicUpdate += LogicUpdate;
	}

	void OnDisable()
	{
		LogicManager.EventLogicUpdate -= LogicUpdate;
	}

	public void SetMoney(float fMoney)
	{
		m_fMoney = fMoney;
	}

	public void SetActiveTime(float fTime)
	{
		m_fActiveTime = fTime;
	}

	// Thrown sideways from the path direction, as PowerUpStage does.
	public void SetSplineDir(Vector3 vSplineDir)
	{
		if (Random.value >= 0.5f)
			m_vThrow = new Vector3(-vSplineDir.z, 0.0f, vSplineDir.x);
		else
			m_vThrow = new Vector3(vSplineDir.z, 0.0f, -vSplineDir.x);

		m_vThrow.Normalize();
		m_vThrow *= Random.Range(_MinThrowDist, _MaxThrowDist);
		m_vThrow = Quaternion.Euler(0.0f, Random.Range(-45.0f, 45.0f), 0.0f) * m_vThrow;
		m_vThrow.y = 0.0f;
	}

	void LogicUpdate()
	{
		if (Level.instance.StageState != Level.EGameState.MODE_NORMAL && Level.instance.StageState != Level.EGameState.END_GAME)
			return;

		switch (m_eState)
		{
		case ECoinState.FLY:
			m_fTimer -= LogicManager.deltaTime;
			float t = 1.0f - Mathf.Clamp(m_fTimer / _FlyTime, 0.0f, 1.0f);
			m_vPosition = m_vStartPos + m_vThrow * t + Vector3.forward * (_FlyAmplitude * Mathf.Sin(Mathf.PI * t));
			if (m_fTimer <= 0.0f)
				EvLanded();
			break;
		case ECoinState.ACTIVE:
			m_fActiveTime -= LogicManager.deltaTime;
			if (m_fActiveTime <= 0.0f)
				Lose();
			break;
		case ECoinState.SCALE_OUT:
			// Frame time, as GemLikeCoin's scale-out.
			m_fTimer -= Time.deltaTime;
			m_COTransform.localScale = m_vBasicScale * Mathf.Clamp(m_fTimer / _ScaleOutTime, 0.0f, 1.0f);
			if (m_fTimer <= 0.0f)
				Destroy(gameObject);
			return;
		default:
			return;
		}

		m_COTransform.position = m_vPosition;
		HelperClass.instance.CalcPosY(m_COTransform);
	}

	void EvLanded()
	{
		m_eState = ECoinState.ACTIVE;
		if (!Level.instance.GetCoinMask(m_vPosition) || m_vPosition.z < Level.instance.RightBottomScreenBound.z)
			Lose();
	}

	void EvFlyLikeGemEnded()
	{
		m_vPosition = m_COTransform.position;
		m_COTransform.localScale = m_vBasicScale;
		m_eState = ECoinState.ACTIVE;
	}

	void Lose()
	{
		if (EventCoinLost != null)
			EventCoinLost(this);
		StartScaleOut();
	}

	void StartScaleOut()
	{
		m_eState = ECoinState.SCALE_OUT;
		m_fTimer = _ScaleOutTime;
	}

	void EvMouseLBClick(Vector3 vPoint)
	{
		if (m_eState != ECoinState.FLY && m_eState != ECoinState.ACTIVE)
			return;

		if (EventCoinPressed != null)
			EventCoinPressed(this);
		GameStatus.instance.EvCoinTaken(m_fMoney);

		FxManager.EFxId eFx = FxManager.EFxId.COIN_TAKE;
		if (m_fMoney >= 1000.0f)
			eFx = FxManager.EFxId.COIN_TAKE_1000;
		else if (m_fMoney >= 100.0f)
			eFx = FxManager.EFxId.COIN_TAKE_100;
		FxManager.instance.EmitFx(eFx, m_COTransform.position);

		StartScaleOut();
	}

	// The bonus stage is over: the coin goes without being taken or lost.
	public void EvEndBonusStage()
	{
		if (m_eState != ECoinState.SCALE_OUT)
			StartScaleOut();
	}

	public void Save(string strName)
	{
		HelperClass.SaveFloatToPrefs(m_fMoney, strName + "m_fMoney");
		HelperClass.SaveFloatToPrefs(m_fActiveTime, strName + "m_fActiveTime");
		HelperClass.SaveVectorToPrefs(m_vPosition, strName + "Position");
	}

	// Sent by CoinsManager.Load; reads back (and deletes) what Save wrote.
	void LoadCoin(string strName)
	{
		m_fMoney = HelperClass.LoadFloatFromPrefs(strName + "m_fMoney");
		m_fActiveTime = HelperClass.LoadFloatFromPrefs(strName + "m_fActiveTime");
		HelperClass.LoadVectorFromPrefs(ref m_vPosition, strName + "Position", true);
		m_COTransform.position = m_vPosition;
		m_COTransform.localScale = m_vBasicScale;
		m_eState = ECoinState.ACTIVE;
	}
}
