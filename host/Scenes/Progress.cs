using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// A camera rig that stays where it is: MainMenuCameraScript on the main camera, with paths of one spot. It fades the
	/// loading screen out when the scene starts, which no other script of these screens does.
	/// </summary>
	static GameObject MakeStillCamera(Vector3 vPos, float fOrthographicSize)
	{
		GameObject goCamera = new GameObject("Main Camera");
		goCamera.tag = "MainCamera";
		goCamera.transform.position = vPos;
		Camera coCamera = goCamera.AddComponent<Camera>();
		coCamera.orthographic = true;
		coCamera.orthographicSize = fOrthographicSize;
		coCamera.cullingMask = 1 << 0;
		RNS coPath = MakePath("CameraPath", vPos, vPos, fOrthographicSize, fOrthographicSize);
		MainMenuCameraScript coRig = goCamera.AddComponent<MainMenuCameraScript>();
		coRig.PathToMain = coPath;
		coRig.PathToOptions = coPath;
		coRig.PathToAbout = coPath;
		coRig.PathToHelp = coPath;
		coRig._AnimMove = AnimationCurve.Linear(0, 0, 1, 1);
		return goCamera;
	}

	/// <summary>
	/// The Progress screen, shown after a stage that found new gems or from the main menu; its Back button goes to the
	/// planet or the main menu as ProgressMainMenu says.
	/// </summary>
	[Scene("Progress")]
	public static void Progress()
	{
		MakeLoadingScreen();
		MakeStillCamera(new Vector3(0, 0, -10), 4.0f);
		GameObject goScreen = new GameObject("ProgressScreen");
		MakeDrawn("ProgressBackground", goScreen, new Vector3(0, 0, 1));
		MakeDrawn("ProgressTitle", goScreen, new Vector3(0, 3.2f, 0));
		GameObject goBack = MakeButton("BtnProgressBack", goScreen, new Vector3(-1.8f, -3.4f, 0), new Vector3(0.8f, 0.5f, 0.1f));
		goBack.AddComponent<GUIBtnProgressBack>()._Collider = goBack.collider;
	}
}
