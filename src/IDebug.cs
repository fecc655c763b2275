using System.Diagnostics;

/// <summary>
/// The logging helpers are compiled away, call site included, unless ENABLE_LOGS is defined, so
/// their arguments are not evaluated in builds without it.
/// </summary>
public class IDebug
{
	/// <summary>
	/// Log the specified strText.
	/// </summary>
	/// <param name="strText">String text.</param>
	[Conditional("ENABLE_LOGS")]
	public static void log(string strText)
	{
		UnityEngine.Debug.Log(strText);
	}
	
	/// <summary>
	/// Log the specified strFormat and paramList.
	/// </summary>
	/// <param name="strFormat">String format.</param>
	/// <param name="paramList">Parameter list.</param>
	[Conditional("ENABLE_LOGS")]
	public static void log(string strFormat, params object[] paramList)
	{
		UnityEngine.Debug.Log(string.Format(strFormat, paramList));
	}
	
	/// <summary>
	/// Warn the specified strFormat and paramList.
	/// </summary>
	/// <param name="strFormat">String format.</param>
	/// <param name="paramList">Parameter list.</param>
	[Conditional("ENABLE_LOGS")]
	public static void warn(string strFormat, params object[] paramList)
	{
		UnityEngine.Debug.LogWarning(string.Format(strFormat, paramList));
	}
	
	/// <summary>
	/// Error the specified strFormat and paramList.
	/// </summary>
	/// <param name="strFormat">String format.</param>
	/// <param name="paramList">Parameter list.</param>
	[Conditional("ENABLE_LOGS")]
	public static void error(string strFormat, params object[] paramList)
	{
		UnityEngine.Debug.LogError(string.Format(strFormat, paramList));
	}

	/// <summary>
	/// Assert the specified bCondition.
	/// </summary>
	/// <param name="bCondition">If set to <c>true</c> b condition.</param>
	[Conditional("ENABLE_LOGS")]
	[Conditional("UNITY_EDITOR")]
	public static void assert(bool bCondition)
	{
	}

	/// <summary>
	/// Assert the specified bCondition and strAssetString.
	/// </summary>
	/// <param name="bCondition">If set to <c>true</c> b condition.</param>
	/// <param name="strAssetString">String asset string.</param>
	[Conditional("ENABLE_LOGS")]
	[Conditional("UNITY_EDITOR")]
	public static void assert(bool bCondition, string strAssetString)
	{
	}
	
	/// <summary>
	/// Assert the specified bCondition, strAssetString and bPauseOnFail.
	/// </summary>
	/// <param name="bCondition">If set to <c>true</c> b condition.</param>
	/// <param name="strAssetString">String asset string.</param>
	/// <param name="bPauseOnFail">If set to <c>true</c> b pause on fail.</param>
	[Conditional("UNITY_EDITOR")]
	[Conditional("ENABLE_LOGS")]
	public static void assert(bool bCondition, string strAssetString, bool bPauseOnFail)
	{
		if(!bCondition)
		{
			UnityEngine.Debug.LogError("assert failed! "+strAssetString);
			
			if(bPauseOnFail)
			{
				// This pauses the editor player only; outside the editor the call does nothing.
				UnityEngine.Debug.Break();
			}
		}
	}
}
