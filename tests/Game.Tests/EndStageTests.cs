using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EndStageTests : GameTest, IDisposable
{
	readonly List<string> m_vLog = new List<string>();

	public EndStageTests()
	{
		Engine.LogHook = m_vLog.Add;
	}

	void IDisposable.Dispose()
	{
		Engine.LogHook = null;
		GUI.pressedButton = null;
		Dispose();
	}

	[Fact]
	public void TheMainMenusHiScoreButtonOpensTheDebugConsole()
	{
		// A finished Stage1.1 has unlocked the button.
		Host.Start();
		Assert.True(Host.RunUntilScene("MainMenu3D", 30f));
		PlayerPrefsWrapper.SetIntSecure("UnlockBtnHiScore", 1);
		Engine.Reset();
		Host.Start();
		Assert.True(Host.RunUntilScene("MainMenu3D", 30f));
		Assert.False(Console.Visible);

		Host.Tap("2.HiScore");
		Assert.True(Console.Visible);
		Host.Wait(0.5f);
		foreach (string s in m_vLog) if (s.StartsWith("[error]")) throw new Exception(s);
	}
}
