/*
 * Each frame applies a fixed Euler step in world axes, in degrees per frame rather than per
 * second.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/PlanetNebula")]
public class PlanetNebula : MonoBehaviour {

	public float RotateXSpeed;
	public float RotateYSpeed;
	public float RotateZSpeed;
	
	private Transform m_COTransform;

	private void Awake () {
		m_COTransform = transform;
	}

	private void Update () {
		m_COTransform.rotation = Quaternion.Euler(new Vector3(RotateXSpeed, RotateYSpeed, RotateZSpeed)) * m_COTransform.rotation;
	}
}
