using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the game. Registers the scene layouts, loads the first scene, runs the
/// boot path to the main menu, then reads device commands from standard input, one a line (see README.md).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Host.Start();
		Host.RunUntilScene("MainMenu3D", 120f);
		string strLine;
		while (!Engine.QuitRequested && (strLine = System.Console.In.ReadLine()) != null)
		{
			strLine = strLine.Trim();
			if (strLine.Length == 0 || strLine.StartsWith("#"))
			{
				continue;
			}
			System.Console.Out.WriteLine("> " + strLine);
			if (!Host.Execute(strLine))
			{
				break;
			}
		}
		System.Console.Out.WriteLine("[host] stopped in scene " + Application.loadedLevelName);
		return 0;
	}
}
