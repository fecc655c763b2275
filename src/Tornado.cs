/*
 * Runs a tornado power-up that appears under the pointer, is steered by device tilt and strikes
 * monsters it passes over. Init resets it to zero scale at the world point under
 * Input.mousePosition. LogicUpdate, hooked to LogicManager.EventLogicUpdate while the object is
 * enabled, then moves it through growing, active and shrinking phases. In the active phase the
 * accelerometer moves a destination clamped to the level bounds, and the tornado eases toward it.
 * When shrinking ends, it tells PowerUpManager and destroys its own object.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Power Up's/Tornado Object")]
public class Tornado : MonoBehaviour 
{
	public bool Visible
	{
		get{ return gameObject.activeSelf; }
		// Init runs before activation, so the state is already reset when OnEnable subscribes the
		// update.
		set
		{
			if( value )
				Init ();
			gameObject.SetActive(value);
		}
	}
	
	enum EState
	{
		SCALE_UP,
		ACTIVE,
		SCALE_DOWN
	};
	
	private EState			m_eState;
	
	public float 			_ActiveTime = 10.0f;
	
	private float 		m_fTimer;
	private float		m_fActiveTimer;
	
	public float		_AccelerometrSpeed = 1.5f;
	
	public float		_BSRadius = 0.5f;
	
	private Vector3		m_vLeftTopLevelBound;
	private Vector3		m_vRightBottomLevelBound;
	
	private Vector3		m_vDestPos;
	private Vector3		m_vPostion;
	
	private List< MonsterManager.CMonsterDistPair >	m_vMonstersInCloud = new List< MonsterManager.CMonsterDistPair >();
	
	public float _TimeScaleUpDown = 0.2f;
	
	private Vector3 	m_vBasicScale;
	
	private Vector3		m_vDeltaAccelerometr;
	private Quaternion  m_vFixRotation  =	Quaternion.identity;
	
	private Transform	m_COTransform;
	
	private ScreenOrientation m_eCurrorientation;
	
	// Use this for initialization
	void Awake() 
	{
		m_COTransform = transform;
		
		// Captured before Init zeroes the scale; the grow and shrink phases scale toward this
		// value.
		m_vBasicScale = m_COTransform.localScale;
		
		Init ();
	}
	
	private void Init ()
	{
		m_vLeftTopLevelBound = Level.instance.LeftTopScreenBound;
		m_vRightBottomLevelBound = Level.instance.RightBottomScreenBound;
		
		
		m_vMonstersInCloud.Clear();
		
		m_fTimer = 0.0f;
		m_fActiveTimer = 0.0f;
		
		m_eState = EState.SCALE_UP;
		
		m_fActiveTimer = _ActiveTime;
		
		m_vDestPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		HelperClass.instance.CalcPosY(ref m_vDestPos);
		
		m_COTransform.position = m_vDestPos;
		
		m_COTransform.localScale = Vector3.zero;
		
		m_eCurrorientation = Screen.orientation;
		m_vFixRotation = HelperClass.CalibrateAccelerometer();
	}
	
	private void OnEnable ()
	{
		LogicManager.EventLogicUpdate += new LogicManager.delegateVoid(LogicUpdate);
	}
	
	private void OnDisable ()
	{
		LogicManager.EventLogicUpdate -= new LogicManager.delegateVoid(LogicUpdate);
	}
	
	void LogicUpdate()
	{
		// Outside normal play the tornado freezes, except that in the tutorial a shrink already
		// under way can finish.
		if( Level.instance.StageState == Level.EGameState.MODE_NORMAL )
		{
			switch( m_eState )
			{
			case EState.SCALE_UP:
				UpdateScaleUp();
				break;
			case EState.ACTIVE:
				UpdateActive();
				break;
			case EState.SCALE_DOWN:
				UpdateScaleDown();
				break;
			}
		}
		else if( Level.instance.StageState == Level.EGameState.TUTORIAL && 
		        m_eState == EState.SCALE_DOWN )
		{
			UpdateScaleDown();
		}
	}
	
	void UpdateScaleUp()
	{
		m_fTimer += LogicManager.deltaTime;
		
		if( m_fTimer >= _TimeScaleUpDown )
		{
			m_fTimer = _TimeScaleUpDown;
			
			m_eState = EState.ACTIVE;
		}
		
		// The scale is elapsed time over duration: with 0.2 s, at 0.1 s it is half the basic
		// scale.
		m_COTransform.localScale = m_vBasicScale * (m_fTimer/_TimeScaleUpDown);
	}
	
	void UpdateActive()
	{
		m_fActiveTimer -= LogicManager.deltaTime;
		
		if( m_fActiveTimer > 0 )
		{
			UpdateAccelerometr();
			
			m_vPostion = transform.position;
			// Covers 10% of the remaining gap per logic tick, so a gap of 1 becomes 0.9, then
			// 0.81.
			m_vPostion.x = Mathf.Lerp(m_vPostion.x, m_vDestPos.x, 0.1f);
			m_vPostion.z = Mathf.Lerp(m_vPostion.z, m_vDestPos.z, 0.1f);
			
			// Height is fixed at 2, so the y part of the destination never reaches the position.
			m_vPostion.y = 2.0f;
			m_COTransform.position = m_vPostion;
		
			UpdateMonstersInCloud();
		}
		else
		{
			// Shrinking counts this timer down from the full duration.
			m_fTimer = _TimeScaleUpDown;
			m_eState = EState.SCALE_DOWN;
		}
	}
	
	void UpdateScaleDown()
	{
		m_fTimer -= LogicManager.deltaTime;
		
		if( m_fTimer <= 0 )
		{
			m_fTimer = _TimeScaleUpDown;
			TSingleton< PowerUpManager >.singleton.EndPowerPowerTornado();
			Destroy(gameObject);
		}
		else
		{
			m_COTransform.localScale = m_vBasicScale * (m_fTimer/_TimeScaleUpDown);
		}
	}
	
	void UpdateAccelerometr()
	{
		// Recalibrates on every change of screen orientation.
		if( m_eCurrorientation != Screen.orientation )
		{
			m_eCurrorientation = Screen.orientation;
			
			m_vFixRotation = HelperClass.CalibrateAccelerometer();
		}
		
		m_vDeltaAccelerometr = HelperClass.FixAcceleration(Input.acceleration, ref m_vFixRotation);
		
		// Device y tilt drives world z. The y part is left in place and also accumulates into
		// m_vDestPos.y.
		m_vDeltaAccelerometr.z = m_vDeltaAccelerometr.y;
		m_vDeltaAccelerometr.x = m_vDeltaAccelerometr.x;
		
		m_vDestPos += m_vDeltaAccelerometr * (_AccelerometrSpeed * LogicManager.deltaTime);
		
		m_vDestPos.x = Mathf.Clamp(m_vDestPos.x, m_vLeftTopLevelBound.x, m_vRightBottomLevelBound.x);
		// The z range runs from the bottom bound up to the top bound, so the top bound is taken as
		// the larger z.
		m_vDestPos.z = Mathf.Clamp(m_vDestPos.z, m_vRightBottomLevelBound.z, m_vLeftTopLevelBound.z);
	}
	
	/// <summary>
	/// Skips to shrinking without resetting m_fTimer. From the active phase it shrinks from full
	/// size, but during growth it shrinks from the scale already reached.
	/// </summary>
	public void Stop()
	{
		m_eState = EState.SCALE_DOWN;
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere( m_vPostion, _BSRadius );
	}
	
	private void UpdateMonstersInCloud()
	{
		// The list is filled by reference and cleared after use, so one list is reused across
		// ticks.
		MonsterManager.instance.GetMonstersInRange( ref m_vMonstersInCloud, m_vPostion, _BSRadius );
		
		if( m_vMonstersInCloud.Count > 0 )
		{
			for( int i = 0; i < m_vMonstersInCloud.Count; i++)
			{
				Monster pkMonster = m_vMonstersInCloud[i].m_COObj;
				
				// When EvHitByTornado returns true, the hit counts toward an achievement, except
				// in bonus stages.
				if( pkMonster.EvHitByTornado( m_vPostion ) && !Level.instance.IsBonusStage )
				{
					TSingleton<JDAchievements>.singleton.EvTornadoKilledMonster();
				}
			}
			
			m_vMonstersInCloud.Clear();
		}
	}
	
	private void EvMouseLBClick()
	{
	}
	
	public void Save( string strCoinName )
	{
	}
	
	public void LoadCoin( string strCoinName )
	{
	}
}
