/*
 * Lays out the planet's stage-selection scene in code. Planeta builds the cameras, a disabled
 * holder of templates, the planet with one stage icon per row of ms_PlanetStages, and the GUI
 * children of the main camera, then hands the pieces to StageSelector, PlanetIconManager and the
 * other screen components. AddClips and ClipEvents work as a pair: AddClips fills ClipEvents'
 * three parallel arrays and sizes each clip so its event time falls inside it, and ClipEvents
 * checks those times every frame. Sfx and MakeFade are small builders used throughout.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Stands in for the events of an Animation's clips, which the engine stand-in does not send: when a playing clip of
	/// this object's Animation passes an event's time, the event's message goes to _Target (this object when none).
	/// </summary>
	public class ClipEvents : MonoBehaviour
	{
		/// <summary>
		/// Receives the messages. When this is null, they go to this object; AddClips passes null
		/// for stories and panels, so those handle their own end-of-clip messages.
		/// </summary>
		public GameObject _Target;
		/// <summary>
		/// _Clips, _Times and _Messages are parallel arrays that AddClips fills to the same length;
		/// entry i means "when clip _Clips[i] passes _Times[i], send _Messages[i]".
		/// </summary>
		public string[] _Clips;
		public float[] _Times;
		public string[] _Messages;

		/// <summary>
		/// The time each clip had on the previous Update, one entry per event, so an event fires on
		/// the frame its time is crossed rather than on every frame after it.
		/// </summary>
		float[] m_fLast;

		void Update()
		{
			// Sized on the first Update, by which time AddClips has filled _Clips.
			if (m_fLast == null)
			{
				m_fLast = new float[_Clips.Length];
				// Each entry starts at -1, below any event time, so an event at time 0 can also
				// fire on the first frame its clip plays.
				for (int i = 0; i < m_fLast.Length; i++)
					m_fLast[i] = -1.0f;
			}
			for (int i = 0; i < _Clips.Length; i++)
			{
				AnimationState coState = animation[_Clips[i]];
				float fTime = coState.time;
				// An event fires only while its clip is enabled and its time moves from below the
				// event time to at or past it. Because m_fLast is updated every frame even when
				// nothing fires, the event fires again only after the clip's time has dropped back
				// below the event time.
				bool bPassed = coState.enabled && m_fLast[i] < _Times[i] && fTime >= _Times[i];
				m_fLast[i] = fTime;
				if (bPassed)
					(_Target ? _Target : gameObject).SendMessage(_Messages[i]);
			}
		}
	}

	/// <summary>
	/// An Animation with clips that hold at their end, and the events that the clips send.
	/// </summary>
	static void AddClips(GameObject go, GameObject goTarget, params object[] tClipTimeMessage)
	{
		Animation coAnim = go.AddComponent<Animation>();
		ClipEvents coEvents = go.AddComponent<ClipEvents>();
		// The arguments come as triples of clip name, time and message; integer division drops any
		// leftover items, so seven arguments give two events.
		int n = tClipTimeMessage.Length / 3;
		coEvents._Target = goTarget;
		coEvents._Clips = new string[n];
		coEvents._Times = new float[n];
		coEvents._Messages = new string[n];
		for (int i = 0; i < n; i++)
		{
			coEvents._Clips[i] = (string)tClipTimeMessage[3 * i];
			// This is an unboxing cast, so each time must be passed as a float literal (0.5f). An
			// int such as 1 throws InvalidCastException here.
			coEvents._Times[i] = (float)tClipTimeMessage[3 * i + 1];
			coEvents._Messages[i] = (string)tClipTimeMessage[3 * i + 2];
			// If a clip is shorter than its event time, it is lengthened to that time so the time
			// can be reached. The check runs once per event: with EnterPlanet events at 1.0, 2.5,
			// 4.0 and 5.0, each later event calls AddClip again with the longer length.
			if (coAnim[coEvents._Clips[i]].length < coEvents._Times[i])
				coAnim.AddClip(coEvents._Clips[i], coEvents._Times[i]);
			// ClampForever holds the clip at its end instead of wrapping, so an event placed at
			// the clip's full length is reached and is not passed a second time by a loop.
			coAnim[coEvents._Clips[i]].wrapMode = WrapMode.ClampForever;
		}
	}

	static AudioSource Sfx(GameObject go, string strClip)
	{
		AudioSource coSource = go.AddComponent<AudioSource>();
		// Each call adds another AudioSource with its own one-second clip, so one object can carry
		// several sounds, as the planet and the panel do.
		coSource.clip = new AudioClip(strClip, 1.0f);
		return coSource;
	}

	static DialogFadeInOut MakeFade(string strName, GameObject goParent, Vector3 vLocalPos)
	{
		GameObject go = Make(strName, goParent, vLocalPos);
		// Copies the parent's layer so the fade is drawn by the same camera as the GUI it belongs
		// to.
		go.layer = goParent.layer;
		MeshRenderer coRenderer = go.AddComponent<MeshRenderer>();
		coRenderer.sharedMaterial = new Material((Shader)null);
		DialogFadeInOut coFade = go.AddComponent<DialogFadeInOut>();
		// The fade's only renderer is the one made here, with its own material.
		coFade._Renderers = new MeshRenderer[] { coRenderer };
		return coFade;
	}

	/// <summary>
	/// The stages on the planet in the order they open: stage number, the stage that opens it (0: none), the perfect
	/// stages it waits for, and whether a story plays when it opens.
	/// </summary>
	static readonly int[,] ms_PlanetStages =
	{
		{ 10, 0, 0, 0 }, { 11, 10, 0, 0 }, { 12, 11, 0, 0 }, { 13, 12, 0, 0 },
		{ 21, 13, 0, 1 }, { 71, 21, 0, 0 }, { 22, 21, 0, 0 }, { 74, 22, 0, 0 }, { 23, 74, 0, 0 },
		{ 31, 23, 0, 1 }, { 73, 31, 0, 0 }, { 32, 31, 0, 0 }, { 75, 32, 2, 0 }, { 33, 32, 0, 0 },
		{ 41, 33, 0, 1 }, { 72, 41, 0, 0 }, { 78, 41, 4, 0 }, { 42, 41, 0, 0 }, { 43, 42, 6, 0 }, { 44, 43, 0, 0 },
		{ 76, 43, 5, 0 }, { 51, 42, 0, 1 }, { 101, 42, 0, 1 }, { 102, 42, 0, 0 }, { 103, 102, 0, 0 }, { 77, 51, 8, 0 },
		{ 52, 51, 0, 0 }, { 53, 52, 0, 0 }, { 61, 53, 0, 1 }, { 62, 61, 0, 0 }, { 63, 62, 0, 0 },
		{ 100, 0, 0, 0 },
	};

	/// <summary>
	/// The one radius used both for the planet's collider and for the distance at which icons and
	/// the obelisk sit from its center.
	/// </summary>
	const float PLANET_RADIUS = 2.5f;

	/// <summary>
	/// A story picture for the story player: it scales in and out by its clips, whose ends it reports.
	/// </summary>
	static GameObject MakeStory(string strName, GameObject goPrefabs)
	{
		// Made under the disabled template holder, so the story stays hidden until something
		// clones or shows it.
		GameObject go = MakeDrawn(strName, goPrefabs, Vector3.zero);
		go.transform.localScale = new Vector3(0.6f, 0.9f, 1.0f);
		go.AddComponent<PlanetStory>();
		// No target is given, so EvAnimEndFadeIn and EvAnimEndFadeOut go to this object, where
		// PlanetStory sits.
		AddClips(go, null, "PlanetStoryFadeIn", 0.5f, "EvAnimEndFadeIn", "PlanetStoryFadeOut", 0.5f, "EvAnimEndFadeOut");
		return go;
	}

	/// <summary>
	/// The stage selection: the planet with an icon for each stage, the stage panel with its Start button, the stories,
	/// the first-visit intro, back to the main menu and the way to the ending. The GUI hangs in front of the main
	/// camera, through which the selector casts its rays.
	/// </summary>
	[Scene("Planeta")]
	public static void Planeta()
	{
		MakeLoadingScreen();
		GameObject goCamera = new GameObject("Main Camera");
		goCamera.tag = "MainCamera";
		goCamera.transform.position = new Vector3(0, 0, -10);
		// The main camera draws only layer 0.
		goCamera.AddComponent<Camera>().cullingMask = 1 << 0;
		GameObject goBgrCamera = new GameObject("BgrCamera");
		Camera coBgrCamera = goBgrCamera.AddComponent<Camera>();
		coBgrCamera.cullingMask = 0;
		// BgrCamera draws no layers, renders before the main camera because of its depth of -1,
		// and starts disabled; only CinematicScreen gets a reference to it.
		coBgrCamera.depth = -1;
		goBgrCamera.SetActive(false);

		// Templates, cloned at run time.
		GameObject goPrefabs = new GameObject("Prefabs");
		goPrefabs.SetActive(false);
		GameObject goFx = Make("FxIconSelected", goPrefabs, Vector3.zero);
		Make("Sparks", goFx, Vector3.zero).AddComponent<ParticleEmitter>();
		GameObject goStageIcon = Make("StageIcon", goPrefabs, Vector3.zero);
		// Six icon variants, one for each state. Each one is a ray target tagged PlanetIcon with a
		// 0.25 collider, and its GUICtrlAnim starts disabled.
		foreach (string strIcon in new string[] { "ico01_completed", "ico02_available", "ico03_notavailable", "ico04_perfect", "ico05_wait_for_perfect", "ico06_tutorial" })
		{
			GameObject goIco = MakeDrawn(strIcon, goStageIcon, Vector3.zero);
			goIco.tag = "PlanetIcon";
			goIco.AddComponent<SphereCollider>().radius = 0.25f;
			goIco.AddComponent<GUICtrlAnim>().enabled = false;
		}

		// The planet, turned by dragging, under the holder that plays the entry animation.
		GameObject goHolder = new GameObject("PlanetHolder");
		GameObject goPlanet = MakeDrawn("Planet", goHolder, Vector3.zero);
		goPlanet.AddComponent<SphereCollider>().radius = PLANET_RADIUS;
		DragRotateC coDrag = goPlanet.AddComponent<DragRotateC>();
		CinematicScreen coCinematic = goPlanet.AddComponent<CinematicScreen>();
		coCinematic._BgrCamera = coBgrCamera;
		// Events of the holder's entry clip go to the planet, which carries CinematicScreen and
		// StageSelector. The clip ends up five seconds long, the time of its last event.
		AddClips(goHolder, goPlanet, "EnterPlanet", 1.0f, "EvAnimStartGameEnableSpaceShip", "EnterPlanet", 2.5f, "EvAnimStartGameEnableParachuter",
			"EnterPlanet", 4.0f, "EvAnimStartGameEnableParachuterLanded", "EnterPlanet", 5.0f, "EvAnimationStartGameEnded");
		GameObject goShip = MakeDrawn("SpaceShipKiwi", goHolder, new Vector3(0, 3.5f, -1));
		goShip.AddComponent<MoveMaterialOffset>();
		GameObject goParachuter = MakeDrawn("PlanetParachuter", goHolder, new Vector3(0, 2.8f, -1));
		GameObject goDiploglob = MakeDrawn("Diploglob", goHolder, new Vector3(1.5f, 2.5f, -1));
		goDiploglob.AddComponent<Animation>().AddClip("Take 001", 10.0f);

		// A stage icon on the planet for each stage, spread over the side facing the camera in the order they open.
		GameObject goIcons = Make("Icons", goPlanet, Vector3.zero);
		// 32 rows, so 32 icons.
		int nIcons = ms_PlanetStages.GetLength(0);
		PlanetStageIcon[] tIcons = new PlanetStageIcon[nIcons];
		System.Collections.Generic.List<GameObject>[] tUnlocks = new System.Collections.Generic.List<GameObject>[nIcons];
		for (int i = 0; i < nIcons; i++)
		{
			int nStage = ms_PlanetStages[i, 0];
			// Places icons on a golden-angle spiral inside a 65° cap around the side that faces
			// the camera; the square root spreads them evenly over the cap's area. With 32 icons,
			// i = 0 gives theta = 65° × √(0.5/32) ≈ 8.1° and phi = 0, so vDir ≈ (0.14, 0, -0.99),
			// near the center. i = 31 gives theta ≈ 64.5°.
			float fTheta = 65.0f * Mathf.Deg2Rad * Mathf.Sqrt((i + 0.5f) / nIcons), fPhi = i * 137.5f * Mathf.Deg2Rad;
			Vector3 vDir = new Vector3(Mathf.Sin(fTheta) * Mathf.Cos(fPhi), Mathf.Sin(fTheta) * Mathf.Sin(fPhi), -Mathf.Cos(fTheta));
			GameObject goIcon = Make(StagesNames.GetStageFileName(nStage), goIcons, vDir * PLANET_RADIUS);
			// Only stages that have an unlocker get a Path. It is the icon's first and only child,
			// which is how _Path finds it below; icons without an unlocker get a null _Path.
			if (ms_PlanetStages[i, 1] != 0)
			{
				MakeDrawn("Path", goIcon, Vector3.zero).SetActive(false);
			}
			PlanetStageIcon coIcon = goIcon.AddComponent<PlanetStageIcon>();
			coIcon.StageIcon = goStageIcon;
			coIcon.StageNumber = nStage;
			coIcon._NumPerfectsToUnlock = ms_PlanetStages[i, 2];
			// The obelisk sits at back × PLANET_RADIUS under its holder. Turning the holder by
			// this rotation carries the obelisk exactly onto this icon's position, vDir ×
			// PLANET_RADIUS.
			coIcon._ObeliskRotation = Quaternion.FromToRotation(Vector3.back, vDir).eulerAngles;
			coIcon._Minimap = new Texture2D(64, 64);
			// Stage 10, the first row, is the tutorial.
			coIcon._IsTutorial = nStage == 10;
			coIcon._Path = goIcon.transform.childCount > 0 ? goIcon.transform.GetChild(0).renderer : null;
			// A story is made only for rows whose fourth column is 1. It is named after the icon,
			// and through that after the stage's file name.
			coIcon._Story = ms_PlanetStages[i, 3] == 1 ? MakeStory("Story" + coIcon.name, goPrefabs) : null;
			tIcons[i] = coIcon;
			tUnlocks[i] = new System.Collections.Generic.List<GameObject>();
			// The unlocker is looked for only among earlier rows, so ms_PlanetStages must list
			// every stage after the stage that opens it. Stage numbers are unique, so there is at
			// most one match.
			for (int j = 0; j < i; j++)
			{
				if (ms_PlanetStages[j, 0] == ms_PlanetStages[i, 1])
				{
					coIcon._UnlockedByStage = tIcons[j];
					tUnlocks[j].Add(goIcon);
				}
			}
		}
		// The arrays are filled only after the loop, because later rows still add themselves to
		// the lists of earlier icons.
		for (int i = 0; i < nIcons; i++)
		{
			tIcons[i]._UnlockStages = tUnlocks[i].ToArray();
		}
		GameObject goObelisk = Make("ObeliskHolder", goPlanet, Vector3.zero);
		MakeDrawn("Obelisk", goObelisk, new Vector3(0, 0, -PLANET_RADIUS));
		GameObject goStartHere = MakeDrawn("TextStartHere", goIcons, Vector3.zero);
		goStartHere.AddComponent<DialogBounceScaleInOut>()._BounceAnim = AnimationCurve.EaseInOut(0, 0, 1, 1);
		goStartHere.SetActive(false);
		PlanetIconManager coIconManager = goIcons.AddComponent<PlanetIconManager>();
		coIconManager._TextStartHere = goStartHere;
		coIconManager._Obelisk = goObelisk;
		coIconManager._PathOn = new Material((Shader)null);
		// This AudioSource is also handed to StageSelector below, so both share one sound.
		coIconManager._SfxIconAppear = Sfx(goIcons, "sfx_icon_appear");
		coIconManager._Icons = tIcons;

		// The GUI in front of the camera: back to the menu, the way to the ending, the stage panel and the stories.
		GameObject goBack = MakeButton("BackToMainMenu", goCamera, new Vector3(-0.25f, 0.5f, 1), new Vector3(0.1f, 0.06f, 0.01f));
		goBack.tag = "PlanetButton";
		Sfx(goBack, "sfx_click");
		BackToMainMenu coBack = goBack.AddComponent<BackToMainMenu>();
		// No script takes taps on the next/previous stage arrows (StageSelector's RotateToNextStage has no caller): drawn only.
		GameObject goPrev = MakeDrawn("ButtonPrevStage", goCamera, new Vector3(-0.28f, -0.1f, 1));
		GameObject goNext = MakeDrawn("ButtonNextStage", goCamera, new Vector3(0.28f, -0.1f, 1));

		GameObject goEndGame = MakeButton("BtnLaunchEndGame", goCamera, new Vector3(0.25f, 0.5f, 1), new Vector3(0.1f, 0.06f, 0.01f));
		goEndGame.tag = "PlanetButton";
		Sfx(goEndGame, "sfx_click");
		DialogFadeInOut coEndGameInfo = MakeFade("EndGameInfo", goEndGame, new Vector3(-0.1f, -0.1f, 0));
		BtnLaunchEndGame coEndGame = goEndGame.AddComponent<BtnLaunchEndGame>();
		coEndGame._Text = MakeText("TxtEndGameInfo", coEndGameInfo.gameObject, Vector3.zero, "");
		coEndGame._DialogAnim = coEndGameInfo;
		coEndGame._SfxStoryShow = Sfx(goEndGame, "sfx_story_show");
		coEndGame._SfxStoryHide = Sfx(goEndGame, "sfx_story_hide");
		coEndGame._SfxStoryClick = Sfx(goEndGame, "sfx_story_click");

		GameObject goPanel = Make("StartStageButton", goCamera, new Vector3(0, -0.38f, 1));
		// The panel's show and hide clips report their ends to the panel itself, where
		// StartStageButton sits.
		AddClips(goPanel, null, "ButStartStageFadeIn", 0.3f, "EvEndAnimationFadeIn", "ButStartStageFadeOut", 0.3f, "EvEndAnimationFadeOut");
		DialogFadeInOut coButtonStart = MakeFade("ButtonStartStage", goPanel, new Vector3(0.2f, -0.1f, 0));
		// Without this collider, the selector's rays could not hit the Start button.
		coButtonStart.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.12f, 0.06f, 0.01f);
		coButtonStart.gameObject.tag = "PlanetButton";
		GameObject goBlink = MakeDrawn("ButtonStartStageBlink", coButtonStart.gameObject, Vector3.zero);
		goBlink.SetActive(false);
		DialogFadeInOut coPerfects = MakeFade("TextNumPerfectToUnlock", goPanel, new Vector3(0, -0.02f, 0));
		DialogFadeInOut coToUnlock = MakeFade("TextStageToUnlock", goPanel, new Vector3(0, -0.02f, 0));
		StartStageButton coPanel = goPanel.AddComponent<StartStageButton>();
		coPanel._ButtonStartStage = coButtonStart;
		coPanel._ButtonStartStageBlink = goBlink;
		coPanel._COTxtStageName = MakeText("TxtStageName", goPanel, new Vector3(0, 0.12f, 0), "");
		coPanel._COStrTxtHiScore = MakeText("StrTxtHiScore", goPanel, new Vector3(-0.05f, 0.07f, 0), "Hi-score");
		coPanel._COTxtHiScore = MakeText("TxtHiScore", goPanel, new Vector3(0.05f, 0.07f, 0), "");
		coPanel._GameCenterRank = MakeText("GameCenterRank", goPanel, new Vector3(0, 0.03f, 0), "");
		coPanel._TextNumPerfectToUnlock = coPerfects;
		coPanel._COTxtNumPerfectsToUnlock = MakeText("TxtNumPerfectsToUnlock", coPerfects.gameObject, Vector3.zero, "");
		coPanel._TextStageToUnlock = coToUnlock;
		coPanel._COTxtStageNameToUnlock = MakeText("TxtStageNameToUnlock", coToUnlock.gameObject, Vector3.zero, "");
		coPanel._TextStageDownload = MakeFade("TextStageDownload", goPanel, new Vector3(0, -0.02f, 0));
		coPanel._GOMiniMap = MakeDrawn("MiniMap", goPanel, new Vector3(-0.2f, -0.05f, 0));
		coPanel._TextureStageLocked = new Texture2D(64, 64);
		coPanel._MackaSelectora = MakeDrawn("Macka", goPanel, new Vector3(-0.3f, 0, 0)).AddComponent<Macka2Selector>();
		coPanel._SfxShow = Sfx(goPanel, "sfx_panel_show");
		coPanel._SfxHide = Sfx(goPanel, "sfx_panel_hide");
		coPanel._SfxClick = Sfx(goPanel, "sfx_click");
		coPanel._SfxStartStage = Sfx(goPanel, "sfx_start_stage");

		// At z 0.9 the story player lies nearer the camera than the rest of the GUI at 1, and the
		// save-all-crystals dialog at 0.95 lies between them.
		GameObject goStories = Make("PlanetStoryPlayer", goCamera, new Vector3(0, 0, 0.9f));
		PlanetStoryPlayer coStories = goStories.AddComponent<PlanetStoryPlayer>();
		coStories._BtnBackToMainMenu = goBack;
		coStories._SfxStoryShow = Sfx(goStories, "sfx_story_show");
		coStories._SfxStoryHide = Sfx(goStories, "sfx_story_hide");
		coStories._SfxStoryClick = Sfx(goStories, "sfx_story_click");
		// The Back button gets the story player and the stage panel.
		coBack._StoryPlayer = coStories;
		coBack._BtnStartStage = coPanel;
		DialogFadeInOut coSaveAllCrystals = MakeFade("DialogSaveAllCrystals", goCamera, new Vector3(0, 0, 0.95f));

		StageSelector coSelector = goPlanet.AddComponent<StageSelector>();
		coSelector._ClickRotation = AnimationCurve.EaseInOut(0, 0, 1, 1);
		coSelector.FxIconSelected = goFx;
		coSelector._SpaceShipKiwi = goShip;
		coSelector._PlanetParachuter = goParachuter;
		coSelector._BackToMainMenu = goBack;
		coSelector._ButtonNextStage = goNext;
		coSelector._ButtonPrevStage = goPrev;
		coSelector._ButtonLaunchEndGame = goEndGame;
		coSelector._Diploglob = goDiploglob;
		coSelector._IconManager = coIconManager;
		coSelector._PlanetDragRotate = coDrag;
		coSelector._StartStageDialog = coPanel;
		coSelector._SfxParachuter = Sfx(goPlanet, "sfx_parachuter");
		coSelector._SfxChalwaKiwi = Sfx(goPlanet, "sfx_ship");
		coSelector._SfxEnterPlanet = Sfx(goPlanet, "sfx_enter_planet");
		coSelector._SfxPlanetHello = Sfx(goPlanet, "sfx_planet_hello");
		coSelector._SfxIconSelected = Sfx(goPlanet, "sfx_icon_selected");
		coSelector._SfxIconNotActive = Sfx(goPlanet, "sfx_icon_not_active");
		coSelector._SfxIconAppear = coIconManager._SfxIconAppear;
		coSelector._DialogSaveAllCrystals = coSaveAllCrystals;
		// Two intro stories, kept under the disabled template holder like the stage stories.
		coSelector._IntroStory = new GameObject[] { MakeStory("StoryIntro1", goPrefabs), MakeStory("StoryIntro2", goPrefabs) };
		MarkDownloadableStages(tIcons);
	}
}
