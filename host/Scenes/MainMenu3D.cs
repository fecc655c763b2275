using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The layer DialogManager hit-tests dialogs on (its _DialogLayer).
	/// </summary>
	public const int DIALOG_LAYER = 8;

	/// <summary>
	/// The layer of the Jellypedia's icons (DialogJellypedia's ray mask).
	/// </summary>
	public const int JELLYPEDIA_LAYER = 16;

	/// <summary>
	/// The main menu: a world the main camera glides through along RNS paths (from the title to the menu, to the
	/// credits on the right, to the help on the left), the menu's dialogs kept by DialogManager and reached by
	/// GameInput's taps, the Jellypedia wall pulled down by its line, and the loading screen for leaving.
	/// Each dialog's own collider (on DIALOG_LAYER) encloses its buttons, so DialogManager's ray meets it first.
	/// </summary>
	[Scene("MainMenu3D")]
	public static void MainMenu3D()
	{
		MakeLoadingScreen();

		GameObject goManager = new GameObject("DialogManager");
		DialogManager coManager = goManager.AddComponent<DialogManager>();
		goManager.AddComponent<GameInput>();

		// The main camera, moved by MainMenuCameraScript along the active path.
		GameObject goCamera = Make("Main Camera", null, new Vector3(0f, 2f, -10f));
		goCamera.tag = "MainCamera";
		Camera coCamera = goCamera.AddComponent<Camera>();
		coCamera.orthographic = true;
		coManager._Camera = coCamera;
		coManager._DialogLayer = DIALOG_LAYER;
		MainMenuCameraScript coCameraScript = goCamera.AddComponent<MainMenuCameraScript>();
		coCameraScript.Speed = 0.04f;
		coCameraScript._AnimMove = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		coCameraScript.PathToMain = MakePath("PathToMain", new Vector3(0f, 2f, -10f), new Vector3(0f, 0f, -10f), 6f, 5f);
		coCameraScript.PathToOptions = MakePath("PathToOptions", new Vector3(0f, 0f, -10f), new Vector3(0f, -20f, -10f), 5f, 5f);
		coCameraScript.PathToAbout = MakePath("PathToAbout", new Vector3(0f, 0f, -10f), new Vector3(20f, 0f, -10f), 5f, 5f);
		coCameraScript.PathToHelp = MakePath("PathToHelp", new Vector3(0f, 0f, -10f), new Vector3(-20f, 0f, -10f), 5f, 5f);
		GameObject goFromTitle = MakeDrawn("FromTitleScreen", null, new Vector3(0f, 0f, 2f));
		goFromTitle.SetActive(false);
		coCameraScript._FromTitleScreen = goFromTitle;

		DialogMainMenu coMain = MakeMainDialog(coCameraScript);
		MenuCreditsNorrivio coCredits = MakeCredits(coCameraScript);
		MenuHelp coHelp = MakeHelp(coCameraScript);
		DialogConfirm coConfirm = MakeConfirm();
		DialogJellypedia coJellypedia = MakeJellypedia(coCameraScript);
		DialogDownload coDownload = LayDownloadDialog(null, new Vector3(0f, 0f, -5f), DIALOG_LAYER, DOWNLOADABLE_STAGES);
		coManager._Dialogs = new TDialog[] { coMain, coCredits, coHelp, coConfirm, coJellypedia, coDownload };

		GameObject goMusic = new GameObject("Music");
		goMusic.AddComponent<AudioSource>().clip = new AudioClip("MenuMusic", 60f);
		goMusic.AddComponent<MusicManager>();

		LayConsole(null);
	}

	/// <summary>
	/// A camera path: two nodes, the camera's y angle 0, its orthographic size going from one value to the other.
	/// </summary>
	static RNS MakePath(string strName, Vector3 vFrom, Vector3 vTo, float fSizeFrom, float fSizeTo)
	{
		GameObject goPath = new GameObject(strName);
		Make("Node0", goPath, vFrom);
		Make("Node1", goPath, vTo);
		RNS coPath = goPath.AddComponent<RNS>();
		coPath._Angles = new float[] { 0f, 0f };
		coPath._Ortographic = new float[] { fSizeFrom, fSizeTo };
		return coPath;
	}

	/// <summary>
	/// A dialog's object on DIALOG_LAYER, with a collider deep enough to hold its buttons.
	/// </summary>
	static GameObject MakeDialogObject(string strName, Vector3 vPos, Vector3 vSize)
	{
		GameObject go = Make(strName, null, vPos);
		go.layer = DIALOG_LAYER;
		go.AddComponent<BoxCollider>().size = vSize;
		return go;
	}

	static GameObject MakeMenuButton(string strName, GameObject goParent, Vector3 vLocalPos)
	{
		GameObject go = MakeButton(strName, goParent, vLocalPos, new Vector3(2.4f, 0.6f, 0.1f));
		go.AddComponent<AudioSource>().clip = new AudioClip("SfxPress", 0.3f);
		return go;
	}

	/// <summary>
	/// A button that glows when pressed (its "plane_xy_GLOW" child).
	/// </summary>
	static GameObject MakeGlowButton(string strName, GameObject goParent, Vector3 vLocalPos)
	{
		GameObject go = MakeMenuButton(strName, goParent, vLocalPos);
		MakeDrawn("plane_xy_GLOW", go, new Vector3(0f, 0f, 0.05f)).AddComponent<FadeInOutItem>();
		return go;
	}

	static DialogMainMenu MakeMainDialog(MainMenuCameraScript coCameraScript)
	{
		GameObject goMain = MakeDialogObject("DialogMain", Vector3.zero, new Vector3(6f, 10f, 2f));
		DialogMainMenu coMain = goMain.AddComponent<DialogMainMenu>();
		coMain._CameraScript = coCameraScript;
		coMain._StartGameButton = MakeGlowButton("1.Start Game", goMain, new Vector3(0f, 3.2f, 0f));
		coMain._BtnHiScore = MakeGlowButton("2.HiScore", goMain, new Vector3(0f, 2.4f, 0f));
		coMain._GCRank = MakeText("GCRank", coMain._BtnHiScore, new Vector3(1.6f, 0f, 0f), "");
		coMain._BtnCredits = MakeGlowButton("3.Credits", goMain, new Vector3(0f, 1.6f, 0f));
		MakeGlowButton("4.Help", goMain, new Vector3(0f, 0.8f, 0f));
		coMain._BtnMoreGames = MakeMenuButton("5.More Games", goMain, new Vector3(0f, 0f, 0f));
		GameObject goProgress = MakeMenuButton("7.GameProgress", goMain, new Vector3(0f, -0.8f, 0f));
		coMain._GameProgress = MakeText("GameProgressLabel", goProgress, new Vector3(1.6f, 0f, 0f), "");
		coMain._BtnAchievements = MakeMenuButton("8. Achievements", goMain, new Vector3(0f, -1.6f, 0f));
		coMain._BtnExitGame = MakeMenuButton("9.Exit (Mac)", goMain, new Vector3(0f, -2.4f, 0f));
		coMain._BtnNews = MakeMenuButton("10.News", goMain, new Vector3(0f, -3.2f, 0f));
		MakeMenuButton("6.IDcopyright", goMain, new Vector3(1.4f, -4.3f, 0f)).transform.localScale = new Vector3(0.5f, 1f, 1f);
		coMain._BtnLogIn = MakeMenuButton("BtnLogIn", goMain, new Vector3(-1.4f, -4.3f, 0f));
		coMain._BtnLogIn.transform.localScale = new Vector3(0.5f, 1f, 1f);
		coMain._BtnLogOut = MakeMenuButton("BtnLogOut", goMain, new Vector3(-1.4f, -4.3f, 0f));
		coMain._BtnLogOut.transform.localScale = new Vector3(0.5f, 1f, 1f);
		return coMain;
	}

	/// <summary>
	/// The credits, to the right of the menu: the text scrolls up by itself (KineticScroll moves it along its up).
	/// </summary>
	static MenuCreditsNorrivio MakeCredits(MainMenuCameraScript coCameraScript)
	{
		GameObject goAbout = MakeDialogObject("DialogAbout", new Vector3(20f, 0f, 0f), new Vector3(6f, 10f, 2f));
		MenuCreditsNorrivio coCredits = goAbout.AddComponent<MenuCreditsNorrivio>();
		KineticScroll coScroll = goAbout.GetComponent<KineticScroll>();
		coScroll.Target = MakeText("CreditsText", goAbout, new Vector3(0f, -4f, 0.5f), "Credits").transform;
		coScroll.MaxScroll = 8f;
		coScroll.Friction = 2f;
		coScroll.Sensetivity = 1f;
		coScroll.ReturnSpeed = 3f;
		coCredits._Scroll = coScroll;
		coCredits._KineticScroll = coScroll;
		coCredits.AutoScrollSpeed = 0.5f;
		coCredits._CameraScrypt = coCameraScript;
		coCredits._ButtonGoBack = MakeMenuButton("CreditsBack", goAbout, new Vector3(-2f, 4.3f, 0f));
		coCredits._ButtonGoBack.transform.localScale = new Vector3(0.4f, 1f, 1f);
		coCredits._ArrowBack = coCredits._ButtonGoBack.AddComponent<ArrowFlasher>();
		coCredits._ArrowBack._Renderer = coCredits._ButtonGoBack.GetComponent<MeshRenderer>();
		coCredits._Emitter = Make("CreditsParticles", goAbout, new Vector3(0f, 5f, 0f)).AddComponent<ParticleEmitter>();
		coCredits._MoveTexture = MakeDrawn("CreditsBackground", goAbout, new Vector3(0f, 0f, 0.9f)).AddComponent<MoveTextureC>();
		return coCredits;
	}

	/// <summary>
	/// The help gallery, to the left of the menu: pages side by side, paged by NextImg/PrevImg or a drag, the
	/// page number shown, the cloud-save toggle.
	/// </summary>
	static MenuHelp MakeHelp(MainMenuCameraScript coCameraScript)
	{
		GameObject goHelp = MakeDialogObject("DialogHelp", new Vector3(-20f, 0f, 0f), new Vector3(6f, 10f, 2f));
		goHelp.AddComponent<AudioSource>().clip = new AudioClip("SfxNextPrev", 0.2f);
		MenuHelp coHelp = goHelp.AddComponent<MenuHelp>();
		coHelp._CameraScript = coCameraScript;
		coHelp._SfxNextPrev = goHelp.GetComponent<AudioSource>();
		coHelp.DistanceBtwPictures = 6f;
		coHelp.HelpImages = new GameObject[4];
		for (int i = 0; i < coHelp.HelpImages.Length; i++)
		{
			coHelp.HelpImages[i] = MakeDrawn("HelpImage" + (i + 1), goHelp, new Vector3(0f, 0.5f, 0.5f));
			coHelp.HelpImages[i].transform.localScale = new Vector3(5f, 6f, 1f);
		}
		coHelp._PageNumber = MakeText("PageNumber", goHelp, new Vector3(0f, -3.2f, 0f), "");
		GameObject goBack = MakeMenuButton("GoBack", goHelp, new Vector3(-2f, 4.3f, 0f));
		goBack.transform.localScale = new Vector3(0.4f, 1f, 1f);
		coHelp._ArrowBack = goBack.AddComponent<ArrowFlasher>();
		coHelp._ArrowBack._Renderer = goBack.GetComponent<MeshRenderer>();
		MakeButton("NextImg", goHelp, new Vector3(2.4f, -3.2f, 0f), new Vector3(1f, 1f, 0.1f));
		MakeButton("PrevImg", goHelp, new Vector3(-2.4f, -3.2f, 0f), new Vector3(1f, 1f, 0.1f));
		MakeDrawn("EyeOfTheBird", goHelp, new Vector3(0f, 4.3f, 0f)).AddComponent<MenuMonsterEye>();
		GameObject goCloud = MakeButton("11.Cloud", goHelp, new Vector3(2f, 4.3f, 0f), new Vector3(1f, 0.8f, 0.1f));
		coHelp._BtnCloudEnabled = MakeDrawn("CloudEnabled", goCloud, Vector3.zero);
		coHelp._BtnCloudDisabled = MakeDrawn("CloudDisabled", goCloud, Vector3.zero);
		return coHelp;
	}

	/// <summary>
	/// The modal yes/no prompt, in front of the menu, scaling in and out.
	/// </summary>
	static DialogConfirm MakeConfirm()
	{
		GameObject goConfirm = MakeDialogObject("DialogConfirm", new Vector3(0f, 0f, -5f), new Vector3(5f, 3f, 1f));
		DialogScaleInOut coScale = goConfirm.AddComponent<DialogScaleInOut>();
		coScale._FadeInOutTime = 0.3f;
		DialogConfirm coConfirm = goConfirm.AddComponent<DialogConfirm>();
		coConfirm._DialogInOut = coScale;
		coConfirm._IsModal = true;
		coConfirm._TextRestart = MakeText("TextRestart", goConfirm, new Vector3(0f, 0.6f, 0f), "Restart the stage?");
		coConfirm._TextQuit = MakeText("TextQuit", goConfirm, new Vector3(0f, 0.6f, 0f), "Quit the game?");
		coConfirm._TextNeedHelp = MakeText("TextNeedHelp", goConfirm, new Vector3(0f, 0.6f, 0f), "Need help?");
		MakeButton("YES", goConfirm, new Vector3(-1.2f, -0.7f, 0f), new Vector3(1.6f, 0.8f, 0.1f));
		MakeButton("NO", goConfirm, new Vector3(1.2f, -0.7f, 0f), new Vector3(1.6f, 0.8f, 0.1f));
		return coConfirm;
	}

	/// <summary>
	/// The Jellypedia: the line at the menu's right edge pulls the wall of icons down over the menu (and back up);
	/// an unlocked icon (its cover renderer off) opens its page. Icons are named as the stage unlocks name them.
	/// The dialog's own collider lies in front of the menu's, so taps on the wall reach it, not the menu.
	/// </summary>
	static DialogJellypedia MakeJellypedia(MainMenuCameraScript coCameraScript)
	{
		string[] vIcons = {
			"Icon0_TowRed", "Icon1_TowRB", "Icon2_MonRN", "Icon3_BonSlow", "Icon4_TowSlow", "Icon5_TowBlue",
			"Icon6_MonRF", "Icon7_BonGold", "Icon8_BonUpgrade", "Icon9_MonRS", "Icon10_TowTesla", "Icon11_TowTwin",
			"Icon12_BonTornado", "Icon13_BonCloudillac", "Icon14_BonEarthquake", "Icon15_BonMeteors", "Icon16_BonBuka",
			"Icon17_MonBS", "Icon18_MonBF", "Icon19_MonBN", "Icon20_TowLaser", "Icon21_TowGen", "Icon22_TowBrain",
			"Icon23_TowPig" };
		GameObject goRoot = MakeDialogObject("DialogJellypedia", new Vector3(0f, 0f, -3f), new Vector3(6f, 10f, 0.5f));

		GameObject goLine = MakeButton("Line", goRoot, new Vector3(2.8f, 3.5f, -1f), new Vector3(0.3f, 3f, 0.1f));
		goLine.layer = 0;
		DialogMoveFromTo coLineMove = goLine.AddComponent<DialogMoveFromTo>();
		coLineMove._PositionTo = goLine.transform.position;
		coLineMove._PositionFrom = goLine.transform.position + new Vector3(0f, 4f, 0f);
		coLineMove._Anim = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		coLineMove._HideOnAwake = false;
		goLine.AddComponent<Animation>().AddClip("sznurek_pull", 0.5f);
		coCameraScript._JellypediaLine = coLineMove;

		GameObject goWall = MakeDrawn("Wall", goRoot, new Vector3(0f, 0f, -0.5f));
		DialogMoveFromToLinear coWallMove = goWall.AddComponent<DialogMoveFromToLinear>();
		coWallMove._PositionTo = goWall.transform.position;
		coWallMove._PositionFrom = goWall.transform.position + new Vector3(0f, 11f, 0f);
		coWallMove._Anim = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		GameObject goPages = Make("Pages", goRoot, Vector3.zero);
		GameObject goHL = MakeDrawn("HL", goRoot, new Vector3(0f, 0f, -0.8f));
		goHL.SetActive(false);

		DialogJellypedia coJellypedia = goRoot.AddComponent<DialogJellypedia>();
		coJellypedia._DialogInOut = coWallMove;
		coJellypedia._Line = goLine.GetComponent<Collider>();
		coJellypedia._LineMoveFromTo = coLineMove;
		coJellypedia._LineAnimation = goLine.animation;
		coJellypedia._Wall = goWall;
		coJellypedia._WallMoveFromTo = coWallMove;
		coJellypedia._Pages = goPages;
		coJellypedia._HL = goHL;
		coJellypedia._MainMenu = coCameraScript;
		coJellypedia._Icons = new DialogJellypedia.JellypediaData[vIcons.Length];
		for (int i = 0; i < vIcons.Length; i++)
		{
			GameObject goIcon = MakeButton(vIcons[i], goWall, new Vector3(-2.1f + (i % 4) * 1.4f, 3.5f - (i / 4) * 1.2f, -0.2f), new Vector3(1f, 1f, 0.1f));
			goIcon.layer = JELLYPEDIA_LAYER;
			goIcon.tag = "GUIButton";
			GameObject goPage = MakeDrawn("Page" + vIcons[i].Substring(4), goPages, new Vector3(0f, -3.8f, -0.3f));
			goPage.transform.localScale = new Vector3(5f, 2f, 1f);
			DialogScaleInOut coPage = goPage.AddComponent<DialogScaleInOut>();
			coPage._FadeInOutTime = 0.3f;
			coJellypedia._Icons[i] = new DialogJellypedia.JellypediaData();
			coJellypedia._Icons[i]._Icon = goIcon;
			coJellypedia._Icons[i]._Page = coPage;
		}
		return coJellypedia;
	}
}
