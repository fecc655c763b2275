/*
 * Drives a paged help screen: a horizontal row of help images spaced DistanceBtwPictures apart,
 * browsed by dragging or with the next and previous buttons, and left through a back button or
 * Escape. The component stays disabled until the main menu's help event calls EvButtonHelpPressed,
 * which enables it and lays the row out again through Restart. Leaving disables it again and
 * raises EventBtnBackPressed. During a drag the last image follows the mouse and the others are
 * rebuilt leftwards from it; otherwise the active image eases toward x=0 and the rest follow. The
 * dialog also swaps two cloud button objects to match the cloud setting.
 */
using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Scripts/GUI/MenuHelp")]
public class MenuHelp : TDialog {
	public MainMenuCameraScript _CameraScript;
	public TextMesh             _PageNumber;
	public GameObject[]         HelpImages;
	public AudioSource          _SfxNextPrev;
	public ArrowFlasher			_ArrowBack;
	public GameObject			_BtnCloudEnabled;
	public GameObject			_BtnCloudDisabled;
	
	/// <summary>
	/// Help unlock identifiers; HELP_UNLOCK_NOTHING is pinned at -1 so the monster, bonus and tower
	/// members count up from 0 in the order listed.
	/// </summary>
	public enum EUnlockHelp {
		HELP_UNLOCK_NOTHING = -1,
		
		MONSTER_RED_FAST
		,MONSTER_RED_NORMAL
		,MONSTER_RED_SLOW
		,MONSTER_BLUE_FAST
		,MONSTER_BLUE_NORMAL
		,MONSTER_BLUE_SLOW
		
		,BONUS_COIN
		,BONUS_UPGRADE
		,BONUS_QUAKE
		,BONUS_SLOW
		,BONUS_TORNADO
		,BONUS_METEOR
		,BONUS_STORM
		,BONUS_BUKA
		
		,TOWER_R
		,TOWER_RB
		,TOWER_B
		,TOWER_BRAIN
		,TOWER_SLOW
		,TOWER_MONEY
		,TOWER_TESLA
		,TOWER_TWIN
		,TOWER_LASER
		,TOWER_GENERAL
	}
	
	public float ScrollSpeed                = 1.0f;
	public float DistanceBtwPictures        = 3.0f;
	public float MouseSensibility           = 0.01f;
	
	private bool       m_bDragObj                 = false;
	private Vector3    m_vLastMousePos            = new Vector3();
	/// <summary>
	/// Index of the rightmost image, the one a drag moves directly; every other image is placed
	/// relative to it.
	/// </summary>
	private int        m_nLastHelpIndex           = 0;
	/// <summary>
	/// Right limit for the dragged last image's x. Start sets it to the last image's resting x, and
	/// Restart adds a third of the spacing, so with 3 images spaced 3 apart the limit is 6 + 1 = 7.
	/// </summary>
	private float      m_fMaxPosX                 = 0.0f;
	private Vector3    m_vTmp                     = new Vector3();
	/// <summary>
	/// True after Restart until the first accepted click, which reveals the hidden images and
	/// restores the normal scroll speed.
	/// </summary>
	private bool       m_bShowImgOnClick          = true;
	/// <summary>
	/// Index of the image the row snaps to; it is shown 1-based in _PageNumber.
	/// </summary>
	private int        m_nActiveImg               = 0;
	
	private GameObject m_GOGoBack;
	private GameObject m_GONextImg;
	private GameObject m_GOPrevImg;
	
	private MenuMonsterEye m_COMonsterEye;
	
	/// <summary>
	/// Last horizontal drag direction; it decides how a release picks the page and is reset on each
	/// press.
	/// </summary>
	private EDragDir m_eDragDir = EDragDir.NO_DRAG;
	
	/// <summary>
	/// Input gate, set once the camera transition passes 0.9 and cleared when the help screen is
	/// left.
	/// </summary>
	private bool m_bActive = false;
	/// <summary>
	/// ScrollSpeed as set in the Inspector, kept so Restart can quarter it and the first click can
	/// restore it.
	/// </summary>
	private float m_fDefaultScrollSpeed = 1.0f;
	
	private enum EDragDir {
		NO_DRAG
		,DRAG_LEFT
		,DRAG_RIGHT
	}
	
	public static event Action EventBtnBackPressed;
	
