using UnityEngine;

/// <summary>
/// Pause menu of a stage. Resume answers at once; restart and quit are confirmed first through
/// DialogConfirm, and the listeners (Level, GUICamera) do the work.
/// </summary>
[AddComponentMenu("Scripts/Dialogs/DialogPauseMenu")]
public class DialogPauseMenu : TDialog
{
	public delegate void delegateButtonPressed();
	public static event delegateButtonPressed EventBtnResumePressed;
	public static event delegateButtonPressed EventBtnRestartPressed;
	public static event delegateButtonPressed EventBtnQuitPressed;

	protected override void ButtonPressed(string strName)
	{
		switch (strName)
		{
		case "ButtonResume":
			EvButtonResume();
			break;
		case "ButtonRestart":
			AskConfirm(DialogConfirm.EType.RESTART);
			break;
		case "ButtonQuit":
			AskConfirm(DialogConfirm.EType.QUIT);
			break;
		}
	}

	public void EvButtonResume()
	{
		if (EventBtnResumePressed != null)
			EventBtnResumePressed();
	}

	public override void OnDestroy()
	{
		DialogConfirm.EventButtonPressed -= EvConfirmed;
		base.OnDestroy();
	}

	void AskConfirm(DialogConfirm.EType eType)
	{
		// Removed first, so a second press while the question is up subscribes only once.
		DialogConfirm.EventButtonPressed -= EvConfirmed;
		DialogConfirm.EventButtonPressed += EvConfirmed;
		GUICamera.instance.ShowDialogConfirm(true, eType);
	}

	void EvConfirmed(EButtonType eButton, DialogConfirm.EType eType)
	{
		DialogConfirm.EventButtonPressed -= EvConfirmed;
		if (eButton != EButtonType.YES)
			return;

		if (eType == DialogConfirm.EType.RESTART && EventBtnRestartPressed != null)
			EventBtnRestartPressed();
		else if (eType == DialogConfirm.EType.QUIT && EventBtnQuitPressed != null)
			EventBtnQuitPressed();
	}
}
