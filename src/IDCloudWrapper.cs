/*
 * Static facade that forwards every call and property to IDCloudWrapperAndroid, with no platform
 * switch. Callers such as IDCloudManager therefore depend only on this class. It keeps no state
 * and adds no checks of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class IDCloudWrapper
{
	public static bool													HasDataForCloud										{ get { return IDCloudWrapperAndroid.HasDataForCloud; } }
	public static bool													HasDataFromCloud									{ get { return IDCloudWrapperAndroid.HasDataFromCloud; } }
	/// <summary>
	/// Both flags live in IDCloudWrapperAndroid, and IDCloudManager needs both to be true before it
	/// sends.
	/// </summary>
	public static bool													CloudEnabled										{ get { return IDCloudWrapperAndroid.CloudEnabled; } set { IDCloudWrapperAndroid.CloudEnabled = value; } }
	public static bool													CloudAvailable										{ get { return IDCloudWrapperAndroid.CloudAvailable; } set { IDCloudWrapperAndroid.CloudAvailable = value; } }

	public static void Init()
	{		
		IDCloudWrapperAndroid.Init();
	}
	
	public static void Save()
	{		
		IDCloudWrapperAndroid.Save();
	}
	
	public static void Load()
	{		
		IDCloudWrapperAndroid.Load();
	}
	
	public static bool HasKeyForCloud( string strKey )
	{		
		return IDCloudWrapperAndroid.HasKeyForCloud( strKey );
	}

	/// <summary>
	/// IDCloudManager sends plain and secure ints alike through this, so both end up as plain ints
	/// on the cloud side.
	/// </summary>
	public static void SetIntForCloud( string strKey, int nVal )
	{
		IDCloudWrapperAndroid.SetIntForCloud( strKey, nVal );
	}
	
	public static int GetIntForCloud( string strKey, int nDefaultVal = 0 )
	{
		return IDCloudWrapperAndroid.GetIntForCloud( strKey, nDefaultVal );
	}
					
	public static void SetFloatForCloud( string strKey, float fVal )
	{
		IDCloudWrapperAndroid.SetFloatForCloud( strKey, fVal );
	}
	
	/// <summary>
	/// Named GetFloat, but it forwards to GetFloatForCloud.
	/// </summary>
	public static float GetFloat( string strKey, float fDefaultVal = 0.0f )
	{
		return IDCloudWrapperAndroid.GetFloatForCloud( strKey, fDefaultVal );
	}
	
	public static void SetStringForCloud( string strKey, string strVal )
	{
		IDCloudWrapperAndroid.SetStringForCloud( strKey, strVal );
	}
	
	public static string GetStringForCloud( string strKey, string strDefaultVal )
	{
		return IDCloudWrapperAndroid.GetStringForCloud( strKey, strDefaultVal );
	}
	
	public static void RemoveKeyForCloud( string strKey )
	{
		IDCloudWrapperAndroid.RemoveKeyForCloud( strKey );
	}

	/// <summary>
	/// IDCloudManager treats a null result as nothing to apply and expects every value to be a
	/// string.
	/// </summary>
	public static void ConsumeCloudData( out Dictionary<string, object> vData )
	{
		IDCloudWrapperAndroid.ConsumeCloudData( out vData );
	}
	
	public static void ClearCloud()
	{
		IDCloudWrapperAndroid.ClearCloud();
	}
	
	public static void ClearDownloadedCloudData()
	{
		IDCloudWrapperAndroid.ClearDownloadedCloudData();
	}

	public static void PrintKeysForCloud()
	{
		IDCloudWrapperAndroid.PrintKeysForCloud();
	}
	
	/// <summary>
	/// Logujemy...
	/// </summary>
	[System.Diagnostics.Conditional( "DEBUG_CLOUD_ENABLED" )]
	public static void Log( string strLog )
	{
		// Calls are compiled away unless DEBUG_CLOUD_ENABLED is defined at the call site.
		UnityEngine.Debug.Log( strLog );
	}
}
