using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Where the GUI panel lies, away from the stage's map; stages place their own GUI-drawn texts from it.
	/// </summary>
	public static readonly Vector3 GUI_ORIGIN = new Vector3(1000, 0, 0);

	/// <summary>
	/// The GUI panel's dialogs lie on their own layer, apart from the HUD buttons (layer 8), so that the
	/// dialog manager's ray finds only dialogs; the GUI camera draws both.
	/// </summary>
	public const int GUI_DIALOG_LAYER = 9;

	/// <summary>
	/// The GUI of a stage, loaded before the stage itself: the GUI camera (drawing the HUD's layer 8 and the dialogs' layer), the input,
	/// the dialogs (pause, tutorial, timer, confirm, advisor, and the end dialog through the hook) and
	/// the HUD buttons and texts. GUICamera then loads the stage named by LoadingStageName.
	/// </summary>
	[Scene("GUIpanel")]
	public static void GUIpanel()
	{
		MakeLoadingScreen();
		GameObject goRoot = new GameObject("GUIpanel");
		goRoot.layer = 8;
		goRoot.transform.position = GUI_ORIGIN;
		Camera coCamera = goRoot.AddComponent<Camera>();
		coCamera.orthographic = true;
		coCamera.orthographicSize = 240;
		coCamera.nearClipPlane = 1;
		coCamera.farClipPlane = 100;
		coCamera.depth = 1;
		coCamera.cullingMask = (1 << 8) | (1 << GUI_DIALOG_LAYER);
		GUICamera coGUI = goRoot.AddComponent<GUICamera>();
		coGUI._GUICamera = coCamera;
		goRoot.AddComponent<GameInput>();
		Make("GameplayInput", goRoot, Vector3.zero).AddComponent<GameplayInput>();

		GameObject goDialogs = Make("DialogManager", goRoot, Vector3.zero);
		goDialogs.layer = 8;
		DialogManager coDialogs = goDialogs.AddComponent<DialogManager>();
		coDialogs._Camera = coCamera;
		coDialogs._DialogLayer = GUI_DIALOG_LAYER;
		coGUI._DialogManager = coDialogs;

		GameObject goDarken = Make("Darken", goRoot, new Vector3(0, 0, 40));
		goDarken.layer = 8;
		goDarken.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		goDarken.transform.localScale = new Vector3(300, 500, 1);
		DialogFadeInOut coDarken = goDarken.AddComponent<DialogFadeInOut>();
		coDarken._Renderers = new MeshRenderer[] { goDarken.GetComponent<MeshRenderer>() };
		coDarken._MaxBlend = 0.5f;
		coGUI._Darken = coDarken;

		// Dialogs: each one's own collider lies nearest the camera, so the dialog manager finds the
		// dialog; its buttons lie behind, each hit on its own.
		DialogPauseMenu coPause = MakeDialog<DialogPauseMenu>("DialogPauseMenu", goRoot, 10, new Vector3(220, 260, 1));
		MakeButton("ButtonResume", coPause.gameObject, new Vector3(0, 70, 1), new Vector3(160, 50, 1));
		MakeButton("ButtonRestart", coPause.gameObject, new Vector3(0, 0, 1), new Vector3(160, 50, 1));
		MakeButton("ButtonQuit", coPause.gameObject, new Vector3(0, -70, 1), new Vector3(160, 50, 1));
		coGUI._GODialogPause = coPause;

		DialogTutorial coTutorial = MakeDialog<DialogTutorial>("DialogTutorial", goRoot, 8, new Vector3(260, 360, 1));
		List<GameObject> vPages = new List<GameObject>();
		foreach (MenuHelp.EUnlockHelp eHelp in Enum.GetValues(typeof(MenuHelp.EUnlockHelp)))
		{
			if (eHelp != MenuHelp.EUnlockHelp.HELP_UNLOCK_NOTHING)
			{
				vPages.Add(MakeText("Page" + eHelp, coTutorial.gameObject, new Vector3(0, 40, 1), eHelp.ToString()).gameObject);
			}
		}
		coTutorial._Pages = vPages.ToArray();
		MakeButton("ButtonOk", coTutorial.gameObject, new Vector3(0, -140, 1), new Vector3(120, 50, 1));
		coGUI._GODialogTutorial = coTutorial;

		DialogTimer coTimer = MakeDialog<DialogTimer>("DialogTimer", goRoot, 9, new Vector3(100, 40, 1));
		MakeText("TextTimer", coTimer.gameObject, new Vector3(0, 0, 1), "");
		coGUI._CODialogTimer = coTimer;

		DialogConfirm coConfirm = MakeDialog<DialogConfirm>("DialogConfirm", goRoot, 5, new Vector3(220, 160, 1));
		coConfirm._IsModal = true;
		coConfirm._TextRestart = MakeText("TextRestart", coConfirm.gameObject, new Vector3(0, 40, 1), "Restart the stage?");
		coConfirm._TextQuit = MakeText("TextQuit", coConfirm.gameObject, new Vector3(0, 40, 1), "Quit the stage?");
		coConfirm._TextNeedHelp = MakeText("TextNeedHelp", coConfirm.gameObject, new Vector3(0, 40, 1), "Need help?");
		MakeButton("YES", coConfirm.gameObject, new Vector3(-55, -40, 1), new Vector3(90, 50, 1));
		MakeButton("NO", coConfirm.gameObject, new Vector3(55, -40, 1), new Vector3(90, 50, 1));
		coGUI._CODialogConfirm = coConfirm;

		DialogGeneral coGeneral = MakeDialog<DialogGeneral>("DialogGeneral", goRoot, 9, new Vector3(260, 120, 1));
		coGeneral.transform.localPosition = new Vector3(0, -150, 9);
		coGeneral._WindowCollider = coGeneral.collider;
		coGeneral._AnimGeneral = coGeneral.gameObject.AddComponent<Animation>();
		coGeneral._AnimGeneral.AddClip("GuiGenTalk", 1f);
		coGeneral._AnimGeneral.AddClip("GuiGenWow", 1f);
		GameObject goText = Make("Text", coGeneral.gameObject, new Vector3(0, 0, 1));
		goText.layer = GUI_DIALOG_LAYER;
		coGeneral._Text = goText.AddComponent<TextMesh>();
		coGeneral._TextScaleInOut = goText.AddComponent<DialogScaleInOut>();
		coGeneral._ButtonOk = MakeButton("ButtonOk", coGeneral.gameObject, new Vector3(100, -40, 2), Vector3.zero).GetComponent<MeshRenderer>();
		coGUI._CODialogGeneral = coGeneral;

		// HUD: the buttons GUICamera sends EvClick to are tagged GUIButton.
		GameObject goPause = MakeHudButton("GUIButtonPause", goRoot, new Vector3(119, 215, 20));
		coGUI._BtnPause = goPause.AddComponent<GUIButtonPause>();
		coGUI._GOBtnPause = goPause;

		GameObject goFast = MakeHudButton("GUIButtonFastForward", goRoot, new Vector3(-119, 215, 20));
		FastGUITextureC coFastTexture = goFast.AddComponent<FastGUITextureC>();
		coFastTexture.Wymiary = new Vector2(50, 50);
		coFastTexture.Zaczepienie = FastGUITextureC.eZaczepienie.Center;
		coFastTexture.UvStart = new Vector2(0.5f, 0);
		coFastTexture.UvEnd = new Vector2(1, 0.5f);
		GUIButtonFastForward coFast = goFast.AddComponent<GUIButtonFastForward>();
		coFast._Renderer = goFast.GetComponent<MeshRenderer>();
		coFast._UvStartNormalSpeed = new Vector2(0, 0);
		coFast._UvEndNormalSpeed = new Vector2(0.5f, 0.5f);
		coGUI._BtnFastForward = coFast;

		GameObject goPlay = MakeHudButton("GUIButtonPlay", goRoot, new Vector3(-60, 215, 20));
		GUIButtonPlay coPlay = goPlay.AddComponent<GUIButtonPlay>();
		coPlay._Renderer = goPlay.GetComponent<MeshRenderer>();
		coGUI._BtnSpeedUp = coPlay;

		// The button is added before its scaling, which hides it at once: it keeps its full size.
		GameObject goNewMonster = MakeHudButton("GUIButtonNewMonster", goRoot, new Vector3(-110, 140, 20));
		GUIButtonNewMonster coNewMonster = goNewMonster.AddComponent<GUIButtonNewMonster>();
		coNewMonster._InOut = goNewMonster.AddComponent<DialogScaleInOut>();
		coGUI._ButtonNewEnemy = coNewMonster;

		MakeText("TextMoney", goRoot, new Vector3(10, 215, 20), "");
		MakeText("TextLife", goRoot, new Vector3(60, 215, 20), "");

		GameObject goIcons = Make("TowerIcons", goRoot, new Vector3(0, -210, 20));
		goIcons.layer = 8;
		coGUI._TowerIcons = goIcons;

		LayTowerBar(goRoot, coGUI);
		LayStageDialogs(goRoot, coGUI);

		List<TDialog> vDialogs = new List<TDialog>(new TDialog[] { coPause, coTutorial, coTimer, coConfirm, coGeneral });
		if (coGUI._CODialogEndGame != null)
		{
			vDialogs.Add(coGUI._CODialogEndGame);
		}
		if (coDialogs._Dialogs != null)
		{
			vDialogs.AddRange(coDialogs._Dialogs);
		}
		coDialogs._Dialogs = vDialogs.ToArray();
	}

	/// <summary>
	/// A dialog of the GUI panel at depth z, shown and hidden by scaling; its own collider covers it.
	/// </summary>
	static T MakeDialog<T>(string strName, GameObject goRoot, float z, Vector3 vSize) where T : TDialog
	{
		GameObject go = Make(strName, goRoot, new Vector3(0, 0, z));
		go.layer = GUI_DIALOG_LAYER;
		go.AddComponent<BoxCollider>().size = vSize;
		DialogScaleInOut coInOut = go.AddComponent<DialogScaleInOut>();
		coInOut._FadeInOutTime = 0.3f;
		T coDialog = go.AddComponent<T>();
		coDialog._DialogInOut = coInOut;
		return coDialog;
	}

	static GameObject MakeHudButton(string strName, GameObject goRoot, Vector3 vLocalPos)
	{
		GameObject go = MakeButton(strName, goRoot, vLocalPos, new Vector3(50, 50, 1));
		go.tag = "GUIButton";
		go.AddComponent<AudioSource>().clip = new AudioClip(strName, 0.2f);
		return go;
	}
}
