/*
 * Runs the main menu, from a boot or from a relaunch on the test's save, and checks its buttons
 * and dialogs. Launch resets the engine and runs to MainMenu3D; values set before it are read by
 * that opening of the menu. Taps, keys and waits then move the camera sideways, open dialogs or
 * write LoadingStageName ahead of a scene load. Each test reads the outcome from the camera's x,
 * the screen lines, texts, the log and PlayerPrefsWrapper values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// The menu moves the main camera sideways: x is 0 at the main dialog, -20 in Help and 20 in
	/// Credits.
	/// </summary>
	static float CameraX
	{
		get { return Camera.main.transform.position.x; }
	}

	[Fact]
	public void BootFetchesTheExpansionFileAndEndsAtTheMainMenu()
	{
		Host.Start();
		Assert.True(Host.RunUntilScene("MainMenu3D", 30f));
		// GameTest points GAME_OBB_DIR at the data folder's obb folder, which is where the boot
		// writes the expansion file.
		Assert.True(File.Exists(Path.Combine(m_strDataDir, "obb", "main.1.game.obb")));
		Assert.True(Shown("DialogMain/1.Start Game"));
		Assert.True(DialogManager.singleton.HasFocus("DialogMain"));
		Assert.Equal(0f, CameraX, 2);
	}

	[Fact]
	public void ButtonsUnlockOverOpeningsAndProgressShowsTheGemShare()
	{
		Launch();
		Assert.False(Shown("DialogMain/2.HiScore") || Shown("DialogMain/8. Achievements") || Shown("DialogMain/5.More Games"));
		Assert.Equal("0.0%", Text("GameProgressLabel"));

		// A finished stage unlocks the hi-score button and adds gems.
		Set("UnlockBtnHiScore", 1);
		Set("TotalGemHiScore", 90);
		Launch();
		Assert.True(Shown("DialogMain/2.HiScore") && Shown("DialogMain/8. Achievements"));
		Assert.False(Shown("DialogMain/5.More Games"));
		Assert.Equal("50.0%", Text("GameProgressLabel"));

		Set("UnlockBtnMoreGames", 1);
		Set("TotalGemHiScore", 999);
		Set("NumFinishedGame", 1);
		Launch();
		Assert.True(Shown("DialogMain/5.More Games"));
		Assert.Equal("200.0%", Text("GameProgressLabel"));
		// Each Launch counts one opening, which makes three here.
		Assert.Equal(3, PlayerPrefsWrapper.GetIntSecure("NumOpenedMainMenu"));
		Assert.Equal(180, PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore"));
	}

	[Fact]
	public void StartGameWritesThePlanetAndLoadsItThroughTheLoadingScreen()
	{
		Launch();
		Host.Tap("1.Start Game");
		Assert.Equal("Planeta", LoadingStageName);
		// The tap writes the target scene and turns off game input before the loading screen runs.
		Assert.False(GameInput.IsActive);
		Assert.True(Shown("GUILoadingScreen/Screen/GameTip"));
		Host.Wait(2f);
		Assert.Contains("[scene] LoadingScreen", m_vLog);
		// Either outcome passes, since the Planeta scene may be missing from the scene table.
		Assert.True(m_vLog.Contains("[scene] Planeta") || m_vLog.Contains("[error] Scene 'Planeta' is absent"));
	}

	[Fact]
	public void HelpPagesThroughItsImagesAndGoesBack()
	{
		Launch();
		Host.Tap("4.Help");
		Host.Wait(1.5f);
		Assert.Equal(-20f, CameraX, 1);
		Assert.Equal("(1/4)", Text("PageNumber"));
		// PrevImg is hidden on the first page and NextImg on the last.
		Assert.False(Shown("DialogHelp/PrevImg"));
		Host.Tap("NextImg");
		Host.Tap("NextImg");
		Host.Tap("NextImg");
		Assert.Equal("(4/4)", Text("PageNumber"));
		Assert.False(Shown("DialogHelp/NextImg"));
		Host.Tap("PrevImg");
		Assert.Equal("(3/4)", Text("PageNumber"));
		Host.Wait(0.5f);
		// After paging back, image 3 slides to -20, the help camera's x.
		Assert.Equal(-20f, Host.Find("HelpImage3").transform.position.x, 1);

		Host.Tap("GoBack");
		Host.Wait(1.5f);
		Assert.Equal(0f, CameraX, 1);
		Assert.True(DialogManager.singleton.HasFocus("DialogMain"));
	}

	[Fact]
	public void CreditsScrollUntilBack()
	{
		Launch();
		Host.Tap("3.Credits");
		Host.Wait(1.5f);
		Assert.Equal(20f, CameraX, 1);
		float fY = Host.Find("CreditsText").transform.localPosition.y;
		Host.Wait(2f);
		// The credits scroll up while shown and stand still after Back.
		Assert.True(Host.Find("CreditsText").transform.localPosition.y > fY + 0.5f);

		Host.Tap("CreditsBack");
		Host.Wait(1.5f);
		Assert.Equal(0f, CameraX, 1);
		fY = Host.Find("CreditsText").transform.localPosition.y;
		Host.Wait(1f);
		Assert.Equal(fY, Host.Find("CreditsText").transform.localPosition.y);
	}

	[Fact]
	public void JellypediaOpensThePageOfAnUnlockedMonsterOnly()
	{
		Set("JellypediaIcon2_MonRN", 1);
		Launch();
		Host.Tap("Line");
		Host.Wait(1f);
		Assert.True(DialogManager.singleton.HasFocus("DialogJellypedia"));
		Assert.False(Shown("DialogJellypedia/Wall/Icon2_MonRN"));
		Assert.True(Shown("DialogJellypedia/Wall/Icon6_MonRF"));

		// Only Icon2_MonRN was unlocked, so a tap on Icon6_MonRF opens no page and a tap on
		// Icon2_MonRN opens its page.
		Host.Tap("Icon6_MonRF");
		Host.Wait(0.5f);
		Assert.False(Shown("DialogJellypedia/Wall/Page6_MonRF"));
		Host.Tap("Icon2_MonRN");
		Host.Wait(0.5f);
		Assert.True(Shown("DialogJellypedia/Wall/Page2_MonRN"));

		Host.Tap("Line");
		Host.Wait(1f);
		// A second tap on Line raises the wall above y 5 and gives focus back to the main dialog.
		Assert.True(Host.Find("Wall").transform.position.y > 5f);
		Assert.True(DialogManager.singleton.HasFocus("DialogMain"));
	}

	[Fact]
	public void MoreGamesOpensItsPage()
	{
		Set("NumOpenedMainMenu", 2);
		Set("UnlockBtnMoreGames", 1);
		Launch();
		Host.Tap("5.More Games");
		// The log line of EtceteraWrapper shows which page was asked for.
		Assert.Contains("EtceteraWrapper: web page http://www.studio.example/MoreGames/", m_vLog);
	}

	[Fact]
	public void QuitAsksThenNoStaysAndYesQuits()
	{
		Launch();
		Host.Tap("9.Exit (Mac)");
		Host.Wait(0.5f);
		Assert.True(Shown("DialogConfirm/TextQuit") && !Shown("DialogConfirm/TextRestart"));
		Host.Tap("NO");
		Host.Wait(0.5f);
		Assert.False(Shown("DialogConfirm/NO"));
		// NO closes the confirm dialog without asking to quit.
		Assert.False(Engine.QuitRequested);

		Host.Tap("9.Exit (Mac)");
		Host.Wait(0.5f);
		Host.Tap("YES");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void LoadingErrorTapReturnsToTheMenu()
	{
		Launch();
		// The stage's scene cannot be had, as when its download failed.
		Engine.Scenes.Remove("Planeta");
		Host.Tap("1.Start Game");
		Host.Wait(2f);
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		// What the stage's GUI does when its download fails.
		GUILoadingScreen2.singleton.EnableError("404 Not Found");
		Assert.Equal("Error Downloading Stage!\nTap to return", Text("GameTip"));

		Host.Tap("GameTip");
		// The tap returns to MainMenu3D, writes it as the loading target and hides the loading
		// screen; Help still moves the camera afterwards, so menu input works again.
		Assert.True(Host.RunUntilScene("MainMenu3D", 5f));
		Assert.Equal("MainMenu3D", LoadingStageName);
		Host.Wait(1f);
		Assert.Equal(GUILoadingScreen2.EScreenState.HIDE, GUILoadingScreen2.singleton.ScreenState);
		Assert.False(Shown("GUILoadingScreen/Screen"));
		Host.Tap("4.Help");
		Host.Wait(1.5f);
		Assert.Equal(-20f, CameraX, 1);
	}

	[Fact]
	public void ModalConfirmBlocksTheOtherDialogs()
	{
		Launch();
		Host.Tap("9.Exit (Mac)");
		Host.Wait(0.5f);
		// While the quit confirm is open, taps on Help and Line do nothing: the camera stays at 0
		// and the Jellypedia stays closed.
		Host.Tap("4.Help");
		Host.Tap("Line");
		Host.Wait(1.5f);
		Assert.Equal(0f, CameraX, 1);
		Assert.False(Shown("DialogJellypedia/Wall"));
		Assert.True(DialogManager.singleton.HasFocus("DialogConfirm"));
		Host.Tap("NO");
		Host.Wait(0.5f);
		Host.Tap("4.Help");
		Host.Wait(1.5f);
		Assert.Equal(-20f, CameraX, 1);
	}

	[Fact]
	public void EscapeGoesToTheFocusedDialog()
	{
		Launch();
		// The first Escape opens the quit confirm and the second closes it; in Credits or Help,
		// Escape takes the camera back to 0.
		Host.Key(KeyCode.Escape);
		Host.Wait(0.5f);
		Assert.True(Shown("DialogConfirm/TextQuit"));
		Host.Key(KeyCode.Escape);
		Host.Wait(0.5f);
		Assert.False(Shown("DialogConfirm/NO"));
		Assert.False(Engine.QuitRequested);

		Host.Tap("3.Credits");
		Host.Wait(1.5f);
		Host.Key(KeyCode.Escape);
		Host.Wait(1.5f);
		Assert.Equal(0f, CameraX, 1);
		Assert.False(Shown("DialogConfirm/NO"));

		Host.Tap("4.Help");
		Host.Wait(1.5f);
		Host.Key(KeyCode.Escape);
		Host.Wait(1.5f);
		Assert.Equal(0f, CameraX, 1);
		Assert.True(DialogManager.singleton.HasFocus("DialogMain"));
	}

	[Fact]
	public void MenuButtonsWaitForTheCameraAndProgressForTheFirstTutorial()
	{
		Launch();
		Host.Tap("3.Credits");
		// Help tapped while the camera is still moving to Credits is ignored, so the camera ends
		// at 20.
		Host.Tap("4.Help");
		Host.Wait(1.5f);
		Assert.Equal(20f, CameraX, 1);
		Host.Tap("CreditsBack");
		Host.Wait(1.5f);

		Host.Tap("7.GameProgress");
		// Before the first tutorial is done, Progress loads TitleScreen; with CompletedTut1 set it
		// loads Progress through a fading-in loading screen.
		Assert.Equal("TitleScreen", LoadingStageName);
		Set("CompletedTut1", 1);
		Host.Tap("7.GameProgress");
		Assert.Equal("Progress", LoadingStageName);
		Assert.Equal(GUILoadingScreen2.EScreenState.FADE_IN, GUILoadingScreen2.singleton.ScreenState);
	}

	[Fact]
	public void StartGameResumesASavedStage()
	{
		Launch();
		// A saved game sends Start Game to the saved stage, whose GUIpanel scene is then loaded or
		// logged as absent.
		Set("IsSaveGame", 1);
		PlayerPrefsWrapper.SetStringSecure("SaveGameStageName", "Stage1.1");
		Host.Tap("1.Start Game");
		Assert.Equal("Stage1.1", LoadingStageName);
		Host.Wait(2f);
		Assert.True(m_vLog.Contains("[scene] GUIpanel") || m_vLog.Contains("[error] Scene 'GUIpanel' is absent"));
	}
}
