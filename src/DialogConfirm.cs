/*
 * A confirmation dialog for restart, quit or help. InitText shows the matching text and records
 * the type. A YES or NO press, with Escape counting as NO, raises a static event carrying the
 * button and the type, then hides the dialog.
 */
using UnityEngine;

public class DialogConfirm : TDialog 
{
	public enum EType
	{
		RESTART,
		QUIT,
		NEED_HELP,
	};

	public delegate void delegateButton(EButtonType eButton, EType eType);
	/// <summary>
	/// Because the event is static, subscribers receive presses from every DialogConfirm instance
	/// and can tell them apart only by the EType passed.
	/// </summary>
	public static event delegateButton EventButtonPressed;

	public delegate void delegateVoid();
	public static event delegateVoid EventEndHiding;

	public TextMesh _TextRestart;
	public TextMesh _TextQuit;
	public TextMesh _TextNeedHelp;

	protected EType m_eType;

	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && IsActive)
		{
			ButtonPressed("NO");
		}
	}
	
	protected override void ButtonPressed(string strName)
	{
		switch(strName)
		{
		case "YES" :
            if (EventButtonPressed != null)
                EventButtonPressed(EButtonType.YES, m_eType);
				
			Visible = false;
			break;

		case "NO" :
            if (EventButtonPressed != null)
                EventButtonPressed(EButtonType.NO, m_eType);
			
			Visible = false;
			
			break;
		}
	}

	/// <summary>
	/// Text meshes left unassigned are skipped, and m_eType keeps whatever was last set until the
	/// next call.
	/// </summary>
	public void InitText(EType eType)
	{
		if(_TextRestart)
			_TextRestart.gameObject.SetActive(eType == EType.RESTART);
		
		if(_TextQuit)
			_TextQuit.gameObject.SetActive(eType == EType.QUIT);

		if(_TextNeedHelp)
			_TextNeedHelp.gameObject.SetActive(eType == EType.NEED_HELP);

		m_eType = eType;
	}

	public override void EvEndHiding()
	{
		base.EvEndHiding();

		if(EventEndHiding != null)
			EventEndHiding();
	}

}
