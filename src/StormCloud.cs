/*
 * Power-up cloud that slides in from just right of the level bound to the world point under
 * Input.mousePosition. For m_fActiveTime of MODE_NORMAL ticks it then follows an
 * accelerometer-steered target and strikes one random monster in range every _TimeBtwLightnings
 * seconds. When time runs out, or Stop is called, it plays its animation and waits in HIDING for
 * EvEndAnimation to destroy it. LogicUpdate is subscribed in OnEnable and removed in OnDisable, so
 * an inactive cloud gets no ticks.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Power Up's/Storm Cloud Object")]
public class StormCloud : MonoBehaviour
{
	enum EState
	{
		HIDING,
		ACTIVE,
		SHOWING
	}
	
	EState m_eState = EState.SHOWING;
	
	public float _ActiveTime = 10;
	public float _StormPower = 5;
	public Vector3 _BSOffset;
	public float _BSRadius = 0.5f;
	public float _AccelerometrSpeed = 1.5f;
	public ParticleEmitter _FxStorm;

	public float _TimeBtwLightnings = 0.5f;
	
	float m_fTimeToHitLightning;
	float m_fTimer;
	
	Vector3 m_vDestPos;
	Vector3 m_vPostion;
	Vector3 m_vLeftTopLevelBound;
	Vector3 m_vRightBottomLevelBound;
	Vector3 m_vDeltaAccelerometr;

	float m_fActiveTime;

    public bool Visible
    {
        get{ return gameObject.activeSelf; }
		set{ 
			// Init runs before SetActive, so the first tick after OnEnable sees fresh state;
			// setting false only deactivates.
			if (value){
				Init();
			}
			gameObject.SetActive(value);
        }
	}
	
	List<MonsterManager.CMonsterDistPair> m_vMonstersInCloud = new List<MonsterManager.CMonsterDistPair>();

    Transform m_COTransform;

    AudioSource m_COSfx;
    public AnimationCurve _AnimShowing;
    public Transform _Car;
    float m_fTimerAnimShowing;
    public float _TimeAnimShowing = 0.5f;
    Vector3 m_vInitPos;
    Vector3 m_vDir;
    Quaternion m_vFixRotation;
    ScreenOrientation m_eCurrorientation;

	void Awake()
    {
        m_COTransform = transform;
        m_COSfx = GetComponent<AudioSource>();
		Init();
    }

	void OnEnable()
    {
		LogicManager.EventLogicUpdate += new LogicManager.delegateVoid(LogicUpdate);
    }

	void OnDisable()
	{
		LogicManager.EventLogicUpdate -= new LogicManager.delegateVoid(LogicUpdate);
	}

	protected void Init ()
	{
        // Stop and Rewind reset the animation played when hiding, so a reused cloud plays it from
        // the start.
        animation.Stop();
        animation.Rewind();
        
        _Car.localPosition = Vector3.zero;

		m_vLeftTopLevelBound = Level.instance.LeftTopScreenBound;
	    m_vRightBottomLevelBound = Level.instance.RightBottomScreenBound;
	    // The target is the world point under the pointer, with y set by CalcPosY.
	    m_vDestPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	    HelperClass.instance.CalcPosY(ref m_vDestPos);
	    
        m_eState = EState.SHOWING;
        m_fTimerAnimShowing = 0;
        
        m_fTimer = 0;
        m_fActiveTime = _ActiveTime;
        m_fTimeToHitLightning = 0;

        m_vInitPos = m_vDestPos;
        // The start sits 2 units right of the right bound, level with the target, and m_vDir spans
        // to the target: a bound at x 10 and a target at x 3 give a start at x 12 and m_vDir (-9,
        // 0, 0).
        m_vInitPos.x = m_vRightBottomLevelBound.x+2;        
        m_COTransform.position = m_vInitPos;
        m_vDir = m_vDestPos-m_vInitPos;
		m_vMonstersInCloud.Clear();

        m_eCurrorientation = Screen.orientation;
        m_vFixRotation = HelperClass.CalibrateAccelerometer();
	}

    void LogicUpdate ()
	{
		switch(m_eState)
        {
        case EState.SHOWING:
            UpdateShowing();
            break;
        case EState.ACTIVE:
	        UpdateActive();
            break;
        case EState.HIDING:
            break;
        }
	}

	void UpdateAccelerometr ()
    {
		if (m_eCurrorientation != Screen.orientation){
			m_eCurrorientation = Screen.orientation;
            m_vFixRotation = HelperClass.CalibrateAccelerometer();
		}
		
		m_vDeltaAccelerometr = HelperClass.FixAcceleration(Input.acceleration,ref m_vFixRotation);
        m_vDeltaAccelerometr.z = m_vDeltaAccelerometr.y;
		m_vDeltaAccelerometr.x = m_vDeltaAccelerometr.x;

		m_vDestPos += m_vDeltaAccelerometr*(_AccelerometrSpeed*LogicManager.deltaTime);
		m_vDestPos.x = Mathf.Clamp(m_vDestPos.x,m_vLeftTopLevelBound.x,m_vRightBottomLevelBound.x);
		m_vDestPos.z = Mathf.Clamp(m_vDestPos.z,m_vRightBottomLevelBound.z,m_vLeftTopLevelBound.z);
    }

	void OnDrawGizmos()
    {
		Gizmos.DrawSphere(transform.position+_BSOffset,_BSRadius);		
    }

    void UpdateShowing ()
    {
        m_fTimerAnimShowing+= Time.deltaTime;
        
        if (m_fTimerAnimShowing >= _TimeAnimShowing)
        {
            // Clamped so the last evaluation is the curve at exactly 1, which lands on m_vDestPos
            // when the curve ends at 1.
            m_fTimerAnimShowing = _TimeAnimShowing;
            m_eState = EState.ACTIVE;
        }
        
        m_COTransform.position = m_vInitPos+m_vDir*_AnimShowing.Evaluate(m_fTimerAnimShowing/_TimeAnimShowing);		
    }
    
	void UpdateActive()
	{
		if (Level.instance.StageState == Level.EGameState.MODE_NORMAL)
		{
			// Counts down a copy, so _ActiveTime stays intact for the next Init.
			m_fActiveTime -= LogicManager.deltaTime;
			if (m_fActiveTime > 0){
				UpdateAccelerometr();	
			    m_vPostion = m_COTransform.position;
				// Each tick closes a tenth of the gap to the target; height stays fixed at 1.
				m_vPostion.x = Mathf.Lerp(m_vPostion.x,m_vDestPos.x,0.1f);
				m_vPostion.z = Mathf.Lerp(m_vPostion.z,m_vDestPos.z,0.1f);
				m_vPostion.y = 1;	
				m_COTransform.position = m_vPostion;     
	            UpdateMonstersInCloud2();
			}
	        else
	        {
				// HIDING does nothing per tick; the cloud stays there until EvEndAnimation
				// destroys it or Visible re-initializes it.
				TSingleton<PowerUpManager>.singleton.EndPowerStormCloud();
				animation.Play();
                m_eState = EState.HIDING;
	        }
		}
	}    

    void UpdateMonstersInCloud()
    {
        if (m_fTimeToHitLightning > 0){
            m_fTimeToHitLightning -= LogicManager.deltaTime;
        }
        
        if (m_fTimeToHitLightning <= 0){
            m_fTimeToHitLightning = 1;
        }

        MonsterManager.instance.GetMonstersInRange(ref m_vMonstersInCloud,m_COTransform.position+_BSOffset, _BSRadius);
		if (m_vMonstersInCloud.Count > 0)
		{
			foreach(MonsterManager.CMonsterDistPair Monster in m_vMonstersInCloud)
			{
				Monster.m_COObj.Hit(_StormPower*LogicManager.deltaTime);
			}

			m_vMonstersInCloud.Clear();
		}

    }
	
    void UpdateMonstersInCloud2()
    {
		// m_fTimer is a strike cooldown, and no query runs while it is above zero; with no monster
		// in range it stays at or below zero, so the search repeats next tick with the storm
		// emitter off.
		if (m_fTimer > 0){
			m_fTimer -= Time.deltaTime;
		}
        
		if (m_fTimer <= 0){
			MonsterManager.instance.GetMonstersInRange(ref m_vMonstersInCloud,m_COTransform.position+_BSOffset, _BSRadius);
			if (m_vMonstersInCloud.Count > 0){
				_FxStorm.emit = true;
				// Integer Random.Range excludes the upper bound, so the index stays inside the
				// list and exactly one monster is struck.
				int nRand = Random.Range(0,m_vMonstersInCloud.Count);
				m_vMonstersInCloud[nRand].m_COObj.EvHitByTesla(_StormPower);
				m_vMonstersInCloud.Clear();
				m_fTimer = _TimeBtwLightnings;
			    // The sound starts only if it is not already playing, so close strikes do not
			    // restart it.
			    if (!m_COSfx.isPlaying)
			    {
					m_COSfx.Play();
			    }
			}
			else{
				_FxStorm.emit = false;
			}
		}
    }
 
    void EvMouseLBClick()
    {}
    
    public void Stop ()
    {
        // The guard keeps a second call from replaying the animation.
        if (m_eState != EState.HIDING)
        {
            animation.Play();
            m_eState = EState.HIDING;
        }
    }

    public void EvEndAnimation ()
    {
		Destroy(gameObject);
    }

    public void Save(string strCoinName)
    {
    }

    public void LoadCoin(string strCoinName)
    {

    }
}
