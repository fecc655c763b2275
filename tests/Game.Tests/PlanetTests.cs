/*
 * Drives the planet map scene end to end. Each test starts from the title screen's first-launch
 * save, usually raises it to a finished-tutorial save with Played, and writes any extra saved
 * values with Set. It then enters a scene through the loading screen with Go and checks icons, the
 * stage panel, saved states and the next loading target. Every Set a test relies on comes before
 * its Go, because the checks are made on the scene loaded afterwards. Saved stage values use the
 * stage name plus a suffix such as State, HiScore or StageJustFinished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlanetTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each Fact, so this runs before every test.
	/// </summary>
	public PlanetTests()
	{
		// The title scene's system objects and a first launch's save: Stage1.0 open, every other stage hidden.
		Load("TitleScreen");
		// One frame lets the title scene's objects run their start-up and write the first-launch
		// save, before any Set in the test replaces single values.
		Host.Step();
	}

	/// <summary>
	/// Goes to a scene through the loading screen, as the game does, and waits until the loading screen is gone.
	/// </summary>
	static void Go(string strScene)
	{
		// The loading screen reads its target from this secure key, so the key must be written
		// before the loading scene is loaded.
		PlayerPrefsWrapper.SetStringSecure("LoadingStageName", strScene);
		Application.LoadLevel("LoadingScreen");
		// The 10-second limit makes a scene that never arrives fail the test instead of hanging
		// it.
		Assert.True(Host.RunUntilScene(strScene, 10f));
		// RunUntilScene returns as soon as the scene is current. The extra second gives the
		// loading screen time to leave before any check.
		Host.Wait(1f);
	}

	/// <summary>
	/// Past the intro: the saves of a player who has finished the tutorial.
	/// </summary>
	static void Played()
	{
		// Marks the intro as seen. Without it the planet plays the first visit's intro, which
		// hides the back button and the icons for several seconds.
		Set("PlanetAnimStartGame", 1);
		// Stage1.0 finished and Stage1.1 open is the baseline. Tests overwrite single stages after
		// this, and the later Set wins.
		Set("Stage1.0State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED);
		Set("Stage1.1State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE);
	}

	[Fact]
	public void IconsShowEachStageBySavedState()
	{
		Played();
		Set("Stage1.1State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT);
		Set("Stage1.2State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE);
		Set("Stage1.3State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_NOT_AVAILABLE);
		Set("TowerStage_TeslaState", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_WAIT_TO_UNLOCK);
		// One perfect stage, matching Stage1.1. The tower stage needs two (see its panel's 1/2),
		// so it keeps its waiting icon.
		Set("NumPerfectLevels", 1);
		Go("Planeta");

		// Each icon child is named after the state it shows. Stage1.0 shows its own tutorial icon
		// even though it is completed.
		Assert.True(Shown("Icons/Stage1.0/ico06_tutorial"));
		Assert.True(Shown("Icons/Stage1.1/ico04_perfect"));
		Assert.True(Shown("Icons/Stage1.2/ico02_available"));
		Assert.True(Shown("Icons/Stage1.3/ico03_notavailable"));
		Assert.True(Shown("Icons/TowerStage_Tesla/ico05_wait_for_perfect"));
		// Stage2.1 has no state beyond the first-launch default, so no screen line names any of
		// its icons.
		Assert.False(Host.ScreenLines().Exists(s => s.Contains("Icons/Stage2.1")));
		// The end-game button appears only with CompletedLastStage set, as the end-game tests
		// show.
		Assert.False(Shown("BtnLaunchEndGame"));
	}

	[Fact]
	public void TappingAnAvailableStageShowsItsPanelAndStartLoadsIt()
	{
		Played();
		// A saved high score shows in the panel as plain digits.
		Set("Stage1.1HiScore", 1234);
		Go("Planeta");

		Host.Tap("Stage1.1");
		Host.Wait(1f);
		// Stage names come from the text table and may contain a line break.
		Assert.Equal("Mountain\nSettlement", Text("TxtStageName"));
		Assert.Equal("1234", Text("TxtHiScore"));
		// Only the prefix is checked, because what follows depends on the leaderboard.
		Assert.StartsWith("Rank: ", Text("GameCenterRank"));
		Assert.True(Shown("StartStageButton/ButtonStartStage"));
		// The planet has turned the icon to face the camera.
		Vector3 vIcon = Camera.main.WorldToViewportPoint(Host.Find("Stage1.1").transform.position);
		// A viewport position of 0.5, 0.5 is the screen centre. It is compared to two decimals.
		Assert.Equal(0.5f, vIcon.x, 2);
		Assert.Equal(0.5f, vIcon.y, 2);

		Host.Tap("ButtonStartStage");
		// Start writes the stage as the loading target before it leaves the scene.
		Assert.Equal("Stage1.1", LoadingStageName);
		Assert.Equal(0, Get("DownloadStage"));
		Host.Wait(2f);
		// The scene change is checked in the log, since after two seconds the loading screen may
		// already have moved on.
		Assert.Contains("[scene] LoadingScreen", m_vLog);
	}

	[Fact]
	public void ALockedStageSaysWhyAndAWaitingOneHowManyPerfects()
	{
		Played();
		// Stage1.2 is locked behind Stage1.1, which Played leaves available but unfinished, so the
		// panel names Stage1.1 as the stage to unlock.
		Set("Stage1.2State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_NOT_AVAILABLE);
		Set("TowerStage_TeslaState", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_WAIT_TO_UNLOCK);
		Set("NumPerfectLevels", 1);
		Go("Planeta");

		Host.Tap("Stage1.2");
		Host.Wait(1f);
		Assert.Equal("Pudding Rock", Text("TxtStageName"));
		Assert.Equal("Mountain\nSettlement", Text("TxtStageNameToUnlock"));
		Assert.False(Shown("StartStageButton/ButtonStartStage"));
		Assert.False(Shown("TxtHiScore"));

		// A tap elsewhere closes the panel; the next one opens the waiting stage's.
		Host.Tap("TowerStage_Tesla");
		Host.Wait(1f);
		Host.Tap("TowerStage_Tesla");
		Host.Wait(1f);
		Assert.Equal("Lightning Stage", Text("TxtStageName"));
		// The count of perfect stages saved, against the two this stage needs.
		Assert.Equal("Perfect stages: 1/2", Text("TxtNumPerfectsToUnlock"));
		Assert.False(Shown("TextStageToUnlock"));
		Assert.False(Shown("StartStageButton/ButtonStartStage"));
	}

	[Fact]
	public void ANewlyUnlockedStagePlaysItsStoryOnce()
	{
		Played();
		Set("Stage1.1State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED);
		Set("Stage1.2State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED);
		Set("Stage1.3State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED);
		// Marks Stage1.3 as just won. Loading the planet consumes the flag and opens the stage
		// after it.
		Set("Stage1.3StageJustFinished", 1);
		Set("Stage2.1State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_NOT_AVAILABLE);
		Go("Planeta");

		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE, Get("Stage2.1State"));
		// Only the next stage is raised, and Stage2.2 stays locked.
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_NOT_AVAILABLE, Get("Stage2.2State"));
		Assert.Equal(0, Get("Stage1.3StageJustFinished"));
		// The story appears after a delay, so four seconds are waited before looking for its
		// clone.
		Host.Wait(4f);
		Assert.True(Shown("PlanetStoryPlayer/StoryStage2.1(Clone)"));
		Assert.False(PlayerPrefsWrapper.HasKeySecure("Stage2.1UnlockStory"));
		// The story holds the planet until it is tapped away.
		Host.Tap("Stage2.1");
		Host.Wait(1f);
		Assert.False(Shown("PlanetStoryPlayer/StoryStage2.1(Clone)"));
		// With the story gone, this tap opens the stage's panel like any other tap.
		Host.Tap("Stage2.1");
		Host.Wait(1f);
		Assert.Equal("Donkey Meadows", Text("TxtStageName"));

		// On the second visit the flag is already cleared, so no story clone appears.
		Go("Planeta");
		Host.Wait(4f);
		Assert.False(Host.ScreenLines().Exists(s => s.Contains("StoryStage2.1")));
	}

	[Fact]
	public void AStageOpenedLaterKeepsItsFollowUpsProgress()
	{
		// BonusStage_Meteor, between Stage2.2 and Stage2.3 on the map, is still hidden.
		Played();
		Set("Stage2.2State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED);
		Set("Stage2.3State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT);
		Go("Planeta");

		// A hidden bonus stage behind a finished stage is raised to available when the planet
		// loads.
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE, Get("BonusStage_MeteorState"));
		// The stage after it keeps its better saved state and is not reset to available.
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT, Get("Stage2.3State"));
	}

	[Fact]
	public void TheFirstVisitPlaysTheIntroOnce()
	{
		// Only the constructor's first-launch save is in place, so PlanetAnimStartGame is unset
		// and the intro plays.
		Go("Planeta");
		Assert.False(Shown("BackToMainMenu"));
		Assert.False(Shown("Icons/Stage1.0/ico02_available"));
		// Twelve seconds cover the ship's arrival before the first story page and Stage1.0's icon
		// show.
		Host.Wait(12f);
		Assert.True(Shown("SpaceShipKiwi"));
		Assert.True(Shown("Icons/Stage1.0/ico02_available"));
		Assert.True(Shown("PlanetStoryPlayer/StoryIntro1(Clone)"));
		Host.Tap("StoryIntro1(Clone)");
		Host.Wait(1f);
		Host.Tap("StoryIntro2(Clone)");
		Host.Wait(3f);
		// The intro sets the flag itself once its pages are tapped through.
		Assert.Equal(1, Get("PlanetAnimStartGame"));
		Assert.False(Shown("SpaceShipKiwi"));
		Assert.True(Shown("BackToMainMenu"));
		Assert.True(Shown("Stage1.0/ico02_available/TextStartHere"));
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE, Get("Stage1.0State"));
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_NOT_AVAILABLE, Get("Stage1.1State"));

		// On the second visit the flag is set, so the back button and icons show at once and the
		// ship does not come.
		Go("Planeta");
		Assert.True(Shown("BackToMainMenu"));
		Assert.True(Shown("Icons/Stage1.1/ico03_notavailable"));
		Host.Wait(6f);
		Assert.False(Shown("SpaceShipKiwi"));
	}

	[Fact]
	public void BackReturnsToTheMainMenu()
	{
		Played();
		Go("Planeta");
		Host.Tap("BackToMainMenu");
		// Back writes the main menu as the loading target and then leaves through the loading
		// screen.
		Assert.Equal("MainMenu3D", LoadingStageName);
		Assert.True(Host.RunUntilScene("MainMenu3D", 10f));
	}

	[Fact]
	public void TheProgressScreensBackGoesWhereProgressMainMenuSays()
	{
		Played();
		// ProgressMainMenu chooses where the Progress screen's back leads: 0 to the planet, 1 to
		// the main menu.
		Set("ProgressMainMenu", 0);
		Go("Progress");
		Host.Tap("BtnProgressBack");
		Assert.True(Host.RunUntilScene("Planeta", 10f));

		Set("ProgressMainMenu", 1);
		Go("Progress");
		// Escape does the same as the back button.
		Host.Key(KeyCode.Escape);
		Assert.True(Host.RunUntilScene("MainMenu3D", 10f));
	}

	[Fact]
	public void AfterTheLastStageTheEndGameButtonLeadsToTheEndingAndItsCredits()
	{
		Played();
		Set("Stage6.3State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT);
		Set("CompletedLastStage", 1);
		// Ten gems per gameplay stage is the full count, so with all of them found the button
		// loads the ending instead of showing a count.
		Set("TotalGemHiScore", StagesNames.NumGameplayStages() * 10);
		Go("Planeta");
		Host.Tap("BtnLaunchEndGame");
		Assert.Equal("EndGame", LoadingStageName);
		Assert.True(Host.RunUntilScene("EndGame", 10f));
		Assert.Equal("The End", Text("Credits0"));
		float fY = Host.Find("CreditsText").transform.localPosition.y;
		Host.Wait(2f);
		// The credits scroll upward by more than half a unit in two seconds.
		Assert.True(Host.Find("CreditsText").transform.localPosition.y > fY + 0.5f);
		Host.Tap("BtnBack");
		Assert.True(Host.RunUntilScene("MainMenu3D", 10f));
	}

	// ---- the rules the jobs rest on

	[Fact]
	public void WithGemsStillMissingTheEndGameButtonSaysHowManyAndStays()
	{
		Played();
		Set("CompletedLastStage", 1);
		Set("JustUnlockedLastStage", 1);
		Set("TotalGemHiScore", 100);
		Go("Planeta");
		// The first visit after the last stage shows the count by itself, once.
		Assert.Equal(0, Get("JustUnlockedLastStage"));
		// The text is the full count minus the gems found. For example, 30 stages give 300 − 100 =
		// 200 gems still to find.
		Assert.Equal((StagesNames.NumGameplayStages() * 10 - 100) + " gems still to find", Text("TxtEndGameInfo"));
		Assert.True(Shown("BtnLaunchEndGame/EndGameInfo"));
		// Each tap toggles the info. The first hides the count shown on arrival, the second shows
		// it again, and neither loads the ending.
		Host.Tap("BtnLaunchEndGame");
		Host.Wait(1f);
		Assert.False(Shown("BtnLaunchEndGame/EndGameInfo"));
		Host.Tap("BtnLaunchEndGame");
		Host.Wait(1f);
		Assert.True(Shown("BtnLaunchEndGame/EndGameInfo"));
		Assert.NotEqual("EndGame", LoadingStageName);
		// Two more seconds show that no delayed scene change follows.
		Host.Wait(2f);
		Assert.Equal("Planeta", Application.loadedLevelName);
	}

	[Fact]
	public void EnoughPerfectsOpenAWaitingStageAndReplayingAStageNeverDemotesTheNext()
	{
		Played();
		Set("TowerStage_TeslaState", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_WAIT_TO_UNLOCK);
		// Two perfects meet the 1/2 shown in the panel test, so this load opens the tower stage.
		Set("NumPerfectLevels", 2);
		Set("Stage1.1State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED);
		// Stage1.1 is just finished again. Stage1.2, already completed, must not be lowered to
		// available, and Stage1.3 keeps its state.
		Set("Stage1.1StageJustFinished", 1);
		Set("Stage1.2State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED);
		Set("Stage1.3State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE);
		Go("Planeta");
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE, Get("TowerStage_TeslaState"));
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED, Get("Stage1.2State"));
		Assert.Equal((int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE, Get("Stage1.3State"));
		Assert.True(Shown("Icons/TowerStage_Tesla/ico02_available"));
		Assert.True(Shown("Icons/Stage1.2/ico01_completed"));
	}

	[Fact]
	public void EscapeClosesThePanelBeforeLeavingAndThePlanetComesBackAsLeft()
	{
		Played();
		Set("Stage1.2State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE);
		Go("Planeta");
		Host.Tap("Stage1.2");
		Host.Wait(1f);
		// The first Escape only closes the panel. The loading target is still the Planeta written
		// by Go, because no scene was left.
		Host.Key(KeyCode.Escape);
		Host.Wait(1f);
		Assert.True(StartStageButton.instance.CanShow);
		Assert.Equal("Planeta", LoadingStageName);

		// Turned by hand, then left: the planet comes back turned the same.
		Vector3 vFrom = Host.ScreenPointOf(Host.Find("Stage1.2"));
		// The drag is 80 pixels up, and the icon must follow by at least half that.
		Host.DragBetween(vFrom, vFrom + new Vector3(0f, 80f, 0f));
		Host.Wait(3f);
		Vector3 vLeft = Host.ScreenPointOf(Host.Find("Stage1.2"));
		Assert.True(vLeft.y > vFrom.y + 40f);
		// With the panel closed, the next Escape leaves for the main menu.
		Host.Key(KeyCode.Escape);
		Assert.Equal("MainMenu3D", LoadingStageName);
		Assert.True(Host.RunUntilScene("MainMenu3D", 10f));
		Go("Planeta");
		Vector3 vBack = Host.ScreenPointOf(Host.Find("Stage1.2"));
		// Compared to whole pixels, the icon is where it was left, so the planet's turn was kept
		// across the visit.
		Assert.Equal(vLeft.x, vBack.x, 0);
		Assert.Equal(vLeft.y, vBack.y, 0);
	}

	[Fact]
	public void DraggingThePlanetTurnsItWithTheFinger()
	{
		Played();
		Go("Planeta");
		Vector3 vFrom = Host.ScreenPointOf(Host.Find("Stage1.0"));
		Host.DragBetween(vFrom, vFrom + new Vector3(60f, 0f, 0f));
		Host.Wait(2f);
		Vector3 vTo = Host.ScreenPointOf(Host.Find("Stage1.0"));
		// The drag is 60 pixels to the right, and the icon must move at least 40 of them.
		Assert.True(vTo.x > vFrom.x + 40f);
		// A horizontal drag leaves the icon's height unchanged, to the nearest pixel.
		Assert.Equal(vFrom.y, vTo.y, 0);
		// A drag is not a tap, so no panel opens.
		Assert.False(Shown("StartStageButton/ButtonStartStage"));
	}
}
