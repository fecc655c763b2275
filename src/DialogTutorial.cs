using System;
using UnityEngine;

/// <summary>
/// Tutorial page about a newly met monster, bonus or tower, one child page per
/// MenuHelp.EUnlockHelp value. While it is up the stage waits in the TUTORIAL state; any button
/// closes it.
/// </summary>
[AddComponentMenu("Scripts/Dialogs/DialogTutorial")]
public class DialogTutorial : TDialog
{
	public delegate void delegateBool(bool b);
	public static event delegateBool EventTutorialShowed;
	public static event Action EventDialogEndHidng;

	/// <summary>
	/// Indexed by MenuHelp.EUnlockHelp.
	/// </summary>
	public GameObject[] _Pages;

	public void SetTutorialVisible(MenuHelp.EUnlockHelp eEventId, bool bVisible)
	{
		for (int i = 0; i < _Pages.Length; ++i)
			_Pages[i].SetActive(bVisible && i == (int)eEventId);

		if (bVisible)
		{
			if (Level.instance.StageState == Level.EGameState.MODE_NORMAL)
				Level.instance.StageState = Level.EGameState.TUTORIAL;
		}
		else
		{
			Level.instance.EvStopDrawTutorial();
		}

		if (EventTutorialShowed != null)
			EventTutorialShowed(bVisible);
	}

	protected override void ButtonPressed(string strName)
	{
		GUICamera.instance.ShowDialogTutorial(false, MenuHelp.EUnlockHelp.HELP_UNLOCK_NOTHING);
	}

	public override void EvEndHiding()
	{
		base.EvEndHiding();
		// Play goes on once the page has gone.
		SetTutorialVisible(MenuHelp.EUnlockHelp.HELP_UNLOCK_NOTHING, false);
		if (EventDialogEndHidng != null)
			EventDialogEndHidng();
	}
}
