// Part of the stand-ins for the native platform plugins (stubs/Platform): a plugin answers a call later, from the
// device's side, as a message on a following frame. This object runs the queued answers on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlatformCallbacks : MonoBehaviour
{
	static PlatformCallbacks ms_Instance;
	static readonly List<Action> ms_Queue = new List<Action>();

	/// <summary>
	/// Runs the action on the next frame.
	/// </summary>
	public static void Post(Action action)
	{
		if (!ms_Instance)
		{
			GameObject go = new GameObject("PlatformCallbacks");
			DontDestroyOnLoad(go);
			ms_Instance = go.AddComponent<PlatformCallbacks>();
			ms_Queue.Clear();
		}
		ms_Queue.Add(action);
	}

	void Update()
	{
		Action[] tDue = ms_Queue.ToArray();
		ms_Queue.Clear();
		foreach (Action action in tDue)
		{
			action();
		}
	}
}
