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
	}

	public void Dispose()
	{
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
}
