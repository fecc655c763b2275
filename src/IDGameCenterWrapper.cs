/*
 * Holds the platform-neutral side of a leaderboard and achievement service: static events that
 * menus subscribe to, dictionaries caching friends, leaderboard scores and achievement
 * percentages, and virtual service calls whose base bodies do nothing or return empty values. A
 * platform subclass overrides the calls and, as results arrive, feeds them back through the
 * protected Cache and Fire/Ev methods, which update the caches or raise the events. The log-in
 * state lives in m_bIsLoggingIn and the pending log-in callbacks, which EvLogInSuccess runs once
 * and EvPlayerLogInFailed drops.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the platform leaderboard and achievement wrappers: the events the menus listen to, the caches of
/// friends, scores and achievements, and the virtual calls each platform implements.
/// </summary>
public class IDGameCenterWrapper : TSingleton<IDGameCenterWrapper>
{
	#region Nested
	/// <summary>
	/// One leaderboard entry for a player, built from a GPGScore or copied from another entry.
	/// </summary>
	public class GCFriend
	{
		public string _Id = string.Empty;
		public string _Category = string.Empty;
		public long _Value;
		public int _Rank;
		public string _AvatarPath = string.Empty;
		public string _AvartarStoragePath = string.Empty;

		public GCFriend(GPGScore score)
		{
			Init(score);
		}

		public GCFriend(GCFriend other)
		{
			_Id = other._Id;
			_Category = other._Category;
			_Value = other._Value;
			_Rank = other._Rank;
			_AvatarPath = other._AvatarPath;
			_AvartarStoragePath = other._AvartarStoragePath;
		}

		/// <summary>
		/// Overwrites every field except _AvartarStoragePath, so calling it again on a cached entry
		/// refreshes the score and keeps the stored avatar path.
		/// </summary>
		public void Init(GPGScore score)
		{
			_Id = score.playerId;
			_Category = score.leaderboardId;
			_Value = score.value;
			_Rank = score.rank;
			_AvatarPath = score.avatarUrl;
		}
	}
	#endregion

	#region Events
	public static event Action EventLogInSuccess;
	public static event Action<string> EventLogInFailed;
	public static event Action EventLogOutCompleted;
	public static event Action<string> EventRetrieveAppFriendsFailed;
	public static event Action<string, Dictionary<string, GCFriend>> EventRetrieveAppFriendsSuccess;
	public static event Action<GCFriend> EventLocalPlayerScoreRetrievedSuccess;
	#endregion

	#region Variables
	protected Dictionary<string, GCFriend> m_vFriends = new Dictionary<string, GCFriend>();
	protected Dictionary<string, Dictionary<string, GCFriend>> m_vAppFriends = new Dictionary<string, Dictionary<string, GCFriend>>();
	/// <summary>
	/// Latest score per leaderboard ID; a later CacheScore for the same board replaces it whatever
	/// its value.
	/// </summary>
	protected Dictionary<string, long> m_vCashedLeaderboards = new Dictionary<string, long>();
	/// <summary>
	/// Highest percent seen so far per achievement ID, kept by CacheAchievement.
	/// </summary>
	protected Dictionary<string, float> m_vCashedAchievements = new Dictionary<string, float>();
	/// <summary>
	/// Only its keys are read, by IsAchievementCompleted; the stored percent plays no part there.
	/// </summary>
	protected Dictionary<string, float> m_vCompletedAchievements = new Dictionary<string, float>();
	/// <summary>
	/// Both log-in outcomes clear it, and IsServiceReady reports its inverse.
	/// </summary>
	protected bool m_bIsLoggingIn = false;
	protected Action m_LoginCallback = null;
	protected Action<string> m_LoginCallback_string = null;
	/// <summary>
	/// Argument handed to m_LoginCallback_string; it is not reset after use, so it keeps its last
	/// value.
	/// </summary>
	protected string m_strLoginCallback_val = string.Empty;
	#endregion

	#region Properties
	public virtual string ServiceName { get { return string.Empty; } }
	public virtual string ShortServiceName { get { return string.Empty; } }
	public virtual string PlayerIdentifier { get { return string.Empty; } }
	public virtual string PlayerAlias { get { return string.Empty; } }
	public virtual bool IsLoggedIn { get { return false; } }

	/// <summary>
	/// The service can be asked to log in: it answers unless a log in is already under way.
	/// </summary>
	public bool IsServiceReady
	{
		get { return !m_bIsLoggingIn; }
	}
	#endregion

	#region Methods
	public bool IsAchievementCompleted(string strID)
	{
		return m_vCompletedAchievements.ContainsKey(strID);
	}

	protected GCFriend GetFriend(string strUserID)
	{
		GCFriend friend = null;
		// For an unknown ID, TryGetValue leaves friend null, so callers get null rather than an
		// exception.
		m_vFriends.TryGetValue(strUserID, out friend);
		return friend;
	}

	protected void CacheScore(long lScore, string strLeaderboard)
	{
		m_vCashedLeaderboards[strLeaderboard] = lScore;
	}

	protected void CacheAchievement(string strID, float fPercent)
	{
		float fOld;
		// Keeps the maximum: with 40 cached, reporting 25 leaves 40 and reporting 60 stores 60; an
		// ID not yet cached always stores.
		if (!m_vCashedAchievements.TryGetValue(strID, out fOld) || fOld < fPercent)
		{
			m_vCashedAchievements[strID] = fPercent;
		}
	}

	/// <summary>
	/// A finished log in runs the action that was waiting for it (a panel asked for while logged out).
	/// </summary>
	protected void EvLogInSuccess()
	{
		m_bIsLoggingIn = false;
		if (EventLogInSuccess != null)
		{
			EventLogInSuccess();
		}
		// The callbacks are copied and cleared before they run, so each runs at most once, and a
		// callback that starts another log in and sets new callbacks does not have them wiped
		// afterwards.
		Action callback = m_LoginCallback;
		Action<string> callbackString = m_LoginCallback_string;
		m_LoginCallback = null;
		m_LoginCallback_string = null;
		if (callback != null)
		{
			callback();
		}
		if (callbackString != null)
		{
			callbackString(m_strLoginCallback_val);
		}
	}

	protected virtual void EvPlayerLogInFailed(string strError)
	{
		m_bIsLoggingIn = false;
		// Pending callbacks are dropped, so a later successful log in does not run the action
		// queued for this one.
		m_LoginCallback = null;
		m_LoginCallback_string = null;
		if (EventLogInFailed != null)
		{
			EventLogInFailed(strError);
		}
	}

	protected void FireEventLogOutCompleted()
	{
		if (EventLogOutCompleted != null)
		{
			EventLogOutCompleted();
		}
	}

	protected void FireEventRetrieveAppFriendsFailed(string strError)
	{
		if (EventRetrieveAppFriendsFailed != null)
		{
			EventRetrieveAppFriendsFailed(strError);
		}
	}

	protected void FireEventRetrieveAppFriendsSuccess(string strLeaderboard, Dictionary<string, GCFriend> friends)
	{
		if (EventRetrieveAppFriendsSuccess != null)
		{
			EventRetrieveAppFriendsSuccess(strLeaderboard, friends);
		}
	}

	/// <summary>
	/// An empty board leaves the player unranked, as a failed retrieve does.
	/// </summary>
	protected void FireEventNoAppFriendsRetrieved()
	{
		FireEventRetrieveAppFriendsFailed("No app friends");
	}

	protected void FireEventRetrieveFriendsSuccess(Dictionary<string, GCFriend> friends)
	{
	}

	protected void FireEventRetrieveUsersDataSuccess(Dictionary<string, GCFriend> friends)
	{
	}

	protected void FireEventReportScoreSuccess(string strLeaderboard)
	{
	}

	protected void FireEventReportScoreFailed(string strError)
	{
		// In the base, a failed score report only leaves a warning in the log.
		Debug.LogWarning("Report score failed: " + strError);
	}

	protected void FireEventLoadUserAvatarSuccess(string strID)
	{
	}

	/// <summary>
	/// On the base class these calls have no effect, and the getters return null, an empty string
	/// or false.
	/// </summary>
	public virtual void LoadProfilePhotoForLocalPlayer() { }
	public virtual void LogIn() { }
	public virtual void LogOut() { }
	public virtual void RetrieveFriends(bool bLoadProfileImages, bool bLoadLargeProfileImages) { }
	public virtual void RetrieveAppFriends(string strLeadernboardID) { }
	public virtual void RetrieveUsersData(string[] strPlayerIdArray, bool bLoadProfileImages, bool bLoadLargeProfileImages) { }
	public virtual Texture2D GetUserAvatar(string strUserID) { return null; }

	public virtual void ReportScore(long lScore, string strLeaderboardName, bool bReportOnFacebook) { }

	public virtual void SubmitCachedScores() { }
	public virtual void RetrieveLocalPlayerScore(string strLeaderboardID, bool bOnlyFriends) { }
	public virtual void RetrieveUserScore(string strLeaderboardID, string strUserID) { }
	public virtual void RetrieveUsersScores(string[] strPlayerIdArray, string strLeaderboardId) { }

	public virtual void ReportAchievement(string strAchievementID) { }
	public virtual void ReportAchievement(string strAchievementID, float fPercent) { }

	protected virtual void SubmitCachedAchievements() { }
	public virtual void ResetAchievements() { }
	public virtual void IssueScoreChallenge(int nScore, int nContext, string strLeaderboardId, string[] tPlayerIds, string strMessage) { }
	public virtual void ShowPanelLeaderboard() { }
	public virtual void ShowPanelLeaderboard(string strLeaderboardID) { }
	public virtual void ShowPanelAchievements() { }
	public virtual void ShowPanel() { }
	protected virtual void SendGCAlias() { }
	public virtual void RetrieveAliases(string[] tPlayersID) { }
	#endregion
}
