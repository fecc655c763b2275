using UnityEngine;

public static partial class Scenes
{
	const int TOWER_GUI_LAYER = 8;		// GUICamera's ray mask 256
	const int TOWER_LAYER = 14;	// GameplayInput's tower ray mask 16384

	const string TOWER_CANNON = "TowerCannon";	// on the bar from the start
	const string TOWER_LASER = "TowerLaser";	// researched in the brain tower

	static GameObject s_goTowerAssets;

	/// <summary>
	/// The stage's towers: tower prefabs, tower places and their manager, the tower manager and the brain tower,
	/// under the stage's root object (the one holding Level). Called by the stage layout.
	/// </summary>
	public static void LayTowers(GameObject goLevel)
	{
		goLevel.GetComponent<Level>().m_tAvailableTowers = new GameObject[] { TowerAsset(TOWER_CANNON) };

		GameObject goManager = Make("TowerManager", goLevel, Vector3.zero);
		goManager.AddComponent<TowerManager>()._IconUpgrade = TowerAsset("IconUpgrade");

		// Places beside the monsters' path; the last one wakes a decoration the first time it is built on.
		GameObject goPlaces = Make("TowerPlaces", goLevel, Vector3.zero);
		goPlaces.AddComponent<TowerPlaceManager>();
		Vector3[] tPlaces = { new Vector3(-0.5f, 0, -1.1f), new Vector3(0.6f, 0, -1.4f), new Vector3(0.8f, 0, 1.5f), new Vector3(-0.5f, 0, 1.3f) };
		for (int i = 0; i < tPlaces.Length; ++i)
		{
			MakeTowerPlace<TowerPlace>("TowerPlace" + (i + 1), goPlaces, tPlaces[i]);
		}
		TowerPlaceAnim coPlaceAnim = MakeTowerPlace<TowerPlaceAnim>("TowerPlaceAnim", goPlaces, new Vector3(0.3f, 0, -2.8f));
		coPlaceAnim._DecoStarter = coPlaceAnim.gameObject.AddComponent<InteractiveDecoStarter>();
		coPlaceAnim._DecoStarter._Deco = MakeButton("Deco", goLevel, new Vector3(0.8f, 0, -3.0f), new Vector3(0.4f, 0.4f, 0.4f));
		coPlaceAnim._DecoStarter._Deco.SetActive(false);

		GameObject goBrain = MakeButton("TowerBrain", goLevel, new Vector3(0.1f, 0.2f, -0.5f), new Vector3(0.6f, 0.6f, 0.6f));
		goBrain.tag = "BrainTower";
		goBrain.layer = TOWER_LAYER;
		TowerResearchData coLaser = new TowerResearchData();
		coLaser._Tower = TowerAsset(TOWER_LASER);
		coLaser._ResearchCost = 60;
		coLaser._ResearchTime = 5;
		goBrain.AddComponent<TowerBrain>()._Research = new TowerResearchData[] { coLaser };
	}

