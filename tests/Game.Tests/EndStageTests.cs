/*
 * Plays stage 1.2 and the tutorial stage 1.0 to a win or a loss, then checks the end-of-stage
 * dialog, the values it saves through PlayerPrefsWrapper and the scene that Next leads to. Each
 * test starts a stage with PowerUpTests.StartStage, sometimes with saved values set first. It then
 * drives the stage with Win or Lose and reads the screen through Shown, Text and NumShown. Win
 * must follow a started stage, since it taps Play and shoots monsters frame by frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EndStageTests : GameTest, IDisposable
{
	/// <summary>
	/// EndStageTests names IDisposable again, so xUnit's Dispose call lands here. GUI.pressedButton
	/// is static and would carry into the next test; GameTest.Dispose then resets the engine and
	/// deletes the data folder.
	/// </summary>
	void IDisposable.Dispose()
	{
		GUI.pressedButton = null;
		Dispose();
	}

	static int NumShown(string strPrefix)
	{
		// Counts screen lines whose path holds DialogEndGame/ plus the prefix; a win with no gems
		// lost shows 10 Crystal lines, and one lost gem gives 9.
		return Host.ScreenLines().FindAll(s => s.Contains("DialogEndGame/" + strPrefix)).Count;
	}

	/// <summary>
	/// Plays to the end of the stage: every monster that walks onto the screen is shot down, the next wave called
	/// when none is left; nLivesLost gems are let go on the way.
	/// </summary>
	static void Win(int nLivesLost)
	{
		Host.Tap("GUIButtonPlay");
		// Gems are given up right after Play, before any monster moves, so the crystal count at
		// the end is ten minus nLivesLost (10, 9 and 8 in the tests below).
		for (int i = 0; i < nLivesLost; ++i)
		{
			GameStatus.instance.EvGemLost();
		}
		// 3000 frames bound the loop, so a stage that never ends fails the assert below instead of
		// hanging.
		for (int i = 0; i < 3000 && Level.instance.StageState != Level.EGameState.END_GAME; ++i)
		{
			foreach (Monster m in PowerUpTests.Monsters())
			{
				// Only monsters with z above -3 are hit, each with 1000 damage.
				if (m.transform.position.z > -3f)
				{
					m.Hit(1000f);
				}
			}
			if (PowerUpTests.Monsters().Count == 0)
			{
				// With the field empty, the next wave is called at once rather than on its timer.
				WaveManager.instance.StartEmittingNow();
			}
			Host.Step();
		}
		Assert.Equal(Level.EGameState.END_GAME, Level.instance.StageState);
	}

	/// <summary>
	/// Every gem carried off: the stage is lost; then the dialog's pop-up.
	/// </summary>
	static void Lose()
	{
		// Ten lost gems use up the 10 lives that TextLife shows after a restart, which ends the
		// stage; the wait lets the lost dialog appear.
		for (int i = 0; i < 10; ++i)
		{
			GameStatus.instance.EvGemLost();
		}
		Host.Wait(1f);
	}

	[Fact]
	public void WinningShowsTheResultsStoresTheStageAndNextLeadsOn()
	{
		PowerUpTests.StartStage("Stage1.2");
		Win(0);
		Assert.True(Shown("DialogEndGame/BackgroundWon"));
		// Twelve seconds cover the count-up of crystals and points.
		Host.Wait(12f);
		Assert.Equal(10, NumShown("Crystal"));
		Assert.True(Shown("PerfectIcon"));
		Assert.False(Shown("FailIcon"));
		int nTotal = int.Parse(Text("TextTotalPoints"));
		string[] tPoints = Text("TextPoints").Split('\n');
		// The total is the sum of the four lines of TextPoints; the third line is 1000 in this
		// run.
		Assert.Equal(nTotal, int.Parse(tPoints[0]) + int.Parse(tPoints[1]) + int.Parse(tPoints[2]) + int.Parse(tPoints[3]));
		Assert.Equal(1000, int.Parse(tPoints[2]));
		// A first win on a fresh save makes the total the hi score and flags it as new.
		Assert.Equal(nTotal.ToString(), Text("TextHiScore"));
		Assert.True(Shown("NewHiScore"));
		// Signed out: no friends rank.
		Assert.Equal("not ranked", Text("StageRank"));

		// Get returns -1 for a key that was never written, so each of these values was stored by
		// the win.
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT, Get("Stage1.2State"));
		Assert.Equal(1, Get("Stage1.2StageJustFinished"));
		Assert.Equal(nTotal, Get("Stage1.2HiScore"));
		Assert.Equal(1, Get("NumPerfectLevels"));
		Assert.Equal(1, Get("JellypediaIcon9_MonRS"));
		// This first win asks for a review; the later win in the next test does not.
		Assert.Contains(m_vLog, s => s.StartsWith("EtceteraWrapper: review request"));

		// New gems are shown on the progress screen first.
		Host.Tap("ButtonNext");
		Assert.True(Host.RunUntilScene("Progress", 10f));
	}

	[Fact]
	public void ALaterWinKeepsPerfectAndTheHiScoreAndGoesStraightToThePlanet()
	{
		// The save already holds a perfect result, a hi score of 99999 and a gem hi score of 10,
		// so this run beats none of them.
		PowerUpTests.StartStage("Stage1.2", ("Stage1.2State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT),
			("Stage1.2HiScore", 99999), ("Stage1.2GemHiScore", 10), ("NumPerfectLevels", 1));
		Win(2);
		// A click in the count-up shows the results at once, the rank among them.
		Host.Wait(6f);
		Assert.Equal("", Text("TextTotalPoints"));
		Host.Tap("DialogEndGame/BackgroundWon");
		Assert.NotEqual("", Text("TextTotalPoints"));
		Assert.Equal("not ranked", Text("StageRank"));
		Host.Wait(12f);
		// Two lost gems give 8 crystals and no perfect icon, yet the stored state stays perfect.
		Assert.Equal(8, NumShown("Crystal"));
		Assert.False(Shown("PerfectIcon"));
		Assert.Equal("99999", Text("TextHiScore"));
		Assert.False(Shown("NewHiScore"));
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT, Get("Stage1.2State"));
		Assert.Equal(99999, Get("Stage1.2HiScore"));
		Assert.Equal(1, Get("NumPerfectLevels"));
		Assert.DoesNotContain(m_vLog, s => s.StartsWith("EtceteraWrapper: review request"));

		Host.Tap("ButtonNext");
		// With no new gems, Next goes straight to Planeta instead of Progress.
		Assert.True(Host.RunUntilScene("Planeta", 10f));
	}

	[Fact]
	public void TheTutorialShowsNoPointsMarksItselfDoneAndThePlanetOpensTheNextStage()
	{
		PowerUpTests.StartStage("Stage1.0");
		Win(1);
		// A tutorial win shows 9 crystals for one lost gem, with no points or hi score.
		Host.Wait(8f);
		Assert.Equal(9, NumShown("Crystal"));
		Assert.False(Shown("TextPoints"));
		Assert.False(Shown("TextHiScore"));
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED, Get("Stage1.0State"));
		Assert.Equal(1, Get("CompletedTut1"));
		Assert.Equal(1, Get("JellypediaIcon0_TowRed"));
		// -1 means NumPerfectLevels was never written: a tutorial win counts as completed, not
		// perfect.
		Assert.Equal(-1, Get("NumPerfectLevels"));
		Assert.DoesNotContain(m_vLog, s => s.StartsWith("EtceteraWrapper: review request"));

		Host.Tap("ButtonNext");
		Assert.True(Host.RunUntilScene("Progress", 10f));
		Host.Wait(1f);
		Host.Tap("BtnProgressBack");
		Assert.True(Host.RunUntilScene("Planeta", 10f));
		Host.Wait(3f);
		// Back from Progress, the planet shows Stage1.1 as available once its icons have settled.
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE, Get("Stage1.1State"));
	}

	[Fact]
	public void LosingOffersRestartThenATacticsTipThenTheEasyMode()
	{
		PowerUpTests.StartStage("Stage1.2");
		// In five losses in a row, the third brings a tactics tip after the restart and the fifth
		// brings the easy-mode offer; the others restart at once.
		for (int nLost = 1; nLost <= 5; ++nLost)
		{
			Lose();
			Assert.True(Shown("DialogEndGame/BackgroundLost"));
			Assert.True(Shown("DialogEndGame/FailIcon"));
			Assert.False(Shown("TextPoints"));
			Host.Tap("ButtonReset");
			if (nLost == 3)
			{
				Assert.False(Shown("BackgroundLost"));
				Host.Wait(1f);
				// The tip is one of two texts, so either one is accepted.
				Assert.True(Text("DialogGeneral/Text") == "Try placing your towers in another way." || Text("DialogGeneral/Text") == "Upgrade your towers before the big waves come.");
				Host.Tap("DialogGeneral");
				Host.Wait(1f);
			}
			else if (nLost == 5)
			{
				Host.Wait(1f);
				Assert.Equal("Too hard? Try this stage in easy mode.", Text("DialogGeneral/Text"));
				Assert.True(Shown("DialogConfirm/TextNeedHelp"));
				Host.Tap("YES");
				Host.Wait(1f);
				Assert.True(GameStatus.instance.EasyModeEnabled);
				// Accepting easy mode sets the waves' share to -0.4.
				Assert.Equal(-0.4f, WaveManager.instance.ExtraMonstersInWave);
			}
			// The stage starts again once, from the beginning.
			Assert.Equal(Level.EGameState.MODE_NORMAL, Level.instance.StageState);
			Assert.False(Shown("DialogEndGame/BackgroundLost"));
			// Every restart gives back 10 lives, 100 money and 2 as TextWavesNum, with only the
			// first wave activated.
			Assert.Equal("10", Text("TextLife"));
			Assert.Equal("100", Text("TextMoney"));
			Assert.Equal("2", Text("TextWavesNum"));
			Assert.Equal(1, WaveManager.instance.NumActivated);
		}
		// Easy mode: the first wave brings three monsters of its five, not four.
		Host.Tap("GUIButtonPlay");
		Host.Wait(6f);
		Assert.Equal(3, PowerUpTests.Monsters().Count);
	}

	[Fact]
	public void RestartingAfterAWinInEasyModeGivesTheWavesTheirShareBack()
	{
		// Once the game is finished, the waves carry their full count.
		PowerUpTests.StartStage("Stage1.2", ("NumFinishedGame", 1));
		Assert.Equal(0f, WaveManager.instance.ExtraMonstersInWave);
		// Four earlier losses make this loss the fifth, so the easy-mode offer comes right after
		// the restart tap.
		GameStatus.instance.NumLost = 4;
		Lose();
		Host.Tap("ButtonReset");
		Host.Wait(1f);
		Host.Tap("YES");
		Host.Wait(1f);
		Assert.Equal(-0.4f, WaveManager.instance.ExtraMonstersInWave);
		Win(0);
		Host.Wait(12f);
		// Restarting after the win turns easy mode off and puts the share back to 0.
		Host.Tap("ButtonReset");
		Assert.False(GameStatus.instance.EasyModeEnabled);
		Assert.Equal(0f, WaveManager.instance.ExtraMonstersInWave);
	}

	[Fact]
	public void AWinAfterALossShowsNoFailIcon()
	{
		PowerUpTests.StartStage("Stage1.2");
		Lose();
		// A loss shows the fail icon; the win after the restart must not show it.
		Assert.True(Shown("DialogEndGame/FailIcon"));
		Host.Tap("ButtonReset");
		Win(0);
		Host.Wait(1f);
		Assert.True(Shown("DialogEndGame/BackgroundWon"));
		Assert.False(Shown("DialogEndGame/FailIcon"));
	}

	[Fact]
	public void TheMainMenusHiScoreButtonOpensTheDebugConsole()
	{
		// A finished Stage1.1 has unlocked the button.
		Host.Start();
		Assert.True(Host.RunUntilScene("MainMenu3D", 30f));
		// The unlock flag is written after a first start; the engine is then reset and started
		// again so the menu reads the flag.
		PlayerPrefsWrapper.SetIntSecure("UnlockBtnHiScore", 1);
		Engine.Reset();
		Host.Start();
		Assert.True(Host.RunUntilScene("MainMenu3D", 30f));
		Assert.False(Console.Visible);

		Host.Tap("2.HiScore");
		Assert.True(Console.Visible);
		Host.Wait(0.5f);
		Assert.DoesNotContain(m_vLog, s => s.StartsWith("[error]"));
	}

	[Fact]
	public void TheConsolesBotPlaysTheStageByItself()
	{
		PowerUpTests.StartStage("Stage1.2");
		// With the console hidden the press lands nowhere and is not kept for later.
		Host.Execute("gui Enable Bot");
		Assert.Null(GUI.pressedButton);
		// The pause button opens the console, where the same command now lands and is kept until
		// Resume.
		Host.Tap("GUIButtonPause");
		Assert.True(Console.Visible);
		Host.Execute("gui Enable Bot");
		Host.Wait(0.5f);
		Host.Tap("ButtonResume");
		Host.Wait(1f);
		Assert.False(Console.Visible);
		Assert.NotNull(JellyBot2.instance);

		// The bot gets up to 120 seconds to finish the stage and return to the planet; a state
		// above the -1 default shows that a result was stored.
		Assert.True(Host.RunUntilScene("Planeta", 120f));
		Assert.True(Get("Stage1.2State") > 0);
	}
}
