/*
 * On Awake, instantiates and at once destroys each non-null object in _PreloadObjects, so each is
 * created once up front. Null slots are skipped.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Inne/Preloader")]
public class Preloader : MonoBehaviour
{
    public GameObject[]  _PreloadObjects;

	private void Awake ()
	{
        for (int i = 0; i < _PreloadObjects.Length; i++)
		{
            if(_PreloadObjects[i])
            { 
	            GameObject go = Instantiate(_PreloadObjects[i])as GameObject;
	            Destroy(go);
            }
        }
    }
}
