/*
 * Shrinks the transform's local scale, the float Scale, or both to zero over ScaleTime seconds,
 * then disables itself. Awake and OnEnable capture the base values and work out per-second speeds.
 * Update steps with LogicManager.deltaTime instead of Time.deltaTime. Save and Load keep the scale
 * and remaining time under keys prefixed with a given name.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Behaviour/ScaleObjToZero")]
/// <summary>
/// Scale the object to zero
/// </summary>
public class ScaleObjToZero : MonoBehaviour
{
	public float ScaleTime;
	public bool ScaleObject = true;
	public bool ScaleSprite;
	/// <summary>
	/// Private and fixed at 1, so Scale always shrinks from 1 to 0.
	/// </summary>
	private float BasicSpriteScale = 1.0f;
	private float m_fScaleSpeed;
	private float m_fScale;
	private Vector3 m_vBasicScale;
	private Vector3 m_vScaleSpeed;
	private float m_fTimer;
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

		// A zero ScaleTime disables the component before any speed is divided by it.
		if(ScaleTime == 0.0f)
		{
			enabled = false;
		}
		else
		{
			m_fTimer = ScaleTime;

			if(ScaleObject)
			{
				m_vBasicScale = m_COTransform.localScale;
				// Example: localScale (2,2,2) with ScaleTime 0.5 gives a speed of (4,4,4) per
				// second.
				m_vScaleSpeed = m_vBasicScale / m_fTimer;
			}

			m_fScale = BasicSpriteScale;
			if (ScaleSprite)
				m_fScaleSpeed = BasicSpriteScale / m_fTimer;
		}



	}

	public void OnEnable()
	{
		if(ScaleObject)
		{
			// Uses the current scale and the time left, so an object re-enabled partway keeps its
			// end time; scale 1 with 0.25 s left gives 4 per second.
			m_vBasicScale = m_COTransform.localScale;
			m_vScaleSpeed = m_vBasicScale / m_fTimer;
		}
		
		m_fScale = BasicSpriteScale;
		if (ScaleSprite)
			m_fScaleSpeed = BasicSpriteScale / m_fTimer;
	}

	void Update()
	{
		m_fTimer -= LogicManager.deltaTime;
		// The final frame sets exact zeros instead of subtracting, so an overshoot cannot leave a
		// negative scale.
		if(m_fTimer > 0)
		{
			if (ScaleObject)
				m_COTransform.localScale -= m_vScaleSpeed * LogicManager.deltaTime;
			if (ScaleSprite)
				m_fScale -= m_fScaleSpeed * LogicManager.deltaTime;
		}
		else
		{
			m_fTimer = 0;
			enabled = false;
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

	public void Save(string strObjectName)
	{
		PlayerPrefsWrapper.SetFloatSecure(strObjectName + "SOLocalScaleX", m_COTransform.localScale.x);
		PlayerPrefsWrapper.SetFloatSecure(strObjectName + "SOLocalScaleY", m_COTransform.localScale.y);
		PlayerPrefsWrapper.SetFloatSecure(strObjectName + "SOLocalScaleZ", m_COTransform.localScale.z);
		
		PlayerPrefsWrapper.SetFloatSecure(strObjectName + "SOTimer", m_fTimer);
	}


	/// <summary>
	/// Missing keys read as 0, and the keys are deleted after reading, so a second Load without a
	/// new Save yields zero scale and timer.
	/// </summary>
	public void Load(string strObjectName)
	{
		Vector3 vScale = new Vector3();
		vScale.x = PlayerPrefsWrapper.GetFloatSecure(strObjectName + "SOLocalScaleX", 0); 
		vScale.y = PlayerPrefsWrapper.GetFloatSecure(strObjectName + "SOLocalScaleY", 0); 
		vScale.z = PlayerPrefsWrapper.GetFloatSecure(strObjectName + "SOLocalScaleZ", 0); 
		
		m_COTransform.localScale = vScale;
		m_fTimer = PlayerPrefsWrapper.GetFloatSecure(strObjectName + "SOTimer", 0);
		
		PlayerPrefsWrapper.DeleteKeySecure(strObjectName + "SOLocalScaleX");
		PlayerPrefsWrapper.DeleteKeySecure(strObjectName + "SOLocalScaleY");
		PlayerPrefsWrapper.DeleteKeySecure(strObjectName + "SOLocalScaleZ");
		PlayerPrefsWrapper.DeleteKeySecure(strObjectName + "SOTimer");
	}
}
