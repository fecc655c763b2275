using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Every stage that StagesNames names (the planet's, the bonus and tower stages, the downloadable ones), each
	/// laid out on the one stand-in map by Stage; their art and level design are not rebuilt.
	/// </summary>
	static void RegisterStages()
	{
		Dictionary<int, string>.Enumerator itStages = StagesNames.GetStageFileNamesEnumerator();
		while (itStages.MoveNext())
		{
			string strStage = itStages.Current.Value;
			Engine.Scenes[strStage] = delegate { Stage(strStage); };
		}
	}

	/// <summary>
	/// A stage, loaded additively after the GUI panel. The map lies on the ground (y = 0), x
	/// to the right and z up the screen, seen from above by the main camera, which zooms out over it
	/// at the start. Monsters come in at the bottom left, walk to the gems pool at the top and leave
	/// at the bottom right; two waves, the second ending with a boss. The tutorial (Stage1.0) has short
	/// waves; the others' are large enough that the finished-games and easy-mode shares change their counts.
	/// </summary>
	public static void Stage(string strStage)
	{
		GameObject goCamera = new GameObject("Main Camera");
		goCamera.tag = "MainCamera";
		goCamera.transform.position = new Vector3(0, 10, 0);
		goCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		Camera coCamera = goCamera.AddComponent<Camera>();
		coCamera.orthographic = true;
		coCamera.orthographicSize = 3.3f;
		coCamera.cullingMask = ~((1 << 8) | (1 << GUI_DIALOG_LAYER) | (1 << LOADING_LAYER));
		CameraStageEnter coEnter = goCamera.AddComponent<CameraStageEnter>();
		coEnter._AnimCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		coEnter._AnimFov = AnimationCurve.EaseInOut(0, 0, 1, 1);
		coEnter._MoveFrom = new Vector3(0, 10, 1.5f);
		coEnter._MoveTo = new Vector3(0, 10, 0);
		coEnter._StartFov = 1.5f;

		GameObject goLevel = new GameObject(strStage);
		Level coLevel = goLevel.AddComponent<Level>();
		Texture2D texMap = new Texture2D(512, 1024);
		Material matMap = new Material((Shader)null);
		matMap.mainTexture = texMap;
		goLevel.AddComponent<MeshRenderer>().sharedMaterial = matMap;
		coLevel.m_tAvailableTowers = new GameObject[0];

		coLevel.defaultWavePathIn = MakePath("PathIn", goLevel, new Vector3(-1.4f, 0, -3.8f), new Vector3(-1.4f, 0, -2.6f));
		coLevel.defaultMonstersPath = MakePath("PathMonsters", goLevel, new Vector3(-1.4f, 0, -2.6f), new Vector3(-1.2f, 0, -0.5f), new Vector3(0.8f, 0, 0.4f), new Vector3(0, 0, 2.2f));
		coLevel.defaultWavePathOut = MakePath("PathOut", goLevel, new Vector3(0, 0, 2.2f), new Vector3(1.4f, 0, 1.0f), new Vector3(1.4f, 0, -3.8f));

		GameObject goPool = Make("GemsPool", goLevel, new Vector3(0, 0.1f, 2.5f));
		goPool.AddComponent<GemsPool>();
		for (int i = 0; i < coLevel.initLife; ++i)
		{
			float fAngle = i * Mathf.PI * 2 / coLevel.initLife;
			GameObject goGem = MakePickup("Gem" + i, goPool, new Vector3(0.35f * Mathf.Cos(fAngle), 0, 0.35f * Mathf.Sin(fAngle)), "Gem");
			goGem.AddComponent<Gem>();
		}

		// Templates for Instantiate: active children of an inactive holder.
		GameObject goPrefabs = Make("Prefabs", goLevel, Vector3.zero);
		goPrefabs.SetActive(false);
		GameObject goMonster = Make("MonsterRed", goPrefabs, Vector3.zero);
		goMonster.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		Monster coMonster = goMonster.AddComponent<Monster>();
		coMonster._Speed = 1.0f;
		coMonster._Health = 30.0f;
		coMonster._Money = 5.0f;
		coMonster._MaxGems = 2;
		coMonster._CoinsMoney = 10.0f;
		coMonster._FxDie = FxManager.EFxId.MONSTER_RED_DIE;
		GameObject goCoin = MakePickup("Coin", goPrefabs, Vector3.zero, "Coin");
		goCoin.AddComponent<Coin>();
		// The boss: tougher, it throws out one coin that flies off the path like a gem.
		GameObject goBossCoin = MakePickup("BossCoin", goPrefabs, Vector3.zero, "Coin");
		goBossCoin.AddComponent<Coin>();
		GemLikeCoin coBossCoin = goBossCoin.AddComponent<GemLikeCoin>();
		coBossCoin.FlyTime = 0.5f;
		coBossCoin._MaxFlyTime = 0.8f;
		coBossCoin.FlyAmplitude = 0.5f;
		coBossCoin.MinThrowDist = 0.4f;
		coBossCoin.MaxThrowDist = 0.6f;
		GameObject goBoss = Make("MonsterBoss", goPrefabs, Vector3.zero);
		goBoss.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		MonsterBoss coBoss = goBoss.AddComponent<MonsterBoss>();
		coBoss._Speed = 1.0f;
		coBoss._Health = 300.0f;
		coBoss._Money = 50.0f;
		coBoss._MaxGems = 3;
		coBoss._FxDie = FxManager.EFxId.MONSTER_RED_DIE;
		coBoss._BossCoin = goBossCoin;
		coBoss._CoinMoney = 500.0f;
		GameObject goFx = Make("Fx", goPrefabs, Vector3.zero);
		goFx.AddComponent<ParticleEmitter>();
		goFx.AddComponent<ParticleAnimator>();

		GameObject goWaves = Make("WaveManager", goLevel, Vector3.zero);
		goWaves.AddComponent<WaveManager>();
		int nMonsters = strStage == "Stage1.0" ? 3 : 5;
		MakeWave("Wave1", goWaves, goMonster, nMonsters, 5.0f, MenuHelp.EUnlockHelp.MONSTER_RED_NORMAL);
		MakeWave("Wave2", goWaves, goMonster, nMonsters, 8.0f, MenuHelp.EUnlockHelp.HELP_UNLOCK_NOTHING);
		// The second wave ends with the boss.
		Wave coWave2 = goWaves.transform.FindChild("Wave2").GetComponent<Wave>();
		coWave2._Monsters = new GameObject[] { goMonster, goBoss };
		coWave2._NumMonsters = new int[] { nMonsters, 1 };

		Make("MonsterManager", goLevel, Vector3.zero).AddComponent<MonsterManager>();
		Make("LogicManager", goLevel, Vector3.zero).AddComponent<LogicManager>();
		GameObject goCoins = Make("CoinsManager", goLevel, Vector3.zero);
		CoinsManager coCoins = goCoins.AddComponent<CoinsManager>();
		coCoins._LevelCoin = goCoin;
		coCoins._CoinsParent = Make("Coins", goCoins, Vector3.zero);
		coCoins._PowerUpsParent = Make("PowerUps", goCoins, Vector3.zero);

		GameObject goSprites = Make("SpriteManager", goLevel, Vector3.zero);
		goSprites.AddComponent<SpriteManager>();
		goSprites.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		GameObject goBullets = Make("BulletsSpriteManager", goLevel, Vector3.zero);
		BulletsSpriteManager coBullets = goBullets.AddComponent<BulletsSpriteManager>();
		goBullets.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		coBullets.SpritesNumber = 100;
		coBullets.sprajty = new BulletsSpriteManager.Sprite[8];
		for (int i = 0; i < coBullets.sprajty.Length; ++i)
		{
			coBullets.sprajty[i] = new BulletsSpriteManager.Sprite();
			coBullets.sprajty[i].UvStart = new Vector2((i % 4) * 0.25f, (i / 4) * 0.25f);
			coBullets.sprajty[i].UvSize = new Vector2(0.25f, 0.25f);
		}

		// One pooled effect for every id.
		List<FxData> vFxs = new List<FxData>();
		foreach (FxManager.EFxId eFx in Enum.GetValues(typeof(FxManager.EFxId)))
		{
			if (eFx != FxManager.EFxId.NONE)
			{
				FxData fx = new FxData();
				fx._Fx = goFx;
				fx._FxId = eFx;
				vFxs.Add(fx);
			}
		}
		Make("FxManager", goLevel, Vector3.zero).AddComponent<FxManager>()._Fxs = vFxs.ToArray();

		GameObject goSound = Make("SoundManager", goLevel, Vector3.zero);
		goSound.AddComponent<SoundManager>()._Clips = new AudioClip[] { new AudioClip("TowerSell", 0.5f), new AudioClip("PowerUpDrop", 0.5f), new AudioClip("PowerUpTake", 0.5f), new AudioClip("MonsterDie", 0.5f) };
		GameObject goMusic = Make("MusicManager", goLevel, Vector3.zero);
		goMusic.AddComponent<AudioSource>().clip = new AudioClip("MusicStage1", 60f);
		goMusic.AddComponent<MusicManager>();
		Make("JDAchievements", goLevel, Vector3.zero).AddComponent<JDAchievements>();

		// The waves left, drawn by the GUI camera over the map.
		TextWavesNum coWavesNum = MakeText("TextWavesNum", null, GUI_ORIGIN + new Vector3(110, 215, 20), "").gameObject.AddComponent<TextWavesNum>();
		coWavesNum.gameObject.layer = 8;
		coWavesNum._TextNumWaves = coWavesNum.GetComponent<TextMesh>();

		LayTowers(goLevel);
		LayPowerUps(goLevel);
	}

	/// <summary>
	/// A path object whose RNS runs through its node children, in order.
	/// </summary>
	static GameObject MakePath(string strName, GameObject goParent, params Vector3[] vNodes)
	{
		GameObject go = Make(strName, goParent, Vector3.zero);
		go.AddComponent<RNS>();
		for (int i = 0; i < vNodes.Length; ++i)
		{
			Make("Node" + i, go, vNodes[i]);
		}
		return go;
	}

	/// <summary>
	/// A tappable thing on the map: layer 13, which taps on the map look for first.
	/// </summary>
	static GameObject MakePickup(string strName, GameObject goParent, Vector3 vLocalPos, string strTag)
	{
		GameObject go = Make(strName, goParent, vLocalPos);
		go.tag = strTag;
		go.layer = 13;
		go.AddComponent<SphereCollider>().radius = 0.2f;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		return go;
	}

	static void MakeWave(string strName, GameObject goWaves, GameObject goMonster, int nMonsters, float fDelay, MenuHelp.EUnlockHelp eNewEnemy)
	{
		Wave coWave = Make(strName, goWaves, Vector3.zero).AddComponent<Wave>();
		coWave._Monsters = new GameObject[] { goMonster };
		coWave._NumMonsters = new int[] { nMonsters };
		coWave._EmitInterval = 1.5f;
		coWave._Delay = fDelay;
		coWave._NewEnemy = eNewEnemy;
	}
}
