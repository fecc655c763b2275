/*
 * Orbits this object around the world origin, turning m_fRotSpeed degrees per second about the
 * (1,1,0) axis.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Inne/Cloud")]
public class Cloud : MonoBehaviour
{
	/*!Funkcja update() wymagana do obracania chmurami. */
    void Update()
    {
        transform.position = Quaternion.AngleAxis(m_fRotSpeed * Time.deltaTime, m_vRotVector) * transform.position;
    }
	
	private Vector3 m_vRotVector = new Vector3(1,1,0);
    public float m_fRotSpeed = 0.5f;
}
