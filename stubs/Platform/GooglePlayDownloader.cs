// Stand-in for the Android APK expansion-file (OBB) downloader plugin, which cannot be had here. The device's
// expansion folder is a local folder named by GAME_OBB_DIR (else ./obb); FetchOBB puts the main OBB file there on the
// next frame, as the download service would.
using System;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	const string MAIN_OBB = "main.1.game.obb";
	const string PATCH_OBB = "patch.1.game.obb";

	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath()
	{
		string strDir = Environment.GetEnvironmentVariable("GAME_OBB_DIR");
		return Path.GetFullPath(string.IsNullOrEmpty(strDir) ? "obb" : strDir);
	}

	/// <summary>
	/// The main OBB's path, or null when it is not there.
	/// </summary>
	public static string GetMainOBBPath(string expPath)
	{
		return ExistingFile(expPath, MAIN_OBB);
	}

	public static string GetPatchOBBPath(string expPath)
	{
		return ExistingFile(expPath, PATCH_OBB);
	}

	public static void FetchOBB()
	{
		string strDir = GetExpansionFilePath();
		Debug.Log("GooglePlayDownloader: fetching " + MAIN_OBB + " into " + strDir);
		PlatformCallbacks.Post(() =>
		{
			Directory.CreateDirectory(strDir);
			File.WriteAllText(Path.Combine(strDir, MAIN_OBB), "expansion data\n");
		});
	}

	static string ExistingFile(string expPath, string strName)
	{
		string strPath = Path.Combine(expPath, strName);
		return File.Exists(strPath) ? strPath : null;
	}
}
