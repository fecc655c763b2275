/*
 * Ties the cloud manager to the sign-in state reported by IDGameCenterWrapper. Signing in marks
 * the cloud available and requests a load, and signing out disables it. Enabling while signed out
 * first starts a sign-in, and the success handler finishes the enable. Pause and resume trigger
 * nothing here.
 */
using System.Collections.Generic;
using UnityEngine;

public class IDCloudManagerAndroid : IDCloudManager
{
	/// <summary>
	/// Set when EnableCloud had to start a sign-in, and cleared once that sign-in succeeds or
	/// fails.
	/// </summary>
	private bool												m_bEnableCloudAfterLogIn;
	
	protected override void Awake()
	{
		base.Awake();

		// Only the surviving singleton subscribes, which matches the unsubscribe in OnDestroy.
		if ( singleton == this )
		{
			// Subskrypcja na zdarzenie...
			IDGameCenterWrapper.EventLogOutCompleted += EvLoggedOut;
			IDGameCenterWrapper.EventLogInSuccess += EvPlayerAuthenticated;
			IDGameCenterWrapper.EventLogInFailed += EvPlayerAuthenticatedFailed;
		}
	}
		
	private void Start()
	{
		if ( IDGameCenterWrapper.singleton.IsLoggedIn )
		{
			IDCloudWrapper.CloudAvailable = true;
			IDCloudWrapper.Load();
		}
	}
	
	protected override void OnDestroy()
	{
		if ( singleton == this )
		{
			IDGameCenterWrapper.EventLogInSuccess -= EvPlayerAuthenticated;
			IDGameCenterWrapper.EventLogInFailed -= EvPlayerAuthenticatedFailed;
			IDGameCenterWrapper.EventLogOutCompleted -= EvLoggedOut;
		}
		base.OnDestroy();
	}
	
	protected override void OnApplicationPause( bool bPause )
	{
		// Nie wywolujemy zadnik callbackow dla Androida...
	}

	public override void EnableCloud()
	{
		if ( IDGameCenterWrapper.singleton.IsLoggedIn )
		{
			// Unlike the base version, this path requests no load.
			IDCloudWrapper.CloudEnabled = true;
			FireEventCloudEnabled();
		}
		else
		{
			m_bEnableCloudAfterLogIn = true;
			IDGameCenterWrapper.singleton.LogIn();
		}
	}
	
	/// <summary>
	/// Biore dane i wpisuje do PlayerPrefs
	/// </summary>
	public override void ConsumeCloudData()
	{
		// Uses the same merge rules as the base method. It applies them a second time if the
		// wrapper still reports data after the first batch is taken.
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

			// OD UNITY 4.6.1
			if ( IDCloudWrapper.HasDataFromCloud )
			{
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
	}
	
	private void EvPlayerAuthenticated()
	{
		IDCloudWrapper.CloudAvailable = true;
		// Enables the cloud if EnableCloud asked for it, or if the BtnCloudPressed pref is 0 or
		// unset. A load is requested either way.
		if ( m_bEnableCloudAfterLogIn || PlayerPrefs.GetInt( "BtnCloudPressed", 0 ) == 0 )
		{
			IDCloudWrapper.CloudEnabled = true;
			FireEventCloudEnabled();
			m_bEnableCloudAfterLogIn = false;
		}
		
		IDCloudWrapper.Load();
	}
	
	private void EvPlayerAuthenticatedFailed( string strError )
	{
		m_bEnableCloudAfterLogIn = false;
	}
	
	private void EvLoggedOut()
	{
		// Clearing availability as well stops SendDataToCloud from running until the next sign-in.
		DisableCloud();
		IDCloudWrapper.CloudAvailable = false;
	}
}
