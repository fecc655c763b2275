using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The stage's power-up pickups and their manager, under the stage's root object (the one holding Level).
	/// Called by the Stage1.0 layout.
	/// </summary>
	public static void LayPowerUps(GameObject goLevel)
	{
	}

	/// <summary>
	/// The power-up button, the end-of-stage dialog and the debug console in the GUI panel (the object holding
	/// GUICamera). Called by the GUIpanel layout.
	/// </summary>
	public static void LayStageDialogs(GameObject goGUIRoot, GUICamera coGUI)
	{
	}
}
