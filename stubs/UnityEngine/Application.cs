// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Application.
// Level loads happen at the end of the frame and lay the scene out from Engine.Scenes.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Application
	{
		struct PendingLoad { public string name; public bool additive; public AsyncOperation op; }
		static List<PendingLoad> s_Loads = new List<PendingLoad>();
		static bool s_bLoading;

		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel { get { return s_bLoading || s_Loads.Count > 0; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string dataPath { get { return Engine.DataFolder; } }
		public static NetworkReachability internetReachability { get { return Engine.Reachability; } }

		public static void LoadLevel(string name) { Queue(name, false); }
		public static void LoadLevelAdditive(string name) { Queue(name, true); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Queue(levelName, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Queue(levelName, true); }

		static AsyncOperation Queue(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			s_Loads.Add(new PendingLoad { name = name, additive = additive, op = op });
			return op;
		}

		internal static void ClearLoads() { s_Loads.Clear(); }

		// Runs the loads asked for this frame, in order. A full load first destroys every object not kept by DontDestroyOnLoad.
		internal static void RunLoads()
		{
			List<PendingLoad> l = s_Loads;
			s_Loads = new List<PendingLoad>();
			s_bLoading = true;
			foreach (PendingLoad p in l)
			{
				System.Action layout;
				if (!Engine.Scenes.TryGetValue(p.name, out layout)) Debug.LogError("Scene '" + p.name + "' is absent");
				else
				{
					Debug.Write("[scene] " + p.name);
					if (!p.additive)
					{
						foreach (GameObject g in Object.s_Objects.ToArray())
							if (!g.m_bDestroyed && g.transform.m_Parent == null && !g.m_bKeep) Object.DestroyNow(g);
						loadedLevelName = p.name;
					}
					Engine.Layout(layout);
				}
				p.op.isDone = true;
			}
			s_bLoading = false;
		}

		public static void Quit()
		{
			Engine.SendToAll("OnApplicationQuit", null);
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url) { Debug.Log("[url] " + url); }
	}
}
