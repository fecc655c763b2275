using UnityEngine;

/// <summary>
/// A gem of a GemsPool. A monster carries it (GemTaken); if the monster dies it lies where it fell
/// until tapped, then flies back to its place in the pool; if carried off the stage it is lost
/// until the stage restarts.
/// </summary>
[AddComponentMenu("Scripts/Stage/Gem")]
public class Gem : MonoBehaviour
{
	public enum EGemState
	{
		IN_POOL,
		ON_MONSTER,
		DROPPED,
		RETURNING,
		LOST,
	}

	public Vector3 _OffsetOnMonster = new Vector3(0.0f, 0.1f, 0.1f);
	public float _ReturnSpeed = 3.0f;

	EGemState m_eState = EGemState.IN_POOL;
	GemsPool m_COPool;
	Vector3 m_vPoolPos;
	Vector3 m_vPoolWorldPos;
	Transform m_COTransform;

	public EGemState GemState
	{
		get { return m_eState; }
	}

	internal void Init(GemsPool coPool)
	{
		m_COTransform = transform;
		m_COPool = coPool;
		m_vPoolPos = m_COTransform.localPosition;
		m_vPoolWorldPos = m_COTransform.position;
	}

	void OnEnable()
	{
		LogicManager.EventLogicUpdate += LogicUpdate;
	}

	void OnDisable()
	{
		LogicManager.EventLogicUpdate -= LogicUpdate;
	}

	public void EvMonsterCatch(Monster coMonster)
	{
		// GemTaken has already parented the gem to the monster.
		m_eState = EGemState.ON_MONSTER;
		m_COTransform.localPosition = _OffsetOnMonster;
	}

	public void SetOnMonster(Monster coMonster)
	{
		m_eState = EGemState.ON_MONSTER;
		m_COTransform.position = coMonster.transform.position;
	}

	internal void EvDrop(Vector3 vPos)
	{
		m_COTransform.parent = m_COPool.transform;
		HelperClass.instance.CalcPosY(ref vPos);
		m_COTransform.position = vPos;
		m_eState = EGemState.DROPPED;
	}

	internal void EvLost()
	{
		ReturnToPool();
		m_eState = EGemState.LOST;
		gameObject.SetActive(false);
	}

	internal void ReturnToPool()
	{
		gameObject.SetActive(true);
		m_COTransform.parent = m_COPool.transform;
		m_COTransform.localPosition = m_vPoolPos;
		m_eState = EGemState.IN_POOL;
	}

	void EvMouseLBClick(Vector3 vPoint)
	{
		if (m_eState == EGemState.DROPPED)
		{
			m_eState = EGemState.RETURNING;
			TSingleton<JDAchievements>.singleton.EvGemsRetrieved();
		}
	}

	void LogicUpdate()
	{
		if (m_eState != EGemState.RETURNING)
			return;
		if (Level.instance.StageState != Level.EGameState.MODE_NORMAL && Level.instance.StageState != Level.EGameState.END_GAME)
			return;

		m_COTransform.position = Vector3.MoveTowards(m_COTransform.position, m_vPoolWorldPos, _ReturnSpeed * LogicManager.deltaTime);
		if (m_COTransform.position == m_vPoolWorldPos)
			ReturnToPool();
	}
}
