// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.YieldInstruction,
// WaitForSeconds, Coroutine, AsyncOperation, and the coroutine scheduler the frame loop runs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;
		public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		static List<Coroutine> s_All = new List<Coroutine>();

		MonoBehaviour m_Owner;
		Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();	// a yielded IEnumerator runs on top of the one that yielded it
		object m_Wait;
		float m_fUntil;
		int m_nFrame;
		internal bool m_bDone;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Stack.Push(routine);
			s_All.Add(co);
			co.Advance();
			return co;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_All) if (ReferenceEquals(co.m_Owner, owner)) co.m_bDone = true;
		}

		internal static void Clear() { s_All.Clear(); }

		// Runs it to its next yield.
		void Advance()
		{
			m_nFrame = Time.frameCount;
			while (!m_bDone)
			{
				IEnumerator e = m_Stack.Peek();
				bool bMore;
				try { bMore = e.MoveNext(); }
				catch (Exception ex) { Debug.LogError(ex.ToString()); m_bDone = true; return; }
				if (!bMore)
				{
					m_Stack.Pop();
					m_bDone = m_Stack.Count == 0;
					continue;
				}
				if (e.Current is IEnumerator)
				{
					m_Stack.Push((IEnumerator)e.Current);
					continue;
				}
				m_Wait = e.Current;
				if (m_Wait is WaitForSeconds) m_fUntil = Time.time + ((WaitForSeconds)m_Wait).m_fSeconds;
				return;
			}
		}

		bool Ready()
		{
			if (m_Wait is WaitForSeconds) return Time.time >= m_fUntil;
			if (m_Wait is AsyncOperation) return ((AsyncOperation)m_Wait).isDone;
			if (m_Wait is WWW) return ((WWW)m_Wait).isDone;
			if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_bDone;
			return true;
		}

		// Resumes, in the order they were started, the coroutines whose wait is over (not those run already this frame).
		internal static void RunDue()
		{
			foreach (Coroutine co in s_All.ToArray())
			{
				if (co.m_bDone || co.m_nFrame == Time.frameCount) continue;
				if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) co.m_bDone = true;
				else if (co.Ready()) co.Advance();
			}
			s_All.RemoveAll(co => co.m_bDone);
		}
	}
}
