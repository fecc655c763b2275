/*
 * Records one gem carried by a monster: the gem object and its Gem component, the pool it came
 * from, and the monster carrying it. Both filled constructors move the gem under the monster's
 * transform, remember the gem's state, and then tell the gem it was caught through EvMonsterCatch.
 * Only the pool's object name is persisted. Load rebuilds the link by finding that pool by name,
 * taking a fresh gem from it and attaching that gem to the monster.
 */
using UnityEngine;

// Class is created by Monster, but managed by GemsPool.

public class GemTaken
{
	public GameObject	m_GOGemTaken;
    public GameObject m_GOPool;
    public Gem m_COGemTaken;
    public GemsPool m_COPool;
    public Monster m_COParent;
	public Gem.EGemState m_ePrevGemState;

	public GemTaken()
	{
        m_GOGemTaken = null;
        m_GOPool = null;
        m_COGemTaken = null;
        m_COPool = null;
        m_COParent = null;
	}

	public GemTaken(Monster coMonster, GameObject gem, GameObject pool)
	{
        m_GOGemTaken = gem;
        m_COGemTaken = gem.GetComponentInChildren<Gem>();

        m_GOPool = pool;
        m_COPool = pool.GetComponentInChildren<GemsPool>();

        m_COParent = coMonster;
		m_COGemTaken.transform.parent = coMonster.transform;
        // The state is read before EvMonsterCatch runs, so it holds what the gem was doing before
        // the catch.
        m_ePrevGemState = m_COGemTaken.GemState;

        m_COGemTaken.EvMonsterCatch(coMonster);
	}

	public GemTaken(Monster coMonster, GameObject gem, GemsPool pool)
    {
        m_GOGemTaken = gem;
        m_COGemTaken = gem.GetComponentInChildren<Gem>();

        m_GOPool = pool.gameObject;
        m_COPool = pool;

        m_COParent = coMonster;
        m_COGemTaken.transform.parent = coMonster.transform;
        m_ePrevGemState = m_COGemTaken.GemState;

        m_COGemTaken.EvMonsterCatch(coMonster);
    }

	public void Save(string strMonsterName, int index)
	{
        // Key example: monster name "M" and index 2 give "MGemTaken2PoolName"; Load must build
        // exactly the same key.
        PlayerPrefsWrapper.SetStringSecure( strMonsterName + "GemTaken" + index + "PoolName", m_GOPool.name);
	}
	
	public void Load(Monster coMonster, string strMonsterName, int index)
	{
        // Load from disc
        string strPoolName = HelperClass.LoadStrFromPrefs(strMonsterName + "GemTaken" + index + "PoolName");
        // The pool is matched by object name, so pool objects need unique names for the right pool
        // to be found.
        m_GOPool = GameObject.Find(strPoolName);
        m_COPool = m_GOPool.GetComponent<GemsPool>();
        m_GOGemTaken = m_COPool.TakeGem();
        m_COGemTaken = m_GOGemTaken.GetComponentInChildren<Gem>();
        m_COGemTaken.SetOnMonster(coMonster);

        // Configure
        m_COGemTaken.transform.parent = coMonster.transform;
        m_COGemTaken.EvMonsterCatch(coMonster);
	}
}
