using UnityEngine;

[AddComponentMenu("Scripts/Behaviour/ScaleObjFromZero")]
/// <summary>
/// Script for scaling object from zero and restore previous values
/// </summary>
public class ScaleObjFromZero : MonoBehaviour
{
	public bool ScaleObject;
	private Vector3 m_vBasicScale;
	private Vector3 m_vScaleSpeed;

	public bool ScaleSprite;
	public float BasicSpriteScale = 1.0f;
	private float m_fScaleSpeed;
	private float m_fScale;
	public float ScaleTime = 1.0f;
	private float m_fTimer;

	private bool m_bWasLoad = false;
	private Transform m_COTransform;

	public float Scale
	{
		get
		{
			return m_fScale;
		}
		set
		{
			m_fScale = value;
		}
	}
	
	void Awake()
	{
		m_COTransform = transform;
		Init();

		// Updates come from LogicManager.EventLogicUpdate, not from Unity's Update; OnDestroy
		// removes the handler so the destroyed object is not called again.
		LogicManager.EventLogicUpdate += LogicUpdate;
	}

	/// <summary>
	/// Inits the scaling.
	/// </summary>
	void Init()
	{
		// A ScaleTime of 0 turns scaling off and avoids dividing by zero below.
		if(ScaleTime == 0.0f)
		{
			enabled = false;
		}
		else
		{
			m_fTimer = ScaleTime;

			if(ScaleObject)
			{
				// The object target is BasicSpriteScale on every axis, not the scale set in the
				// editor.
				m_vBasicScale = new Vector3(BasicSpriteScale, BasicSpriteScale, BasicSpriteScale);
				// Speed is target over time; BasicSpriteScale 1 and ScaleTime 0.5 grow the scale
				// by 2 per second.
				m_vScaleSpeed = m_vBasicScale / m_fTimer;
			}

			m_fScale = BasicSpriteScale;
			if (ScaleSprite)
				m_fScaleSpeed = BasicSpriteScale / m_fTimer;
		}

		// After Load the saved scale is kept; otherwise the object and sprite start from zero.
		if(!m_bWasLoad)
		{
			if(ScaleObject)
			{
				m_COTransform.localScale = Vector3.zero;
			}

			if(ScaleSprite)
			{
				m_fScale = 0;
			}
		}
	}

	/// <summary>
	/// On destroy, remove event listener.
	/// </summary>
	void OnDestroy()
	{
		LogicManager.EventLogicUpdate -= LogicUpdate;
	}

	/// <summary>
	/// Logic update of LogicManager.
	/// </summary>
	private void LogicUpdate()
	{
		// LogicUpdate is still called while the component is disabled, so enabled is checked here.
		if(enabled)
		{
			MyUpdate(LogicManager.deltaTime);
		}
	}

	/// <summary>
	/// This method is called every logic update of Logic Manager.
	/// </summary>
	public void MyUpdate(float fDeltaTime)
	{
		m_fTimer -= fDeltaTime;
		if(m_fTimer > 0)
		{
			if (ScaleObject)
				m_COTransform.localScale += m_vScaleSpeed * fDeltaTime;
			if(ScaleSprite)
				m_fScale += m_fScaleSpeed * fDeltaTime;

		}
		else
		{
			// On finishing, the exact target is set so per-frame rounding leaves no drift.
			m_fTimer = 0;
			enabled = false;

			if(ScaleObject)
			{
				m_COTransform.localScale = m_vBasicScale;
			}

			if(ScaleSprite)
			{
				m_fScale = BasicSpriteScale;
			}
		}
	}
		
	/// <summary>
	/// Save the scale item data
	/// </summary>
	/// <param name="strMonsterName">string for saving unique strings.</param>
	public void Save(string strMonsterName)
	{
		// Keys are the given name plus a fixed suffix, so each instance needs its own name to
		// avoid overwriting another.
		PlayerPrefsWrapper.SetFloatSecure(strMonsterName + "SOLocalScaleX", m_COTransform.localScale.x);
		PlayerPrefsWrapper.SetFloatSecure(strMonsterName + "SOLocalScaleY", m_COTransform.localScale.y);
		PlayerPrefsWrapper.SetFloatSecure(strMonsterName + "SOLocalScaleZ", m_COTransform.localScale.z);

		PlayerPrefsWrapper.SetFloatSecure(strMonsterName + "SOTimer", m_fTimer);
		PlayerPrefsWrapper.SetFloatSecure(strMonsterName + "SOScale", m_fScale);
	}

	/// <summary>
	/// Load the values in the said key string
	/// </summary>
	/// <param name="strMonsterName">string for saving unique strings.</param>
	public void Load(string strMonsterName)
	{
		// Load marks the object as loaded, so a later Init does not zero the restored scale.
		m_bWasLoad = true;
		Vector3 vScale = new Vector3();
		vScale.x = PlayerPrefsWrapper.GetFloatSecure(strMonsterName + "SOLocalScaleX", 0); 
		vScale.y = PlayerPrefsWrapper.GetFloatSecure(strMonsterName + "SOLocalScaleY", 0); 
		vScale.z = PlayerPrefsWrapper.GetFloatSecure(strMonsterName + "SOLocalScaleZ", 0); 
		
		m_COTransform.localScale = vScale;
		m_fTimer = PlayerPrefsWrapper.GetFloatSecure(strMonsterName + "SOTimer", 0);
		m_fScale = PlayerPrefsWrapper.GetFloatSecure(strMonsterName + "SOScale", 0);

		// Saved keys are deleted after reading, so a second Load falls back to the defaults of 0.
		PlayerPrefsWrapper.DeleteKeySecure(strMonsterName + "SOLocalScaleX");
		PlayerPrefsWrapper.DeleteKeySecure(strMonsterName + "SOLocalScaleY");
		PlayerPrefsWrapper.DeleteKeySecure(strMonsterName + "SOLocalScaleZ");
		PlayerPrefsWrapper.DeleteKeySecure(strMonsterName + "SOTimer");
		PlayerPrefsWrapper.DeleteKeySecure(strMonsterName + "SOScale");
	}

	/// <summary>
	/// Reset the initial data for the item.
	/// </summary>
	/// <param name="coScaleObj">ScaleObjFromZero instance.</param>
	public void ResetData(ScaleObjFromZero coScaleObj)
	{
		ScaleTime = coScaleObj.ScaleTime;
		ScaleObject = coScaleObj.ScaleObject;
		ScaleSprite = coScaleObj.ScaleSprite;
		BasicSpriteScale = coScaleObj.BasicSpriteScale;

		// The timer and scale are cleared, the loaded flag is dropped and the component enabled
		// again, so Init starts a new scale-up from zero.
		m_fScale = 0;
		m_fTimer = 0;
		m_bWasLoad = false;
		enabled = true;
		Init();
	}
}
