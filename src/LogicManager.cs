using UnityEngine;

/// <summary>
/// The stage's own clock. deltaTime is the frame time times speedUp, and 0 while the pause menu is
/// up; the logic and draw events are raised every frame and their handlers check the stage state.
/// </summary>
[AddComponentMenu("Scripts/Managers/LogicManager")]
public class LogicManager : MonoBehaviour
{
	public delegate void delegateVoid();
	public static event delegateVoid EventLogicUpdate;
	public static event delegateVoid EventLogicDraw;

	public static int speedUp = 1;
	public static float deltaTime;

	void Awake()
	{
		// A stage starts at normal speed, whatever the last one ended at.
		speedUp = 1;
	}

	void Update()
	{
		if (Level.instance != null && Level.instance.StageState == Level.EGameState.PAUSE)
			deltaTime = 0.0f;
		else
			deltaTime = Time.deltaTime * speedUp;

		if (EventLogicUpdate != null)
			EventLogicUpdate();
		// Drawing follows the update, so sprites are queued from this frame's positions.
		if (EventLogicDraw != null)
			EventLogicDraw();
	}
}
