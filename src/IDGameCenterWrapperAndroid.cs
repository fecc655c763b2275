/*
 * Connects the game's social layer to Google Play Games by issuing PlayGameServices calls and
 * handling the GPGManager events they produce. Awake on the singleton instance subscribes the
 * handlers, builds the game-name to Play-ID maps for leaderboards and achievements plus their
 * inverses, initializes the service and may start a silent sign-in. Requests translate game names
 * into Play IDs. Results arrive asynchronously in the Ev handlers, which update the inherited
 * friend, score and achievement caches and fire the base events. A friends request loads every
 * leaderboard and counts the answers down, reporting the merged friend set and any pending
 * users-data request when the last board answers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class IDGameCenterWrapperAndroid : IDGameCenterWrapper
{
	#region Constants
	/// <summary>
	/// Client ID handed to PlayGameServices.init in Awake.
	/// </summary>
	public const string GOOGLE_PLAY_CLIENT_ID = "YOUR_GOOGLE_PLAY_CLIENT_ID.apps.googleusercontent.com";
	#endregion
	#region Variables
	/// <summary>
	/// Set true in EvLogInSuccess and false when LogOut starts or a log-in fails; IsLoggedIn needs
	/// both this and the service's own signed-in state.
	/// </summary>
	private bool m_bPlayerAuthentificated = false;
	/// <summary>
	/// Leaderboard score loads still outstanding from RetrieveFriends; each success or failure
	/// callback decrements it, and reaching zero completes the batch. Zero means no batch is
	/// running, so callbacks from a single RetrieveAppFriends call complete nothing.
	/// </summary>
	private int m_nCounterFriendsLeaderboards = 0;
	/// <summary>
	/// Game-side leaderboard name to Play leaderboard ID; built in Awake only on the singleton
	/// instance.
	/// </summary>
	private Dictionary<string, string> m_vLeaderboadDictionary;
	/// <summary>
	/// Reverse of the leaderboard map, so callbacks that carry Play IDs can find the game name used
	/// as the score-cache key.
	/// </summary>
	private Dictionary<string, string> m_vInvertLeaderboadDictionary;
	/// <summary>
	/// Game-side achievement ID to Play achievement ID; built in Awake only on the singleton
	/// instance.
	/// </summary>
	private Dictionary<string, string> m_vAchiementDictionary;
	/// <summary>
	/// Reverse of the achievement map, used to drop achievement-cache entries when the unlock
	/// callback reports a Play ID.
	/// </summary>
	private Dictionary<string, string> m_vInvertAchiementDictionary;
	private string m_strRetrieveScorePlayerID = string.Empty;
	/// <summary>
	/// Whether the pending users-data request also wants avatars; set by RetrieveUsersData and
	/// cleared when that request is answered.
	/// </summary>
	private bool m_bRetrieveAvatars = false;
	/// <summary>
	/// Player IDs asked for by RetrieveUsersData; a non-empty list makes the end of the next
	/// friends batch also report those users.
	/// </summary>
	private List<string> m_vRetrieveFriendsData = new List<string>();
	/// <summary>
	/// Fetched at log-in; while null, PlayerIdentifier and PlayerAlias return empty strings.
	/// </summary>
	private GPGPlayerInfo m_PlayerInfo = null;
	#endregion
	#region Properties
	//
	// GENERAL INFO
	//
	public override string ServiceName
	{
		get{
			return "GOOGLE PLAY SERVICES";
		}
	}
	public override string ShortServiceName
	{
		get{
			return "g+";
		}
	}
	//
	// PLAYER INFO
	//
	public override string PlayerIdentifier
	{
		get{
			return m_PlayerInfo!=null?m_PlayerInfo.playerId:string.Empty;
		}
	}
	public override string PlayerAlias
	{
		get{
			return m_PlayerInfo!=null?m_PlayerInfo.name:string.Empty;
		}
	}
	public override bool IsLoggedIn
	{
		get{
			// The local flag drops as soon as LogOut begins or a log-in fails, before the
			// service's state may have changed.
			return m_bPlayerAuthentificated && PlayGameServices.isSignedIn();
		}
	}
	#endregion

	#region Methods
	#region Events Subscription
	protected override void Awake()
	{
		base.Awake();
		
		// Other instances skip all setup, so their handlers are never attached and their ID
		// dictionaries stay null.
		if(this == TSingleton<IDGameCenterWrapper>.singleton)
		{
			//
			// LOG IN CASES
			//
			GPGManager.authenticationSucceededEvent += EvLogInSuccess;
			GPGManager.userSignedOutEvent += EvLogOutSuccess;
			GPGManager.authenticationFailedEvent += EvPlayerLogInFailed;
			//
			// SOCIAL CASES
			//
			GPGManager.loadScoresSucceededEvent += EvRetrievedAppFriendsSuccess;
			GPGManager.loadScoresFailedEvent += EvRetrievedAppFriendsFailed;
			GPGManager.profileImageLoadedAtPathEvent += EvProfilePhotoLoaded;
			//
			// SCORE CASES
			//
			GPGManager.submitScoreSucceededEvent += EvReportScoreSuccess;
			GPGManager.submitScoreFailedEvent += EvReportScoreFailed;
			//
			// ACHIEVEMENTS CASES
			//
			GPGManager.unlockAchievementSucceededEvent += EvAwardAchievementSucceeded;
			#region IDs Leaderboards
			//
			// IDs Leaderboards
			//
			m_vLeaderboadDictionary = new Dictionary<string, string>()
			{
				{"id.JD.Rank.Global", "CgkI98yu7JALEAIQGg"},
				{"id.JD.Collected.Coins", "CgkI98yu7JALEAIQGw"},
				{"id.JD.Monster.Killed", "CgkI98yu7JALEAIQHA"},
				{"id.JD.Stage1.1", "CgkI98yu7JALEAIQHQ"},
				{"id.JD.Stage1.2", "CgkI98yu7JALEAIQHg"},
				{"id.JD.Stage1.3", "CgkI98yu7JALEAIQHw"},
				{"id.JD.Stage2.1", "CgkI98yu7JALEAIQIA"},
				{"id.JD.Stage2.2", "CgkI98yu7JALEAIQIQ"},
				{"id.JD.Stage2.3", "CgkI98yu7JALEAIQIg"},
				{"id.JD.Stage3.1", "CgkI98yu7JALEAIQIw"},
				{"id.JD.Stage3.2", "CgkI98yu7JALEAIQJA"},
				{"id.JD.Stage3.3", "CgkI98yu7JALEAIQJQ"},
				{"id.JD.Stage4.1", "CgkI98yu7JALEAIQJg"},
				{"id.JD.Stage4.2", "CgkI98yu7JALEAIQJw"},
				{"id.JD.Stage4.3", "CgkI98yu7JALEAIQKA"},
				{"id.JD.Stage5.1", "CgkI98yu7JALEAIQKQ"},
				{"id.JD.Stage5.2", "CgkI98yu7JALEAIQKg"},
				{"id.JD.Stage5.3", "CgkI98yu7JALEAIQKw"},
				{"id.JD.Stage6.1", "CgkI98yu7JALEAIQLA"},
				{"id.JD.Stage6.2", "CgkI98yu7JALEAIQLQ"},
				{"id.JD.Stage6.3", "CgkI98yu7JALEAIQLg"},
				{"id.JD.Stage0.1", "CgkI98yu7JALEAIQLw"},
				{"id.JD.Stage0.2", "CgkI98yu7JALEAIQMA"},
				{"id.JD.Stage0.3", "CgkI98yu7JALEAIQMQ"}
			};
			// Built with Add, so two game names sharing one Play ID would throw here; the maps
			// must stay one-to-one.
			m_vInvertLeaderboadDictionary = new Dictionary<string, string>();
			foreach(KeyValuePair<string, string> vPair in m_vLeaderboadDictionary)
			{
				m_vInvertLeaderboadDictionary.Add(vPair.Value, vPair.Key);
			}
			#endregion

			#region IDs Achievements!
			//
			// IDs Achievements
			//
			m_vAchiementDictionary = new Dictionary<string, string>()
			{
				{"JD_E01", "CgkI98yu7JALEAIQAQ"},
				{"JD_E02", "CgkI98yu7JALEAIQAg"},
				{"JD_E03", "CgkI98yu7JALEAIQAw"},
				{"JD_E04", "CgkI98yu7JALEAIQBA"},
				{"JD_E05", "CgkI98yu7JALEAIQBQ"},
				{"JD_E06", "CgkI98yu7JALEAIQBg"},
				{"JD_E07", "CgkI98yu7JALEAIQBw"},
				{"JD_M01", "CgkI98yu7JALEAIQCA"},
				{"JD_M02", "CgkI98yu7JALEAIQCQ"},
				{"JD_M03", "CgkI98yu7JALEAIQCg"},
				{"JD_M04", "CgkI98yu7JALEAIQCw"},
				{"JD_M05", "CgkI98yu7JALEAIQDA"},
				{"JD_M06", "CgkI98yu7JALEAIQDQ"},
				{"JD_M07", "CgkI98yu7JALEAIQDg"},
				{"JD_M08", "CgkI98yu7JALEAIQDw"},
				{"JD_M09", "CgkI98yu7JALEAIQEA"},
				{"JD_H01", "CgkI98yu7JALEAIQEQ"},
				{"JD_H02", "CgkI98yu7JALEAIQEg"},
				{"JD_H03", "CgkI98yu7JALEAIQEw"},
				{"JD_H04", "CgkI98yu7JALEAIQFA"},
				{"JD_S01", "CgkI98yu7JALEAIQFQ"},
				{"JD_S02", "CgkI98yu7JALEAIQFg"},
				{"JD_S03", "CgkI98yu7JALEAIQFw"},
				{"JD_S04", "CgkI98yu7JALEAIQGA"},
				{"JD_S05", "CgkI98yu7JALEAIQGQ"}
			};
			m_vInvertAchiementDictionary = new Dictionary<string, string>();
			foreach(KeyValuePair<string, string> vPair in m_vAchiementDictionary)
			{
				m_vInvertAchiementDictionary.Add(vPair.Value, vPair.Key);
			}
			#endregion

			// The service is initialized before the silent authentication attempt below.
			PlayGameServices.init(GOOGLE_PLAY_CLIENT_ID, true, false, true);

			// One-time default: if the silent-login flag was never stored (-1) and the
			// iCloudEnabled preference is 1, silent log-in is switched on.
			if(PlayerPrefsWrapper.GetInt("SilentLogInEnabled", -1)==-1 && PlayerPrefs.GetInt("iCloudEnabled", 0)==1)
			{
				PlayerPrefsWrapper.SetInt("SilentLogInEnabled", 1);
			}	

			// Every successful log-in stores 1 and every failure stores 0, so after a failed
			// log-in no silent attempt is made until an explicit LogIn succeeds.
			if(PlayerPrefsWrapper.GetInt("SilentLogInEnabled", 0)==1)
			{
				PlayGameServices.attemptSilentAuthentication();
            }
		}
	}
	
	protected override void OnDestroy()
	{
		// Same singleton test as Awake, so only the instance that subscribed unsubscribes, and
		// this runs before the base teardown.
		if(this == TSingleton<IDGameCenterWrapper>.singleton)
		{
			//
			// LOG IN CASES
			//
			GPGManager.authenticationSucceededEvent -= EvLogInSuccess;
			GPGManager.userSignedOutEvent -= EvLogOutSuccess;
			GPGManager.authenticationFailedEvent -= EvPlayerLogInFailed;
			//
			// SOCIAL CASES
			//
			GPGManager.loadScoresSucceededEvent -= EvRetrievedAppFriendsSuccess;
			GPGManager.loadScoresFailedEvent -= EvRetrievedAppFriendsFailed;
			GPGManager.profileImageLoadedAtPathEvent -= EvProfilePhotoLoaded;
			//
			// SCORE CASES
			//
			GPGManager.submitScoreSucceededEvent -= EvReportScoreSuccess;
			GPGManager.submitScoreFailedEvent -= EvReportScoreFailed;
			//
			// ACHIEVEMENTS CASES
			//
			GPGManager.unlockAchievementSucceededEvent -= EvAwardAchievementSucceeded;
		}
		
		base.OnDestroy();
		
	}

	#endregion

	#region Player Info
	public override void LoadProfilePhotoForLocalPlayer()
	{
		if(IsLoggedIn)
		{
			// The local player's image URI comes with its own entry on the friends' boards; the file
			// arrives in EvProfilePhotoLoaded.
			GCFriend friend=GetFriend(PlayerIdentifier);
			// Nothing is requested while the local player has no friend entry yet.
			if(friend!=null)
			{
				PlayGameServices.loadProfileImageForUri(friend._AvatarPath);
			}
		}
	}

	#endregion
	#region Authentification Logic
	public override void LogIn()
	{
		// m_bIsLoggingIn keeps a second authenticate from starting while one is pending.
		if(!PlayGameServices.isSignedIn() && !m_bIsLoggingIn)
		{
			m_bIsLoggingIn=true;
			PlayGameServices.authenticate();
		}
	}

	public override void LogOut()
	{
		// Sign-out is refused while a log-in is in progress.
		if(PlayGameServices.isSignedIn() && !m_bIsLoggingIn)
		{
			m_bPlayerAuthentificated=false;
			PlayGameServices.signOut();

			// The completion event is fired here directly; the sign-out callback then finds the
			// player no longer authenticated and does not fire it again.
			FireEventLogOutCompleted();
        }
	}

	private void EvLogOutSuccess()
	{
		// Fires only for sign-outs not started through LogOut, since LogOut clears the flag first.
		if(m_bPlayerAuthentificated)
		{
			FireEventLogOutCompleted();
		}
	}

	/// <summary>
	/// Order matters: the flag and player info are set before RetrieveFriends, which checks
	/// IsLoggedIn, and before SendGCAlias, which reads PlayerAlias; the base handler runs last.
	/// </summary>
	protected void EvLogInSuccess(string strPlayedID)
	{
		PlayerPrefsWrapper.SetInt("SilentLogInEnabled", 1);
		m_bPlayerAuthentificated=true;
		m_PlayerInfo=PlayGameServices.getLocalPlayerInfo();
		
		RetrieveFriends(false, false);
		SendGCAlias();

		// Cloud is switched on only when a cloud manager exists and the iCloudEnabled preference
		// has never been stored.
		if(TSingleton<IDCloudManager>.singleton!=null && PlayerPrefs.GetInt("iCloudEnabled", -1)==-1)
		{
			TSingleton<IDCloudManager>.singleton.EnableCloud();
		}
		
		base.EvLogInSuccess();
	}

	protected override void EvPlayerLogInFailed(string strError)
	{
		// A failed log-in disables silent log-in on later launches.
		PlayerPrefsWrapper.SetInt("SilentLogInEnabled", 0);
		m_bPlayerAuthentificated=false;
		base.EvPlayerLogInFailed(strError);
	}
	#endregion
	#region Social 
	public override void RetrieveFriends(bool bLoadProfileImages, bool bLoadLargeProfileImages)
	{
        if (IsLoggedIn)
        {
            // With the 24 mapped boards the counter starts at 24, and the batch completes on the
            // 24th callback, whether each one succeeded or failed.
            m_nCounterFriendsLeaderboards = m_vLeaderboadDictionary.Count;
            foreach(KeyValuePair<string, string> vLeaderboardPair in m_vLeaderboadDictionary)
            {
                RetrieveAppFriends(vLeaderboardPair.Key);
            }
        }
    }

	/// <summary>
	/// Retrieves the android leaderboard of friends.
	/// </summary>
	/// <param name="strLeadernboardID">Str leadernboard I.</param>
	public override void RetrieveAppFriends(string strLeadernboardID)
	{
		if(IsLoggedIn)
		{
			// An unknown name fires the failure event at once without calling the service.
			if(m_vLeaderboadDictionary.ContainsKey(strLeadernboardID))
			{
				PlayGameServices.loadScoresForLeaderboard(m_vLeaderboadDictionary[strLeadernboardID], GPGLeaderboardTimeScope.AllTime, true, false);
			}
			else
			{
				FireEventRetrieveAppFriendsFailed("Leaderboard -> "+strLeadernboardID+" Not In Dictionary");
			}
		}
	}

	private void EvRetrievedAppFriendsSuccess(List<GPGScore> list)
	{
		// An empty list carries no leaderboard ID, so it fires the no-friends event instead, yet
		// it still counts toward the batch below.
		if(list.Count>0)
		{
			// The board comes from the first score's Play ID, so m_vAppFriends is keyed by Play
			// IDs, not game names.
			string strLeaderboardID=list[0].leaderboardId;
			if(!m_vAppFriends.ContainsKey(strLeaderboardID))
			{
				m_vAppFriends.Add(strLeaderboardID, new Dictionary<string, GCFriend>());
			}

			for(int i=0; i<list.Count; i++)
			{
				// An existing entry is re-initialized in place rather than replaced, so references
				// to that GCFriend object see the new data.
				if(!m_vAppFriends[strLeaderboardID].ContainsKey(list[i].playerId))
				{
					m_vAppFriends[strLeaderboardID].Add(list[i].playerId, new GCFriend(list[i]));
				}
				else
				{
					m_vAppFriends[strLeaderboardID][list[i].playerId].Init(list[i]);
				}

				// m_vFriends merges players across all boards; a player on several boards keeps
				// one entry, holding whichever score arrived last.
				if(!m_vFriends.ContainsKey(list[i].playerId))
				{
					m_vFriends.Add(list[i].playerId, new GCFriend(list[i]));
				}
				else
				{
					m_vFriends[list[i].playerId].Init(list[i]);
				}
			}

			FireEventRetrieveAppFriendsSuccess(strLeaderboardID, m_vAppFriends[strLeaderboardID]);
		}
		else
		{
			FireEventNoAppFriendsRetrieved();
		}

		if(m_nCounterFriendsLeaderboards>0)
		{
			m_nCounterFriendsLeaderboards--;
			if(m_nCounterFriendsLeaderboards==0)
			{
				FireEventRetrieveFriendsSuccess(m_vFriends);

				// Only requested IDs found among the loaded friends are returned; for example, a
				// request for "a" and "b" where only "a" appears on any board yields just "a".
				if(m_vRetrieveFriendsData.Count>0)
				{
					Dictionary<string, GCFriend> friends=new Dictionary<string, GCFriend>();
					for(int i=0; i<m_vRetrieveFriendsData.Count; i++)
					{
						if(m_vFriends.ContainsKey(m_vRetrieveFriendsData[i]))
						{
							friends.Add(m_vRetrieveFriendsData[i], new IDGameCenterWrapper.GCFriend(m_vFriends[m_vRetrieveFriendsData[i]]));
							
							if(m_bRetrieveAvatars)
							{
								// Only the download is started here; the file path reaches the
								// friend later through EvProfilePhotoLoaded.
								PlayGameServices.loadProfileImageForUri(m_vFriends[m_vRetrieveFriendsData[i]]._AvatarPath);
							}
						}
					}
					// The IDs and avatar loading apply only to the request that asked for them.
					m_bRetrieveAvatars=false;
					m_vRetrieveFriendsData.Clear();

					FireEventRetrieveUsersDataSuccess(friends);
				}
			}
		}
	}

	private void EvRetrievedAppFriendsFailed(string strLeaderboard, string strError)
	{
		// A failing board counts like a successful one, so the batch still completes and reports
		// the friends gathered from the other boards.
		if(m_nCounterFriendsLeaderboards>0)
		{
			m_nCounterFriendsLeaderboards--;
			if(m_nCounterFriendsLeaderboards==0)
			{
				FireEventRetrieveFriendsSuccess(m_vFriends);
				
				if(m_vRetrieveFriendsData.Count>0)
				{
					Dictionary<string, GCFriend> friends=new Dictionary<string, GCFriend>();
					for(int i=0; i<m_vRetrieveFriendsData.Count; i++)
					{
						if(m_vFriends.ContainsKey(m_vRetrieveFriendsData[i]))
						{
							friends.Add(m_vRetrieveFriendsData[i], new IDGameCenterWrapper.GCFriend(m_vFriends[m_vRetrieveFriendsData[i]]));
							
							if(m_bRetrieveAvatars)
							{
								PlayGameServices.loadProfileImageForUri(m_vFriends[m_vRetrieveFriendsData[i]]._AvatarPath);
							}
						}
					}
					m_bRetrieveAvatars=false;
					m_vRetrieveFriendsData.Clear();
					
					FireEventRetrieveUsersDataSuccess(friends);
				}
			}
		}
	}

	/// <summary>
	/// Retrieves the users data.
	/// </summary>
	/// <param name="strPlayerIdArray">Player identifier array.</param>
	/// <param name="bLoadProfileImages">If set to <c>true</c> b load profile images.</param>
	/// <param name="bLoadLargeProfileImages">If set to <c>true</c> b load large profile images.</param>
	public override void RetrieveUsersData(string[] strPlayerIdArray, bool bLoadProfileImages, bool bLoadLargeProfileImages)
	{
		if(IsLoggedIn)
		{
			// Replaces any earlier pending list, so only the latest users-data request is
			// answered.
			m_vRetrieveFriendsData.Clear();
			m_vRetrieveFriendsData.AddRange(strPlayerIdArray);
			m_bRetrieveAvatars = bLoadProfileImages;

			// The answer comes asynchronously through FireEventRetrieveUsersDataSuccess when this
			// batch finishes; nothing fires when logged out.
			RetrieveFriends(bLoadProfileImages, bLoadLargeProfileImages);
		}
	}

	/// <summary>
	/// Gets the user avatar.
	/// Android has avatars cached, so you just need to load the app friends
	/// </summary>
	/// <returns>The user avatar.</returns>
	/// <param name="strUserID">String user I.</param>
	public override Texture2D GetUserAvatar(string strUserID)
	{
		// Only a file already downloaded through EvProfilePhotoLoaded is used; with no stored path
		// or no file on disk the result is null.
		GCFriend friend=GetFriend(strUserID);
		
		Texture2D texAvatar=null;
		
		if(friend!=null && !string.IsNullOrEmpty(friend._AvartarStoragePath) &&  System.IO.File.Exists(friend._AvartarStoragePath))
		{
			try
			{
				byte[] imageByte = System.IO.File.ReadAllBytes(friend._AvartarStoragePath);
				if(imageByte!=null)
				{
					// LoadImage replaces the 128x128 starting size with the decoded image's own
					// size.
					texAvatar=new Texture2D(128, 128, TextureFormat.ARGB32, false);
					texAvatar.LoadImage(imageByte);
				}
				
				// A decoded image narrower than 64 pixels is destroyed and null is returned.
				if(texAvatar!=null && texAvatar.width<64)
				{
					GameObject.Destroy(texAvatar);
					texAvatar=null;
				}
			}
			catch(Exception e)
			{
				// Any read or decode exception is logged as a warning and gives null.
				Debug.LogWarning("Nie udalo sie zaladowac zdjecie gracza "+strUserID+"\n"+e.Message);
				return null;
			}
		}

		return texAvatar;
	}
	#endregion
	#region Score Leaderboard
	/// <summary>
	/// Reports the score.
	/// </summary>
	/// <param name="lScore">L score.</param>
	/// <param name="strLeaderboardName">String leaderboard name.</param>
	public override void ReportScore(long lScore, string strLeaderboardName, bool bReportOnFacebook)
	{
        // Cached first, even when logged out, so SubmitCachedScores can resend it;
        // EvReportScoreSuccess removes the entry. A name missing from the map stays cached and is
        // never submitted.
        CacheScore(lScore, strLeaderboardName);

        if (IsLoggedIn)
        {
			if(m_vLeaderboadDictionary.ContainsKey(strLeaderboardName))
			{
				PlayGameServices.submitScore(m_vLeaderboadDictionary[strLeaderboardName], lScore, string.Empty);
			}
		}
    }

    /// <summary>
    /// strCathegory is the Play leaderboard ID; the inverse map turns it back into the game name
    /// that keys the cache.
    /// </summary>
    private void EvReportScoreSuccess(string strCathegory, Dictionary<string, object> vExtraData)
	{
		//Remover score cacheado
		if(m_vCashedLeaderboards.ContainsKey(m_vInvertLeaderboadDictionary[strCathegory]))
		{
			m_vCashedLeaderboards.Remove(m_vInvertLeaderboadDictionary[strCathegory]);
		}
		// The success event carries the Play ID, not the game name.
		FireEventReportScoreSuccess(strCathegory);
	}

	private void EvReportScoreFailed(string strLeaderboardID, string strError)
	{
		FireEventReportScoreFailed(strError);
	}

	/// <summary>
	/// Submits the cached scores. When you call SubmitCachedScores,
	/// the game center wrapper will initiate the upload.
	/// Your code doesn't receive any notifications about the result of the operation.
	/// </summary>
	public override void SubmitCachedScores()
	{
        if (IsLoggedIn)
        {
            // Every cached score with a known name is resent; entries leave the cache only when
            // their success callback arrives.
            Dictionary<string, long>.Enumerator vIterator = m_vCashedLeaderboards.GetEnumerator();
            while (vIterator.MoveNext())
            {
				if(m_vLeaderboadDictionary.ContainsKey(vIterator.Current.Key))
				{
					PlayGameServices.submitScore(m_vLeaderboadDictionary[vIterator.Current.Key], vIterator.Current.Value, string.Empty);
				}
			}
        }
    }

	public override void RetrieveLocalPlayerScore(string strLeaderboardID, bool bOnlyFriends)
	{
		if(IsLoggedIn)
		{
			Debug.LogError("Android -> RetrieveLocalPlayerScore -> Not Implemented!");
		}
	}

	public override void RetrieveUserScore(string strLeaderboardID, string strUserID)
	{
		if(IsLoggedIn)
		{
			Debug.LogError("Android -> RetrieveLocalPlayerScore -> Not Implemented!");
		}
	}

	public override void RetrieveUsersScores(string[] strPlayerIdArray, string strLeaderboardId)
	{
		Debug.LogError("Android -> RetrieveUsersScores -> Not Implemented!");
	}
	#endregion
	#region Achievements
	public override void ReportAchievement(string strAchievementID)
	{
		// A report without a percentage counts as full completion.
		ReportAchievement(strAchievementID, 100f);
    }

    public override void ReportAchievement(string strAchievementID, float fPercent)
    {   
        // Once an ID is recorded as completed, later reports for it are ignored, including the
        // unlock call.
        if (!m_vCompletedAchievements.ContainsKey(strAchievementID))
		{
            // Only reports of 100 or more are marked completed or unlocked; lower percentages are
            // cached but never sent.
            if (fPercent>=100f)
            {
                m_vCompletedAchievements.Add(strAchievementID, fPercent);
            }
			// Cached even when logged out, so SubmitCachedAchievements can unlock it later.
			CacheAchievement(strAchievementID, fPercent);

            if (IsLoggedIn)
            {
                if (m_vAchiementDictionary.ContainsKey(strAchievementID))
                {
                    if (fPercent >= 100f && m_vAchiementDictionary.ContainsKey(strAchievementID))
                    {
                        PlayGameServices.unlockAchievement(m_vAchiementDictionary[strAchievementID], true);
                    }
                }
                else
                {
                    // An unmapped ID is only logged, and only when logged in; it stays cached and,
                    // at 100, marked completed.
                    Debug.LogError("Nie ma achievementu o ID = " + strAchievementID);
                }
            }
        }
    }

    protected override void SubmitCachedAchievements()
    {
        if (IsLoggedIn)
        {
            Dictionary<string, float>.Enumerator vIterator = m_vCashedAchievements.GetEnumerator();
            while (vIterator.MoveNext())
            {
                // Only entries at 100 or more are unlocked; partial entries stay in the cache
                // untouched.
                if (vIterator.Current.Value >= 100f)
                {
                    if (m_vAchiementDictionary.ContainsKey(vIterator.Current.Key))
                    {
                        PlayGameServices.unlockAchievement(m_vAchiementDictionary[vIterator.Current.Key], true);
                    }
                }
            }
        }
    }

	public override void ResetAchievements()
	{
		Debug.LogError("Android -> ResetAchievements -> Not Implemented");
	}

	private void EvAwardAchievementSucceeded(string strAchievementID, bool bNewlyUnlocked)
	{
		// The Play ID is turned back into the game ID that keys the cache, dropping the entry once
		// the unlock succeeds.
		if(m_vCashedAchievements.ContainsKey(m_vInvertAchiementDictionary[strAchievementID]))
		{
			m_vCashedAchievements.Remove(m_vInvertAchiementDictionary[strAchievementID]);
		}
	}
	#endregion
	#region Challenges
	public override void IssueScoreChallenge(int nScore, int nContext, string strLeaderboardId, string[] tPlayerIds, string strMessage)
	{
		Debug.LogError("Android -> IssueScoreChallenge -> Not Implemented!");
	}
	#endregion
	#region Panels
	public override void ShowPanelLeaderboard()
	{
		if(IsLoggedIn)
		{
			// Cached scores are resubmitted before the leaderboard screen opens.
			SubmitCachedScores();
			PlayGameServices.showLeaderboards();
		}
		else if(IsServiceReady)
		{
			// When logged out but the service is ready, this method is stored as m_LoginCallback
			// and log-in starts; otherwise nothing happens.
			m_LoginCallback = ShowPanelLeaderboard;
			LogIn();
		}
    }

    public override void ShowPanelLeaderboard(string strLeaderboardID)
    {
        if (IsLoggedIn)
        {
            SubmitCachedScores();

            string leaderboard = string.Empty;

            // An unknown game name falls back to the list of all leaderboards.
            if (m_vLeaderboadDictionary.TryGetValue(strLeaderboardID, out leaderboard))
            {
                PlayGameServices.showLeaderboard(leaderboard);
            }
            else
            {
                PlayGameServices.showLeaderboards();
            }
        }
        else if (IsServiceReady)
        {
			// The string overload uses its own callback field and stores the board name alongside
			// it.
			m_LoginCallback_string = ShowPanelLeaderboard;
			m_strLoginCallback_val = strLeaderboardID;
            LogIn();
        }
	}

	public override void ShowPanelAchievements()
	{
		if(IsLoggedIn)
		{
			SubmitCachedAchievements();
			PlayGameServices.showAchievements();
		}
		else if(IsServiceReady)
		{
			m_LoginCallback = ShowPanelAchievements;
			LogIn();
		}
    }

    public override void ShowPanel()
    {
        // Opens the leaderboards with no log-in check and no cached-score submission.
        PlayGameServices.showLeaderboards();
    }
	#endregion
	#region Utils
	private void EvProfilePhotoLoaded(string path)
	{
		if(path!=null && path!=string.Empty)
		{
			// The file name after the last slash, with ".png" removed and "-" turned into "/", is
			// searched for inside each friend's _AvatarPath; for example, ".../images-abc.png"
			// becomes "images/abc".
			int nLastPos=path.LastIndexOf("/");
			string strPath=path.Substring(nLastPos+1);
			
			strPath=strPath.Replace(".png", string.Empty);
			strPath=strPath.Replace("-", "/");

			Dictionary<string, GCFriend>.Enumerator friendIterator=m_vFriends.GetEnumerator();
			while(friendIterator.MoveNext())
			{
				GCFriend friend=friendIterator.Current.Value;
				
				// The first matching friend gets the storage path and the avatar-loaded event; a
				// file that matches no friend is ignored.
				if(friend!=null && !string.IsNullOrEmpty(friend._AvatarPath) && friend._AvatarPath.Contains(strPath))
				{
					friend._AvartarStoragePath=path;
					FireEventLoadUserAvatarSuccess(friend._Id);
					break;
				}
			}
		}
	}
	
	private void EvProfilePhotoFailed(string strError)
	{
	}

	/// <summary>
	/// Avatars the index of the URL to.
	/// </summary>
	/// <returns>The URL to index.</returns>
	/// <param name="url">URL.</param>
	private static string AvatarUrlToPath(string url)
	{
		string strResult=string.Empty;

		if(url!=null && url.Contains("content"))
		{
			strResult=url.Replace("content://com.google.android.gms.games/", string.Empty);
		}

		return strResult;
	}

	protected override void SendGCAlias()
	{
		string strPreviousAlias=PlayerPrefsWrapper.GetString("GC_Alias", string.Empty);
		
		if(!string.IsNullOrEmpty(PlayerAlias) && PlayerAlias!=strPreviousAlias)
		{
			System.Collections.Hashtable tParams=new System.Collections.Hashtable();
			tParams.Add("id", PlayerIdentifier);
			tParams.Add("alias", PlayerAlias);
		}
	}

	private void EvSendAliasCompleted(bool bSuccess, string json)
	{
		if(bSuccess)
		{
			PlayerPrefsWrapper.SetString("GC_Alias", PlayerAlias);
		}
	}

	/// <summary>
	/// Retrieves the user aliases (Names).
	/// On some plataforms (Android), you have direct access to all data from the user, this methods are just for constencity.
	/// </summary>
	/// <param name="tPlayersID">T players I.</param>
	public override void RetrieveAliases(string[] tPlayersID)
	{
	}
	#endregion
	#endregion
}
