// Stand-in for the Google Play game services plugin (PlayGameServices, GPGManager and its types), which cannot be
// had here. Sign-in signs a local player in (GAME_PLAYER_ID / GAME_PLAYER_NAME, else "local-player"/"Player"), and
// the device remembers it until it signs out: a silent sign-in succeeds only while it does;
// submitted scores and unlocked achievements are kept in a file (GAME_PLAY_SERVICES_FILE, else
// <data folder>/playservices.txt), shared by every install that names the same file, and leaderboards are ranked
// and answered from what was submitted. Answers come on the next frame, as the plugin's do; with no network
// (the engine's internetReachability) sign-in fails.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum GPGLeaderboardTimeScope
{
	AllTime
}

public class GPGPlayerInfo
{
	public string playerId;
	public string name;
}

public class GPGScore
{
	public string playerId;
	public string displayName;
	public string leaderboardId;
	public long value;
	public int rank;
	public string avatarUrl = string.Empty;
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action userSignedOutEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<string> profileImageLoadedAtPathEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;

	internal static void FireAuthenticationSucceeded(string id) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(id); }
	internal static void FireAuthenticationFailed(string error) { if (authenticationFailedEvent != null) authenticationFailedEvent(error); }
	internal static void FireUserSignedOut() { if (userSignedOutEvent != null) userSignedOutEvent(); }
	internal static void FireLoadScoresSucceeded(List<GPGScore> list) { if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(list); }
	internal static void FireSubmitScoreSucceeded(string id) { if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(id, new Dictionary<string, object>()); }
	internal static void FireSubmitScoreFailed(string id, string error) { if (submitScoreFailedEvent != null) submitScoreFailedEvent(id, error); }
	internal static void FireUnlockAchievementSucceeded(string id, bool bNew) { if (unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(id, bNew); }
}

public static class PlayGameServices
{
	static bool ms_bInitialized;
	static bool ms_bSignedIn;

	static string PlayerId { get { return Environment.GetEnvironmentVariable("GAME_PLAYER_ID") ?? "local-player"; } }
	static string PlayerName { get { return Environment.GetEnvironmentVariable("GAME_PLAYER_NAME") ?? "Player"; } }

	/// <summary>
	/// The service's store: "score leaderboard player name value" and "achievement player id" lines, tab separated.
	/// </summary>
	public static string StoreFile
	{
		get { return Environment.GetEnvironmentVariable("GAME_PLAY_SERVICES_FILE") ?? Path.Combine(Engine.DataFolder, "playservices.txt"); }
	}

	static List<string[]> ReadStore()
	{
		List<string[]> tRows = new List<string[]>();
		if (File.Exists(StoreFile))
		{
			foreach (string strLine in File.ReadAllLines(StoreFile))
			{
				if (strLine.Length > 0)
				{
					tRows.Add(strLine.Split('\t'));
				}
			}
		}
		return tRows;
	}

