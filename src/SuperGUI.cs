/*
 * In Awake, takes the Camera of _uiCameraHolder, when one is assigned, and enables it; without a
 * holder nothing happens.
 */
using UnityEngine;
 

[AddComponentMenu("Scripts/GUI/SuperGUI")]
public class SuperGUI : MonoBehaviour
{	
	public const int MAX_UI_LAYERS = 10; 
	
	Camera			_uiCamera = null;
	public GameObject	_uiCameraHolder = null;
	
	float			_xOffset = 0.0f;
	float			_yOffset = 0.0f;
	
	Vector2			_screenResolution;
	
	public int DrawDepth = 100;
	
	//	Called on application load
	void Awake()
	{
		if(_uiCameraHolder)
		{
			_uiCamera = _uiCameraHolder.camera;
			_uiCamera.enabled = true;
		}
	}
}