	/// <summary>
	/// The tower bar's buttons and the tower menu in the GUI panel (the object holding GUICamera). Called by the
	/// GUIpanel layout.
	/// </summary>
	public static void LayTowerBar(GameObject goGUIRoot, GUICamera coGUI)
	{
		// The menus lie before the HUD; sizes in GUI units (GUICamera's icon sizes).
		Vector3 vCentre = coGUI._GUICamera.transform.position + new Vector3(0, 0, 15);
		// In the bar (the GUI panel's _TowerIcons) GUICamera sets each icon's x, right-aligned.
		string[] tTowers = { TOWER_CANNON, TOWER_LASER };
		for (int i = 0; i < tTowers.Length; ++i)
		{
			GameObject goButton = MakeTowerGUI("Btn" + tTowers[i], coGUI._TowerIcons, Vector3.zero, true);
			FastGUITextureC coIcon = AddTowerIcon(goButton);
			MakeTowerGUI("Tower-off", goButton, Vector3.zero, false);
			MakeTowerText("Price", goButton, new Vector3(0, -22, 0));
			FadeInOutTowerIcon coFade = goButton.AddComponent<FadeInOutTowerIcon>();
			coFade._COFastGUI = new FastGUITextureC[] { coIcon };
			coFade._FadeOutAction = FadeInOutTowerIcon.EFadeOutAction.ACTIVE_FALSE;
			goButton.AddComponent<MoveObjFromTo>();
			goButton.AddComponent<GUITowerButton>().AvailableTower = TowerAsset(tTowers[i]);
		}

		// The menu of a tapped tower, which it follows: the hold-to-sell button with its refund and ring.
		GameObject goMenu = Make("MenuTowerSelect", goGUIRoot, Vector3.zero);
		goMenu.layer = TOWER_GUI_LAYER;
		goMenu.transform.position = vCentre;
		goMenu.AddComponent<GUIMenuTowerSelect>();
		GameObject goSell = MakeTowerGUI("BtnSell", goMenu, new Vector3(0, 45, 0), true);
		GuiButtonSell coSell = goSell.AddComponent<GuiButtonSell>();
		coSell._TextSellPrice = MakeTowerText("Price", goSell, new Vector3(0, -10, 0)).gameObject;
		coSell._ScaleShake = goSell.AddComponent<DialogScaleInOut>();
		coSell._ScaleShake._HideOnAwake = false;
		coSell._ScaleShake._FadeInOutTime = 0.2f;
		coSell._ProgressRing = MakeTowerRing(goSell, out coSell._MeshUpgradeProgress);

		// The brain tower's menu, opened round the brain: a research button a tower.
		GameObject goBrainMenu = Make("MenuTowerBrain", goGUIRoot, Vector3.zero);
		goBrainMenu.layer = TOWER_GUI_LAYER;
		goBrainMenu.transform.position = vCentre;
		GUIMenuTowerBrain coBrainMenu = goBrainMenu.AddComponent<GUIMenuTowerBrain>();
		coBrainMenu._ThinkingIcon = MakeTowerGUI("ThinkingIcon", goBrainMenu, Vector3.zero, false);
		GameObject goResearch = MakeTowerGUI("BtnBrain" + TOWER_LASER, goBrainMenu, Vector3.zero, true);
		AddTowerIcon(goResearch);
		AddTowerIcon(MakeTowerGUI("Tower-off", goResearch, Vector3.zero, false));
		MakeTowerText("Price", goResearch, new Vector3(0, -22, 0));
		goResearch.AddComponent<ScaleShake>().m_fConstMaxAmp = 0.2f;
		goResearch.AddComponent<GuiButtonBrainTower>().AvailableTower = TowerAsset(TOWER_LASER);
	}

	/// <summary>
	/// The towers and the upgrade icon are assets that both the stage and the GUI panel point at: made once
	/// under an inactive holder kept over scene loads.
	/// </summary>
	static GameObject TowerAsset(string strName)
	{
		if (s_goTowerAssets == null)
		{
			s_goTowerAssets = new GameObject("TowerAssets");
			s_goTowerAssets.SetActive(false);
			Object.DontDestroyOnLoad(s_goTowerAssets);
			MakeTower(TOWER_CANNON, new int[] { 50, 40, 60 }, new float[] { 1.3f, 1.5f, 1.7f }, new float[] { 12, 18, 26 }, new float[] { 1, 1.2f, 1.5f }, true);
			MakeTower(TOWER_LASER, new int[] { 80, 60, 90 }, new float[] { 1.5f, 1.7f, 1.9f }, new float[] { 4, 6, 9 }, new float[] { 3, 3.5f, 4 }, false);
			MakeIconUpgrade();
		}
		return s_goTowerAssets.transform.FindChild(strName).gameObject;
	}

	static void MakeTower(string strName, int[] tCost, float[] tRange, float[] tDamage, float[] tFireRate, bool bCannon)
	{
		GameObject go = MakeButton(strName, s_goTowerAssets, Vector3.zero, new Vector3(0.5f, 0.6f, 0.5f));
		go.tag = "Tower";
		go.layer = TOWER_LAYER;
		Tower coTower = go.AddComponent<Tower>();
		coTower._Cost = tCost;
		coTower._Range = tRange;
		coTower._Damage = tDamage;
		coTower._FireRate = tFireRate;
		coTower._UpgradeTime = new float[] { 0, 2, 3 };
		coTower._WeaponOffset = new Vector3[] { new Vector3(0, 0.3f, 0), new Vector3(0, 0.35f, 0), new Vector3(0, 0.4f, 0) };
		coTower._BulletSpeed = 5;

		// The range circle, a quad of unit diameter.
		GameObject goRange = Make("Range", go, Vector3.zero);
		goRange.transform.localScale = new Vector3(tRange[0] * 2, 1, tRange[0] * 2);
		FadeInOutTowerRange coRange = goRange.AddComponent<FadeInOutTowerRange>();
		coRange._COMeshReneder = goRange.AddComponent<MeshRenderer>();
		coRange._COMeshReneder.sharedMaterial = new Material((Shader)null);
		coTower._TowerRangeActive = goRange;

		// Shows while a monster is in range.
		GameObject goIndicator = Make("InRange", go, Vector3.zero);
		goIndicator.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		goIndicator.AddComponent<TowerRBIndicator>()._ParentTower = coTower;

		if (bCannon)
		{
			Cannon coCannon = go.AddComponent<Cannon>();
			coCannon.FxOffsetPos = new Vector3(0, 0.3f, 0);
			coCannon.FxShoot = Make("FxCannonShoot", s_goTowerAssets, Vector3.zero);
			coCannon.FxShoot.AddComponent<ParticleEmitter>();
			coCannon.FxShoot.AddComponent<ParticleAnimator>().autodestruct = true;
		}
	}

