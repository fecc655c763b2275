using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The stage's towers: tower prefabs, tower places and their manager, the tower manager and the brain tower,
	/// under the stage's root object (the one holding Level). Called by the Stage1.0 layout.
	/// </summary>
	public static void LayTowers(GameObject goLevel)
	{
	}

	/// <summary>
	/// The tower bar's buttons and the tower menu in the GUI panel (the object holding GUICamera). Called by the
	/// GUIpanel layout.
	/// </summary>
	public static void LayTowerBar(GameObject goGUIRoot, GUICamera coGUI)
	{
	}
}
