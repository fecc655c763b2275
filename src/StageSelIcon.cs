/*
 * Resets this object's world rotation to identity every frame, so the icon stays unrotated
 * whatever its parents do.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/StageSelIcon")]
public class StageSelIcon : MonoBehaviour
{
	private	Transform		m_COTransform	= null;
	private	Quaternion		m_mRot1			= new Quaternion();


	//--------------------------------------
	//--------------------------------------
	//--------------------------------------
	private void Start()
	{
		m_COTransform				= transform;
		m_mRot1						= Quaternion.Euler(0.0f, 0.0f, 0.0f);
	}
	//--------------------------------------
	private void Update()
	{
		// Writes only when the rotation differs.
		if( m_COTransform.rotation != m_mRot1 )
		{
			m_COTransform.rotation		= m_mRot1;
		}
	}
	//--------------------------------------
	private void EvClick()
	{
	}
	//--------------------------------------
}
