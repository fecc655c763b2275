using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	/// <summary>
	/// A start of the app: the title scene's save set-up on the prefs kept in the data folder (not run on to the
	/// main menu, unlike GameTest.Launch).
	/// </summary>
	static new void Launch()
	{
		Engine.Reset();
		Load("TitleScreen");
		Host.Wait(0.2f);
	}

	/// <summary>
	/// An older install's keys, key and value encrypted as the game encrypts them, in the file the plugin reads.
	/// </summary>
	void WriteOldSave(params string[] vKeyValues)
	{
		Dictionary<string, string> dKeys = new Dictionary<string, string>();
		for (int i = 0; i < vKeyValues.Length; i += 2)
			dKeys[PlayerPrefsWrapper.Encrypt(vKeyValues[i])] = PlayerPrefsWrapper.Encrypt(vKeyValues[i + 1]);
		string strFile = Path.Combine(m_strDataDir, "old-save.json");
		File.WriteAllText(strFile, JsonSerializer.Serialize(dKeys));
		Environment.SetEnvironmentVariable("GAME_OLD_SAVE_FILE", strFile);
	}

	[Fact]
	public void FirstLaunchWritesTheDefaults()
	{
		Launch();
		Assert.Equal(1, Get("LaunchFirstTime"));
		Dictionary<int, string>.Enumerator it = StagesNames.GetStageFileNamesEnumerator();
		while (it.MoveNext())
			Assert.Equal(it.Current.Value == "Stage1.0" ? (int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE : 0, Get(it.Current.Value + "State"));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Get("InitVers1.08"), Get("InitVers1.12"), Get("InitVers1.2") });
	}

	[Fact]
	public void SecondLaunchKeepsTheSave()
	{
		Launch();
		PlayerPrefsWrapper.SetIntSecure("Stage1.0State", 1);
		PlayerPrefsWrapper.SetIntSecure("Stage1.1State", 2);
		Launch();
		Assert.Equal(1, Get("Stage1.0State"));
		Assert.Equal(2, Get("Stage1.1State"));
	}

	[Fact]
	public void OldSaveIsImportedOnTheFirstLaunchOnly()
	{
		WriteOldSave("Stage4.3GemHiScore", "10", "Stage4.2State", "4", "Stage1.1State", "1", "JD_COINS_COLL", "500");
		Launch();
		Assert.Equal(4, Get("Stage4.2State"));
		Assert.Equal(4, Get("Stage4.3State"));
		Assert.Equal(2, Get("Stage5.1State"));
		Assert.Equal(1, Get("Stage1.1State"));
		Assert.Equal(2, Get("Stage1.0State"));
		Assert.Equal(500, Get("JD_COINS_COLL"));

		WriteOldSave("JD_COINS_COLL", "900");
		Launch();
		Assert.Equal(500, Get("JD_COINS_COLL"));
	}

	[Fact]
	public void TextsComeFromTheTable()
	{
		GUILeaderboardRank coRank = null;
		Engine.Layout(() =>
		{
			coRank = new GameObject("Rank").AddComponent<GUILeaderboardRank>();
			coRank._TextMesh = coRank.gameObject.AddComponent<TextMesh>();
			coRank._InitText = "Stage ";
		});
		coRank.SetRank(0);
		Assert.Contains("Rank: \"Stage not ranked\"", Host.ScreenLines());
		Assert.Equal("ID_NO_SUCH_TEXT", LocalizationManager.singleton.GetText("ID_NO_SUCH_TEXT"));
	}

	[Fact]
	public void MonsterBlastPlaysItsSoundAndTheMusicLoopsUntilFadedOut()
	{
		SetFrame4 coFrames = null;
		Engine.Layout(() =>
		{
			GameObject goManagers = new GameObject("Managers");
			goManagers.AddComponent<SoundManager>()._Clips = Enum.GetNames(typeof(SoundManager.ESoundID)).Select(s => new AudioClip(s, 0.5f)).ToArray();
			goManagers.AddComponent<AudioSource>().clip = new AudioClip("Music", 2f);
			goManagers.AddComponent<MusicManager>();
			GameObject goFX = new GameObject("BlastFX");
			goFX.SetActive(false);
			coFrames = new GameObject("Monster").AddComponent<SetFrame4>();
			coFrames._SpawnFX = goFX;
			coFrames.SfxDie = SoundManager.ESoundID.MONSTER_DIE;
		});
		Host.Step();
		coFrames.gameObject.SendMessage("Blastoff");
		AudioSource[] vSources = SoundManager.instance.GetComponentsInChildren<AudioSource>();
		Assert.Equal(new[] { "MONSTER_DIE", "Music" }, vSources.Where(s => s.isPlaying).Select(s => s.clip.name).OrderBy(s => s));

		Host.Wait(3f);
		Assert.True(MusicManager.instance.audio.isPlaying);
		MusicManager.instance.FadeOut();
		Host.Wait(1.1f);
		Assert.DoesNotContain(vSources, s => s.isPlaying);
	}

	[Fact]
	public void FadingTheMusicOutThenStartsTheNextClipAtItsVolume()
	{
		PowerUpTests.StartStage("Stage1.0");
		AudioSource coAudio = MusicManager.instance.audio;
		MusicManager.instance.StartCoroutine(coAudio.fadeOutClip(1f, new AudioClip("Music2", 60f), null));
		Host.Wait(0.5f);
		Assert.Equal("MusicStage1", coAudio.clip.name);
		Assert.InRange(coAudio.volume, 0.3f, 0.7f);
		Host.Wait(0.7f);
		Assert.Equal("Music2", coAudio.clip.name);
		Assert.True(coAudio.isPlaying);
		Assert.Equal(1f, coAudio.volume);
	}

	/// <summary>
	/// The texture offsets a renderer shows over the next changes (its material is its own copy).
	/// </summary>
	static List<Vector2> Offsets(Renderer coRenderer, int nChanges)
	{
		List<Vector2> vOffsets = new List<Vector2>();
		Vector2 vLast = coRenderer.material.mainTextureOffset;
		for (int i = 0; i < 300 && vOffsets.Count < nChanges; ++i)
		{
			Host.Step();
			if (coRenderer.material.mainTextureOffset != vLast)
				vOffsets.Add(vLast = coRenderer.material.mainTextureOffset);
		}
		return vOffsets;
	}

	/// <summary>
	/// On a sheet of 4 x 2 cells: a clip of cells 5 and 6 played twice (5 first, set at the start), then a one-cell
	/// clip, then the first again; and a sheet cycled
	/// through all its cells (rows of AnimationFrameClips counted from the bottom, of AnimationSpioch from the top).
	/// </summary>
	[Fact]
	public void SpriteSheetAnimationsShowTheirCellsAndLoops()
	{
		AnimationFrameClips coClips = null;
		AnimationSpioch coSpioch = null;
		Engine.Layout(() =>
		{
			coClips = new GameObject("Clips").AddComponent<AnimationFrameClips>();
			coClips.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			coClips._FramesX = 4;
			coClips._FramesY = 2;
			coClips._Clips = new[] { new AnimationFrameClips.FrameClipData { _Frames = new[] { 5, 6 }, _MinLoops = 2, _MaxLoops = 3 }, new AnimationFrameClips.FrameClipData { _Frames = new[] { 1 } } };
		});
		Assert.Equal(new[] { new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0f), new Vector2(0.25f, 0.5f) }, Offsets(coClips.renderer, 5));

		Engine.Layout(() =>
		{
			coSpioch = new GameObject("Spioch").AddComponent<AnimationSpioch>();
			coSpioch.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			coSpioch._FramesX = 4;
			coSpioch._FramesY = 2;
			coSpioch._FrameTime = coSpioch._MinPauseTime = coSpioch._MaxPauseTime = 0.1f;
		});
		Assert.Equal(new[] { new Vector2(0.25f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.75f, 0.5f), new Vector2(0f, 0f), new Vector2(0.25f, 0f), new Vector2(0.5f, 0f), new Vector2(0.75f, 0f), new Vector2(0f, 0.5f) }, Offsets(coSpioch.renderer, 8));
	}

	/// <summary>
	/// The swaying strip is built in its object's space and bounded where it is drawn; a bullet sprite anchored at
	/// its right-top corner has that corner at the point it is drawn at.
	/// </summary>
	[Fact]
	public void MeshesAreBuiltAroundTheirObjectsAndAnchors()
	{
		Macka coMacka = null;
		BulletsSpriteManager coBullets = null;
		Engine.Layout(() =>
		{
			coMacka = new GameObject("Macka").AddComponent<Macka>();
			coMacka.transform.position = new Vector3(5f, 0f, 3f);
			coMacka._AnimationCurve = AnimationCurve.Linear(0f, 1f, 1f, 0.5f);
			coBullets = new GameObject("Bullets").AddComponent<BulletsSpriteManager>();
			coBullets.Zaczepienie = BulletsSpriteManager.eZaczepienie.PrawyGorny;
			coBullets.sprajty = new[] { new BulletsSpriteManager.Sprite() };
		});
		Host.Wait(0.5f);
		Vector3[] vVertices = coMacka.GetComponent<MeshFilter>().sharedMesh.vertices;
		Assert.Equal(new Vector3(-2f, 0f, 0f), vVertices[0]);
		foreach (Vector3 v in vVertices)
			Assert.True(coMacka.renderer.bounds.Contains(coMacka.transform.TransformPoint(v)));

		Vector3 vPos = new Vector3(1f, 0f, 2f);
		coBullets.drawSprite(vPos, 1f, 0f, 1f, 0);
		Host.Step();
		Assert.Equal(vPos, coBullets.GetComponent<MeshFilter>().sharedMesh.vertices[1]);
	}

	/// <summary>
	/// Values written through the secure calls come back after a restart, and neither key nor value is kept in plain text.
	/// </summary>
	[Fact]
	public void SecureStoreGivesBackWhatItKeptEncrypted()
	{
		PlayerPrefsWrapper.SetFloatSecure("PlanetRotAngle", 168.3518f);
		PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "Stage2.1");
		Engine.Reset();
		Assert.Equal(168.3518f, PlayerPrefsWrapper.GetFloatSecure("PlanetRotAngle"));
		Assert.Equal("Stage2.1", PlayerPrefsWrapper.GetStringSecure("LoadingStageName", null));
		Assert.Equal(-1, Get("Missing"));
		string strFile = File.ReadAllText(Path.Combine(m_strDataDir, "playerprefs.txt"));
		Assert.DoesNotContain("PlanetRot", strFile);
		Assert.DoesNotContain("Stage2.1", strFile);
	}

	/// <summary>
	/// An updater's save (launched before, not yet at 1.2) merges the old meteor stage: old 4 or 1 wins unless the
	/// current is 4, old 2 unless the current is 1 or 4; a win opens Stage2.3.
	/// </summary>
	[Theory]
	[InlineData("4", 2, 4, 2)]
	[InlineData("4", 4, 4, 0)]
	[InlineData("1", 2, 1, 2)]
	[InlineData("2", 1, 1, 0)]
	[InlineData("2", 0, 2, 0)]
	[InlineData("x", 2, 2, 0)]
	public void OldStageStateMergesByTheStageRules(string strOld, int nCurrent, int nExpected, int nExpectedStage2_3)
	{
		PlayerPrefsWrapper.SetIntSecure("LaunchFirstTime", 1);
		PlayerPrefsWrapper.SetIntSecure("BonusStage_MeteorState", nCurrent);
		WriteOldSave("BonusStage_MeteorState", strOld);
		Launch();
		Assert.Equal(nExpected, Get("BonusStage_MeteorState"));
		Assert.Equal(nExpectedStage2_3, PlayerPrefsWrapper.GetIntSecure("Stage2.3State", 0));
	}

	[Fact]
	public void ImportedStage4_2OpensTheStagesAfterItKeepingProgress()
	{
		PlayerPrefsWrapper.SetIntSecure("LaunchFirstTime", 1);
		PlayerPrefsWrapper.SetIntSecure("Stage0.2State", 4);
		WriteOldSave("NumPerfectLevels", "5", "Stage5.1GemHiScore", "10", "Stage0.1GemHiScore", "3", "Stage4.2State", "1");
		Launch();
		Assert.Equal(new[] { 1, 5, 4, 1, 4 }, new[] { "Stage4.2", "Stage4.3", "Stage5.1", "Stage0.1", "Stage0.2" }.Select(s => Get(s + "State")));
	}

	[Fact]
	public void OldNumbersOnlyRaiseTheSave()
	{
		PlayerPrefsWrapper.SetIntSecure("LaunchFirstTime", 1);
		PlayerPrefsWrapper.SetIntSecure("JD_COINS_COLL", 15);
		PlayerPrefsWrapper.SetIntSecure("JD_TOTAL_KILLED", 15);
		WriteOldSave("JD_COINS_COLL", "20", "JD_TOTAL_KILLED", "12", "NumFinishedGame", "abc");
		Launch();
		Assert.Equal(20, Get("JD_COINS_COLL"));
		Assert.Equal(15, Get("JD_TOTAL_KILLED"));
		Assert.False(PlayerPrefsWrapper.HasKeySecure("NumFinishedGame"));
	}
}
