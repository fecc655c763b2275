using UnityEngine;
public class PlanetStageIconScale : MonoBehaviour
{
	private Vector3 	m_vBasicScale;
	private float		m_fTimer = 0f;
	private float		m_fAmplituda = 0.2f;
	// Use this for initialization
	void Awake ()
	{
		m_vBasicScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Scale swings between 0.8 and 1.2 times the size it had when added.
		transform.localScale = m_vBasicScale + m_vBasicScale * (m_fAmplituda * Mathf.Sin(m_fTimer));
		
		// Phase speed 6 rad/s, about one pulse every 1.05 seconds.
		m_fTimer += 6f * Time.deltaTime;
	}
}