	static void WriteStore(List<string[]> tRows)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(StoreFile)));
		List<string> tLines = new List<string>();
		foreach (string[] row in tRows)
		{
			tLines.Add(string.Join("\t", row));
		}
		File.WriteAllLines(StoreFile, tLines);
	}

	public static void init(string clientID, bool bRequestAppStateScope, bool bFetchMetadataAfterAuthentication, bool bPauseUnityWhileShowingFullScreenViews)
	{
		ms_bInitialized = true;
		ms_bSignedIn = false;
	}

	/// <summary>
	/// The device remembers the account that signed in (in <data folder>/playservices-account.txt) until it signs out.
	/// </summary>
	public static string AccountFile
	{
		get { return Path.Combine(Engine.DataFolder, "playservices-account.txt"); }
	}

	/// <summary>
	/// Signs in without asking only the account this device remembers.
	/// </summary>
	public static void attemptSilentAuthentication()
	{
		if (ms_bInitialized && !File.Exists(AccountFile))
		{
			Debug.Log("[play services] silent sign-in failed: no account on this device");
			PlatformCallbacks.Post(delegate { GPGManager.FireAuthenticationFailed("sign-in required"); });
			return;
		}
		authenticate();
	}

	public static void authenticate()
	{
		if (!ms_bInitialized)
		{
			Debug.Log("[play services] not initialised");
			return;
		}
		// Signing in needs the network.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("[play services] sign-in failed: no network");
			PlatformCallbacks.Post(delegate { GPGManager.FireAuthenticationFailed("network error"); });
			return;
		}
		PlatformCallbacks.Post(delegate
		{
			ms_bSignedIn = true;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(AccountFile)));
			File.WriteAllText(AccountFile, PlayerId);
			Debug.Log("[play services] signed in as " + PlayerId);
			GPGManager.FireAuthenticationSucceeded(PlayerId);
		});
	}

	public static bool isSignedIn()
	{
		return ms_bSignedIn;
	}

	public static void signOut()
	{
		ms_bSignedIn = false;
		File.Delete(AccountFile);
		Debug.Log("[play services] signed out");
		PlatformCallbacks.Post(GPGManager.FireUserSignedOut);
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		if (!ms_bSignedIn)
		{
			return null;
		}
		GPGPlayerInfo info = new GPGPlayerInfo();
		info.playerId = PlayerId;
		info.name = PlayerName;
		return info;
	}

	/// <summary>
	/// The board's scores, best first, each with its rank. An empty board answers an empty list.
	/// </summary>
	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool bSocial, bool bPersonalWindow)
	{
		List<GPGScore> tScores = new List<GPGScore>();
		foreach (string[] row in ReadStore())
		{
			if (row[0] == "score" && row[1] == leaderboardId)
			{
				GPGScore score = new GPGScore();
				score.leaderboardId = row[1];
				score.playerId = row[2];
				score.displayName = row[3];
				score.value = long.Parse(row[4]);
				tScores.Add(score);
			}
		}
		tScores.Sort(delegate(GPGScore a, GPGScore b) { return b.value.CompareTo(a.value); });
		for (int i = 0; i < tScores.Count; ++i)
		{
			tScores[i].rank = i + 1;
		}
		PlatformCallbacks.Post(delegate { GPGManager.FireLoadScoresSucceeded(tScores); });
	}

	public static void loadProfileImageForUri(string uri)
	{
	}

	/// <summary>
	/// Keeps the player's best score on the board.
	/// </summary>
	public static void submitScore(string leaderboardId, long score, string tag)
	{
		if (!ms_bSignedIn)
		{
			PlatformCallbacks.Post(delegate { GPGManager.FireSubmitScoreFailed(leaderboardId, "not signed in"); });
			return;
		}
		List<string[]> tRows = ReadStore();
		string[] mine = tRows.Find(r => r[0] == "score" && r[1] == leaderboardId && r[2] == PlayerId);
		if (mine == null)
		{
			tRows.Add(new string[] { "score", leaderboardId, PlayerId, PlayerName, score.ToString() });
		}
		else if (long.Parse(mine[4]) < score)
		{
			mine[4] = score.ToString();
		}
		WriteStore(tRows);
		Debug.Log("[play services] score " + score + " on " + leaderboardId);
		PlatformCallbacks.Post(delegate { GPGManager.FireSubmitScoreSucceeded(leaderboardId); });
	}

	public static void unlockAchievement(string achievementId, bool bShowsCompletionNotification)
	{
		if (!ms_bSignedIn)
		{
			return;
		}
		List<string[]> tRows = ReadStore();
		bool bNew = !tRows.Exists(r => r[0] == "achievement" && r[1] == PlayerId && r[2] == achievementId);
		if (bNew)
		{
			tRows.Add(new string[] { "achievement", PlayerId, achievementId });
			WriteStore(tRows);
		}
		Debug.Log("[play services] achievement " + achievementId + (bNew ? " unlocked" : " already unlocked"));
		PlatformCallbacks.Post(delegate { GPGManager.FireUnlockAchievementSucceeded(achievementId, bNew); });
	}

	public static void showLeaderboards()
	{
		Debug.Log("[play services] shows the leaderboards");
	}

	public static void showLeaderboard(string leaderboardId)
	{
		Debug.Log("[play services] shows the leaderboard " + leaderboardId);
	}

	public static void showAchievements()
	{
		Debug.Log("[play services] shows the achievements");
	}
}
