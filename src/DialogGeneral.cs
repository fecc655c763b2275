/*
 * Shows a message window whose frame (_DialogInOut) and text (_TextScaleInOut) animate in
 * sequence. Showing the frame first hides the text, and EvEndShowing then scales the text in. When
 * the text finishes scaling out, EvTextScaleOutEnd hides the frame and raises the static
 * EventMessageEndShow. SetText sets the message type, which plays an animation on _AnimGeneral,
 * toggles the OK button renderer and decides how the window can be dismissed. While a type other
 * than NONE is set, hide requests are ignored.
 */
using UnityEngine;

public class DialogGeneral : TDialog
{
	public TextMesh					_Text;
	public DialogScaleInOut			_TextScaleInOut;
	public Animation				_AnimGeneral;
	public Collider					_WindowCollider;
	public MeshRenderer				_ButtonOk;
	//--------------------------------------------------
	public enum EMessageType
    {
		NONE,
		TASK_TO_DO,
		HURRY_UP,
		TASK_COMPLETED,
		TASK_FAILED,
		MESSAGE
    };
	//--------------------------------------------------
	private EMessageType m_eCurrentMessage			= EMessageType.NONE;
	public delegate void delegateEvVoid();
	//--------------------------------------------------
	public static event delegateEvVoid	EventMessageEndShow;
	//--------------------------------------------------
	public override bool Visible
	{
		get
		{
			return _DialogInOut.Visible;
		}
		set
		{
			if (value)
			{
				_DialogInOut.Visible = value;
				// If the frame is still animating in, the text is snapped hidden so it scales in
				// only after the frame, through EvEndShowing.
				if (_DialogInOut.IsActive == false)
				{
					_TextScaleInOut.SetVisible(false);
				}
			}
			else
			{
				// A pending message blocks hiding; dismissal must first reset the type to NONE, as
				// the click handlers and EvBtnBackPressed do.
				if (m_eCurrentMessage == EMessageType.NONE)
                {
					_TextScaleInOut.Visible = value;
					_DialogInOut.Visible = value;
                }
			}
		}
	}
	//--------------------------------------------------
	public override void Awake()
	{
		base.Awake();
		_TextScaleInOut._EvHidingEnd += EvTextScaleOutEnd;
		_TextScaleInOut._EvShowingEnd += EvTextScaleInEnd;
	}
	//--------------------------------------------------
	void Update()
	{
		// Message clicks are handled only in these three game states; in any other state they are
		// ignored.
		if (((Level.instance.StageState == Level.EGameState.MODE_NORMAL) ||
            (Level.instance.StageState == Level.EGameState.TUTORIAL) ||
            (Level.instance.StageState == Level.EGameState.END_GAME)))
			switch (m_eCurrentMessage)
			{
				case EMessageType.NONE:
					break;
				case EMessageType.HURRY_UP:
					break;
				case EMessageType.MESSAGE:
					UpdateMsg();
					break;
				case EMessageType.TASK_COMPLETED:
					UpdateTaskCompleted();
				break;
				case EMessageType.TASK_FAILED:
					break;
				case EMessageType.TASK_TO_DO:
					break;
			}
	}
	//--------------------------------------------------
	void UpdateTaskCompleted()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// The ray is cast from index 1 of Camera.allCameras, so that list needs at least two
			// cameras; only the window collider is tested.
			Ray rRay = Camera.allCameras[1].ScreenPointToRay(Input.mousePosition);
			RaycastHit COHit;
			if (_WindowCollider.Raycast(rRay, out COHit, float.PositiveInfinity))
			{
				_TextScaleInOut.Visible = false;
				m_eCurrentMessage = EMessageType.NONE;
			}
		}
	}
	//--------------------------------------------------
	void UpdateMsg()
	{
		// A MESSAGE accepts clicks only once its text has fully scaled in; TASK_COMPLETED has no
		// such check.
		if (_TextScaleInOut.IsActive)
		if (Input.GetMouseButtonDown(0))
		{
			Ray rRay = Camera.allCameras[1].ScreenPointToRay(Input.mousePosition);
			RaycastHit COHit;
			if (_WindowCollider.Raycast(rRay, out COHit, float.PositiveInfinity))
			{
				_TextScaleInOut.Visible = false;
				m_eCurrentMessage = EMessageType.NONE;
			}
		}
	}
	//--------------------------------------------------
    //--------------------------------------------------
    public void SetText(string strText, EMessageType eMsgType)
    {
		// Stored before the switch so Update and EvBtnBackPressed apply the new type's dismissal
		// rules at once.
		m_eCurrentMessage = eMsgType;
		switch(m_eCurrentMessage)
		{
			case EMessageType.NONE:
				_ButtonOk.enabled = true;
			break;
			// HURRY_UP and TASK_FAILED leave the OK button renderer as it was.
			case EMessageType.HURRY_UP:
				_AnimGeneral.Play("GuiGenTalk");
				break;
			case EMessageType.MESSAGE:
				_ButtonOk.enabled = true;
				_AnimGeneral.Play("GuiGenTalk");
			break;
			case EMessageType.TASK_COMPLETED:
				_AnimGeneral.Play("GuiGenWow");				
				_ButtonOk.enabled = true;
				break;
			case EMessageType.TASK_FAILED:
				break;
			case EMessageType.TASK_TO_DO:
				_AnimGeneral.Play("GuiGenTalk");
				_ButtonOk.enabled = false;
			break;
	    }
		_Text.text = strText;
   }
    //------------------------------------------------------
    public string GetText()
	{
		return _Text.text;
	}
    //------------------------------------------------------
	//------------------------------------------------------
	//------------------------------------------------------
	//------------------------------------------------------
    public override void EvEndShowing()
    {
		// Text scale-in starts here, after the frame, and subscribers receive this dialog's name.
		_TextScaleInOut.Visible = true;
	
		if (EvDialogEndShowing != null)
		{
			EvDialogEndShowing(name);
		}
    }
    //------------------------------------------------------
	protected void EvTextScaleOutEnd()
	{
		// The frame hides only after the text has finished scaling out, which keeps the two
		// animations sequential.
		_DialogInOut.Visible = false;

		if (EventMessageEndShow != null)
		{
			EventMessageEndShow();
		}
	}
    //------------------------------------------------------
	protected void EvTextScaleInEnd()
	{}
    //------------------------------------------------------
    //------------------------------------------------------
    //------------------------------------------------------
    public bool EvBtnBackPressed()
	{
        // Returns true only when the back press dismissed a MESSAGE or TASK_COMPLETED whose text
        // was fully shown, so callers can tell the press was consumed.
        if (((Level.instance.StageState == Level.EGameState.MODE_NORMAL) ||
             (Level.instance.StageState == Level.EGameState.TUTORIAL) ||
            (Level.instance.StageState == Level.EGameState.END_GAME)))
			if (m_eCurrentMessage == EMessageType.MESSAGE
			|| 	m_eCurrentMessage == EMessageType.TASK_COMPLETED)
			if (_TextScaleInOut.IsActive)
			{
				_TextScaleInOut.Visible = false;
				m_eCurrentMessage = EMessageType.NONE;
				return true;
			}
		return false;
	}
}
