/*
 * Keeps game progress in PlayerPrefs in step with a cloud store reached through IDCloudWrapper. A
 * table maps each synced key to a value kind, and that kind decides how the key is read, merged
 * and sent. On pause and quit, pending cloud data is merged in first and then local values are
 * pushed up. On resume and when the cloud is enabled, a fresh load is requested. Incoming data
 * either overwrites local progress or is merged value by value, depending on how the two
 * finished-game counters compare.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IDCloudManager : TSingleton<IDCloudManager>
{
	/// <summary>
	/// Decides how a key is stored and merged: plain or secure PlayerPrefs, int or float, plus two
	/// stage kinds with their own rules.
	/// </summary>
	protected enum EKeyType
	{
		INT,
		FLOAT,
		INT_SECURE,
		FLOAT_SECURE,
		STAGE_STATUS,
		STAGE_JUST_UNLOCKED,
	}
	
	public static event Action										EventCloudEnabled;
	
	/// <summary>
	/// Lists every synced key, and cloud keys missing from it are ignored. Awake appends the
	/// per-stage keys to this starting set.
	/// </summary>
	protected Dictionary<string, EKeyType>							m_vKeys = new Dictionary<string, EKeyType>() 
	{
		{			"TotalGemHiScore",							EKeyType.INT_SECURE	},
		{				"NumFinishedGame",						EKeyType.INT_SECURE },
		{	   "id.JD.Rank.GlobalScores",						EKeyType.INT_SECURE },
	};
	
	/// <summary>
	/// Ranks stage states for merging, so a cloud state replaces the local one only when its rank
	/// is higher. For example, COMPLETED (4) replaces AVAILABLE (3) but not PERFECT (5).
	/// </summary>
	protected Dictionary<PlanetStageIcon.EStageStatus, int>			m_vStatusValues = new Dictionary<PlanetStageIcon.EStageStatus, int>() 
	{
		{	PlanetStageIcon.EStageStatus.STAGE_STATE_HIDE,				0	},
		{	PlanetStageIcon.EStageStatus.STAGE_STATE_NOT_AVAILABLE,		1	},
		{	PlanetStageIcon.EStageStatus.STAGE_STATE_WAIT_TO_UNLOCK,	2	},
		{	PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE,			3	},
		{	PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED,			4	},
		{	PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT,			5	},
	};
	
	/// <summary>
	/// Filled once in Awake and reused to count perfect stages. No name here contains "State", and
	/// the stage handlers rely on that when they cut that suffix off a key.
	/// </summary>
	protected List<string>											m_vStagesNames = new List<string>();

	protected override void Awake()
	{
		base.Awake();
		
		// Only the instance the singleton base keeps goes on to initialise, so Init runs once and
		// the keys are added once. A second pass would throw, because Dictionary.Add rejects
		// duplicates.
		if ( singleton == this )
		{
			// Inicjalizacja
			IDCloudWrapper.Init();
			
			// Dodajemy wszystkie mo¿liwe stany poziomów.
			for (int WorldID = 0; WorldID <= 6; WorldID ++)
			{
				// Seven worlds (0 to 6) times three levels give 21 names. With Stage1.0 and the
				// four bonus stages, the list holds 26.
				for (int LevelID = 1; LevelID <= 3; LevelID ++)
				{
					m_vStagesNames.Add( "Stage" + WorldID + "." + LevelID );
				}
			}
			
			// Dodajemy level 1.0
			m_vStagesNames.Add( "Stage1.0" );
			
			m_vStagesNames.Add( "BonusStage_Meteor" );
			m_vStagesNames.Add( "BonusStage_Money" );
			m_vStagesNames.Add( "BonusStage_Storm" );
			m_vStagesNames.Add( "BonusStage_Tornado" );
			
			// Klucze poziomów.
			for (int LevelID = 0; LevelID < m_vStagesNames.Count; LevelID ++)
			{
				// Each stage adds four keys, so the table ends with 3 + 26 × 4 = 107 entries.
				m_vKeys.Add( m_vStagesNames[ LevelID ] + "State", 		EKeyType.STAGE_STATUS	);
				m_vKeys.Add( m_vStagesNames[ LevelID ] + "GemHiScore",	EKeyType.INT_SECURE		);
				m_vKeys.Add( m_vStagesNames[ LevelID ] + "HiScore", 	EKeyType.INT_SECURE		);

				m_vKeys.Add( m_vStagesNames[ LevelID ] + "StageJustFinished",	EKeyType.STAGE_JUST_UNLOCKED );
			}
		}
	}

	protected override void OnDestroy()
	{
		if ( singleton == this )
		{
		}
		base.OnDestroy();
	}
	
	protected virtual void OnApplicationPause( bool bPause )
	{
		// Pausing pushes local progress up, while resuming only asks the wrapper for a load.
		if ( bPause )
		{
			SendDataToCloud();
		}
		else
		{
			IDCloudWrapper.Load();
		}
	}
	
	private void OnApplicationQuit()
	{
		SendDataToCloud();
	}
	
	public virtual void EnableCloud()
	{
		IDCloudWrapper.CloudEnabled = true;
		IDCloudWrapper.Load();
		
		FireEventCloudEnabled();
	}
	
	public virtual void DisableCloud()
	{
		IDCloudWrapper.CloudEnabled = false;
	}
	
	/// <summary>
	/// Picks a merge mode from NumFinishedGame. If the cloud count is higher, cloud values
	/// overwrite local ones. If both counts are equal, or the cloud lacks the key and the local
	/// count is 0, each value keeps the larger side. In every other case nothing is applied.
	/// Example: cloud 3 against local 2 overwrites, 2 against 2 merges, and 1 against 2 applies
	/// nothing. A non-string value fails the as-cast and counts as unparsable.
	/// </summary>
	public virtual void ConsumeCloudData()
	{
		if ( IDCloudWrapper.HasDataFromCloud )
		{
			Dictionary<string, object> vCloudData = null;			
			IDCloudWrapper.ConsumeCloudData( out vCloudData );
			
			// save the value back 
			if ( vCloudData != null )
			{
				int nCloudNumFinishedGame = 0;
				if ( vCloudData.ContainsKey( "NumFinishedGame" ) && int.TryParse(vCloudData[ "NumFinishedGame" ] as string, out nCloudNumFinishedGame) && nCloudNumFinishedGame > PlayerPrefsWrapper.GetIntSecure( "NumFinishedGame", 0 ) )
				{
					ConsumeDataGameCompleted( vCloudData );
				}
				else if ( (	!vCloudData.ContainsKey( "NumFinishedGame" ) && PlayerPrefsWrapper.GetIntSecure( "NumFinishedGame", 0 ) == 0 ) || 
						  ( 	vCloudData.ContainsKey( "NumFinishedGame" ) && int.TryParse(vCloudData[ "NumFinishedGame" ] as string, out nCloudNumFinishedGame) &&  nCloudNumFinishedGame == PlayerPrefsWrapper.GetIntSecure( "NumFinishedGame", 0 )	) )
				{
					ConsumeDataGameNotCompleted( vCloudData );
				}
			}
		}
	}
	
	protected void ConsumeDataGameCompleted( Dictionary<string, object> cloudData )
	{
		// Values are cast straight to string, so every entry in the cloud dictionary is expected
		// to be a string.
		foreach ( KeyValuePair<string, object> keyValue in cloudData )
		{
			HandleDecryptedKeyGameCompleted( keyValue.Key, (string)keyValue.Value, cloudData );
		}
	}
	
	protected void ConsumeDataGameNotCompleted( Dictionary<string, object> cloudData )
	{
		foreach ( KeyValuePair<string, object> keyValue in cloudData )
		{
			HandleDecryptedKeyGameNotCompleted( keyValue.Key, (string)keyValue.Value, cloudData );
		}
	}
				
	/// <summary>
	/// Overwrite mode: each listed key takes the cloud value regardless of the local one, provided
	/// it parses. INT and FLOAT go to plain PlayerPrefs, and the secure kinds go through
	/// PlayerPrefsWrapper.
	/// </summary>
	protected void HandleDecryptedKeyGameCompleted( string strKey, string strValue, Dictionary<string, object> cloudData )
	{
		int nValue = 0;
		float fValue = 0.0f;
		
		// A cloud key that m_vKeys does not list is skipped.
		if ( !m_vKeys.ContainsKey( strKey ) )
		{
			return;
		}
		
		switch( m_vKeys[ strKey ] )
		{
		case EKeyType.INT:
			if ( int.TryParse( strValue, out nValue ) )
			{
				PlayerPrefs.SetInt( strKey, nValue );
			}
			break;
		case EKeyType.STAGE_STATUS:
			if ( int.TryParse( strValue, out nValue ) )
			{
				SetStageStatus( strKey, (PlanetStageIcon.EStageStatus)nValue, cloudData );
			}
			break;
		case EKeyType.INT_SECURE:
			if ( int.TryParse( strValue, out nValue ) )
			{
				PlayerPrefsWrapper.SetIntSecure( strKey, nValue );
			}
			break;
		// Nothing to do here, because SetStageStatus copies the matching StageJustFinished value
		// when it handles that stage's State key.
		case EKeyType.STAGE_JUST_UNLOCKED:
			break;
		case EKeyType.FLOAT:
			if ( float.TryParse( strValue, out fValue ) )
			{
				PlayerPrefs.SetFloat( strKey, fValue );
			}
			break;
		case EKeyType.FLOAT_SECURE:
			if ( float.TryParse( strValue, out fValue ) )
			{
				PlayerPrefsWrapper.SetFloatSecure( strKey, fValue );
			}
			break;
		}
	}
	
	/// <summary>
	/// Merge mode: a cloud value that parses goes to the matching Handle method, which keeps the
	/// larger of cloud and local. StageJustFinished keys again travel only with their stage's State
	/// key.
	/// </summary>
	protected void HandleDecryptedKeyGameNotCompleted( string strKey, string strValue, Dictionary<string, object> cloudData )
	{
		int nValue = 0;
		float fValue = 0.0f;

		if ( !m_vKeys.ContainsKey( strKey ) )
		{
			return;
		}

		switch( m_vKeys[ strKey ] )
		{
		case EKeyType.INT:
			if ( int.TryParse( strValue, out nValue ) )
			{
				HandleInt( strKey, strValue );
			}
		break;
		case EKeyType.STAGE_STATUS:
			if ( int.TryParse( strValue, out nValue ) )
			{
				// The local state is read as a secure int with 0 as the default, and
				// HandleStageStatus compares it with the cloud state by rank.
				HandleStageStatus( strKey, (PlanetStageIcon.EStageStatus)nValue, (PlanetStageIcon.EStageStatus)PlayerPrefsWrapper.GetIntSecure( strKey, 0 ), cloudData );
			}
			break;
		case EKeyType.INT_SECURE:
			if ( int.TryParse( strValue, out nValue ) )
			{
				HandleIntSecure( strKey, strValue );
			}
		break;
		case EKeyType.STAGE_JUST_UNLOCKED:
			break;
		case EKeyType.FLOAT:
			if ( float.TryParse( strValue, out fValue ) )
			{
				HandleFloat( strKey, strValue );
			}
		break;
		case EKeyType.FLOAT_SECURE:
			if ( float.TryParse( strValue, out fValue ) )
			{
				HandleFloatSecure( strKey, strValue );
			}
		break;
		}
	}

	/// <summary>
	/// Merges only the four scalar kinds, keeping the larger value. Stage kinds fall through the
	/// switch untouched, and an unknown key only logs a warning.
	/// </summary>
	protected void HandleDecryptedKey( string strKey, string strValue )
	{
		// SPRAWDZAMY KLUCZE
		if ( m_vKeys.ContainsKey( strKey ) )
		{
			switch( m_vKeys[ strKey ] )
			{
			case EKeyType.INT:
				HandleInt( strKey, strValue );
				break;
			case EKeyType.INT_SECURE:
				HandleIntSecure( strKey, strValue );
				break;
			case EKeyType.FLOAT:
				HandleFloat( strKey, strValue );
				break;
			case EKeyType.FLOAT_SECURE:
				HandleFloatSecure( strKey, strValue );
				break;
			}
		}
		else
		{
			Debug.LogWarning( "iCloud -> NIEZNANY KLUCZ: " + strKey + " -> TRZEBA SPRAWDZIC !! " );
		}
		
	}
	
	/// <summary>
	/// All four scalar handlers work the same way: unparsable text becomes 0, the local value
	/// defaults to 0, and the cloud value is stored only when strictly larger. Example: cloud "7"
	/// over local 5 writes 7 and returns true, while cloud "5" returns false.
	/// </summary>
	protected bool HandleInt( string strKey, string strValue)
	{
		int nNewValue = PlayerPrefsWrapper.ParseInt( strValue, 0 );
		int nOldValue = PlayerPrefsWrapper.GetInt( strKey, 0 );
		
		if ( nNewValue > nOldValue )
		{
			PlayerPrefsWrapper.SetInt( strKey, nNewValue );
			return true;
		}
		
		return false;
	}
	
	protected bool HandleIntSecure( string strKey, string strValue)
	{
		int nNewValue = PlayerPrefsWrapper.ParseInt( strValue, 0 );
		int nOldValue = PlayerPrefsWrapper.GetIntSecure( strKey, 0 );
		
		if ( nNewValue > nOldValue )
		{
			PlayerPrefsWrapper.SetIntSecure( strKey, nNewValue );
			return true;
		}
		
		return false;
	}
	
	protected bool HandleFloat( string strKey, string strValue)
	{
		float fNewValue = PlayerPrefsWrapper.ParseFloat( strValue, 0.0f );
		float fOldValue = PlayerPrefsWrapper.GetFloat( strKey, 0.0f );
		
		if ( fNewValue > fOldValue )
		{
			PlayerPrefsWrapper.SetFloat( strKey, fNewValue );
			return true;
		}
		
		return false;
	}
	
	protected bool HandleFloatSecure( string strKey, string strValue)
	{
		float fNewValue = PlayerPrefsWrapper.ParseFloat( strValue, 0.0f );
		float fOldValue = PlayerPrefsWrapper.GetFloatSecure( strKey, 0.0f );
		
		if ( fNewValue > fOldValue )
		{
			PlayerPrefsWrapper.SetFloatSecure( strKey, fNewValue );
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Applies a cloud stage state only when it outranks the local one, then refreshes every value
	/// derived from stage states. Returns whether anything was written.
	/// </summary>
	protected virtual bool HandleStageStatus( string strKey, PlanetStageIcon.EStageStatus iCloud, PlanetStageIcon.EStageStatus pp, Dictionary<string, object> vCloudData )
	{
		if ( m_vStatusValues[ iCloud ] > m_vStatusValues[ pp ] )
		{
			PlayerPrefsWrapper.SetIntSecure( strKey, (int)iCloud );

			// Cuts the key at "State" to get the stage name; for example, "Stage2.3State" gives
			// "Stage2.3". That stage's StageJustFinished value is copied from the cloud if it
			// parses.
			string strMission = strKey.Substring( 0, strKey.IndexOf( "State", 0 ) );
			string strStageJustFinishedKey = strMission + "StageJustFinished";
			if ( vCloudData.ContainsKey( strStageJustFinishedKey ) )
			{
				int stageJustFinished = 0;
				if ( int.TryParse( vCloudData[ strStageJustFinishedKey ] as string, out stageJustFinished ) )
				{
					PlayerPrefsWrapper.SetIntSecure( strStageJustFinishedKey, stageJustFinished );
				}
			}
			
			// The count runs after the write above, so the newly applied state is included.
			int nNumPerfectLevels = 0;
			for ( int i = 0; i < m_vStagesNames.Count; i ++ )
			{
				if ( PlayerPrefsWrapper.GetIntSecure( m_vStagesNames[ i ] + "State", 0 ) == (int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT )
				{
					nNumPerfectLevels ++;
				}
			}
			PlayerPrefsWrapper.SetIntSecure( "NumPerfectLevels", nNumPerfectLevels );
			
			// Jellypedia entries are unlocked only here, and only for a cloud state of COMPLETED
			// or PERFECT. The overwrite path in SetStageStatus does not unlock them.
			if ( iCloud == PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT || iCloud == PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED )
			{
				// Unlockujemy Jellypedia.
				string[] strUnlockItems = StagesNames.GetUnlockJellypedia( strMission );
				
				if ( strUnlockItems != null )
				{
					for ( int x = 0; x < strUnlockItems.Length; x ++ )
					{
						PlayerPrefsWrapper.SetIntSecure( "Jellypedia" + strUnlockItems[ x ], 1 );
					}
				}
			}
			
			// These flags depend on the stored states of fixed stages, so they are rechecked
			// whenever any stage state changes.
			if ( PlayerPrefsWrapper.GetIntSecure( "Stage1.0State", 0 ) > 0 )
			{
				PlayerPrefsWrapper.SetIntSecure( "PlanetAnimStartGame", 1 );
				
				// Wszystkie trzy tutki skonczone juz na pewno.
				PlayerPrefsWrapper.SetIntSecure( "CompletedTut1", 1 );
			}

			if ( PlayerPrefsWrapper.GetIntSecure( "Stage1.1State", 0 ) > 0 )
			{
				PlayerPrefsWrapper.SetIntSecure( "UnlockBtnHiScore", 1 );
				PlayerPrefsWrapper.SetIntSecure( "UnlockBtnMoreGames", 1 );
			}

			if ( PlayerPrefsWrapper.GetIntSecure( "Stage6.3State", 0 ) > 0 )
			{
				PlayerPrefsWrapper.SetIntSecure( "CompletedLastStage", 1 );
			}

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Overwrite counterpart of HandleStageStatus: stores the cloud state with no rank check. It
	/// refreshes the same derived values except the Jellypedia unlocks.
	/// </summary>
	private void SetStageStatus( string strKey, PlanetStageIcon.EStageStatus iCloud, Dictionary<string, object> vCloudData )
	{
		int nNumPerfectLevels = 0;
		PlayerPrefsWrapper.SetIntSecure( strKey, (int)iCloud );

		string strMission = strKey.Substring( 0, strKey.IndexOf( "State", 0 ) );
		string strStageJustFinishedKey = strMission + "StageJustFinished";
		if ( vCloudData.ContainsKey( strStageJustFinishedKey ) )
		{
			int stageJustFinished = 0;
			if ( int.TryParse( vCloudData[ strStageJustFinishedKey ] as string, out stageJustFinished ) )
			{
				PlayerPrefsWrapper.SetIntSecure( strStageJustFinishedKey, stageJustFinished );
			}
		}
		
		for ( int i = 0; i < m_vStagesNames.Count; i ++ )
		{
			if ( PlayerPrefsWrapper.GetIntSecure( m_vStagesNames[ i ] + "State", 0 ) == (int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT )
			{
				nNumPerfectLevels ++;
			}
		}
		PlayerPrefsWrapper.SetIntSecure( "NumPerfectLevels", nNumPerfectLevels );
		
		if ( PlayerPrefsWrapper.GetIntSecure( "Stage1.0State", 0 ) > 0 )
		{
			PlayerPrefsWrapper.SetIntSecure( "PlanetAnimStartGame", 1 );
			
			// Wszystkie trzy tutki skonczone juz na pewno.
			PlayerPrefsWrapper.SetIntSecure( "CompletedTut1", 1 );
		}

		if ( PlayerPrefsWrapper.GetIntSecure( "Stage1.1State", 0 ) > 0 )
		{
			PlayerPrefsWrapper.SetIntSecure( "UnlockBtnHiScore", 1 );
			PlayerPrefsWrapper.SetIntSecure( "UnlockBtnMoreGames", 1 );
		}

		if ( PlayerPrefsWrapper.GetIntSecure( "Stage6.3State", 0 ) > 0 )
		{
			PlayerPrefsWrapper.SetIntSecure( "CompletedLastStage", 1 );
		}
	}

	public void SendDataToCloud()
	{
		// Pending cloud data is merged before local values are read, so anything higher in the
		// cloud is already in PlayerPrefs when it is sent back.
		if ( IDCloudWrapper.CloudEnabled && IDCloudWrapper.CloudAvailable )
		{
			// Najpierw zczytujemy dane z chmury...
			ConsumeCloudData();

			Dictionary<string, string>										vData = new Dictionary<string, string>();
			foreach ( KeyValuePair<string, EKeyType> keyValue in m_vKeys )
			{
				switch( keyValue.Value )
				{
				case EKeyType.INT:
					SendInt( keyValue.Key );
					break;
				case EKeyType.INT_SECURE:
				// Stage states and StageJustFinished values are kept locally as secure ints, so
				// they are sent the same way as INT_SECURE.
				case EKeyType.STAGE_STATUS:
				case EKeyType.STAGE_JUST_UNLOCKED:
					SendIntSecure( keyValue.Key );
					break;
				case EKeyType.FLOAT:
					SendFloat( keyValue.Key );
					break;
				case EKeyType.FLOAT_SECURE:
					SendFloatSecure( keyValue.Key );
					break;
				}
			}
						
			// It's recommended to save after updating the other values 
			// in case your app is terminated before it gets a chance to save the values  
			IDCloudWrapper.Save(); 
		}
	}

	protected void SendInt( string strKey )
	{
		// Each Send method skips keys never saved locally, so missing values are not sent as
		// defaults.
		if ( PlayerPrefs.HasKey( strKey ) )
		{
			int nVal = PlayerPrefs.GetInt( strKey, 0 );
			IDCloudWrapper.SetIntForCloud( strKey, nVal ); 
		}
	}
	
	protected void SendIntSecure( string strKey )
	{
		if ( PlayerPrefsWrapper.HasKeySecure( strKey ) )
		{
			int nVal = PlayerPrefsWrapper.GetIntSecure( strKey, 0 );
			IDCloudWrapper.SetIntForCloud( strKey, nVal ); 
		}
	}
	
	protected void SendFloat( string strKey )
	{
		if ( PlayerPrefs.HasKey( strKey ) )
		{
			float fVal = PlayerPrefs.GetFloat( strKey, 0.0f );
			IDCloudWrapper.SetFloatForCloud( strKey, fVal );
		}
	}
	
	protected void SendFloatSecure( string strKey )
	{
		if ( PlayerPrefsWrapper.HasKeySecure( strKey ) )
		{
			float fVal = PlayerPrefsWrapper.GetFloatSecure( strKey, 0.0f );
			IDCloudWrapper.SetFloatForCloud( strKey, fVal );
		}
	}

	protected void SendStage( string strKey )
	{
		SendInt( strKey );
	}

	protected void SendMission( string strKey )
	{
		SendInt( strKey );
	}

	/// <summary>
	/// Reads the secure int stored under the decrypted form of the key, encrypts its text and sends
	/// it as a string under the key as given.
	/// </summary>
	protected void SendUpgrade( string strKey )
	{
		if ( PlayerPrefsWrapper.HasKey( strKey ) )
		{
			IDCloudWrapper.SetStringForCloud( strKey, PlayerPrefsWrapper.Encrypt( PlayerPrefsWrapper.GetIntSecure( PlayerPrefsWrapper.Decrypt( strKey ), 0 ).ToString() ) ); 
		}
	}
	
	protected void SendHiScore( string strKey )
	{
		if ( PlayerPrefsWrapper.HasKey( strKey ) )
		{
			// Unlike SendUpgrade and SendCard, a missing secure value is sent as -1 rather than 0.
			IDCloudWrapper.SetStringForCloud( strKey, PlayerPrefsWrapper.Encrypt( PlayerPrefsWrapper.GetIntSecure( PlayerPrefsWrapper.Decrypt( strKey ), -1 ).ToString() ) ); 
		}
	}
	
	protected void SendCard( string strKey )
	{
		if ( PlayerPrefsWrapper.HasKey( strKey ) )
		{
			IDCloudWrapper.SetStringForCloud( strKey, PlayerPrefsWrapper.Encrypt( PlayerPrefsWrapper.GetIntSecure( PlayerPrefsWrapper.Decrypt( strKey ), 0 ).ToString() ) );
		}
	}
	
	/// <summary>
	/// The value argument is not used; only the key is removed from the cloud.
	/// </summary>
	protected void DeleteInt( string strKey, int nValue )
	{
		IDCloudWrapper.RemoveKeyForCloud( strKey );
	}
	
	protected void DeleteFloat( string strKey, float fValue )
	{
		IDCloudWrapper.RemoveKeyForCloud( strKey );
	}
	
	protected void FireEventCloudEnabled()
	{
		if ( EventCloudEnabled != null )
		{
			EventCloudEnabled();
		}
	} 
	
	/// <summary>
	/// Logujemy...
	/// </summary>
	[System.Diagnostics.Conditional( "DEBUG_CLOUD_ENABLED" )]
	public static void Log( string strLog )
	{
		// The Conditional attribute drops calls to this method unless DEBUG_CLOUD_ENABLED is
		// defined where the call is compiled.
		UnityEngine.Debug.Log( strLog );
	}															
}
