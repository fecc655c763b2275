// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): the engine's own frame loop
// and life cycle, driven by the host or a test (not Unity API). Scripts' messages are found and called by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static string DataFolder = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_DIR")) ? "./data" : Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		public static bool QuitRequested;
		public static Action<string> LogHook;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		static int s_nLayout;
		static List<Component> s_Held = new List<Component>();
		static Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Runs a scene layout (or a test's): Awake/OnEnable wait until it returns, so it can set the fields first.
		public static void Layout(Action a)
		{
			s_nLayout++;
			try { a(); }
			finally { s_nLayout--; }
			if (s_nLayout > 0) return;
			while (s_Held.Count > 0)
			{
				List<Component> l = s_Held;
				s_Held = new List<Component>();
				l.Sort((x, y) => x.m_nId.CompareTo(y.m_nId));
				foreach (Component c in l)
				{
					c.m_bHeld = false;
					Activate(c);
				}
			}
		}

		// One frame: Start, Update, coroutines and Invokes, LateUpdate, OnGUI, then input edges, Destroys and level loads.
		public static void Step(float dt)
		{
			Time.Advance(dt);
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (Component c in Object.s_Components) if (c is MonoBehaviour) l.Add((MonoBehaviour)c);
			foreach (MonoBehaviour mb in l)
				if (!mb.m_bStarted && Running(mb, false))
				{
					mb.m_bStarted = true;
					Send(mb, "Start", null);
				}
			foreach (MonoBehaviour mb in l) if (Running(mb, true)) Send(mb, "Update", null);
			Coroutine.RunDue();
			MonoBehaviour.RunInvokes();
			foreach (MonoBehaviour mb in l) if (Running(mb, true)) Send(mb, "LateUpdate", null);
			foreach (MonoBehaviour mb in l) if (Running(mb, true)) Send(mb, "OnGUI", null);
			Input.EndFrame();
			Object.DestroyPending();
			Application.RunLoads();
		}

		static bool Running(MonoBehaviour mb, bool bStarted)
		{
			return !mb.m_bDestroyed && mb.m_bAwoken && mb.m_bEnabled && mb.m_bStarted == bStarted && mb.gameObject.activeInHierarchy;
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			int n = (int)Math.Ceiling(seconds / dt - 0.001f);
			for (int i = 0; i < n && !QuitRequested; i++) Step(dt);
		}

		// Sends OnApplicationPause(bPause) to every script, as the device does when the app goes to or comes from the background.
		public static void ApplicationPause(bool bPause) { SendToAll("OnApplicationPause", bPause); }

		// Destroys every object (kept ones too) and sets the engine back to its first state; tests call it between tests.
		public static void Reset()
		{
			for (int i = 0; i < 10 && Object.s_Objects.Exists(g => !g.m_bDestroyed); i++)
				foreach (GameObject g in Object.s_Objects.ToArray())
					if (!g.m_bDestroyed && g.transform.m_Parent == null) Object.DestroyNow(g);
			Object.ClearPending();
			Object.DestroyPending();
			Application.ClearLoads();
			Coroutine.Clear();
			MonoBehaviour.ClearInvokes();
			s_Held.Clear();
			s_nLayout = 0;
			Time.Reset();
			Input.Reset();
			Random.InitState(0);
			PlayerPrefs.Reload();
			QuitRequested = false;
			Application.loadedLevelName = "";
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		internal static void SendToAll(string method, object arg)
		{
			foreach (Component c in Object.s_Components.ToArray())
				if (c is MonoBehaviour && c.m_bAwoken && !c.m_bDestroyed && c.gameObject.activeInHierarchy) Send((MonoBehaviour)c, method, arg);
		}

		// The object became active, or the component was added or enabled on an active object: Awake once, then OnEnable.
		internal static void Activate(Component c)
		{
			if (s_nLayout > 0)
			{
				if (!c.m_bHeld) s_Held.Add(c);
				c.m_bHeld = true;
				return;
			}
			if (c.m_bDestroyed || !c.gameObject.activeInHierarchy) return;
			if (!c.m_bAwoken)
			{
				c.m_bAwoken = true;
				if (c is MonoBehaviour) Send((MonoBehaviour)c, "Awake", null);
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.m_bEnabled && !b.m_bOnEnabled && !c.m_bDestroyed && c.gameObject.activeInHierarchy)
			{
				b.m_bOnEnabled = true;
				if (c is MonoBehaviour) Send((MonoBehaviour)c, "OnEnable", null);
			}
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.m_bOnEnabled) return;
			b.m_bOnEnabled = false;
			if (b is MonoBehaviour) Send((MonoBehaviour)b, "OnDisable", null);
		}

		// The object became inactive or is being destroyed: OnDisable, and its coroutines end.
		internal static void Deactivate(Component c)
		{
			if (c is Behaviour) Disable((Behaviour)c);
			if (c is MonoBehaviour) Coroutine.StopAll((MonoBehaviour)c);
		}

		// Makes a change to the tree under go (activity or parent), then brings every component below it in line.
		internal static void ChangeActive(GameObject go, Action change)
		{
			if (change != null) change();
			List<GameObject> l = new List<GameObject>();
			go.Collect(l);
			foreach (GameObject g in l)
				foreach (Component c in g.m_Components.ToArray())
					if (g.activeInHierarchy) Activate(c);
					else Deactivate(c);
		}

		// Calls the script's method of that name (any access, found on the most derived type first); a method returning
		// IEnumerator is started as a coroutine. An exception is logged and the caller goes on. False if there is no such method.
		internal static bool Send(MonoBehaviour mb, string method, object arg)
		{
			MethodInfo[] ms;
			Type type = mb.GetType();
			if (!s_Methods.TryGetValue((type, method), out ms))
			{
				ms = new MethodInfo[0];
				for (Type t = type; ms.Length == 0 && t != typeof(MonoBehaviour); t = t.BaseType)
					ms = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						m => m.Name == method && m.GetParameters().Length <= 1);
				Array.Sort(ms, (a, b) => a.GetParameters().Length.CompareTo(b.GetParameters().Length));
				s_Methods[(type, method)] = ms;
			}
			if (ms.Length == 0) return false;
			MethodInfo mi = arg != null ? ms[ms.Length - 1] : ms[0];
			int nParams = mi.GetParameters().Length;
			if (nParams == 1 && arg == null)
			{
				Debug.LogError("Failed to call function " + method + " of class " + type.Name + ". Calling function " + method + " with no parameters but the function requires 1.");
				return true;
			}
			try
			{
				object r = mi.Invoke(mb, nParams == 0 ? null : new object[] { arg });
				if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException.ToString()); }
			catch (ArgumentException ex) { Debug.LogError(ex.ToString()); }
			return true;
		}
	}
}
