using UnityEngine;

/// <summary>
/// Script to rotate object an apply proper damping
/// </summary>
public class RotateWithDamping : MonoBehaviour {

	public float _Speed = 10.0f;
	public float _Damping = 0.9f;
	
	float m_fCurrSpeed;
	
	/// <summary>
	/// Init rotation data
	/// </summary>
	void Awake () {
		m_fCurrSpeed = _Speed;
		// A random starting yaw keeps several copies from spinning in step.
		transform.rotation = transform.rotation * Quaternion.Euler(0 , Random.value * 360.0f, 0); 
	}
	
	/// <summary>
	/// Update rotation and damping.
	/// </summary>
	void Update () {
		transform.rotation = transform.rotation * Quaternion.Euler(0, m_fCurrSpeed * Time.deltaTime , 0); 
		// The speed decays towards 0 by a frame-rate dependent fraction each frame; with _Damping
		// 0.9 at 60 fps about 1.5% is lost per frame.
		m_fCurrSpeed = Mathf.Lerp(m_fCurrSpeed, 0, _Damping * Time.deltaTime);
	}
}
