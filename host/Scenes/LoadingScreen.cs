using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The layer the loading screen is drawn on, by its own camera only.
	/// </summary>
	public const int LOADING_LAYER = 30;

	/// <summary>
	/// The scene between two others: LoadingTexts reads "LoadingStageName" and loads that scene (stages through
	/// GUIpanel) under the loading screen.
	/// </summary>
	[Scene("LoadingScreen")]
	public static void LoadingScreen()
	{
		MakeLoadingScreen();
		new GameObject("LoadingTexts").AddComponent<LoadingTexts>();
	}

	/// <summary>
	/// The loading screen (GUILoadingScreen2), kept across scenes once made: every scene that fades it in or out
	/// lays it out, and a scene entered with one already kept makes none. Far from the scenes' own objects, on
	/// LOADING_LAYER, with its own camera drawn over the others while it shows.
	/// </summary>
	public static void MakeLoadingScreen()
	{
		if (Object.FindObjectOfType(typeof(GUILoadingScreen2)) != null)
		{
			return;
		}
		GameObject goRoot = Make("GUILoadingScreen", null, new Vector3(0f, 1000f, 0f));
		goRoot.layer = LOADING_LAYER;
		GameObject goCamera = Make("LoadingCamera", goRoot, new Vector3(0f, 0f, -10f));
		Camera coCamera = goCamera.AddComponent<Camera>();
		coCamera.orthographic = true;
		coCamera.depth = 50f;
		coCamera.cullingMask = 1 << LOADING_LAYER;

		GameObject goScreen = MakeDrawn("Screen", goRoot, Vector3.zero);
		MakeDrawn("Background", goScreen, new Vector3(0f, 0f, 1f)).transform.localScale = new Vector3(6f, 10f, 1f);
		GameObject goBar = MakeDrawn("ProgressBar", goScreen, new Vector3(0f, -3f, 0f));
		MakeDrawn("ProgressBarFill", goBar, new Vector3(0f, 0f, -0.1f)).transform.localScale = new Vector3(4f, 0.3f, 1f);
		GameObject goTip = MakeDrawn("GameTip", goScreen, new Vector3(0f, -4f, 0f));
		goTip.AddComponent<TextMesh>();

		GUILoadingScreen2 coLoading = goRoot.AddComponent<GUILoadingScreen2>();
		coLoading._Screen = goScreen;
		coLoading._Background = goScreen.transform.FindChild("Background").gameObject;
		coLoading._ProgressBar = goBar;
		coLoading._Camera = coCamera;
		coLoading._StrGameTip = goTip.GetComponent<TextMesh>();
		coLoading._GameTips = new string[] { "ID_TIP_1", "ID_TIP_2", "ID_TIP_3", "ID_TIP_4", "ID_TIP_5" };
	}

	/// <summary>
	/// A drawn object with its own placeholder material, on its parent's layer.
	/// </summary>
	public static GameObject MakeDrawn(string strName, GameObject goParent, Vector3 vLocalPos)
	{
		GameObject go = Make(strName, goParent, vLocalPos);
		go.layer = goParent != null ? goParent.layer : 0;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		return go;
	}
}
