using UnityEngine;

public class AnimationPlaybackSetup : MonoBehaviour {

	public float _AnimationNormalizedTime = 0;
	public float _AnimationSpeed = 1;


	void Awake () {
		// Every clip gets the same speed and start point; normalizedTime 0.5 starts each one
		// halfway through.
		foreach (AnimationState state in animation) 
		{
			state.speed = _AnimationSpeed;
			state.normalizedTime = _AnimationNormalizedTime;
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
