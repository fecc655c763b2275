// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Screen and SleepTimeout.
// The size is set by the host (480x800 by default).
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 800;
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
