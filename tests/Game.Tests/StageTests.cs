/*
 * These tests drive Stage1.0 through a simulated host: scenes are loaded by name, time is advanced
 * in seconds with Host.Wait or frame by frame with Host.Step, taps and keys are sent by object
 * name, and results are read back from the game's singletons, the saved prefs and the list of
 * drawn screen lines. Most tests begin with StartStage, which writes the stage name and waits past
 * the intro zoom. KillMonsters and StartBoss build on it. Drawn, Count and CountUnder turn screen
 * lines into path checks. The waits are timed to the stage's waves, so changing wave timing shifts
 * many assertions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StageTests : GameTest
{
	/// <summary>
	/// Loads Stage1.0 as the loading screen does and runs to the end of the intro zoom.
	/// </summary>
	static void StartStage()
	{
		// The key must be written before Load, because the loading screen reads it to choose the
		// scene it loads next.
		PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "Stage1.0");
		Load("LoadingScreen");
		// Four seconds covers the intro zoom. AfterTheIntroZoomTheFirstWaveStarts shows the camera
		// still zooming at 2.5 s and settled at 3.3 by 4 s.
		Host.Wait(4);
	}

	/// <summary>
	/// The paths of what is drawn (texts without their text).
	/// </summary>
	static List<string> Drawn()
	{
		// Text lines read like path: "text", so cutting at the first `: "` leaves only the path.
		// For example, .../TextLife: "10" becomes .../TextLife. Lines without that mark are kept
		// whole.
		return Host.ScreenLines().ConvertAll(s => s.Contains(": \"") ? s.Substring(0, s.IndexOf(": \"")) : s);
	}

	static bool Drawn(string strName)
	{
		return Count(strName) > 0;
	}

	static int Count(string strName)
	{
		// Only whole last segments match: "Coin(Clone)" matches "Coin(Clone)" or ".../Coin(Clone)"
		// but not ".../BossCoin(Clone)". Each drawn line counts, so two clones give 2.
		return Drawn().FindAll(s => s == strName || s.EndsWith("/" + strName)).Count;
	}

	static int CountUnder(string strParent)
	{
		// This counts the lines that have strParent as an inner segment, which are its drawn
		// descendants. The parent's own line is not counted. With ten gems under GemsPool it
		// returns 10.
		return Drawn().FindAll(s => s.Contains("/" + strParent + "/")).Count;
	}

	static Monster FirstMonster()
	{
		// The `as` cast gives null when no Monster is active, so callers must only use this while
		// one is on the map.
		return UnityEngine.Object.FindObjectOfType(typeof(Monster)) as Monster;
	}

	[Fact]
	public void StartOnThePlanetLoadsTheStageThroughTheGUIPanel()
	{
		// A first launch's save (Stage1.0 open), past the planet's intro.
		Load("TitleScreen");
		Host.Step();
		PlayerPrefsWrapper.SetIntSecure("PlanetAnimStartGame", 1);
		PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "Planeta");
		Application.LoadLevel("LoadingScreen");
		// RunUntilScene returns false if Planeta is not reached within 10 seconds, which fails the
		// test here.
		Assert.True(Host.RunUntilScene("Planeta", 10f));
		Host.Wait(1f);
		Host.Tap("Stage1.0");
		Host.Wait(1f);
		Host.Tap("ButtonStartStage");
		Assert.True(Host.RunUntilScene("GUIpanel", 10f));
		Host.Wait(3f);
		Assert.Equal("Stage1.0", Level.instance.StageName);
		Assert.Equal(Level.EGameState.MODE_NORMAL, Level.instance.StageState);
		Assert.Equal("10", Text("TextLife"));
		Assert.Equal("100", Text("TextMoney"));
		// All ten gems lie in the pool at the start.
		Assert.Equal(10, CountUnder("GemsPool"));
		Assert.True(Drawn("GUIButtonPause"));
		Assert.False(Drawn("Screen"));
	}

	[Fact]
	public void AfterTheIntroZoomTheFirstWaveStarts()
	{
		PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "Stage1.0");
		Load("LoadingScreen");
		Host.Wait(2.5f);
		// Mid-zoom the orthographic size is still below its final 3.3, and no wave has been
		// activated yet.
		Assert.InRange(Camera.main.orthographicSize, 1.5f, 3.2f);
		Assert.False(Drawn("GUIButtonPlay"));
		Assert.Equal(0, WaveManager.instance.NumActivated);

		Host.Wait(1.5f);
		// The third argument compares to three decimal places, so float rounding of 3.3f does not
		// fail the check.
		Assert.Equal(3.3f, Camera.main.orthographicSize, 3);
		Assert.Equal(new Vector3(0, 10, 0), Camera.main.transform.position);
		Assert.True(Drawn("GUIButtonPlay"));
		Assert.True(Drawn("GUIButtonFastForward"));
		// Two waves remain before any starts. The count drops to 1 once the first wave spawns.
		Assert.Equal("2", Text("TextWavesNum"));
		Assert.Equal(0, Count("MonsterRed(Clone)"));

		// At 9.5 s after load, the first wave has started on its own, without a tap on Play.
		Host.Wait(5.5f);
		Assert.Equal(1, Count("MonsterRed(Clone)"));
		Assert.Equal("1", Text("TextWavesNum"));
		Assert.False(Drawn("GUIButtonPlay"));
	}

	[Fact]
	public void MonstersTakeGemsAndLivesGoWhenTheyLeave()
	{
		StartStage();
		Host.Tap("GUIButtonPlay");
		Host.Wait(7.5f);
		Assert.Equal(8, CountUnder("GemsPool"));
		// The two gems missing from the pool are now drawn under the two monsters that carry them.
		Assert.Equal(2, CountUnder("MonsterRed(Clone)"));
		Assert.Equal("10", Text("TextLife"));

		Host.Wait(7f);
		// The two monsters that left cost one life each, from 10 to 8.
		Assert.Equal("8", Text("TextLife"));
		Assert.Equal(6, CountUnder("GemsPool"));
		Assert.Equal(2, CountUnder("MonsterRed(Clone)"));
	}

	[Fact]
	public void WavesLeftNextWaveNowAndFastForward()
	{
		StartStage();
		Host.Tap("GUIButtonPlay");
		// A tap on Play starts the wave in the same frame, so its first monster is already
		// counted.
		Assert.Equal(1, Count("MonsterRed(Clone)"));
		Assert.Equal("1", Text("TextWavesNum"));
		Assert.False(Drawn("GUIButtonPlay"));

		Host.Wait(1.5f);
		Assert.Equal(2, Count("MonsterRed(Clone)"));
		// Play shows again while a wave is still running, so the next wave can be called early.
		Assert.True(Drawn("GUIButtonPlay"));
		Host.Tap("GUIButtonPlay");
		Assert.Equal(3, Count("MonsterRed(Clone)"));
		// " !" is shown once no waves are left to start.
		Assert.Equal(" !", Text("TextWavesNum"));
		Assert.False(Drawn("GUIButtonPlay"));

		Monster coMonster = FirstMonster();
		Vector3 vPos = coMonster.transform.position;
		Host.Wait(0.5f);
		// fNormal is the distance covered in 0.5 s at normal speed. Later ratios compare with it:
		// about 2 in fast forward (1.7 to 2.3), about 1 after switching back.
		float fNormal = Vector3.Distance(vPos, coMonster.transform.position);
		FastGUITextureC coIcon = Host.Find("GUIButtonFastForward").GetComponent<FastGUITextureC>();
		Vector2 vIconNormal = coIcon.UvStart;
		Host.Tap("GUIButtonFastForward");
		// Only the icon's UV start changes to show the fast mode.
		Assert.NotEqual(vIconNormal, coIcon.UvStart);
		vPos = coMonster.transform.position;
		Host.Wait(0.5f);
		Assert.InRange(Vector3.Distance(vPos, coMonster.transform.position) / fNormal, 1.7f, 2.3f);

		Host.Tap("GUIButtonFastForward");
		Assert.Equal(vIconNormal, coIcon.UvStart);
		vPos = coMonster.transform.position;
		Host.Wait(0.5f);
		Assert.InRange(Vector3.Distance(vPos, coMonster.transform.position) / fNormal, 0.8f, 1.2f);

		// Pausing drops play back to normal speed.
		Host.Tap("GUIButtonFastForward");
		Host.Tap("GUIButtonPause");
		Assert.Equal(vIconNormal, coIcon.UvStart);
		// Escape leaves the pause, as PauseButtonAndBackPauseAndResume shows, so the next
		// measurement is made while playing.
		Host.Key(KeyCode.Escape);
		vPos = coMonster.transform.position;
		Host.Wait(0.5f);
		Assert.InRange(Vector3.Distance(vPos, coMonster.transform.position) / fNormal, 0.8f, 1.2f);
	}

	[Fact]
	public void TappingACoinAddsItsMoney()
	{
		StartStage();
		Host.Tap("GUIButtonPlay");
		Host.Wait(1f);
		FirstMonster().Hit(1000f);
		// The kill pays 5 at once. The coin it leaves pays 10 more when tapped, which makes 115.
		Assert.Equal("105", Text("TextMoney"));
		Host.Wait(1f);
		Assert.Equal(1, Count("Coin(Clone)"));
		Host.Tap("Coin(Clone)");
		Assert.Equal("115", Text("TextMoney"));
		Host.Wait(1f);
		Assert.Equal(0, Count("Coin(Clone)"));
	}

	[Fact]
	public void CoinsMadeForAValueAreWorthAllOfIt()
	{
		// StartStage loads the stage whose CoinsManager.instance is used. CreateCoins returns the
		// total it made coins for, so any value lost in the split would show as less than 1200.
		StartStage();
		// One coin of 500, six of 100 and ten of 10.
		Assert.Equal(1200f, CoinsManager.instance.CreateCoins(Vector3.zero, Vector3.forward, 1200f));
	}

	[Fact]
	public void PauseButtonAndBackPauseAndResume()
	{
		StartStage();
		Host.Tap("GUIButtonPlay");
		// Pausing right after Play makes sure a monster exists to watch.
		Host.Tap("GUIButtonPause");
		Host.Wait(0.5f);
		Assert.Equal(Level.EGameState.PAUSE, Level.instance.StageState);
		Assert.True(Drawn("ButtonResume"));
		Assert.False(Drawn("GUIButtonPause"));
		Vector3 vPos = FirstMonster().transform.position;
		Host.Wait(1f);
		// A paused monster does not move in a full second.
		Assert.Equal(vPos, FirstMonster().transform.position);

		Host.Tap("ButtonResume");
		Host.Wait(0.5f);
		Assert.Equal(Level.EGameState.MODE_NORMAL, Level.instance.StageState);
		Assert.False(Drawn("ButtonResume"));
		Assert.True(Drawn("GUIButtonPause"));
		Assert.NotEqual(vPos, FirstMonster().transform.position);

		// Escape pauses from play and resumes from the pause menu.
		Host.Key(KeyCode.Escape);
		Host.Wait(0.5f);
		Assert.Equal(Level.EGameState.PAUSE, Level.instance.StageState);
		Assert.True(Drawn("ButtonResume"));
		Host.Key(KeyCode.Escape);
		Host.Wait(0.5f);
		Assert.Equal(Level.EGameState.MODE_NORMAL, Level.instance.StageState);
		Assert.False(Drawn("ButtonResume"));
	}

	[Fact]
	public void AFrameAnimationPausedByThePauseAndATutorialRunsAgainOnResume()
	{
		StartStage();
		AnimationState coBlast = null;
		Engine.Layout(() =>
		{
			GameObject goBlast = new GameObject("MonsterBlast");
			goBlast.AddComponent<Animation>().AddClip("Blast", 1f);
			goBlast.AddComponent<SetFrame4>();
			coBlast = goBlast.animation["Blast"];
		});
		Host.Tap("GUIButtonPlay");
		Host.Tap("GUIButtonPause");
		Host.Wait(0.5f);
		// The pause stops the frame animation by setting its speed to 0.
		Assert.Equal(0f, coBlast.speed);
		// A tutorial is opened and closed while paused. Resuming afterwards must still restore the
		// animation's speed.
		GUICamera.instance.ShowDialogTutorial(true, MenuHelp.EUnlockHelp.MONSTER_RED_NORMAL);
		Host.Wait(0.5f);
		Host.Tap("DialogTutorial/ButtonOk");
		Host.Wait(1f);
		Host.Tap("ButtonResume");
		Host.Wait(0.5f);
		Assert.Equal(Level.EGameState.MODE_NORMAL, Level.instance.StageState);
		Assert.Equal(1f, coBlast.speed);
	}

	[Fact]
	public void PauseMenuRestartsAfterConfirming()
	{
		StartStage();
		Host.Tap("GUIButtonPlay");
		// After 7.5 s two gems have been taken, so the restart below has gems to put back.
		Host.Wait(7.5f);
		Assert.Equal(8, CountUnder("GemsPool"));
		Host.Tap("GUIButtonPause");
		Host.Wait(0.5f);
		Host.Tap("ButtonRestart");
		Host.Wait(0.5f);
		Assert.True(Drawn("TextRestart"));
		// The confirmation names the action asked for, restart and not quit.
		Assert.False(Drawn("TextQuit"));
		Host.Tap("YES");
		Host.Wait(0.5f);
		Assert.Equal(Level.EGameState.MODE_NORMAL, Level.instance.StageState);
		Assert.False(Drawn("ButtonResume"));
		Assert.False(Drawn("YES"));
		Assert.Equal(0, Count("MonsterRed(Clone)"));
		Assert.Equal(10, CountUnder("GemsPool"));
		Assert.Equal("10", Text("TextLife"));
		Assert.Equal("100", Text("TextMoney"));
		Assert.Equal("2", Text("TextWavesNum"));
		Assert.True(Drawn("GUIButtonPlay"));
	}

	[Fact]
	public void BackOnTheRestartConfirmationAnswersItAlone()
	{
		StartStage();
		Host.Tap("GUIButtonPause");
		Host.Wait(0.5f);
		Host.Tap("ButtonRestart");
		Host.Wait(0.5f);
		// Escape closes only the confirmation, not the pause menu behind it.
		Host.Key(KeyCode.Escape);
		Host.Wait(0.5f);
		Assert.False(Drawn("TextRestart"));
		Assert.Equal(Level.EGameState.PAUSE, Level.instance.StageState);
		Assert.True(Drawn("ButtonResume"));
	}

	[Fact]
	public void PauseMenuQuitsToThePlanetAfterConfirming()
	{
		StartStage();
		Host.Tap("GUIButtonPause");
		Host.Wait(0.5f);
		Host.Tap("ButtonQuit");
		Host.Wait(0.5f);
		Assert.True(Drawn("TextQuit"));
		Host.Tap("YES");
		Assert.True(Host.RunUntilScene("Planeta", 10f));
		// Level.instance is null once the stage scene is gone.
		Assert.True(Level.instance == null);
	}

	[Fact]
	public void NewEnemyButtonOpensItsTutorialPage()
	{
		StartStage();
		Host.Wait(0.5f);
		Assert.True(Drawn("GUIButtonNewMonster"));
		Host.Tap("GUIButtonNewMonster");
		Host.Wait(0.5f);
		Assert.Equal(Level.EGameState.TUTORIAL, Level.instance.StageState);
		Assert.True(Drawn("PageMONSTER_RED_NORMAL"));
		Assert.False(Drawn("PageMONSTER_RED_FAST"));
		Host.Wait(5f);
		// While the tutorial state holds, no wave starts, even after 5 s.
		Assert.Equal(0, Count("MonsterRed(Clone)"));

		Host.Tap("DialogTutorial/ButtonOk");
		Host.Wait(1f);
		Assert.Equal(Level.EGameState.MODE_NORMAL, Level.instance.StageState);
		Assert.False(Drawn("PageMONSTER_RED_NORMAL"));
		// The button is used up once its page has been read.
		Assert.False(Drawn("GUIButtonNewMonster"));
		Host.Wait(5f);
		Assert.True(Count("MonsterRed(Clone)") > 0);
	}

	[Fact]
	public void LosingTheLastLifeEndsTheStage()
	{
		StartStage();
		Host.Tap("GUIButtonPlay");
		// Fast forward, then a second Play at 1 s, brings every monster on early. Nine seconds at
		// double speed drains all ten lives.
		Host.Tap("GUIButtonFastForward");
		Host.Wait(1f);
		Host.Tap("GUIButtonPlay");
		Host.Wait(9f);
		Assert.Equal("0", Text("TextLife"));
		Assert.Equal(Level.EGameState.END_GAME, Level.instance.StageState);
		Assert.Equal(1, GameStatus.instance.NumLost);
	}

	/// <summary>
	/// Kills every monster on the map each frame for that long, as towers in range would.
	/// </summary>
	static void KillMonsters(float fSeconds)
	{
		// Steps run in Host.FRAME increments. With fSeconds equal to Host.FRAME, t is 0 and then
		// FRAME, so the body runs exactly once.
		for (float t = 0; t < fSeconds; t += Host.FRAME)
		{
			// The search is repeated each frame, so monsters spawned since the last frame are hit
			// too.
			foreach (Monster m in UnityEngine.Object.FindAllActive<Monster>())
			{
				m.Hit(1000f);
			}
			Host.Step();
		}
	}

	[Fact]
	public void KillingEveryMonsterWinsAndKeepsTheStagesRecords()
	{
		StartStage();
		Host.Tap("GUIButtonPlay");
		KillMonsters(1.6f);
		Host.Tap("GUIButtonPlay");
		KillMonsters(4f);
		Assert.Equal(Level.EGameState.END_GAME, Level.instance.StageState);
		Assert.True(GameStatus.instance.IsPerfect);
		Assert.Equal(0, GameStatus.instance.NumLost);
		// The score is the sum of five parts. On this first win it must also be the kept high
		// score, both in GameStatus and in the prefs.
		int nScore = GameStatus.instance.TimePoints + GameStatus.instance.MonstersPoints + GameStatus.instance.GemsPoints + GameStatus.instance.TowersPoints + GameStatus.instance.CoinsPoints;
		Assert.Equal(nScore, GameStatus.instance.HiScore);
		Assert.Equal(nScore, PlayerPrefsWrapper.GetIntSecure("Stage1.0HiScore", 0));
		// All ten gems were kept, so they are recorded for the stage and in total.
		Assert.Equal(10, PlayerPrefsWrapper.GetIntSecure("Stage1.0GemHiScore", 0));
		Assert.Equal(10, PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore", 0));
		Assert.Equal(10, PlayerPrefsWrapper.GetIntSecure("JustUnlockedGems", 0));
		Assert.Equal(4, PlayerPrefsWrapper.GetIntSecure("Stage1.0State", 0));
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("CompletedTut1", 0));
	}

	[Fact]
	public void AKilledMonstersGemsLieUntilTappedThenFlyBack()
	{
		StartStage();
		Host.Tap("GUIButtonPlay");
		Host.Wait(8.5f);
		// Two monsters are carrying gems at this moment.
		Assert.Equal(2, CountUnder("MonsterRed(Clone)"));
		KillMonsters(Host.FRAME);
		Host.Wait(5f);
		Vector3 vPool = GameObject.Find("GemsPool").transform.position;
		// Gems more than 1 unit from the pool are the dropped ones. They are still drawn under
		// GemsPool, so the pool count stays 10.
		List<Gem> vLying = new List<Gem>(UnityEngine.Object.FindAllActive<Gem>()).FindAll(g => Vector3.Distance(vPool, g.transform.position) > 1f);
		Assert.Equal(2, vLying.Count);
		Assert.Equal(10, CountUnder("GemsPool"));

		// They lie together: one tap takes both.
		Host.Tap("GemsPool/" + vLying[0].name);
		Host.Wait(2f);
		// Two seconds after the tap both gems are back within 0.5 of the pool, and no life was
		// lost.
		Assert.True(Vector3.Distance(vPool, vLying[0].transform.position) < 0.5f);
		Assert.True(Vector3.Distance(vPool, vLying[1].transform.position) < 0.5f);
		Assert.Equal("10", Text("TextLife"));
	}

	[Fact]
	public void FinishedGamesAddMonstersToEveryWave()
	{
		PlayerPrefsWrapper.SetIntSecure("NumFinishedGame", 2);
		StartStage();
		Host.Tap("GUIButtonPlay");
		Host.Wait(6f);
		// With two finished games recorded, four monsters are out by 6 s.
		Assert.Equal(4, Count("MonsterRed(Clone)"));
	}

	[Fact]
	public void AnUntakenCoinIsLost()
	{
		StartStage();
		Host.Tap("GUIButtonPlay");
		Host.Wait(1f);
		KillMonsters(Host.FRAME);
		Host.Wait(1f);
		Assert.Equal(1, Count("Coin(Clone)"));
		Host.Wait(5f);
		// An untaken coin is gone within 5 s. The money keeps only the kill's 5.
		Assert.Equal(0, Count("Coin(Clone)"));
		Assert.Equal("105", Text("TextMoney"));
	}

	/// <summary>
	/// Starts both waves at once and runs until the boss, the second wave's last monster, is out.
	/// </summary>
	static MonsterBoss StartBoss()
	{
		StartStage();
		Host.Tap("GUIButtonPlay");
		Host.Wait(1.5f);
		Host.Tap("GUIButtonPlay");
		// Both waves are called, 1.5 s apart; 4.6 s after the second, the boss is out.
		Host.Wait(4.6f);
		MonsterBoss coBoss = UnityEngine.Object.FindObjectOfType(typeof(MonsterBoss)) as MonsterBoss;
		Assert.NotNull(coBoss);
		return coBoss;
	}

	[Fact]
	public void AKilledBossThrowsOutACoinThatFliesOffThePathAndIsTapped()
	{
		MonsterBoss coBoss = StartBoss();
		Vector3 vDeath = coBoss.transform.position;
		// Money is read from the screen, so the checks hold whatever was earned before.
		int nMoney = int.Parse(Text("TextMoney"));
		coBoss.Hit(1000f);
		Assert.Equal(nMoney + 50, int.Parse(Text("TextMoney")));
		// Not taken while it flies.
		Host.Tap("BossCoin(Clone)");
		Assert.Equal(nMoney + 50, int.Parse(Text("TextMoney")));
		Host.Wait(1.5f);
		Assert.True(Drawn("Coins/BossCoin(Clone)"));
		Vector3 vCoin = Host.Find("BossCoin(Clone)").transform.position;
		// Heights are zeroed so that only the ground distance counts. The coin lands 0.3 to 0.7
		// from where the boss died.
		vCoin.y = vDeath.y = 0;
		Assert.InRange(Vector3.Distance(vDeath, vCoin), 0.3f, 0.7f);

		Host.Tap("BossCoin(Clone)");
		// The landed coin pays 500, on top of the 50 paid at the kill.
		Assert.Equal(nMoney + 550, int.Parse(Text("TextMoney")));
		Host.Wait(1f);
		Assert.False(Drawn("BossCoin(Clone)"));
	}

	[Fact]
	public void ABossStartingToDieDropsFastForwardSoItsCoinCanBeTapped()
	{
		MonsterBoss coBoss = StartBoss();
		FastGUITextureC coIcon = Host.Find("GUIButtonFastForward").GetComponent<FastGUITextureC>();
		Vector2 vIconNormal = coIcon.UvStart;
		Host.Tap("GUIButtonFastForward");
		Assert.Equal(2, LogicManager.speedUp);
		coBoss.Hit(1000f);
		// One frame after the hit, the speed is already back to 1 and the icon shows normal.
		Host.Step();
		Assert.Equal(1, LogicManager.speedUp);
		Assert.Equal(vIconNormal, coIcon.UvStart);
	}
}
