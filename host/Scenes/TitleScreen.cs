using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The first scene: the system objects kept for the whole run, the save set-up, the title splash and the
	/// expansion-file check that leads on to the main menu.
	/// </summary>
	[Scene("TitleScreen")]
	public static void TitleScreen()
	{
		GameObject goSystem = new GameObject("SystemManager");
		goSystem.AddComponent<SystemManager>();
		goSystem.AddComponent<InitSaveGame>();
		goSystem.AddComponent<CameraData>();

		GameObject goCamera = new GameObject("Main Camera");
		goCamera.tag = "MainCamera";
		goCamera.AddComponent<Camera>().orthographic = true;

		GameObject goTitle = new GameObject("TitleScreen");
		GUITexture coTexture = goTitle.AddComponent<GUITexture>();
		DownloadObbExample coObb = goTitle.AddComponent<DownloadObbExample>();
		coObb.enabled = false;
		TitileScreen coTitle = goTitle.AddComponent<TitileScreen>();
		coTitle._GUITexture = coTexture;
		coTitle._DownloadObb = coObb;
		coTitle.TitleImages = new Texture[] { new Texture2D(480, 480) };
	}
}
