// Stand-in for the Android cloud-save plugin and its server, which cannot be had here. The server is a key-value
// store kept in a local file (GAME_CLOUD_FILE, else <data folder>/cloud.json): Save sends the values set for the
// cloud up into it, Load fetches what it holds, and a second install that names the same file reads them back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class IDCloudWrapperAndroid
{
	static Dictionary<string, string> ms_vForCloud = new Dictionary<string, string>();
	static Dictionary<string, object> ms_vFromCloud = null;

	public static bool CloudEnabled { get; set; }
	public static bool CloudAvailable { get; set; }

	public static bool HasDataForCloud { get { return ms_vForCloud.Count > 0; } }
	public static bool HasDataFromCloud { get { return ms_vFromCloud != null && ms_vFromCloud.Count > 0; } }

	public static string ServerFile
	{
		get { return Environment.GetEnvironmentVariable("GAME_CLOUD_FILE") ?? Path.Combine(Engine.DataFolder, "cloud.json"); }
	}

	static Dictionary<string, string> ReadServer()
	{
		if (!File.Exists(ServerFile))
		{
			return new Dictionary<string, string>();
		}
		return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(ServerFile));
	}

	/// <summary>
	/// The plugin starts with the cloud off and unavailable until the game turns it on after sign-in.
	/// </summary>
	public static void Init()
	{
		CloudEnabled = false;
		CloudAvailable = false;
		ms_vForCloud.Clear();
		ms_vFromCloud = null;
	}

	/// <summary>
	/// Sends the values set for the cloud up to the server.
	/// </summary>
	public static void Save()
	{
		if (!CloudEnabled || !CloudAvailable)
		{
			return;
		}
		Dictionary<string, string> vServer = ReadServer();
		foreach (KeyValuePair<string, string> pair in ms_vForCloud)
		{
			vServer[pair.Key] = pair.Value;
		}
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(ServerFile)));
		File.WriteAllText(ServerFile, JsonSerializer.Serialize(vServer));
		Debug.Log("[cloud] saved " + ms_vForCloud.Count + " keys");
	}

	/// <summary>
	/// Fetches what the server holds; the game consumes it with ConsumeCloudData.
	/// </summary>
	public static void Load()
	{
		if (!CloudEnabled || !CloudAvailable)
		{
			return;
		}
		ms_vFromCloud = new Dictionary<string, object>();
		foreach (KeyValuePair<string, string> pair in ReadServer())
		{
			ms_vFromCloud[pair.Key] = pair.Value;
		}
		Debug.Log("[cloud] loaded " + ms_vFromCloud.Count + " keys");
	}

	public static bool HasKeyForCloud(string strKey)
	{
		return ms_vForCloud.ContainsKey(strKey);
	}

	public static void SetIntForCloud(string strKey, int nVal)
	{
		ms_vForCloud[strKey] = nVal.ToString();
	}

	public static int GetIntForCloud(string strKey, int nDefaultVal)
	{
		int nVal;
		string strVal;
		return ms_vForCloud.TryGetValue(strKey, out strVal) && int.TryParse(strVal, out nVal) ? nVal : nDefaultVal;
	}

	public static void SetFloatForCloud(string strKey, float fVal)
	{
		ms_vForCloud[strKey] = fVal.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	public static float GetFloatForCloud(string strKey, float fDefaultVal)
	{
		float fVal;
		string strVal;
		return ms_vForCloud.TryGetValue(strKey, out strVal) && float.TryParse(strVal, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fVal) ? fVal : fDefaultVal;
	}

	public static void SetStringForCloud(string strKey, string strVal)
	{
		ms_vForCloud[strKey] = strVal;
	}

	public static string GetStringForCloud(string strKey, string strDefaultVal)
	{
		string strVal;
		return ms_vForCloud.TryGetValue(strKey, out strVal) ? strVal : strDefaultVal;
	}

	public static void RemoveKeyForCloud(string strKey)
	{
		ms_vForCloud.Remove(strKey);
	}

	/// <summary>
	/// Hands over the fetched data once; after it there is none until the next Load.
	/// </summary>
	public static void ConsumeCloudData(out Dictionary<string, object> vData)
	{
		vData = ms_vFromCloud;
		ms_vFromCloud = null;
	}

	public static void ClearCloud()
	{
		ms_vForCloud.Clear();
		if (File.Exists(ServerFile))
		{
			File.Delete(ServerFile);
		}
	}

	public static void ClearDownloadedCloudData()
	{
		ms_vFromCloud = null;
	}

	public static void PrintKeysForCloud()
	{
		foreach (KeyValuePair<string, string> pair in ms_vForCloud)
		{
			Debug.Log("[cloud] " + pair.Key + " = " + pair.Value);
		}
	}
}