	// Unity Methods -------------------------------------------------------------
	private void Start () {
		// Children are looked up by exact name, so the hierarchy must contain GoBack, NextImg,
		// PrevImg and EyeOfTheBird.
		m_GOGoBack   = transform.FindChild ("GoBack").gameObject;
		m_GONextImg  = transform.FindChild ("NextImg").gameObject;
		m_GOPrevImg  = transform.FindChild ("PrevImg").gameObject;
		m_COMonsterEye = transform.FindChild ("EyeOfTheBird").gameObject.GetComponent <MenuMonsterEye>();
		SetBtnCloudEnabled(IDCloudWrapper.CloudEnabled);
		
		// Places every image after the first one spacing further right and hides it; e.g. with the
		// first image at x=0 and spacing 3, three images sit at 0, 3 and 6. With fewer than two
		// images nothing is laid out and both limits stay 0.
		if(HelpImages.Length > 1){
			m_vTmp       = HelpImages[0].transform.localPosition;
			
			for (int i=1; i<HelpImages.Length; i++) {
				m_vTmp.x += DistanceBtwPictures;
				HelpImages[i].transform.localPosition = m_vTmp;
				HelpImages[i].SetActive(false);
			}
			
			m_nLastHelpIndex         = HelpImages.Length - 1;
			m_fMaxPosX               = HelpImages[HelpImages.Length - 1].transform.localPosition.x;
		}

		m_fDefaultScrollSpeed = ScrollSpeed;
		_PageNumber.text = "(1/"+HelpImages.Length+")";
		
		// Disabled so Update does not run until EvButtonHelpPressed enables it.
		enabled = false;
		
		DialogMainMenu.EventBtnHelpPressed += EvButtonHelpPressed;
		IDCloudManager.EventCloudEnabled += EvCloudEnabled;
		IDGameCenterWrapper.EventLogOutCompleted += EvLogOutFromGCSuccess;
	}

	public override void OnDestroy() {
		base.OnDestroy();
		
		// Removes the same three handlers Start added, so the static events stop calling into a
		// destroyed dialog.
		DialogMainMenu.EventBtnHelpPressed -= EvButtonHelpPressed;
		IDCloudManager.EventCloudEnabled -= EvCloudEnabled;
		IDGameCenterWrapper.EventLogOutCompleted -= EvLogOutFromGCSuccess;
	}
		
