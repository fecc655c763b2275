/*
 * When a monster reaches the end of its path, gives it a path chosen at random from PathsOut; does
 * nothing if PathsOut is empty.
 */
using UnityEngine;

[AddComponentMenu("Scripts/BSpline/GoToRandPath")]
public class GoToRandPath : MonoBehaviour {
	
	public GameObject[] PathsOut;


	public RNS RandPath
	{
		get
		{
			return PathsOut[Random.Range(0, PathsOut.Length)].GetComponentInChildren<RNS>();
		}
	}
	
	
	public void onMonsterReachEndPath(Monster monster)
	{
		if (PathsOut.Length > 0)
			monster.SetPath(PathsOut[Random.Range(0,PathsOut.Length)],true);	
	}

}
