using UnityEngine;

public class AutoStartPlaceObj : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        // Places this object's height once at startup through the shared helper; later moves are
        // not re-placed.
        HelperClass.instance.CalcPosY(transform);
	}
}