	private void Update () {
		// With no images every later index into HelpImages would fail, so nothing runs.
		if(HelpImages.Length == 0){
			return;
		}
		
		// Input is ignored until the camera is most of the way to the help view; after that
		// m_bActive stays true until the screen is left.
		if(m_bActive == false && _CameraScript.Position > 0.9f){
			m_bActive = true;
		}
		
		// Hides the previous arrow on the first page and the next arrow on the last, calling
		// SetActive only when the state changes.
		if(m_nActiveImg == 0){
			if(m_GOPrevImg.activeSelf){
				m_GOPrevImg.SetActive(false);
			}
		}else{
			if(!m_GOPrevImg.activeSelf){
				m_GOPrevImg.SetActive(true);
			}
		}
		
		if(m_nActiveImg == HelpImages.Length - 1){
			if(m_GONextImg.activeSelf){
				m_GONextImg.SetActive(false);
			}
		}else{
			if(!m_GONextImg.activeSelf){
				m_GONextImg.SetActive(true);
			}
		}
		
		// On release the page is chosen from where the row was left; without any horizontal
		// movement the page stays and only the drag flag clears.
		if(m_bDragObj && Input.GetMouseButtonUp(0)){
			// A leftward drag finds the last image at or left of x=0 and moves on to the next
			// image if that one sits at least a third of the spacing left of centre; with spacing
			// 3, an image at -1.2 advances the page and one at -0.5 keeps it.
			if(m_eDragDir == EDragDir.DRAG_LEFT){
				m_nActiveImg = 0;
				while(m_nActiveImg + 1 < HelpImages.Length && HelpImages[m_nActiveImg + 1].transform.localPosition.x <= 0){
					m_nActiveImg++;
				}
				
				if(m_nActiveImg + 1 < HelpImages.Length){
					if(Mathf.Abs(HelpImages[m_nActiveImg].transform.localPosition.x) >= (DistanceBtwPictures / 3.0f)){
						m_nActiveImg++;
						// The eye looks at 315 when paging forward and at 225 when paging back,
						// here and for the arrow buttons.
						m_COMonsterEye.LookAt(315);
					}
				}
				
				_PageNumber.text = "("+(m_nActiveImg+1).ToString()+"/"+HelpImages.Length+")";
			}else
			if(m_eDragDir == EDragDir.DRAG_RIGHT){
				m_nActiveImg = HelpImages.Length - 1;
				while(m_nActiveImg - 1 >= 0 && HelpImages[m_nActiveImg - 1].transform.localPosition.x >= 0){
					m_nActiveImg--;
				}
				
				if(m_nActiveImg - 1 >= 0){
					if(Mathf.Abs(HelpImages[m_nActiveImg].transform.localPosition.x) >= (DistanceBtwPictures / 3.0f)){
						m_nActiveImg--;
						m_COMonsterEye.LookAt(225);
					}
				}
				
				_PageNumber.text = "("+(m_nActiveImg+1).ToString()+"/"+HelpImages.Length+")";
			}
			
			m_bDragObj = false;
		}
		
		// Escape leaves the same way as the back button, except that it does not hide the images
		// around the active one.
		if(m_bActive && Input.GetKeyUp(KeyCode.Escape)){
			m_bActive = false;
			enabled = false;
			_ArrowBack.Disable();
			
			if(EventBtnBackPressed != null){
				EventBtnBackPressed();
			}
		}
		
		if(m_bActive && Input.GetMouseButtonDown(0)){
			// The first press after Restart only counts once the camera Position exceeds 0.98; an
			// earlier press returns from Update, which skips dragging and easing for that frame.
			if(m_bShowImgOnClick){
				if(_CameraScript.Position > 0.98f){
					m_bShowImgOnClick = false;
					for (int i=1; i<HelpImages.Length; i++) {
						HelpImages[i].SetActive(true);
					}
					ScrollSpeed = m_fDefaultScrollSpeed;
				}else{
					return;
				}
			}
			
			// Records the press point so the first drag frame measures from it, and clears any
			// previous direction.
			m_vLastMousePos = Input.mousePosition;
			m_eDragDir = EDragDir.NO_DRAG;
			
			RaycastHit coHit;
			// Hit tests run in a fixed order (back, next, previous, then the dialog's own
			// collider), so a press on a button never starts a drag.
			if(m_GOGoBack.collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out coHit, Mathf.Infinity)){
				AudioSource coSfxBack = m_GOGoBack.GetComponentInChildren<AudioSource>();
				if(coSfxBack){
					coSfxBack.Play();
				}
				
				// Hides every image except the active one before leaving.
				for (int i = m_nActiveImg + 1; i < HelpImages.Length; i++) {
					HelpImages[i].SetActive(false);
				}
				
				for(int a = m_nActiveImg - 1; a >= 0; a--){
					HelpImages[a].SetActive(false);
				}
				
				m_bActive = false;
				enabled = false;
				_ArrowBack.Disable();
				
				if(EventBtnBackPressed != null){
					EventBtnBackPressed();
				}
			}else
			if(m_GONextImg.collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out coHit, Mathf.Infinity)){
				// Arrow presses only change the index; the easing block below slides the row to
				// the new page.
				if(m_nActiveImg + 1 < HelpImages.Length){
					m_nActiveImg++;
					m_COMonsterEye.LookAt(315);
					
					_SfxNextPrev.Play();
					_PageNumber.text = "("+(m_nActiveImg+1).ToString()+"/"+HelpImages.Length+")";
				}
			}else
			if(m_GOPrevImg.collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out coHit, Mathf.Infinity)){
				if(m_nActiveImg - 1 >= 0){
					m_nActiveImg--;
					m_COMonsterEye.LookAt(225);
					
					_SfxNextPrev.Play();
					_PageNumber.text = "("+(m_nActiveImg+1).ToString()+"/"+HelpImages.Length+")";
				}
			}else
			if(this.collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out coHit, Mathf.Infinity)){
				m_bDragObj = true;
			}
		}
		
		// While the button is held, the mouse x movement times MouseSensibility moves the last
		// image, clamped between minus a third of the spacing and m_fMaxPosX. The others are then
		// re-placed leftwards from it. With 3 images spaced 3 apart and a limit of 7, the first
		// image can range from -7 to 1, which overshoots either end page by a third of the
		// spacing.
		if(m_bDragObj && Input.GetMouseButton(0)){
			Vector3 vDelta = Input.mousePosition - m_vLastMousePos;
			vDelta *= MouseSensibility;
			if(vDelta.magnitude > 0.0f){
				float fPictSpeed = vDelta.x;
				vDelta = HelpImages[m_nLastHelpIndex].transform.localPosition;
				vDelta.x += fPictSpeed;
				vDelta.x = Mathf.Clamp(vDelta.x, -DistanceBtwPictures / 3.0f, m_fMaxPosX);
				HelpImages[m_nLastHelpIndex].transform.localPosition = vDelta;
				
				Vector3 vNewPos = new Vector3();
				vNewPos = HelpImages[m_nLastHelpIndex].transform.localPosition;
				for(int i = m_nLastHelpIndex - 1; i >= 0 ; i--){
					vNewPos.x -= DistanceBtwPictures;
					HelpImages[i].transform.localPosition = vNewPos;
				}
			}
			
			// A frame with no x movement keeps the previous direction.
			if(Input.mousePosition.x > m_vLastMousePos.x){
				m_eDragDir = EDragDir.DRAG_RIGHT;
			}else
			if(Input.mousePosition.x < m_vLastMousePos.x){
				m_eDragDir = EDragDir.DRAG_LEFT;
			}
			
			m_vLastMousePos = Input.mousePosition;
		}
		
		// Outside a drag, the active image covers a ScrollSpeed fraction of its remaining distance
		// to x=0 each frame. A speed of 1 snaps at once, while a quartered 0.25 closes a quarter
		// of the gap per frame. The other images are re-placed at fixed spacing on both sides.
		if(m_bActive && !m_bDragObj){
			m_vTmp = HelpImages[m_nActiveImg].transform.localPosition;
			m_vTmp.x = Mathf.Lerp(m_vTmp.x, 0.0f, ScrollSpeed);
			HelpImages[m_nActiveImg].transform.localPosition = m_vTmp;
			
			m_vTmp = HelpImages[m_nActiveImg].transform.localPosition;
			for (int i = m_nActiveImg + 1; i < HelpImages.Length; i++) {
				m_vTmp.x += DistanceBtwPictures;
				HelpImages[i].transform.localPosition = m_vTmp;
			}
			
			m_vTmp = HelpImages[m_nActiveImg].transform.localPosition;
			for(int i = m_nActiveImg - 1; i >= 0 ; i--){
				m_vTmp.x -= DistanceBtwPictures;
				HelpImages[i].transform.localPosition = m_vTmp;
			}
		}
	}
	
	/// <summary>
	/// Resets the row to page 1, with images from index 1 on hidden at fixed spacing. The first
	/// image is parked one spacing to the right, so the easing slides it in at quarter speed. With
	/// fewer than two images, only the two arrows are hidden.
	/// </summary>
	private void Restart(){
		if(HelpImages.Length > 1){
			HelpImages[m_nActiveImg].transform.localPosition	= Vector3.zero;
			
			m_vTmp       		= Vector3.zero;
			HelpImages[0].transform.localPosition = m_vTmp;
			HelpImages[0].SetActive(true);
			m_nActiveImg         = 0;
			
			for (int i=1; i<HelpImages.Length; i++) {
				m_vTmp.x += DistanceBtwPictures;
				HelpImages[i].transform.localPosition = m_vTmp;
				HelpImages[i].SetActive(false);
			}
			
			m_nLastHelpIndex     = HelpImages.Length - 1;
			m_fMaxPosX           = HelpImages[HelpImages.Length - 1].transform.localPosition.x + (DistanceBtwPictures / 3.0f);
			
			m_bShowImgOnClick    = true;
			
			m_vTmp.x			 = DistanceBtwPictures;
			HelpImages[0].transform.localPosition = m_vTmp;
			
			m_GONextImg.SetActive(true);
			m_GOPrevImg.SetActive(false);
			
			ScrollSpeed			= m_fDefaultScrollSpeed/4;
			_PageNumber.text = "(1/"+HelpImages.Length+")";
		}else{
			m_GONextImg.SetActive(false);
			m_GOPrevImg.SetActive(false);
		}
	}
	
	/// <summary>
	/// Runs on the main menu's help event; it enables Update but leaves input gated until the
	/// camera check passes again.
	/// </summary>
	private void EvButtonHelpPressed(){
		enabled = true;
		m_bActive = false;
		_ArrowBack.Enable();
		Restart();
	}
	
	private void EvCloudEnabled(){
		SetBtnCloudEnabled(IDCloudWrapper.CloudEnabled);
	}
	
	private void EvLogOutFromGCSuccess(){
		SetBtnCloudEnabled(false);
	}
	
	private IEnumerator WaitSecs(float secs) {
		yield return new WaitForSeconds(secs);
	}
	
	/// <summary>
	/// Dispatches by button name; only the cloud button is handled here.
	/// </summary>
	protected override void ButtonPressed(string strName){ 
		GameObject coButton = GetButton(strName);
		
		switch(strName){
		case "11.Cloud":
			EvBtnCloudPressed();
			break;
		}
	}
	
	/// <summary>
	/// Toggles the cloud through the manager, sets the button pair from the wrapper's state read
	/// after that call, and stores a flag that the cloud button was pressed.
	/// </summary>
	private void EvBtnCloudPressed(){
		if(IDCloudWrapper.CloudEnabled){
			TSingleton<IDCloudManager>.singleton.DisableCloud();
		}else{
			TSingleton<IDCloudManager>.singleton.EnableCloud();
		}
		
		SetBtnCloudEnabled(IDCloudWrapper.CloudEnabled);
		
		PlayerPrefs.SetInt("BtnCloudPressed", 1);
	}
	
	/// <summary>
	/// Exactly one of the two cloud button objects is shown.
	/// </summary>
	private void SetBtnCloudEnabled(bool bEnabled){
		_BtnCloudEnabled.SetActive(bEnabled);
		_BtnCloudDisabled.SetActive(!bEnabled);
	}
}
