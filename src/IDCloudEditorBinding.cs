/*
 * Stands in for a cloud store by waiting a random time and then succeeding or failing with even
 * odds, reporting the outcome through static events. Each static entry point spawns its own
 * GameObject with this component and runs one coroutine on it. The object destroys itself when
 * that coroutine ends. Sent data lives in one text file under the project's data folder: a
 * successful send writes it and a successful load reads it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IDCloudEditorBinding : MonoBehaviour
{
	private const float MAX_WAIT_TIME = 3.0f;
	
	public static event Action										EventSendingToCloudSuccess; 
	public static event Action<string>								EventSendingToCloudFailed; 
	public static event Action<string>								EventLoadingFromCloudSuccess;
	public static event Action<string>								EventLoadingFromCloudFailed; 
	
	private void Awake()
	{
		// Keeps the temporary object alive across scene loads, so a pending coroutine still fires
		// its event and destroys the object.
		DontDestroyOnLoad( gameObject );
	}

	public static void LoadFromCloud()
	{
		// Every call makes a fresh object, so overlapping loads run independently and each one
		// reports separately.
		GameObject actualMyGameObject = new GameObject( "IDCloudEditorBinding" );
		IDCloudEditorBinding actualMyComponent = actualMyGameObject.AddComponent<IDCloudEditorBinding>();
		actualMyComponent.ObjLoadFromCloud();
	}
		
	private void ObjLoadFromCloud()
	{
		StartCoroutine( LoadFromCloudCoroutine() );
	}
	
	private IEnumerator LoadFromCloudCoroutine()
	{
		// Czekamy chwile...
		yield return new WaitForSeconds( UnityEngine.Random.value * MAX_WAIT_TIME );
		
		// Random.value lies in 0..1, so a draw of 0.5 or more counts as success, which happens
		// about half the time.
		if ( UnityEngine.Random.value >= 0.5f )
		{
			if ( EventLoadingFromCloudSuccess != null )
			{
				EventLoadingFromCloudSuccess( LoadDataFromFile() );
			}
		}
		else
		{
			if ( EventLoadingFromCloudFailed != null )
			{
				EventLoadingFromCloudFailed( "LoadingFromCloudFailed" );
			}
		}
		
		Destroy( gameObject );
	}
		
	public static void SendToCloud( string strJSon )
	{
		GameObject actualMyGameObject = new GameObject( "IDCloudEditorBinding" );
		IDCloudEditorBinding actualMyComponent = actualMyGameObject.AddComponent<IDCloudEditorBinding>();
		actualMyComponent.ObjSendToCloud( strJSon );
	}
		
	private void ObjSendToCloud( string strJSon )
	{
		StartCoroutine( SendToCloudCoroutine( strJSon ) );
	}
	
	private IEnumerator SendToCloudCoroutine( string strData )
	{
		// Czekamy chwile...
		yield return new WaitForSeconds( UnityEngine.Random.value * MAX_WAIT_TIME );
		
		if ( UnityEngine.Random.value >= 0.5f )
		{
			// The file is written before the success event fires, so a listener that loads at once
			// sees the new data. A write error is only logged, and success is still reported.
			SaveDataToFile( strData );
			if ( EventSendingToCloudSuccess != null )
			{
				EventSendingToCloudSuccess();
			}
		}
		else
		{
			if ( EventSendingToCloudFailed != null )
			{
				EventSendingToCloudFailed( "EventSendingToCloudFailed" );
			}
		}
		
		Destroy( gameObject );
	}
			
	private string LoadDataFromFile()
	{
		try
		{
			if ( System.IO.File.Exists( Application.dataPath + "/#DebugStuff/CloudData.txt" ) )
			{
				return System.IO.File.ReadAllText( Application.dataPath + "/#DebugStuff/CloudData.txt" );
			}
		}
		catch ( Exception e )
		{
			Debug.LogError( "LoadDataFromFile FAILED! -> " + e.Message );
		}
		
		return string.Empty;
	}

	private void SaveDataToFile( string strData )
	{
		try
		{
			System.IO.File.WriteAllText( Application.dataPath + "/#DebugStuff/CloudData.txt", strData );
		}
		catch ( Exception e )
		{
			Debug.LogError( "SaveDataToFile FAILED! -> " + e.Message );
		}
	}													
}
