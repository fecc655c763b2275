/*
 * When a left click's ray hits _Collider while the loading screen is hidden, stores _StageName
 * under LoadingStageName and starts the loading screen's fade-in.
 */
using UnityEngine;

public class GUIBtnLoadScene : MonoBehaviour 
{
	public string _StageName;
	public Collider _Collider;
	
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(GUILoadingScreen2.singleton.ScreenState == GUILoadingScreen2.EScreenState.HIDE)
			{
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			    RaycastHit hit;
			    if (_Collider.Raycast (ray, out hit, Mathf.Infinity))
				{
					PlayerPrefsWrapper.SetStringSecure("LoadingStageName", _StageName);
					GUILoadingScreen2.singleton.ActivateFadeIn();
				}
			}
		}
	}
}
