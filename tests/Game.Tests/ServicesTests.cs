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
	string CloudFile { get { return Path.Combine(m_strDataDir, "cloud.json"); } }
	string StoreFile { get { return Path.Combine(m_strDataDir, "playservices.txt"); } }

	Dictionary<string, string> Cloud()
	{
		return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(CloudFile));
	}

	void SetCloud(Dictionary<string, string> vValues)
	{
		File.WriteAllText(CloudFile, JsonSerializer.Serialize(vValues));
	}

	bool Unlocked(string strServiceId)
	{
		return File.Exists(StoreFile) && File.ReadAllText(StoreFile).Contains("achievement\tlocal-player\t" + strServiceId);
	}

	static bool Shown(string strPath)
	{
		return Host.ScreenLines().Exists(s => s == strPath || s.StartsWith(strPath + ":"));
	}

	static string Text(string strName)
	{
		return Host.Find(strName).GetComponent<TextMesh>().text;
	}

	/// <summary>
	/// A start of the app on the save kept in the data folder (past its first launch), run to the main menu.
	/// </summary>
	static void Launch()
	{
		PlayerPrefsWrapper.SetIntSecure("LaunchFirstTime", 1);
		PlayerPrefsWrapper.SetIntSecure("InitVers1.2", 1);
		Engine.Reset();
		Host.Start();
		Assert.True(Host.RunUntilScene("MainMenu3D", 30f));
	}

	/// <summary>
	/// A start with silent sign-in on and the account remembered by the device.
	/// </summary>
	static void LaunchSignedIn()
	{
		File.WriteAllText(PlayGameServices.AccountFile, "local-player");
		PlayerPrefs.SetInt("SilentLogInEnabled", 1);
		Launch();
	}

	static void StartGame()
	{
		Host.Tap("1.Start Game");
		Host.Wait(3f);
	}

	[Fact]
	public void SignInFromTheMenuIsKeptForTheNextStartAndSignOutForgetsIt()
	{
		PlayerPrefsWrapper.SetIntSecure("NumOpenedMainMenu", 3);
		File.WriteAllText(StoreFile, "score\tCgkI98yu7JALEAIQGg\tfriend\tAnna\t5000\nscore\tCgkI98yu7JALEAIQGg\tlocal-player\tPlayer\t3000\n");
		Launch();
		Assert.True(Shown("DialogMain/BtnLogIn"));

		Host.Tap("BtnLogIn");
		Host.Wait(0.2f);
		Assert.True(Shown("DialogMain/BtnLogOut"));
		Assert.False(Shown("DialogMain/BtnLogIn"));
		Assert.Equal("2", Text("GCRank"));
		Assert.Equal(1, PlayerPrefs.GetInt("SilentLogInEnabled", -1));

		Launch();
		Assert.True(Shown("DialogMain/BtnLogOut"));
		Host.Tap("BtnLogOut");
		Assert.True(Shown("DialogMain/BtnLogIn"));

		// Signed out, the next start does not sign in and stops trying.
		Launch();
		Assert.True(Shown("DialogMain/BtnLogIn"));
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
		Assert.Equal("6.7%", Text("GameProgressLabel"));

		Host.Tap("BtnLogIn");
		Assert.Equal("50.0%", Text("GameProgressLabel"));
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("Stage1.1State"));
		Assert.Equal(4, PlayerPrefsWrapper.GetIntSecure("Stage1.2State"));
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("NumPerfectLevels"));
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("JellypediaIcon9_MonRS"));
		Assert.Equal(1200, PlayerPrefsWrapper.GetIntSecure("Stage1.1HiScore"));

		StartGame();
		Dictionary<string, string> vCloud = Cloud();
		Assert.Equal("1", vCloud["Stage1.1State"]);
		Assert.Equal("1200", vCloud["Stage1.1HiScore"]);
		Assert.Equal("7", vCloud["Stage2.1GemHiScore"]);
	}

	[Fact]
	public void CloudWithMoreFinishedGamesOverwritesTheSaveAndOneWithFewerIsLeftOut()
	{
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
		LaunchSignedIn();
		StartGame();
		Assert.Equal(2, PlayerPrefsWrapper.GetIntSecure("Stage1.1State"));
		Assert.Equal(900, PlayerPrefsWrapper.GetIntSecure("Stage1.1HiScore"));
		Assert.Equal("900", Cloud()["Stage1.1HiScore"]);
	}

	[Fact]
	public void OfflineSignInFailsAndTheCloudIsLeftAlone()
	{
		SetCloud(new Dictionary<string, string> { { "TotalGemHiScore", "90" } });
		PlayerPrefsWrapper.SetIntSecure("TotalGemHiScore", 12);
		Launch();
		Engine.Reachability = NetworkReachability.NotReachable;
		Host.Tap("BtnLogIn");
		Assert.True(Shown("DialogMain/BtnLogIn"));
		Assert.Equal(0, PlayerPrefs.GetInt("SilentLogInEnabled", -1));
		StartGame();
		Assert.Equal(12, PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore"));
		Assert.Equal("90", Cloud()["TotalGemHiScore"]);
	}

	[Fact]
	public void CountersUnlockTheirAchievementsOnceReachedAndReportThem()
	{
		PlayerPrefsWrapper.SetIntSecure("JD_COINS_COLL", 998);
		PlayerPrefsWrapper.SetIntSecure("JD_TOTAL_KILLED", 29999);
		LaunchSignedIn();

		JDAchievements.singleton.EvCoinPressed(null);
		Host.Step();
		Assert.False(Unlocked("CgkI98yu7JALEAIQBw"));
		JDAchievements.singleton.EvCoinPressed(null);
		JDAchievements.singleton.EvMonsteKilled(null);
		Host.Step();
		Assert.True(Unlocked("CgkI98yu7JALEAIQBw"));	// JD_E07: 1000 coins
		Assert.True(Unlocked("CgkI98yu7JALEAIQEw"));	// JD_H03: 30000 monsters

		// The counters are kept when their scene goes.
		StartGame();
		Assert.Equal(1000, PlayerPrefsWrapper.GetIntSecure("JD_COINS_COLL"));
		Assert.Equal(30000, PlayerPrefsWrapper.GetIntSecure("JD_TOTAL_KILLED"));
	}

	[Fact]
	public void AnAchievementEarnedSignedOutIsReportedWhenTheAchievementsButtonSignsIn()
	{
		PlayerPrefsWrapper.SetIntSecure("NumOpenedMainMenu", 3);
		PlayerPrefsWrapper.SetIntSecure("JD_COINS_COLL", 999);
		Launch();
		JDAchievements.singleton.EvCoinPressed(null);
		Host.Step();
		Assert.False(Unlocked("CgkI98yu7JALEAIQBw"));

		Host.Tap("8. Achievements");
		Host.Wait(0.2f);
		Assert.True(Unlocked("CgkI98yu7JALEAIQBw"));
		Assert.True(Shown("DialogMain/BtnLogOut"));
	}
}
