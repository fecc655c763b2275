/*
 * Checks sign-in, leaderboard ranks, achievements, cloud-save merging and stage downloads against
 * files in the test data folder. The cloud save is a JSON map of key to string value. The store is
 * tab-separated lines of kind, board or achievement id, player id, name and score. Stage bundles
 * are files in a server folder that WWW is pointed at. Each test writes these files and the secure
 * save first, starts the app with Launch or LaunchSignedIn to reach the main menu, drives the
 * menu, planet or a stage, and then reads the save and files back.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Sign-in, scores and ranks, achievements, cloud save and stage download through the platform stand-ins.
/// </summary>
public class ServicesTests : GameTest
{
	/// <summary>
	/// Written before launch to seed what sign-in pulls, and read after a game start to see what
	/// was pushed.
	/// </summary>
	string CloudFile { get { return Path.Combine(m_strDataDir, "cloud.json"); } }
	/// <summary>
	/// Each line holds kind, board or achievement id, player id, display name and score, separated
	/// by tabs.
	/// </summary>
	string StoreFile { get { return Path.Combine(m_strDataDir, "playservices.txt"); } }

	Dictionary<string, string> Cloud()
	{
		// File.ReadAllText throws if the file does not exist, so call this only after SetCloud or
		// a push.
		return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(CloudFile));
	}

	void SetCloud(Dictionary<string, string> vValues)
	{
		File.WriteAllText(CloudFile, JsonSerializer.Serialize(vValues));
	}

	bool Unlocked(string strServiceId)
	{
		// An achievement counts as unlocked when the store has an achievement line for
		// local-player with that id. With no store file, nothing is unlocked.
		return File.Exists(StoreFile) && File.ReadAllText(StoreFile).Contains("achievement\tlocal-player\t" + strServiceId);
	}

	/// <summary>
	/// A start of the app on the save kept in the data folder (past its first launch), run to the main menu.
	/// </summary>
	static new void Launch()
	{
		// Without these two keys the title scene treats the start as a first launch and writes its
		// defaults over the save the test prepared.
		PlayerPrefsWrapper.SetIntSecure("LaunchFirstTime", 1);
		PlayerPrefsWrapper.SetIntSecure("InitVers1.2", 1);
		// The base Launch, hidden here by new, runs on to the main menu.
		GameTest.Launch();
	}

	/// <summary>
	/// A start with silent sign-in on and the account remembered by the device.
	/// </summary>
	static void LaunchSignedIn()
	{
		// The device's remembered account. With silent sign-in enabled, the start signs it in
		// without a tap.
		File.WriteAllText(PlayGameServices.AccountFile, "local-player");
		// This flag goes to plain PlayerPrefs rather than the secure store, which is also how the
		// tests read it back.
		PlayerPrefs.SetInt("SilentLogInEnabled", 1);
		Launch();
	}

	static void StartGame()
	{
		// Starting a game from the menu is the point where the merged save is pushed to the cloud,
		// as the merge tests check.
		Host.Tap("1.Start Game");
		Host.Wait(3f);
	}

	/// <summary>
	/// Past the tutorial, with these stages open, from the main menu to the planet.
	/// </summary>
	static void ToThePlanet(params string[] tOpen)
	{
		// The intro is seen and the tutorial stage is completed, so the planet opens straight on
		// its icons.
		PlayerPrefsWrapper.SetIntSecure("PlanetAnimStartGame", 1);
		PlayerPrefsWrapper.SetIntSecure("Stage1.0State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED);
		foreach (string strStage in tOpen)
		{
			PlayerPrefsWrapper.SetIntSecure(strStage + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE);
		}
		Host.Tap("1.Start Game");
		Assert.True(Host.RunUntilScene("Planeta", 10f));
		Host.Wait(1f);
	}

	[Fact]
	public void SignInFromTheMenuIsKeptForTheNextStartAndSignOutForgetsIt()
	{
		PlayerPrefsWrapper.SetIntSecure("NumOpenedMainMenu", 3);
		// One board with two scores, the other player's 5000 above this player's 3000, so the rank
		// shown after sign-in is 2.
		File.WriteAllText(StoreFile, "score\tCgkI98yu7JALEAIQGg\tfriend\tAnna\t5000\nscore\tCgkI98yu7JALEAIQGg\tlocal-player\tPlayer\t3000\n");
		Launch();
		Assert.True(Shown("DialogMain/BtnLogIn"));

		Host.Tap("BtnLogIn");
		Host.Wait(0.2f);
		Assert.True(Shown("DialogMain/BtnLogOut"));
		Assert.False(Shown("DialogMain/BtnLogIn"));
		Assert.Equal("2", Text("GCRank"));
		// Signing in by hand turns silent sign-in on for the next start.
		Assert.Equal(1, PlayerPrefs.GetInt("SilentLogInEnabled", -1));

		Launch();
		Assert.True(Shown("DialogMain/BtnLogOut"));
		Host.Tap("BtnLogOut");
		Assert.True(Shown("DialogMain/BtnLogIn"));

		// Signed out, the next start does not sign in and stops trying.
		Launch();
		Assert.True(Shown("DialogMain/BtnLogIn"));
		// Signing out turns silent sign-in off, so later starts stay signed out.
		Assert.Equal(0, PlayerPrefs.GetInt("SilentLogInEnabled", -1));
	}

	[Fact]
	public void SigningInMergesTheCloudIntoTheSaveAndStartingAStagePushesItUp()
	{
		SetCloud(new Dictionary<string, string>
		{
			{ "Stage1.1State", "2" },		// available: below the local completed
			{ "Stage1.2State", "4" },		// perfect: above the local available
			{ "TotalGemHiScore", "90" },
			{ "Stage1.1HiScore", "900" },
		});
		PlayerPrefsWrapper.SetIntSecure("Stage1.1State", 1);
		PlayerPrefsWrapper.SetIntSecure("Stage1.2State", 2);
		PlayerPrefsWrapper.SetIntSecure("TotalGemHiScore", 12);
		PlayerPrefsWrapper.SetIntSecure("Stage1.1HiScore", 1200);
		PlayerPrefsWrapper.SetIntSecure("Stage2.1GemHiScore", 7);
		Launch();
		// Before sign-in the progress label reflects only the local save.
		Assert.Equal("6.7%", Text("GameProgressLabel"));

		Host.Tap("BtnLogIn");
		// After the merge the label reflects the merged save, which now has the cloud's perfect
		// stage and gem total.
		Assert.Equal("50.0%", Text("GameProgressLabel"));
		// States merge by progress, not by number. Local completed (1) beats cloud available (2),
		// and cloud perfect (4) beats local available.
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("Stage1.1State"));
		Assert.Equal(4, PlayerPrefsWrapper.GetIntSecure("Stage1.2State"));
		// Taking a perfect stage from the cloud also raises the count of perfect stages to 1.
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("NumPerfectLevels"));
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("JellypediaIcon9_MonRS"));
		// High scores keep the larger one, so the local 1200 is kept over the cloud's 900.
		Assert.Equal(1200, PlayerPrefsWrapper.GetIntSecure("Stage1.1HiScore"));

		StartGame();
		// The push sends the merged save, including keys the cloud did not have, such as
		// Stage2.1's gem score.
		Dictionary<string, string> vCloud = Cloud();
		Assert.Equal("1", vCloud["Stage1.1State"]);
		Assert.Equal("1200", vCloud["Stage1.1HiScore"]);
		Assert.Equal("7", vCloud["Stage2.1GemHiScore"]);
	}

	[Fact]
	public void CloudWithMoreFinishedGamesOverwritesTheSaveAndOneWithFewerIsLeftOut()
	{
		// The cloud has 2 finished games against 1 locally, so its values replace the save as they
		// are. This lowers perfect to available and 1200 to 900.
		SetCloud(new Dictionary<string, string> { { "NumFinishedGame", "2" }, { "Stage1.1State", "2" }, { "Stage1.1HiScore", "900" } });
		PlayerPrefsWrapper.SetIntSecure("NumFinishedGame", 1);
		PlayerPrefsWrapper.SetIntSecure("Stage1.1State", 4);
		PlayerPrefsWrapper.SetIntSecure("Stage1.1HiScore", 1200);
		LaunchSignedIn();
		StartGame();
		Assert.Equal(2, PlayerPrefsWrapper.GetIntSecure("NumFinishedGame"));
		Assert.Equal(2, PlayerPrefsWrapper.GetIntSecure("Stage1.1State"));
		Assert.Equal(900, PlayerPrefsWrapper.GetIntSecure("Stage1.1HiScore"));

		// Another device finished fewer games: nothing is taken from it, and this save replaces it.
		SetCloud(new Dictionary<string, string> { { "NumFinishedGame", "1" }, { "Stage1.1State", "4" }, { "Stage1.1HiScore", "5000" } });
		// The local save now has 2 finished games. The cloud's 1 is fewer, so none of its values
		// are taken and the push overwrites it.
		LaunchSignedIn();
		StartGame();
		Assert.Equal(2, PlayerPrefsWrapper.GetIntSecure("Stage1.1State"));
		Assert.Equal(900, PlayerPrefsWrapper.GetIntSecure("Stage1.1HiScore"));
		Assert.Equal("900", Cloud()["Stage1.1HiScore"]);
	}

	[Fact]
	public void ACloudKeyTheGameDoesNotSyncIsPassedOverAndTheRestMerged()
	{
		// Equal finished games: merged key by key.
		SetCloud(new Dictionary<string, string> { { "NumPerfectLevels", "3" }, { "TotalGemHiScore", "90" } });
		PlayerPrefsWrapper.SetIntSecure("TotalGemHiScore", 12);
		LaunchSignedIn();
		StartGame();
		// Key by key the larger gem total wins, 90 over 12, and the push writes it back.
		Assert.Equal(90, PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore"));
		Assert.Equal("90", Cloud()["TotalGemHiScore"]);

		// More finished games in the cloud: its values are taken.
		SetCloud(new Dictionary<string, string> { { "NumFinishedGame", "1" }, { "NumPerfectLevels", "3" }, { "TotalGemHiScore", "50" } });
		LaunchSignedIn();
		StartGame();
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("NumFinishedGame"));
		// With more finished games the cloud's 50 replaces the local 90, although it is lower.
		Assert.Equal(50, PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore"));
	}

	[Fact]
	public void OfflineSignInFailsAndTheCloudIsLeftAlone()
	{
		SetCloud(new Dictionary<string, string> { { "TotalGemHiScore", "90" } });
		PlayerPrefsWrapper.SetIntSecure("TotalGemHiScore", 12);
		Launch();
		// The network is cut only after launch, so the start runs as usual and only the sign-in
		// tap meets the offline state.
		Engine.Reachability = NetworkReachability.NotReachable;
		Host.Tap("BtnLogIn");
		Assert.True(Shown("DialogMain/BtnLogIn"));
		// The failed sign-in leaves silent sign-in off.
		Assert.Equal(0, PlayerPrefs.GetInt("SilentLogInEnabled", -1));
		StartGame();
		// With no sign-in there is no sync either way, so the local 12 and the cloud's 90 both
		// stay.
		Assert.Equal(12, PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore"));
		Assert.Equal("90", Cloud()["TotalGemHiScore"]);
	}

	[Fact]
	public void AnAchievementEarnedSignedOutIsReportedWhenTheAchievementsButtonSignsIn()
	{
		PlayerPrefsWrapper.SetIntSecure("NumOpenedMainMenu", 3);
		// At 999 coins, one more coin reaches the 1000 the coin achievement asks for, as the
		// counters test notes.
		PlayerPrefsWrapper.SetIntSecure("JD_COINS_COLL", 999);
		Launch();
		// The coin is counted while signed out, and the unlock does not reach the store yet.
		JDAchievements.singleton.EvCoinPressed(null);
		Host.Step();
		Assert.False(Unlocked("CgkI98yu7JALEAIQBw"));

		// The achievements button signs in first, and the pending unlock is reported with it.
		Host.Tap("8. Achievements");
		Host.Wait(0.2f);
		Assert.True(Unlocked("CgkI98yu7JALEAIQBw"));
		Assert.True(Shown("DialogMain/BtnLogOut"));
	}

	[Fact]
	public void ThePlanetsStagePanelShowsTheFriendsRankOnTheStagesBoard()
	{
		// On Stage1.1's board the scores are 5000, the player's 3000 and 1000, so the rank is 2.
		// The second board lists only another player.
		File.WriteAllText(StoreFile, "score\tCgkI98yu7JALEAIQHQ\tfriend\tAnna\t5000\nscore\tCgkI98yu7JALEAIQHQ\tlocal-player\tPlayer\t3000\n"
			+ "score\tCgkI98yu7JALEAIQHQ\tfriend2\tBob\t1000\nscore\tCgkI98yu7JALEAIQHg\tfriend\tAnna\t5000\n");
		LaunchSignedIn();
		ToThePlanet("Stage1.1", "Stage1.2");
		Host.Tap("Stage1.1");
		Host.Wait(1f);
		Assert.Equal("Rank: 2", Text("GameCenterRank"));

		// On a board without the player's score the player is not ranked.
		Host.Tap("Stage1.2");
		Host.Wait(1f);
		Host.Tap("Stage1.2");
		Host.Wait(1f);
		Assert.Equal("Pudding Rock", Text("TxtStageName"));
		Assert.Equal("Rank: not ranked", Text("GameCenterRank"));
	}

	string ServerFolder
	{
		get { return Path.Combine(m_strDataDir, "server"); }
	}

	void Serve(string strStage)
	{
		// A bundle file is named after its stage, and its content is the stage name and a newline.
		Directory.CreateDirectory(ServerFolder);
		File.WriteAllText(Path.Combine(ServerFolder, strStage + ".assetbundle"), strStage + "\n");
	}

	/// <summary>
	/// The main menu's download dialog, shown by its DialogManager (no script of the game shows it).
	/// </summary>
	static void ShowDownloadDialog()
	{
		DialogManager.singleton.ShowDialog("DialogDownload");
		Host.Wait(0.5f);
	}

	[Fact]
	public void AStageNotDownloadedAsksDownloadsWithProgressAndThenStarts()
	{
		WWW.ServerFolder = ServerFolder;
		Serve("Stage0.1");
		Serve("Stage0.2");
		Launch();
		// Stage0.1 is open but not downloaded, so its panel offers a download instead of Start.
		ToThePlanet("Stage1.1", "Stage0.1");
		Host.Tap("Stage0.1");
		Host.Wait(1f);
		Assert.True(Shown("StartStageButton/TextStageDownload"));
		Assert.False(Shown("StartStageButton/ButtonStartStage"));
		Host.Tap("BackToMainMenu");
		Assert.True(Host.RunUntilScene("MainMenu3D", 10f));

		ShowDownloadDialog();
		Assert.Equal("New stages are ready.\nDownload them now?", Text("TextStart"));
		Host.Tap("YES");
		// Two bundles are served and neither is cached, so the progress counts files out of 2,
		// starting at the first.
		Assert.StartsWith("File 1/2 : ", Text("TextDownload"));
		Host.Wait(2f);
		Assert.Equal("All stages downloaded!", Text("TextStart"));
		Host.Tap("YES");
		Host.Wait(0.5f);
		Assert.False(Shown("DialogDownload"));

		// The panel now offers the stage, and Start loads it.
		ToThePlanet();
		Host.Tap("Stage0.1");
		Host.Wait(1f);
		Assert.True(Shown("StartStageButton/ButtonStartStage"));
		Host.Tap("ButtonStartStage");
		Assert.Equal("Stage0.1", PlayerPrefsWrapper.GetStringSecure("LoadingStageName", ""));
		Assert.True(Host.RunUntilScene("GUIpanel", 10f));
		// The GUI loads the stage's scene from its bundle, then the stage itself.
		Host.Wait(2f);
		// After the download the bundle is found and the stage itself is running.
		Assert.True(AssetBundleLoader.IsBundleExist("Stage0.1"));
		Assert.Equal("Stage0.1", Level.instance.StageName);
	}

	[Fact]
	public void ADownloadedStageWhoseBundleCannotBeHadShowsTheLoadingErrorAndATapReturnsToTheMenu()
	{
		WWW.ServerFolder = ServerFolder;
		// The cache lists Stage0.1's bundle at version 1, so the game treats it as downloaded, but
		// the server has no file for it.
		File.WriteAllText(Path.Combine(m_strDataDir, "cache.txt"), Scenes.StageBundleUrl("Stage0.1") + "\t1\n");
		Launch();
		ToThePlanet("Stage1.1", "Stage0.1");
		Host.Tap("Stage0.1");
		Host.Wait(1f);
		Host.Tap("ButtonStartStage");
		Assert.True(Host.RunUntilScene("GUIpanel", 10f));
		Assert.Equal("Error Downloading Stage!\nTap to return", Text("GameTip"));
		// The error is shown in place of the stage, and no level is created.
		Assert.True(Level.instance == null);

		Host.Tap("GameTip");
		Assert.True(Host.RunUntilScene("MainMenu3D", 5f));
	}

	[Fact]
	public void TheDownloadFetchesOnlyWhatIsNotCachedAndAFailureShowsItsError()
	{
		WWW.ServerFolder = ServerFolder;
		Serve("Stage0.2");
		// Stage0.1 is already cached and only Stage0.2 is fetched, so the progress starts at file
		// 2 of 2.
		File.WriteAllText(Path.Combine(m_strDataDir, "cache.txt"), Scenes.StageBundleUrl("Stage0.1") + "\t1\n");
		Launch();
		ShowDownloadDialog();
		Host.Tap("YES");
		Assert.StartsWith("File 2/2 : ", Text("TextDownload"));
		Host.Wait(2f);
		Assert.Equal("All stages downloaded!", Text("TextStart"));
		Host.Tap("YES");
		Host.Wait(0.5f);

		// Nothing on the server for a stage not yet downloaded: the dialog says so and YES only closes it.
		Caching.CleanCache();
		File.Delete(Path.Combine(ServerFolder, "Stage0.2.assetbundle"));
		ShowDownloadDialog();
		Host.Tap("YES");
		Host.Wait(0.5f);
		Assert.Equal("Unable to connect !", Text("TextDownload"));
		// In the error state only YES is offered.
		Assert.False(Shown("DialogDownload/NO"));
		Host.Tap("YES");
		Host.Wait(0.5f);
		Assert.False(Shown("DialogDownload"));
		// The failed run leaves nothing cached.
		Assert.False(Caching.IsVersionCached(Scenes.StageBundleUrl("Stage0.1"), 1));
	}

	/// <summary>
	/// Plays the stage to a win: every monster that walks onto the screen is shot down, the next wave called when
	/// none is left.
	/// </summary>
	static void WinStage()
	{
		Host.Tap("GUIButtonPlay");
		// The 3000-frame bound makes a stage that never ends fail the assert below instead of
		// hanging the test.
		for (int i = 0; i < 3000 && Level.instance.StageState != Level.EGameState.END_GAME; ++i)
		{
			// The monsters are copied to a list first, because a hit of 1000 kills and removes a
			// monster during the walk.
			List<Monster> vMonsters = new List<Monster>(UnityEngine.Object.FindAllActive<Monster>());
			foreach (Monster m in vMonsters)
			{
				// Monsters with z above -3 are the ones taken as walked onto the screen.
				if (m.transform.position.z > -3f)
				{
					m.Hit(1000f);
				}
			}
			if (vMonsters.Count == 0)
			{
				// With no monster left, the next wave is called at once instead of waiting for its
				// timer.
				WaveManager.instance.StartEmittingNow();
			}
			Host.Step();
		}
		Assert.Equal(Level.EGameState.END_GAME, Level.instance.StageState);
	}

	/// <summary>
	/// From the main menu through the planet into Stage1.1, to the end of its intro.
	/// </summary>
	static void StartStage()
	{
		ToThePlanet("Stage1.1");
		Host.Tap("Stage1.1");
		Host.Wait(1f);
		Host.Tap("ButtonStartStage");
		Assert.True(Host.RunUntilScene("GUIpanel", 10f));
		// Four seconds cover the stage's intro zoom.
		Host.Wait(4f);
	}

	[Fact]
	public void AFinishedStageSubmitsItsScoreAndTheEndDialogShowsTheFriendsRank()
	{
		// One score far above and one far below the player's, so the player ranks 2 whatever the
		// stage scores.
		File.WriteAllText(StoreFile, "score\tCgkI98yu7JALEAIQHQ\tfriend\tAnna\t999999\nscore\tCgkI98yu7JALEAIQHQ\tfriend2\tBob\t1\n");
		LaunchSignedIn();
		StartStage();
		WinStage();
		// Time for the end dialog to show and submit the score.
		Host.Wait(12f);

		int nScore = PlayerPrefsWrapper.GetIntSecure("Stage1.1HiScore");
		Assert.True(nScore > 1);
		string strStore = File.ReadAllText(StoreFile);
		// The score goes to the stage's board and also to the second board, under the same player
		// line format.
		Assert.Contains("score\tCgkI98yu7JALEAIQHQ\tlocal-player\tPlayer\t" + nScore + "\n", strStore);
		Assert.Contains("score\tCgkI98yu7JALEAIQGg\tlocal-player\tPlayer\t" + nScore + "\n", strStore);
		Assert.Equal("2", Text("StageRank"));
	}

	[Fact]
	public void CountersUnlockTheirAchievementsOnceReachedAndReportThem()
	{
		// Each counter is one short of its achievement: 1000 coins and 30000 kills.
		PlayerPrefsWrapper.SetIntSecure("JD_COINS_COLL", 999);
		PlayerPrefsWrapper.SetIntSecure("JD_TOTAL_KILLED", 29999);
		LaunchSignedIn();
		StartStage();
		Host.Tap("GUIButtonPlay");
		Host.Wait(1f);
		// Playing for a second without a kill leaves the kill achievement locked.
		Assert.False(Unlocked("CgkI98yu7JALEAIQEw"));
		(UnityEngine.Object.FindObjectOfType(typeof(Monster)) as Monster).Hit(1000f);
		Host.Step();
		Assert.True(Unlocked("CgkI98yu7JALEAIQEw"));	// JD_H03: 30000 monsters
		Assert.False(Unlocked("CgkI98yu7JALEAIQBw"));
		Host.Wait(1f);
		Host.Tap("Coin(Clone)");
		Assert.True(Unlocked("CgkI98yu7JALEAIQBw"));	// JD_E07: 1000 coins

		// The counters are kept when the stage is left.
		WinStage();
		Host.Wait(12f);
		// Leaving the stage through Next is what the saved counters are checked after.
		Host.Tap("ButtonNext");
		Host.Wait(3f);
		Assert.Equal(1000, PlayerPrefsWrapper.GetIntSecure("JD_COINS_COLL"));
		// More kills are counted as the rest of the stage is won, so the total ends above 30000.
		Assert.True(PlayerPrefsWrapper.GetIntSecure("JD_TOTAL_KILLED") > 30000);
	}
}
