using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The stage's power-up pickups with their storm cloud and tornado (the slow cloud is the GUI panel's), under
	/// the stage's root object (the one holding Level); the first monsters of the waves carry them. Called by the
	/// stage layout.
	/// </summary>
	public static void LayPowerUps(GameObject goLevel)
	{
		// Templates for Instantiate: active children of an inactive holder.
		GameObject goPrefabs = Make("PowerUpPrefabs", goLevel, Vector3.zero);
		goPrefabs.SetActive(false);

		GameObject goStorm = Make("StormCloud", goPrefabs, Vector3.zero);
		goStorm.AddComponent<AudioSource>().clip = new AudioClip("Thunder", 0.5f);
		// The hide clip is the default one, played when the time is up; its end destroys the cloud.
		AddClips(goStorm, null, "StormCloudHide", 0.5f, "EvEndAnimation");
		goStorm.animation.AddClip("StormCloudHide", 0.5f);
		StormCloud coStorm = goStorm.AddComponent<StormCloud>();
		coStorm._AnimShowing = AnimationCurve.EaseInOut(0, 0, 1, 1);
		coStorm._Car = MakeDrawn("Cloud", goStorm, Vector3.zero).transform;
		coStorm._FxStorm = Make("FxStorm", goStorm, Vector3.zero).AddComponent<ParticleEmitter>();

		GameObject goTornado = MakeDrawn("Tornado", goPrefabs, Vector3.zero);
		goTornado.AddComponent<Tornado>();

		PowerUpStormCloud coStormPickup = MakePowerUpPickup<PowerUpStormCloud>("PowerUpStormCloud", goPrefabs, 12);
		coStormPickup._PowerUpData = new PowerUpStormCloud.PowerUpDataStormClound();
		coStormPickup._PowerUpData._StormCloud = goStorm;
		PowerUpTornado coTornadoPickup = MakePowerUpPickup<PowerUpTornado>("PowerUpTornado", goPrefabs, 13);
		coTornadoPickup._PowerUpData = new PowerUpTornado.PowerUpDataTornado();
		coTornadoPickup._PowerUpData._Tornado = goTornado;
		PowerUpUpgradeAllTowers coUpgradePickup = MakePowerUpPickup<PowerUpUpgradeAllTowers>("PowerUpUpgradeAllTowers", goPrefabs, 14);
		PowerUpSlowCloud coSlowPickup = MakePowerUpPickup<PowerUpSlowCloud>("PowerUpSlowCloud", goPrefabs, 11);

		Wave[] tWaves = goLevel.GetComponentsInChildren<Wave>(true);
		tWaves[0]._PowerUps = new GameObject[] { coStormPickup.gameObject, coTornadoPickup.gameObject };
		tWaves[tWaves.Length - 1]._PowerUps = new GameObject[] { coUpgradePickup.gameObject, coSlowPickup.gameObject };
	}

	/// <summary>
	/// The power-up manager with its button and the slow cloud, the end-of-stage dialog and the debug console in the
	/// GUI panel (the object holding GUICamera, drawing layer 8). Called by the GUIpanel layout.
	/// </summary>
	public static void LayStageDialogs(GameObject goGUIRoot, GUICamera coGUI)
	{
		// The button waits hidden at the right edge; dragged to the left it fires its power-up.
		GameObject goButton = MakeButton("BtnPowerUp", goGUIRoot, new Vector3(118, -140, 20), new Vector3(50, 50, 1));
		goButton.tag = "GUIButton";
		FastGUITextureC coTexture = goButton.AddComponent<FastGUITextureC>();
		coTexture.Wymiary = new Vector2(50, 50);
		coTexture.Zaczepienie = FastGUITextureC.eZaczepienie.Center;
		GUIButtonPowerUp coButton = goButton.AddComponent<GUIButtonPowerUp>();
		coButton._COFastGUI = coTexture;
		coButton._AnimReturn = AnimationCurve.EaseInOut(0, 0, 1, 1);
		coButton._Hint = MakeDrawn("PowerUpHint", goButton, new Vector3(-60, 0, 0));

		GameObject goPrefabs = Make("PowerUpPrefabs", goGUIRoot, Vector3.zero);
		goPrefabs.SetActive(false);
		GameObject goSlow = MakeDrawn("SlowCloud", goPrefabs, Vector3.zero);
		goSlow.layer = 2;
		goSlow.AddComponent<SphereCollider>().radius = 0.6f;
		Make("FxSlow", goSlow, Vector3.zero).AddComponent<ParticleEmitter>();
		goSlow.AddComponent<SlowCloud>()._OffsetFromPool = new Vector3(0, 0, -2.5f);

		PowerUpManager coManager = Make("PowerUpManager", goGUIRoot, Vector3.zero).AddComponent<PowerUpManager>();
		coManager._Button = coButton;
		coManager._SlowCloud = goSlow;

		LayDialogEndGame(goGUIRoot, coGUI);

		LayConsole(goGUIRoot);
	}

	/// <summary>
	/// The debug console, hidden until the pause menu or the main menu's hi-score button shows it.
	/// </summary>
	public static Console LayConsole(GameObject goParent)
	{
		Console coConsole = Make("Console", goParent, Vector3.zero).AddComponent<Console>();
		coConsole._ShowConsole = false;
		return coConsole;
	}

	/// <summary>
	/// The results: lives left as gems, the perfect badge, the points and hi-score, the friends' rank; Next and
	/// Restart. Its own collider covers the screen in front of the HUD, its parts lie behind it.
	/// </summary>
	static void LayDialogEndGame(GameObject goGUIRoot, GUICamera coGUI)
	{
		GameObject go = Make("DialogEndGame", goGUIRoot, new Vector3(0, 0, 7));
		go.layer = GUI_DIALOG_LAYER;
		go.AddComponent<BoxCollider>().size = new Vector3(288, 480, 1);
		AddClips(go, null, "DlgEndGamePopUp", 0.5f, "EvPopUpEnd");
		go.animation.AddClip("DlgEndGameShake", 0.5f);
		DialogEndGame co = go.AddComponent<DialogEndGame>();

		co._BackgroundWon = MakeDrawn("BackgroundWon", go, new Vector3(0, 0, 3));
		co._BackgroundLost = MakeDrawn("BackgroundLost", go, new Vector3(0, 0, 3));
		co._Poswiata = MakeDrawn("Poswiata", go, new Vector3(0, 160, 2));
		co._FxWon = MakeDrawn("FxWon", go, new Vector3(0, 160, 2));
		co._Poswiata.SetActive(false);
		co._FxWon.SetActive(false);
		co._FailIcon = MakeDrawn("FailIcon", go, new Vector3(0, 100, 1));
		co._FailIcon.AddComponent<Animation>().AddClip("FailIcon", 0.5f);
		co._FailIcon.SetActive(false);
		co._PerfectIcon = MakeDrawn("PerfectIcon", go, new Vector3(0, 160, 1)).AddComponent<GUICtrlAnim>();
		co._GemTexture = new Texture2D(32, 32);
		co._NewGemTexture = new Texture2D(32, 32);
		co._GreenCrystals = new GameObject[10];
		for (int i = 0; i < co._GreenCrystals.Length; ++i)
		{
			co._GreenCrystals[i] = MakeDrawn("Crystal" + i, go, new Vector3(-108 + 24 * i, 110, 1));
			co._GreenCrystals[i].AddComponent<AudioSource>().clip = new AudioClip("GemShow", 0.2f);
		}

		GameObject goPoints = Make("Points", go, new Vector3(0, 0, 1));
		goPoints.layer = go.layer;
		co._TextNamePoints = MakeText("TextNamePoints", goPoints, new Vector3(-60, 60, 0), "");
		co._TextPoints = MakeText("TextPoints", goPoints, new Vector3(60, 60, 0), "");
		co._TextNameTotalPoints = MakeText("TextNameTotalPoints", goPoints, new Vector3(-60, -40, 0), "");
		co._TextTotalPoints = MakeText("TextTotalPoints", goPoints, new Vector3(60, -40, 0), "");
		co._TextHiScore = MakeText("TextHiScore", goPoints, new Vector3(60, -70, 0), "");
		co._StageRank = MakeText("StageRank", goPoints, new Vector3(60, -95, 0), "");
		TextMesh coNewHiScore = MakeText("NewHiScore", go, new Vector3(0, -120, 1), "New hi-score!");
		co._NewHiScore = coNewHiScore.gameObject.AddComponent<DialogScaleInOut>();
		co._AnimShowingPoints = AnimationCurve.EaseInOut(0, 0, 1, 1);

		co._SfxPerfectIcon = AddSound(go, "PerfectIcon", 0.5f);
		co._SfxArcadePoints = AddSound(go, "ArcadePoints", 0.2f);
		co._SfxButtonNextPressed = AddSound(go, "ButtonNext", 0.2f);
		co._SfxButtonRestartPressed = AddSound(go, "ButtonRestart", 0.2f);
		co._SfxNewHiScore = AddSound(go, "NewHiScore", 0.5f);
		co._SfxGlobalScore = AddSound(go, "GlobalScore", 0.5f);
		GameObject goWinMusic = Make("SfxWinBackground", go, Vector3.zero);
		AddSound(goWinMusic, "WinBackground", 5f).loop = true;
		co._SfxWinBackground = goWinMusic.AddComponent<SoundEffects>();

		co._GeneralTextChangeTactics = new string[] { "ID_TACTICS_1", "ID_TACTICS_2" };
		co._GeneralTextEasyMode = new string[] { "ID_EASY_1" };

		MakeButton("ButtonReset", go, new Vector3(-70, -180, 1), new Vector3(100, 50, 1));
		MakeButton("ButtonNext", go, new Vector3(70, -180, 1), new Vector3(100, 50, 1));

		coGUI._GODialogEndGame = go;
		coGUI._CODialogEndGame = co;
	}

	static AudioSource AddSound(GameObject go, string strClip, float fLength)
	{
		AudioSource coSound = go.AddComponent<AudioSource>();
		coSound.clip = new AudioClip(strClip, fLength);
		return coSound;
	}

	/// <summary>
	/// A pickup template: tapped on the map (layer 13), drawn with a sprite of the stage's sprite sheet, shrinking
	/// as it flies to the gems pool.
	/// </summary>
	public static T MakePowerUpPickup<T>(string strName, GameObject goParent, int nSprite) where T : PowerUpStage
	{
		GameObject go = Make(strName, goParent, Vector3.zero);
		go.layer = 13;
		go.AddComponent<SphereCollider>().radius = 0.2f;
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		T co = go.AddComponent<T>();
		co._SpriteId = nSprite;
		co._ShadowSpriteId = 15;
		go.GetComponent<ScaleObjFromZero>().ScaleTime = 0.5f;
		ScaleObjToZero coToZero = go.GetComponent<ScaleObjToZero>();
		coToZero.ScaleTime = 0.5f;
		coToZero.ScaleObject = false;
		coToZero.ScaleSprite = true;
		return co;
	}
}
