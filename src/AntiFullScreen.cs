using UnityEngine;

public class AntiFullScreen : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Destroy takes effect only at frame end, so DontDestroyOnLoad still runs on the object
		// that is being removed.
		if(Application.platform != RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
			Destroy (gameObject);

		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Fullscreen is undone every frame, so a user toggling it is reverted at once.
		if(Screen.fullScreen)
		{
			Screen.fullScreen = false;
		}
	}
}
