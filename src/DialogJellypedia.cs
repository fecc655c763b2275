/*
 * Runs a wall of icons that opens and closes when a pull line is clicked or Escape is pressed, and
 * shows the page of each unlocked icon the player clicks. An icon is unlocked when its _IsActive
 * is set or the secure pref "Jellypedia" plus its name equals 1. Awake and the delayed Refresh
 * after a cloud event both apply this and disable the renderer of unlocked icons. A selected page
 * is reparented under _Wall while shown and returned under _Pages by EvPageEndHiding once hidden.
 * Each pull switches game input off until a wall callback turns it on and shows the matching
 * dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogJellypedia : TDialog
{
	[System.Serializable]
	public class JellypediaData
	{
		public DialogInOut	_Page;
		public GameObject	_Icon;
		public bool			_IsActive;
	}
    //------------------------------------------------------
    public Collider				_Line;
	public GameObject			_HL;
	public GameObject			_Wall;
	public GameObject			_Pages;
	public MainMenuCameraScript	_MainMenu;
	//---------------------------------------------
	public DialogMoveFromTo		_LineMoveFromTo;
	public Animation			_LineAnimation;
	public DialogMoveFromToLinear _WallMoveFromTo;
	//---------------------------------------------
	private int 				m_nSelectedIcon = -1;
	/// <summary>
	/// Pages moved under _Wall and not yet moved back; several can be listed while one fades out
	/// and another fades in.
	/// </summary>
	private List<DialogInOut>	m_vActivePages = new List<DialogInOut>();
	public JellypediaData[]		_Icons;
    //---------------------------------------------
    //---------------------------------------------
    public override void Awake()
	{
		base.Awake();

		for (int i = 0; i < _Icons.Length; i++)
		{
			if (_Icons[i]._Page)
			{
				// One handler serves every page, so it scans all listed pages rather than
				// identifying the sender.
				_Icons[i]._Page._EvHidingEnd += EvPageEndHiding;
			}
			if (_Icons[i]._IsActive)
			{
				_Icons[i]._Icon.renderer.enabled = false;
			}
            else
            {
                // Example: an icon named "Icon3" reads the key "JellypediaIcon3", so renaming
                // icons changes which saved unlock applies.
                if(PlayerPrefsWrapper.GetIntSecure("Jellypedia" + _Icons[i]._Icon.name) == 1)
                {
                    _Icons[i]._Icon.renderer.enabled = false;
                    _Icons[i]._IsActive = true;
                }
                else
                {
                    _Icons[i]._Icon.renderer.enabled = true;
                }
            }
        }
		_WallMoveFromTo._EvHidingEnd += EvWallEndHiding;
		_WallMoveFromTo._EvShowingEnd += EvWallEndShowing;
        IDCloudManager.EventCloudEnabled += EvCloudEnabled;
	}
	void Update ()
	{
        
		// Escape can only close, since it requires Visible, and it waits until the line has
		// finished moving in and the pull animation has stopped, so toggles cannot overlap.
		if (Input.GetKeyUp(KeyCode.Escape) && Visible
		&&	_LineMoveFromTo.IsActive
		&&	_LineAnimation.IsPlaying("sznurek_pull") == false)
		{
			Visible = !Visible;
			if (m_nSelectedIcon == -1)
			{
				_HL.SetActive(false);
			}
			_LineAnimation.Play("sznurek_pull");
			// Input stays off until EvWallEndHiding or EvWallEndShowing turns it back on.
			GameInput.IsActive = false;
		}
		
     	// Clicks are ignored while the confirmation dialog is up.
     	if (Input.GetMouseButtonDown(0) && !TSingleton<DialogManager>.singleton.IsDialogVisible("DialogConfirm"))
		{
			RaycastHit COHit;
			Ray rRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (_LineMoveFromTo.IsActive
			&&	_LineAnimation.IsPlaying("sznurek_pull") == false
			&&	_Line.Raycast(rRay, out COHit, float.PositiveInfinity))
			{
				Visible = !Visible;
				// On opening with nothing selected, the highlight is hidden so no stale marker
				// shows.
				if (Visible && m_nSelectedIcon == -1)
				{
					_HL.SetActive(false);
				}
				_LineAnimation.Play("sznurek_pull");
				GameInput.IsActive = false;
			}
			if (IsActive
			&&	Physics.Raycast(rRay, out COHit, float.PositiveInfinity, 1 << 16)
			&&	COHit.transform.tag == "GUIButton")
			{
				for (int i = 0; i < _Icons.Length; i++)
				{
					if (_Icons[i]._Icon == COHit.transform.gameObject)
					{
						IconPressed(i);
						break;
					}
				}
			}
		}
    }
	//--------------------------------------------------
	private void IconPressed(int nIndex)
	{
		// Locked icons and a click on the already selected icon do nothing.
		if (_Icons[nIndex]._IsActive)
		if (m_nSelectedIcon != nIndex)
		{
			// The previous page starts hiding but stays in m_vActivePages until its hide ends.
			if (m_nSelectedIcon != -1)
			if (_Icons[m_nSelectedIcon]._Page)
			{
				_Icons[m_nSelectedIcon]._Page.Visible = false;
			}
			m_nSelectedIcon = nIndex;
			_HL.transform.position = _Icons[nIndex]._Icon.transform.position;
			_HL.SetActive(true);
			//tutaj wyswietlamy obrazek
			if (_Icons[m_nSelectedIcon]._Page)
			{
				// The local position is read before reparenting and written back after, so the
				// page keeps the same offset under its new parent.
				Vector3 vDefPos = _Icons[m_nSelectedIcon]._Page.transform.localPosition;

				_Icons[m_nSelectedIcon]._Page.transform.parent = _Wall.transform;
                _Icons[m_nSelectedIcon]._Page.transform.localPosition = vDefPos;

				m_vActivePages.Add(_Icons[m_nSelectedIcon]._Page);

				_Icons[m_nSelectedIcon]._Page.Visible = true;
			}
		}
	}
	//--------------------------------------------------
	private void EvPageEndHiding()
	{
		// Walks backwards so RemoveAt does not shift entries still to be visited; only pages no
		// longer reporting Visible are moved back.
		for (int i = m_vActivePages.Count-1; i >= 0; i--)
		{
			if (m_vActivePages[i].Visible == false)
			{
				Vector3 vDefPos = m_vActivePages[i].transform.localPosition;
				m_vActivePages[i].transform.parent = _Pages.transform;
				m_vActivePages[i].transform.localPosition = vDefPos;
				m_vActivePages.RemoveAt(i);
			}
		}
	}
	//--------------------------------------------------
	void EvWallEndHiding()
	{
		GameInput.IsActive = true;
		TSingleton<DialogManager>.singleton.ShowDialog("DialogMain");
	}
	//--------------------------------------------------
	void EvWallEndShowing()
	{
		GameInput.IsActive = true;
		TSingleton<DialogManager>.singleton.ShowDialog("DialogJellypedia");
	}
	//--------------------------------------------------
    public override void OnDestroy()
    {
        // The cloud event is static, so the handler is removed to keep it from reaching a
        // destroyed dialog.
        base.OnDestroy();
		_WallMoveFromTo._EvHidingEnd -= EvWallEndHiding;
		_WallMoveFromTo._EvShowingEnd -= EvWallEndShowing;
        IDCloudManager.EventCloudEnabled -= EvCloudEnabled;
    }
	//--------------------------------------------------
	//--------------------------------------------------
	//--------------------------------------------------
	[ContextMenu("Set Icons")]
	public void SetIcons()
	{
		// Rebuilds the list from _Wall's children, dropping page links and unlock flags, and
		// renames each child "Icon" plus its index, which becomes its pref key suffix.
		_Icons = new JellypediaData[_Wall.transform.childCount];
		for (int i = 0; i < _Wall.transform.childCount; i++)
		{
 			_Icons[i] = new JellypediaData();
			_Icons[i]._Icon = _Wall.transform.GetChild(i).gameObject;
			_Icons[i]._Icon.name = "Icon" + i;
		}
	}
	
	[ContextMenu("Show Icons")]
	public void ShowIcons()
	{
		for (int i = 0; i < _Icons.Length; i++)
		{
			// ShowIcons gives every icon the disabled renderer of the unlocked state, and
			// HideIcons the enabled renderer of the locked state.
			_Icons[i]._Icon.renderer.enabled = false;
		}
	}

	[ContextMenu("Hide Icons")]
	public void HideIcons()
	{
		for (int i = 0; i < _Icons.Length; i++)
		{
			_Icons[i]._Icon.renderer.enabled = true;
		}
	}

	[ContextMenu("Set All Active")]
	public void SetAllActive()
	{
		for (int i = 0; i < _Icons.Length; i++)
		{
			_Icons[i]._IsActive = true;
		}
	}

	[ContextMenu("Set All Not Active")]
	public void SetAllNotActive()
	{
		for (int i = 0; i < _Icons.Length; i++)
		{
			_Icons[i]._IsActive = false;
		}
	}

    //--------------------------------------------------
	//--------------------------------------------------
	//--------------------------------------------------
    void EvCloudEnabled()
	{
		StartCoroutine(Refresh());
	}
	//--------------------------------------------------
    IEnumerator Refresh()
    {
        // Prefs are reread 0.25 s after the event; this only ever sets _IsActive to true, so a
        // refresh never relocks an icon.
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < _Icons.Length; i++)
        {
            if (_Icons[i]._Page)
            {
                // Removed first, so repeated cloud events leave one handler per page.
                _Icons[i]._Page._EvHidingEnd -= EvPageEndHiding;
                _Icons[i]._Page._EvHidingEnd += EvPageEndHiding;
            }
            if (_Icons[i]._IsActive)
            {
                _Icons[i]._Icon.renderer.enabled = false;
            }
            else
            {
                if (PlayerPrefsWrapper.GetIntSecure("Jellypedia" + _Icons[i]._Icon.name) == 1)
                {
                    _Icons[i]._Icon.renderer.enabled = false;
                    _Icons[i]._IsActive = true;
                }
                else
                {
                    _Icons[i]._Icon.renderer.enabled = true;
                }
            }
        }
    }
}
