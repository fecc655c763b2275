using UnityEngine;

/// <summary>
/// Script for move an object using speed and time
/// </summary>
public class SimpleObjectMove : MonoBehaviour {
	
	public float vel_x = 0;
	public float vel_y = 0;
	public float vel_z = 0;
	
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Velocity is in world units per second, applied in world space.
		transform.position += new Vector3(vel_x, vel_y, vel_z) * Time.deltaTime;
	}
}
