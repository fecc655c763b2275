using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part of the engine: the frame loop at a fixed step, the scene table and the device commands
/// (a tap or drag at the screen point of a named object, keys, tilt, waiting, and what the screen shows).
/// Tests drive the game through the same calls.
/// </summary>
public static class Host
{
	public const float FRAME = 1f / 30f;

	/// <summary>
	/// Registers every scene layout and loads the first scene.
	/// </summary>
	public static void Start()
	{
		Engine.Scenes.Clear();
		Scenes.Register();
		Application.LoadLevel("TitleScreen");
		Step();
	}

	public static void Step()
	{
		Engine.Step(FRAME);
	}

	public static void Wait(float fSeconds)
	{
		Engine.Run(fSeconds, FRAME);
	}

	/// <summary>
	/// Runs frames until the named scene is loaded (or quit, or the time is up), then one second more so it settles.
	/// </summary>
	public static bool RunUntilScene(string strScene, float fMaxSeconds)
	{
		for (float t = 0f; t < fMaxSeconds && !Engine.QuitRequested; t += FRAME)
		{
			if (Application.loadedLevelName == strScene && !Application.isLoadingLevel)
			{
				Wait(1f);
				return true;
			}
			Step();
		}
		return Application.loadedLevelName == strScene;
	}

	/// <summary>
	/// Runs one command line; false on quit.
	/// </summary>
	public static bool Execute(string strLine)
	{
		string[] tWords = strLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (tWords[0])
			{
				case "tap":
					// The rest of the line: a name may hold spaces ("1.Start Game").
					Tap(strLine.Substring(strLine.IndexOf("tap") + 3).Trim());
					break;
				case "drag":
					Drag(tWords[1], tWords[2]);
					break;
				case "hold":
					Hold(tWords[1], Num(tWords[2]));
					break;
				case "key":
					Key((KeyCode)Enum.Parse(typeof(KeyCode), tWords[1], true));
					break;
				case "tilt":
					Input.acceleration = new Vector3(Num(tWords[1]), Num(tWords[2]), Num(tWords[3]));
					Step();
					break;
				case "wait":
					Wait(Num(tWords[1]));
					break;
				case "gui":
					// The label of an on-screen GUI button or toggle (the debug console's), pressed in the next frame only.
					GUI.pressedButton = strLine.Substring(strLine.IndexOf("gui") + 3).Trim();
					Step();
					if (GUI.pressedButton != null)
					{
						System.Console.Out.WriteLine("[host] no GUI button or toggle labelled " + GUI.pressedButton);
						GUI.pressedButton = null;
					}
					break;
				case "screen":
					PrintScreen();
					break;
				case "quit":
					return false;
				default:
					System.Console.Out.WriteLine("[host] unknown command: " + tWords[0]);
					break;
			}
		}
		catch (Exception e)
		{
			System.Console.Out.WriteLine("[host] " + e.Message);
		}
		return !Engine.QuitRequested;
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The active object of that name (or "parent/child" path), preferring one that a tap can reach.
	/// </summary>
	public static GameObject Find(string strName)
	{
		GameObject goFound = null;
		foreach (Transform t in UnityEngine.Object.FindAllActive<Transform>())
		{
			if (t.name == strName || (strName.Contains("/") && PathOf(t).EndsWith(strName)))
			{
				if (t.GetComponent<Collider>() != null)
				{
					return t.gameObject;
				}
				if (goFound == null)
				{
					goFound = t.gameObject;
				}
			}
		}
		if (goFound == null)
		{
			throw new Exception("no active object named " + strName);
		}
		return goFound;
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>
	/// The camera that draws the object: the deepest enabled camera whose culling mask holds its layer.
	/// </summary>
	public static Camera CameraFor(GameObject go)
	{
		Camera coBest = null;
		foreach (Camera c in Camera.allCameras)
		{
			if ((c.cullingMask & (1 << go.layer)) != 0 && (coBest == null || c.depth >= coBest.depth))
			{
				coBest = c;
			}
		}
		return coBest;
	}

	public static Vector3 ScreenPointOf(GameObject go)
	{
		Camera c = CameraFor(go);
		if (c == null)
		{
			throw new Exception("no camera draws " + go.name);
		}
		Vector3 vPos = go.collider != null ? go.collider.bounds.center : go.transform.position;
		return c.WorldToScreenPoint(vPos);
	}

	public static void Tap(string strName)
	{
		TapAt(ScreenPointOf(Find(strName)));
	}

	/// <summary>
	/// A finger down for one frame and up the next, at a screen point.
	/// </summary>
	public static void TapAt(Vector3 vScreen)
	{
		Input.SetMouse(vScreen, true);
		Step();
		Input.SetMouse(vScreen, false);
		Step();
		Step();
	}

	/// <summary>
	/// Touch on one object, move over some frames to the other, release there.
	/// </summary>
	public static void Drag(string strFrom, string strTo)
	{
		DragBetween(ScreenPointOf(Find(strFrom)), ScreenPointOf(Find(strTo)));
	}

	public static void DragBetween(Vector3 vFrom, Vector3 vTo)
	{
		const int STEPS = 10;
		Input.SetMouse(vFrom, true);
		Step();
		for (int i = 1; i <= STEPS; ++i)
		{
			Input.SetMouse(Vector3.Lerp(vFrom, vTo, (float)i / STEPS), true);
			Step();
		}
		Input.SetMouse(vTo, false);
		Step();
		Step();
	}

	/// <summary>
	/// Touch on an object and keep the finger there for some seconds, then release.
	/// </summary>
	public static void Hold(string strName, float fSeconds)
	{
		Vector3 vPos = ScreenPointOf(Find(strName));
		Input.SetMouse(vPos, true);
		Wait(fSeconds);
		Input.SetMouse(vPos, false);
		Step();
		Step();
	}

	public static void Key(KeyCode eKey)
	{
		Input.PressKey(eKey);
		Step();
		Step();
		Step();
	}

	/// <summary>
	/// What is drawn: every active object with an enabled renderer or a text, with its text.
	/// </summary>
	public static List<string> ScreenLines()
	{
		List<string> tLines = new List<string>();
		foreach (Transform t in UnityEngine.Object.FindAllActive<Transform>())
		{
			TextMesh coText = t.GetComponent<TextMesh>();
			Renderer coRenderer = t.GetComponent<Renderer>();
			if (coText != null)
			{
				tLines.Add(PathOf(t) + ": \"" + (coText.text ?? "").Replace("\n", "\\n") + "\"");
			}
			else if (coRenderer != null && coRenderer.enabled)
			{
				tLines.Add(PathOf(t));
			}
		}
		return tLines;
	}

	public static void PrintScreen()
	{
		System.Console.Out.WriteLine("[screen] scene " + Application.loadedLevelName);
		foreach (string s in ScreenLines())
		{
			System.Console.Out.WriteLine("  " + s);
		}
	}
}
