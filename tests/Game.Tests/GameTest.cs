using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine with its own empty data folder, and the host's scene table.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string m_strDataDir;
	/// <summary>
	/// Every line the game logs during the test.
	/// </summary>
	protected readonly System.Collections.Generic.List<string> m_vLog = new System.Collections.Generic.List<string>();

	protected GameTest()
	{
		m_strDataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_strDataDir);
		Engine.DataFolder = m_strDataDir;
		Environment.SetEnvironmentVariable("GAME_OBB_DIR", Path.Combine(m_strDataDir, "obb"));
		Environment.SetEnvironmentVariable("GAME_SERVER_DIR", Path.Combine(m_strDataDir, "server"));
		Environment.SetEnvironmentVariable("GAME_OLD_SAVE_FILE", null);
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Engine.Scenes.Clear();
		Scenes.Register();
		Engine.LogHook = m_vLog.Add;
	}

	public void Dispose()
	{
		Engine.LogHook = null;
		Engine.Reset();
		try { Directory.Delete(m_strDataDir, true); } catch (IOException) { }
	}

	/// <summary>
	/// Loads a scene as the game would and runs a frame so it is laid out.
	/// </summary>
	protected static void Load(string strScene)
	{
		Application.LoadLevel(strScene);
		Host.Step();
	}

	/// <summary>
	/// A start of the app on the save kept in the data folder, run to the main menu.
	/// </summary>
	protected static void Launch()
	{
		Engine.Reset();
		Host.Start();
		Assert.True(Host.RunUntilScene("MainMenu3D", 30f));
	}

	/// <summary>
	/// Something drawn at this path, or ending in it at a name boundary (a bare name or a path's tail); a text
	/// counts by its path, whatever it says.
	/// </summary>
	protected static bool Shown(string strPath)
	{
		return Host.ScreenLines().Exists(delegate(string s)
		{
			s = s.Contains(": \"") ? s.Substring(0, s.IndexOf(": \"")) : s;
			return s == strPath || s.EndsWith("/" + strPath);
		});
	}

	protected static string Text(string strName)
	{
		return Host.Find(strName).GetComponent<TextMesh>().text;
	}

	protected static void Set(string strKey, int nValue)
	{
		PlayerPrefsWrapper.SetIntSecure(strKey, nValue);
	}

	protected static int Get(string strKey)
	{
		return PlayerPrefsWrapper.GetIntSecure(strKey, -1);
	}

	protected static string LoadingStageName
	{
		get { return PlayerPrefsWrapper.GetStringSecure("LoadingStageName", string.Empty); }
	}
}
