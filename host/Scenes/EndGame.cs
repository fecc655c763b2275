using UnityEngine;

public static partial class Scenes
{
	static readonly string[] ms_EndGameCredits =
	{
		"The End", "Thank you for playing!", "", "Game design", "Programming", "Graphics", "Music and sound", "Testing",
	};

	/// <summary>
	/// The ending, reached from the planet once every stage and gem is done: the closing picture and the credits
	/// scrolling by themselves (or by drag), and a button back to the main menu.
	/// </summary>
	[Scene("EndGame")]
	public static void EndGame()
	{
		MakeLoadingScreen();
		MakeStillCamera(new Vector3(0, 0, -10), 4.0f);
		GameObject goEnding = new GameObject("Ending");
		MakeDrawn("EndingPicture", goEnding, new Vector3(0, 0, 2));

		GameObject goCredits = Make("EndGameCredits", goEnding, Vector3.zero);
		goCredits.AddComponent<BoxCollider>().size = new Vector3(4.8f, 8.0f, 0.1f);
		GameObject goText = Make("CreditsText", goCredits, new Vector3(0, -4.0f, 0));
		for (int i = 0; i < ms_EndGameCredits.Length; i++)
		{
			MakeText("Credits" + i, goText, new Vector3(0, -0.5f * i, 0), ms_EndGameCredits[i]);
		}
		EndGameCredits coCredits = goCredits.AddComponent<EndGameCredits>();
		KineticScroll coScroll = goCredits.GetComponent<KineticScroll>();
		coScroll.Target = goText.transform;
		coScroll.MaxScroll = 8.0f + 0.5f * ms_EndGameCredits.Length;
		coScroll.Friction = 2.0f;
		coScroll.Sensetivity = 8.0f;
		coScroll.ReturnSpeed = 4.0f;
		coCredits._Scroll = coScroll;
		coCredits.AutoScrollSpeed = 0.5f;

		GameObject goBack = MakeButton("BtnBack", goEnding, new Vector3(-1.8f, -3.4f, -0.5f), new Vector3(0.8f, 0.5f, 0.1f));
		GUIBtnLoadScene coBack = goBack.AddComponent<GUIBtnLoadScene>();
		coBack._StageName = "MainMenu3D";
		coBack._Collider = goBack.collider;
	}
}
