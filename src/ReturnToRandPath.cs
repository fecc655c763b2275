/*
 * Holds other exit paths. When a monster reaches the end of its path, it is sent onto a random
 * one; with no paths the monster is left alone.
 */
using UnityEngine;

[AddComponentMenu("Scripts/BSpline/ReturnToRandPath")]

public class ReturnToRandPath : MonoBehaviour {
	
	public GameObject[] PathsOut;
	
	public RNS RandPath {
		
		get{
			return PathsOut[Random.Range(0, PathsOut.Length )].GetComponentInChildren<RNS>();
		}
	}
	public void onMonsterReachEndPath(Monster monster) {
		
		if ( PathsOut.Length > 0) {
			
			monster.SetPath(PathsOut[Random.Range(0, PathsOut.Length )], true);
			
		}
	}
}
