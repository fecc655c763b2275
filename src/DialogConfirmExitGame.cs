/*
 * On the exit confirmation, the dialog is shown again after the base handling hides it on YES.
 */
using UnityEngine;

public class DialogConfirmExitGame : DialogConfirm 
{
	protected override void ButtonPressed(string strName)
	{
		base.ButtonPressed(strName);
		switch(strName)
		{
		case "YES" :
			Visible = true;
			break;
			
		case "NO" :				
			break;
		}
	}
}
