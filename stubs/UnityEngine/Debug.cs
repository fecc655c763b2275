// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Debug.
// One line to standard output per message, also handed to Engine.LogHook.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message) { Write(Text(message)); }
		public static void Log(object message, Object context) { Write(Text(message)); }
		public static void LogWarning(object message) { Write("[warning] " + Text(message)); }
		public static void LogError(object message) { Write("[error] " + Text(message)); }
		public static void Break() { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		internal static void Write(string line)
		{
			Console.Out.WriteLine(line);
			if (Engine.LogHook != null) Engine.LogHook(line);
		}
	}
}
