/*
 * Startup component that caps the frame rate at 60 in Awake. It then allocates 8192 one-kilobyte
 * arrays, 8 MiB in all, drops them and forces a garbage collection. Next it attaches the Android
 * game-services and cloud components to its own GameObject and keeps that object across scene
 * loads. It also exposes a static internet-reachability check.
 */
using UnityEngine;
using System.Xml.XPath;
using System;

public class SystemManager : MonoBehaviour
{
	#region Event Handler
	/// <summary>
	/// Occurs when event screen orientation changed.
	/// When the screen changed rotation
	/// </summary>
	public static event Action<ScreenOrientation> EventScreenOrientationChanged;
	#endregion
	
	#region Unity Callbacks
	private void Awake()
	{
		Application.targetFrameRate=60;
		
		int N_ALOCATION = 1024*8;
		object[] tmp = new object[N_ALOCATION];
		for (int i = 0; i < N_ALOCATION; i++)
		{
			tmp[i] = new byte[1024];
		}
		
		tmp = null;
		
		System.GC.Collect();
		
		gameObject.AddComponent<IDGameCenterWrapperAndroid>();
		gameObject.AddComponent<IDCloudManagerAndroid>();
		DontDestroyOnLoad(gameObject);
	}
	
	private void Start()
	{
		
	}
	#endregion
	
	#region Properties
	public static bool IsInternetConnection
	{
		get{
			// Any reachability other than NotReachable counts as connected, carrier data included.
			return Application.internetReachability!=NetworkReachability.NotReachable;
		}
	}
	#endregion
	
	#region Methods
	#region General
	public static bool IsMinOSVersion(float fMinOSVersion)
	{
		return false;
	}
	#endregion
	#endregion
}
