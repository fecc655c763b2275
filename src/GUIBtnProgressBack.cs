/*
 * Back button. Releasing Escape triggers it at any time, while a left click must hit _Collider
 * with the loading screen hidden. Both paths store a destination scene and start the loading
 * fade-in.
 */
using UnityEngine;

public class GUIBtnProgressBack : MonoBehaviour 
{
	public Collider _Collider;
	
	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			EvPressed();
			
		}else if(Input.GetMouseButtonDown(0))
		{
			if(GUILoadingScreen2.singleton.ScreenState == GUILoadingScreen2.EScreenState.HIDE)
			{
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			    RaycastHit hit;
			    if (_Collider.Raycast (ray, out hit, Mathf.Infinity))
				{
					EvPressed();
				}
			}
		}
	}
	
	void EvPressed()
	{
		// A ProgressMainMenu of 0, which is also the default when unset, leads to Planeta; any
		// other value leads to MainMenu3D.
		if(PlayerPrefsWrapper.GetIntSecure("ProgressMainMenu", 0) == 0)
			PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "Planeta");
		else
			PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "MainMenu3D");
		
		GUILoadingScreen2.singleton.ActivateFadeIn();
	}
}
