// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.MonoBehaviour.
// The life-cycle messages (Awake, Start, Update...) are called by Engine through reflection.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		struct PendingInvoke { public MonoBehaviour mb; public string method; public float time; }
		static List<PendingInvoke> s_Invokes = new List<PendingInvoke>();

		internal bool m_bStarted;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		public void StopAllCoroutines() { Coroutine.StopAll(this); }

		public void Invoke(string methodName, float time)
		{
			s_Invokes.Add(new PendingInvoke { mb = this, method = methodName, time = Time.time + time });
		}

		public static void print(object message) { Debug.Log(message); }

		// Calls the Invokes that are due, in the order they were made.
		internal static void RunInvokes()
		{
			for (int i = 0; i < s_Invokes.Count; i++)
			{
				PendingInvoke p = s_Invokes[i];
				if (p.mb && Time.time < p.time) continue;
				s_Invokes.RemoveAt(i--);
				if (p.mb && !Engine.Send(p.mb, p.method, null)) Debug.LogError("Trying to Invoke method: " + p.mb.GetType().Name + "." + p.method + " couldn't be called.");
			}
		}

		internal static void ClearInvokes() { s_Invokes.Clear(); }
	}
}