	/// <summary>
	/// Shown by the GUI camera over an upgrading tower: the price paid and the progress ring.
	/// </summary>
	static void MakeIconUpgrade()
	{
		GameObject go = MakeTowerGUI("IconUpgrade", s_goTowerAssets, new Vector3(0, 0, 10), false);
		go.AddComponent<AudioSource>().clip = new AudioClip("upgrade", 0.5f);
		GUIIconUpgrade coIcon = go.AddComponent<GUIIconUpgrade>();
		coIcon._ScaleShake = go.GetComponent<ScaleShake>();
		coIcon._ScaleShake.m_fConstMaxAmp = 0.2f;
		coIcon._SfxPressed = go.GetComponent<AudioSource>();
		coIcon._MeshObjActive = go.GetComponent<MeshRenderer>();
		coIcon._MeshObjNotActive = Make("Icon-off", go, Vector3.zero).AddComponent<MeshRenderer>();
		coIcon._TextUpgradePrice = MakeTowerText("Price", go, new Vector3(0, -10, 0)).gameObject;
		coIcon._ProgressRing = MakeTowerRing(go, out coIcon._MeshUpgradeProgress);
	}

	static T MakeTowerPlace<T>(string strName, GameObject goParent, Vector3 vPos) where T : TowerPlace
	{
		GameObject go = MakeButton(strName, goParent, vPos, new Vector3(0.6f, 0.1f, 0.6f));
		T coPlace = go.AddComponent<T>();
		GameObject goPopUp = Make("PopUp", go, new Vector3(0, 0.05f, 0));
		goPopUp.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		coPlace._PopUp = goPopUp.AddComponent<ScaleInOut>();
		coPlace._PopUp._ScaleInCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		coPlace._PopUp._ScaleOutCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		return coPlace;
	}

	/// <summary>
	/// Drawn by the GUI camera; a button is also hit through it (GUICamera's rays).
	/// </summary>
	static GameObject MakeTowerGUI(string strName, GameObject goParent, Vector3 vLocalPos, bool bButton)
	{
		GameObject go = Make(strName, goParent, vLocalPos);
		go.layer = TOWER_GUI_LAYER;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		if (bButton)
		{
			go.tag = "GUIButton";
			go.AddComponent<BoxCollider>().size = new Vector3(44, 44, 1);
		}
		return go;
	}

	static TextMesh MakeTowerText(string strName, GameObject goParent, Vector3 vLocalPos)
	{
		TextMesh coText = MakeText(strName, goParent, vLocalPos, "");
		coText.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		return coText;
	}

	static FastGUITextureC AddTowerIcon(GameObject go)
	{
		FastGUITextureC coIcon = go.AddComponent<FastGUITextureC>();
		coIcon.Wymiary = new Vector2(44, 44);
		coIcon.UvEnd = new Vector2(0.25f, 0.25f);
		coIcon.Zaczepienie = FastGUITextureC.eZaczepienie.Center;
		return coIcon;
	}

	/// <summary>
	/// A progress ring: a strip of 16 segments (two rows of vertex colours) that ProgressRing fades in.
	/// </summary>
	static ProgressRing MakeTowerRing(GameObject goParent, out MeshRenderer coRenderer)
	{
		GameObject go = Make("Ring", goParent, Vector3.zero);
		go.layer = TOWER_GUI_LAYER;
		coRenderer = go.AddComponent<MeshRenderer>();
		coRenderer.sharedMaterial = new Material((Shader)null);
		MeshFilter coFilter = go.AddComponent<MeshFilter>();
		coFilter.sharedMesh = new Mesh();
		coFilter.sharedMesh.vertices = new Vector3[32];
		coFilter.sharedMesh.colors = new Color[32];
		ProgressRing coRing = go.AddComponent<ProgressRing>();
		coRing._Mesh = coFilter;
		return coRing;
	}
}
