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

	/// <summary>
	/// A save past its first launch, with silent sign-in on and the account remembered, started from the title screen.
	/// </summary>
	static void BootSignedIn()
	{
		File.WriteAllText(PlayGameServices.AccountFile, "local-player");
		PlayerPrefsWrapper.SetIntSecure("LaunchFirstTime", 1);
		PlayerPrefsWrapper.SetIntSecure("InitVers1.2", 1);
		PlayerPrefs.SetInt("SilentLogInEnabled", 1);
		Load("TitleScreen");
		Host.Wait(0.3f);
	}

	[Fact]
	public void CloudSyncTakesTheHigherStageStateAndLargerCounterThenPushesTheSaveUp()
	{
		SetCloud(new Dictionary<string, string>
		{
			{ "Stage1.1State", "2" },		// available: below the local completed
			{ "Stage1.2State", "4" },		// perfect: above the local available
			{ "TotalGemHiScore", "25" },
			{ "Stage1.1HiScore", "900" },
		});
		PlayerPrefsWrapper.SetIntSecure("Stage1.1State", 1);
		PlayerPrefsWrapper.SetIntSecure("Stage1.2State", 2);
		PlayerPrefsWrapper.SetIntSecure("TotalGemHiScore", 12);
		PlayerPrefsWrapper.SetIntSecure("Stage1.1HiScore", 1200);
		PlayerPrefsWrapper.SetIntSecure("Stage2.1GemHiScore", 7);
		BootSignedIn();

		Application.Quit();

		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("Stage1.1State"));
		Assert.Equal(4, PlayerPrefsWrapper.GetIntSecure("Stage1.2State"));
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("NumPerfectLevels"));
		Assert.Equal(1, PlayerPrefsWrapper.GetIntSecure("JellypediaIcon9_MonRS"));
		Assert.Equal(25, PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore"));
		Assert.Equal(1200, PlayerPrefsWrapper.GetIntSecure("Stage1.1HiScore"));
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
		BootSignedIn();
		Application.Quit();
		Assert.Equal(2, PlayerPrefsWrapper.GetIntSecure("NumFinishedGame"));
		Assert.Equal(2, PlayerPrefsWrapper.GetIntSecure("Stage1.1State"));
		Assert.Equal(900, PlayerPrefsWrapper.GetIntSecure("Stage1.1HiScore"));

		// Another device finished fewer games: nothing is taken from it, and this save replaces it.
		SetCloud(new Dictionary<string, string> { { "NumFinishedGame", "1" }, { "Stage1.1State", "4" }, { "Stage1.1HiScore", "5000" } });
		Engine.Reset();
		BootSignedIn();
		Application.Quit();
		Assert.Equal(2, PlayerPrefsWrapper.GetIntSecure("Stage1.1State"));
		Assert.Equal(900, PlayerPrefsWrapper.GetIntSecure("Stage1.1HiScore"));
		Assert.Equal("900", Cloud()["Stage1.1HiScore"]);
	}

	[Fact]
	public void OfflineSignInFailsAndTheCloudIsLeftAlone()
	{
		SetCloud(new Dictionary<string, string> { { "TotalGemHiScore", "25" } });
		PlayerPrefsWrapper.SetIntSecure("TotalGemHiScore", 12);
		Engine.Reachability = NetworkReachability.NotReachable;
		BootSignedIn();
		Application.Quit();
		Assert.Equal(12, PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore"));
		Assert.Equal("25", Cloud()["TotalGemHiScore"]);
		// A failed silent sign-in is not tried again at the next start.
		Assert.Equal(0, PlayerPrefs.GetInt("SilentLogInEnabled", -1));
	}

	[Fact]
	public void CountersUnlockTheirAchievementsOnceReachedAndReportThem()
	{
		PlayerPrefsWrapper.SetIntSecure("JD_COINS_COLL", 998);
		PlayerPrefsWrapper.SetIntSecure("JD_TOTAL_KILLED", 29999);
		BootSignedIn();

		JDAchievements.singleton.EvCoinPressed(null);
		Host.Step();
		Assert.False(Unlocked("CgkI98yu7JALEAIQBw"));
		JDAchievements.singleton.EvCoinPressed(null);
		JDAchievements.singleton.EvMonsteKilled(null);
		Host.Step();
		Assert.True(Unlocked("CgkI98yu7JALEAIQBw"));	// JD_E07: 1000 coins
		Assert.True(Unlocked("CgkI98yu7JALEAIQEw"));	// JD_H03: 30000 monsters

		// The counters are kept when their scene goes.
		Application.LoadLevel("TitleScreen");
		Host.Step();
		Assert.Equal(1000, PlayerPrefsWrapper.GetIntSecure("JD_COINS_COLL"));
		Assert.Equal(30000, PlayerPrefsWrapper.GetIntSecure("JD_TOTAL_KILLED"));
	}
}
