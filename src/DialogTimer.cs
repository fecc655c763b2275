using UnityEngine;

/// <summary>
/// Timer panel of the stage GUI, shown and hidden by name through GUICamera.ShowDialogTimer.
/// </summary>
[AddComponentMenu("Scripts/Dialogs/DialogTimer")]
public class DialogTimer : TDialog
{
}
