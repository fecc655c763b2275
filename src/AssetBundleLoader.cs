using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads asset bundles and keeps the loaded ones by name until UnloadAll. A scene bundle goes
/// through the engine's cache (url + version), so a cached stage is not fetched again; while its
/// bundle is loaded the scene can be opened with Application.LoadLevel*.
/// </summary>
public static class AssetBundleLoader
{
	static Dictionary<string, AssetBundle> ms_vBundles = new Dictionary<string, AssetBundle>();

	/// <summary>
	/// True while a bundle of this name is loaded.
	/// </summary>
	public static bool IsBundleExist(string name)
	{
		return ms_vBundles.ContainsKey(name);
	}

	public static void UnloadAll()
	{
		foreach (AssetBundle coBundle in ms_vBundles.Values)
			coBundle.Unload(false);
		ms_vBundles.Clear();
	}

	public static IEnumerator LoadScene(string name, string url, int version, Action<AssetBundle, string> onLoaded, Action<string> onFailed, Action<WWW> onStarted = null)
	{
		return Load(name, true, delegate { return WWW.LoadFromCacheOrDownload(url, version); }, onLoaded, onFailed, onStarted);
	}

	/// <summary>
	/// Fetched without the cache; with bKeep false the bundle is unloaded once onLoaded returns.
	/// </summary>
	public static IEnumerator DownloadBundle(string name, string url, bool bKeep, Action<AssetBundle, string> onLoaded, Action<string> onFailed, Action<WWW> onStarted = null)
	{
		return Load(name, bKeep, delegate { return new WWW(url); }, onLoaded, onFailed, onStarted);
	}

	static IEnumerator Load(string name, bool bKeep, Func<WWW> fnRequest, Action<AssetBundle, string> onLoaded, Action<string> onFailed, Action<WWW> onStarted)
	{
		AssetBundle coBundle;
		// A bundle already loaded is handed over at once; the engine refuses to load one twice.
		if (!ms_vBundles.TryGetValue(name, out coBundle))
		{
			WWW coWWW = fnRequest();
			if (onStarted != null)
				onStarted(coWWW);
			yield return coWWW;

			if (!string.IsNullOrEmpty(coWWW.error))
			{
				onFailed(coWWW.error);
				yield break;
			}
			coBundle = coWWW.assetBundle;
			if (bKeep)
				ms_vBundles[name] = coBundle;
		}
		onLoaded(coBundle, name);
		if (!bKeep && !ms_vBundles.ContainsKey(name))
			coBundle.Unload(false);
	}
}
