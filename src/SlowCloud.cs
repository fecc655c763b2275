/*
 * Power-up cloud that, on each logic tick in MODE_NORMAL, eases toward an accelerometer-steered
 * target clamped to the level's screen bounds and tells every monster within its sphere collider's
 * radius that it is in the slow cloud. When _ActiveTime runs out it stops the emission of its
 * first child, passes that child to FxManager, ends the power-up in PowerUpManager and destroys
 * itself. Ticks come from LogicManager.EventLogicUpdate, added in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Power Up's/Slow Cloud Object")]
public class SlowCloud : MonoBehaviour
{
	public float _ActiveTime = 10;
	public float _SlowValue= 0.75f;
	public float _SlowValueActiveTime= 1;
	public Vector3 _OffsetFromPool;
	public float _AccelerometrSpeed = 1.5f;

	Vector3 m_vDestPos;
	Vector3 m_vPostion;
	Vector3 m_vLeftTopLevelBound;
	Vector3 m_vRightBottomLevelBound;  
	Vector3 m_vDeltaAccelerometr;
    Quaternion m_vFixRotation;
    ScreenOrientation m_eCurrorientation;
	
	List<MonsterManager.CMonsterDistPair> m_vMonstersInCloud = new List<MonsterManager.CMonsterDistPair>();
	
	void Start()
    {
		// The first target is the spawn point shifted by _OffsetFromPool.
		m_vDestPos = transform.position + _OffsetFromPool;
		m_vLeftTopLevelBound = Level.instance.LeftTopScreenBound;
	    m_vRightBottomLevelBound = Level.instance.RightBottomScreenBound;
        m_eCurrorientation = Screen.orientation;
        m_vFixRotation = HelperClass.CalibrateAccelerometer();
		LogicManager.EventLogicUpdate += new LogicManager.delegateVoid(LogicUpdate);
    }

	void OnDestroy()
    {
		LogicManager.EventLogicUpdate -= new LogicManager.delegateVoid(LogicUpdate);
    }

    void LogicUpdate()
    {
		if (Level.instance.StageState == Level.EGameState.MODE_NORMAL)
		{
			// The public field itself counts down, and no time passes outside MODE_NORMAL.
			_ActiveTime -= LogicManager.deltaTime;
			if (_ActiveTime > 0){
				UpdateAccelerometr();	
			    m_vPostion = transform.position;
				// Lerp with 0.1 closes a tenth of the remaining gap each tick: a 5-unit gap
				// becomes 4.5, then 4.05; height is fixed at 1.
				m_vPostion.x = Mathf.Lerp(m_vPostion.x,m_vDestPos.x,0.1f);
				m_vPostion.z = Mathf.Lerp(m_vPostion.z,m_vDestPos.z,0.1f);
				m_vPostion.y = 1;	
				transform.position = m_vPostion;     
	            UpdateMonstersInCloud();
			}
	        else
	        {
				GameObject goSlow = transform.GetChild(0).gameObject;
				FxManager.instance.EnableEmitingFx(goSlow,false);
				FxManager.instance.AddFx(goSlow);
				TSingleton<PowerUpManager>.singleton.EndPowerSlowCloud();
	            Destroy(gameObject);
	        }
		}  
    }

    void UpdateAccelerometr ()
    {
		// A screen orientation change recalibrates; device y tilt then drives world z, and the z
		// clamp takes RightBottom.z as its lower bound.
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
    }

    void UpdateMonstersInCloud()
    {
        // Needs a SphereCollider on this object or the cast throws; the reused list is cleared
        // after each pass so results do not pile up across ticks.
        MonsterManager.instance.GetMonstersInRange(ref m_vMonstersInCloud,transform.position, ((SphereCollider)collider).radius);
		if (m_vMonstersInCloud.Count > 0)
		{
			foreach(MonsterManager.CMonsterDistPair Monster in m_vMonstersInCloud)
			{
				Monster.m_COObj.EvStayInSlowCloud(_SlowValueActiveTime,_SlowValue);
			}

			m_vMonstersInCloud.Clear();
		}
    }
	
	void EvMouseLBClick()
	{
	}
	
    public void Save(string strCoinName)
    {
    }

    public void LoadCoin(string strCoinName)
    {

	}
}
