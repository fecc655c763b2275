// Stand-in for Prime31's PluginUtil native Android plugin: PlayerPrefsGetMalpaKeys reads an older install's saved keys
// (a JSON object of encrypted key -> encrypted value) from the file named by the env var GAME_OLD_SAVE_FILE.
using System;
using System.IO;

namespace Prime31
{
	public static class PluginUtil
	{
		/// <summary>
		/// The old install's keys as JSON text; null when there is none.
		/// </summary>
		public static string PlayerPrefsGetMalpaKeys()
		{
			string strFile = Environment.GetEnvironmentVariable("GAME_OLD_SAVE_FILE");
			return !string.IsNullOrEmpty(strFile) && File.Exists(strFile) ? File.ReadAllText(strFile) : null;
		}
	}
}
