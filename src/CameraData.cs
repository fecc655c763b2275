/*
 * Makes the screen orientation follow the device. Start keeps the screen from sleeping, forces
 * portrait and stores portrait as both current values. Update then watches Input.deviceOrientation
 * and, when it changes, maps it to a screen orientation and applies it through Updateorientation.
 * Face-up, face-down and unknown device orientations are stored but keep the previous screen
 * orientation.
 */
using UnityEngine;

/// <summary>
/// Odpowiada za zmienianie orientacji ekranu w zależności od orientacji urządzenia.
/// </summary>
public class CameraData : MonoBehaviour {

    [HideInInspector] public DeviceOrientation m_eDeviceCurrOrientation = DeviceOrientation.Portrait;	// Aktualna orientacja urządzenia.
    public ScreenOrientation m_eScreenCurrOrientation = ScreenOrientation.Portrait;	// Aktualna orientacja ekranu.
	
    public Camera _Camera;													// Kamera używana w grze.
	
	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        Screen.orientation = ScreenOrientation.Portrait;
        m_eScreenCurrOrientation = ScreenOrientation.Portrait;
        m_eDeviceCurrOrientation = DeviceOrientation.Portrait;
        Updateorientation();
	}
	
	// Update is called once per frame
	void Update () 
    {
		// While button 0 or a touch is held, the rotation waits. The stored device orientation is
		// only updated inside this block, so it still differs from the device after release and is
		// picked up on that frame.
		if(m_eDeviceCurrOrientation != Input.deviceOrientation && !Input.GetMouseButton(0)) 
        {
			m_eDeviceCurrOrientation = Input.deviceOrientation;
			switch(m_eDeviceCurrOrientation)
			{
                case DeviceOrientation.LandscapeLeft: m_eScreenCurrOrientation = ScreenOrientation.LandscapeLeft; break;
                case DeviceOrientation.LandscapeRight: m_eScreenCurrOrientation = ScreenOrientation.LandscapeRight; break;
                case DeviceOrientation.PortraitUpsideDown: m_eScreenCurrOrientation = ScreenOrientation.PortraitUpsideDown; break;
                case DeviceOrientation.Portrait: m_eScreenCurrOrientation = ScreenOrientation.Portrait; break;
			}
			Updateorientation();
	    }
	}
    
    /*!< \brief Zmienia aktualna orientację ekranu na orientację urządzenia. */
    private void Updateorientation()
    {
        switch (m_eScreenCurrOrientation)
        {
            case ScreenOrientation.LandscapeLeft: Screen.orientation = ScreenOrientation.LandscapeLeft; break;
            case ScreenOrientation.LandscapeRight: Screen.orientation = ScreenOrientation.LandscapeRight; break;
            case ScreenOrientation.PortraitUpsideDown: Screen.orientation = ScreenOrientation.PortraitUpsideDown; break;
            case ScreenOrientation.Portrait: Screen.orientation = ScreenOrientation.Portrait; break;
            // Only reached for values other than the four set above, such as auto-rotation, which
            // fall back to landscape right.
            default: Screen.orientation = ScreenOrientation.LandscapeRight; break;
        }
    }
}
