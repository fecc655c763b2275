/*
 * Coordinates the stage icons of a planet map. Start initialises every icon, runs the unlock
 * checks against the perfect-level count read in Awake, and then sets icon images, path materials
 * and the obelisk rotation from the resulting statuses. AddIconJustUnlocked fills the
 * m_vJustUnlocked queue; the icons' unlock calls receive this manager. StartShowingIcons then
 * plays their appear animations one at a time. Once the queue empties, stories reported by those
 * icons play before EventEndShowingIcons is raised.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlanetIconManager : MonoBehaviour {
	
	public GameObject           _TextStartHere;
	public GameObject           _Obelisk;
	public Material             _PathOn;
	public AudioSource 			_SfxIconAppear;
	public PlanetStageIcon[]    _Icons;
	
	private int					m_nNumPerfects;
	/// <summary>
	/// Icons waiting to play their appear animation, handled front first.
	/// </summary>
	private List<PlanetStageIcon>	m_vJustUnlocked = new List<PlanetStageIcon>();
	/// <summary>
	/// Icons whose CheckStory returned true while appearing; their stories play after the queue
	/// empties.
	/// </summary>
	private List<PlanetStageIcon>	m_vUnlockedStory = new List<PlanetStageIcon>();
	
	/// <summary>
	/// Public static delegate field, raised once the icons and any stories have finished showing,
	/// or at once when nothing is queued.
	/// </summary>
	public static Action EventEndShowingIcons;
	
	private void Awake(){
		m_nNumPerfects = PlayerPrefsWrapper.GetIntSecure("NumPerfectLevels", 0);
		
		PlanetStoryPlayer.EventEndStory += EvEndStory;
	}
	
	private void Start () {
		// Order matters: icons are initialised before any status check, and images, paths and the
		// obelisk are set only after all unlock checks have changed statuses.
		InitIcons();
		CheckWaitingPerfectStages();
		CheckJustUnlockedStages();
		CheckNewStages();
		InitIconsImage();
		InitObelisk();
		
		//resume animation on icons just unlocked
		for (int i = 0; i < m_vJustUnlocked.Count; i++) {
			GUICtrlAnim coGUICtrAnim = m_vJustUnlocked[i].GetComponentInChildren<GUICtrlAnim>();
			coGUICtrAnim.enabled = true;
		}
	}
	
	private void OnDestroy() {
		PlanetStoryPlayer.EventEndStory -= EvEndStory;
	}
	
	private void CheckNewStages(){
		for (int i = 0; i < _Icons.Length; i++) {
			PlanetStageIcon coIcon = _Icons[i];
			
			// Only completed or perfect icons may reveal hidden stages, given the current perfect
			// count.
			if(coIcon.StageStatus == PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED
				|| coIcon.StageStatus == PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT){
				coIcon.MakeHidenStagesAvailable(m_nNumPerfects, this);
			}
		}
	}
	
	private void InitObelisk(){
		// Searches from the last icon backwards, so the obelisk takes the rotation of the
		// highest-indexed icon that is available, completed or perfect; if none is, the rotation
		// stays unchanged.
		for (int i = _Icons.Length - 1; i >= 0 ; i--) {
			PlanetStageIcon coIcon = _Icons[i];
			
			if(coIcon.StageStatus == PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE
				|| coIcon.StageStatus == PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED
				|| coIcon.StageStatus == PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT){
				_Obelisk.transform.localRotation = Quaternion.Euler(coIcon._ObeliskRotation);
				break;
			}
		}
	}
	
	private void InitIconsImage(){
		for (int i = 0; i < _Icons.Length; i++) {
			PlanetStageIcon coIcon = _Icons[i];
			coIcon.UpdateIconImage();
			
			// Every icon with a path shows it, but only reached icons get the _PathOn material;
			// the others keep their current material.
			if(coIcon._Path != null){
				coIcon._Path.gameObject.SetActive(true);
					
				if(coIcon.StageStatus == PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE 
					|| coIcon.StageStatus == PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED 
					|| coIcon.StageStatus == PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT){
					coIcon._Path.material = _PathOn;
				}
			}
		}
	}
	
	private void InitIcons(){
		for (int i = 0; i < _Icons.Length; i++) {
			_Icons[i].Init();
		}
	}
	
	private void CheckJustUnlockedStages(){
		for (int i = 0; i < _Icons.Length; i++) {
			PlanetStageIcon coIcon = _Icons[i];
			
			if(coIcon.IsStageJustFinished == true){
				coIcon.MakeStagesAvailable(m_nNumPerfects, this);
			}
		}
	}
	
	private void CheckWaitingPerfectStages(){
		for (int i = 0; i < _Icons.Length; i++) {
			_Icons[i].CheckIsWatingToUnlock(m_nNumPerfects);
		}
	}
	
	public void StartShowingIcons(){
		// The first queued icon waits 1.5 seconds and reports its end to EvIconEndShowing, which
		// chains the rest.
		if(m_vJustUnlocked.Count > 0){
			GUICtrlAnim coGUICtrAnim = m_vJustUnlocked[0].GetComponentInChildren<GUICtrlAnim>();
			coGUICtrAnim.Delay = 1.5f;
			coGUICtrAnim.EventEndShowing += EvIconEndShowing;
		}else{
			if(EventEndShowingIcons != null){
				EventEndShowingIcons();
			}
		}
	}
	
	public void AddIconJustUnlocked(PlanetStageIcon coIcon){
		m_vJustUnlocked.Add(coIcon);
	}
	
	/// <summary>
	/// Intro setup: only the obelisk and the first icon are shown; that icon is made available and
	/// queued with no delay and no scale in-out, and the second icon is hidden.
	/// </summary>
	public void InitIconsForIntro(){
		_Obelisk.SetActive(true);
		_Icons[0].gameObject.SetActive(true);
		_Icons[0].SetAvailable(0);
		
		AddIconJustUnlocked(_Icons[0]);
		_Icons[0].UnlockStages(this);
		
		_Icons[0].AddScaleInOut = false;
		InitIconsImage();
		
		GUICtrlAnim coGUICtrAnim = m_vJustUnlocked[0].GetComponentInChildren<GUICtrlAnim>();
		coGUICtrAnim.Delay = 0f;
		coGUICtrAnim.enabled = true;
		
		_Icons[1].gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Attaches the start label to the first icon's first child at a fixed local offset and widens
	/// that child's sphere collider, which must exist.
	/// </summary>
	public void AddTextStartHere(){
		_TextStartHere.transform.parent = _Icons[0].transform.GetChild(0);
		_TextStartHere.transform.localRotation = Quaternion.identity;
		_TextStartHere.transform.localPosition = new Vector3(-0.258435f, 0.1465456f, -0.2366778f);
		_TextStartHere.SetActive(true);
		_TextStartHere.GetComponent<DialogBounceScaleInOut>().Visible = true;
		
		_TextStartHere.transform.parent.GetComponent<SphereCollider>().radius = 0.45f;
	}
	
	public void SetActiveRecursively(bool bAcrive){
		for (int i = 0; i < _Icons.Length; i++) {
			_Icons[i].gameObject.SetActive(bAcrive);
		}
	}
	
	public void EvAnimacionEnterPlanetEnded(){
		_Icons[0].AddComponentIconScale();
		AddTextStartHere();
	}
	
	/// <summary>
	/// Each finished animation unsubscribes, plays the appear sound and pops the front icon; the
	/// next icon then appears with no delay. When the queue is empty, collected stories play and
	/// EvEndStory raises the end event; otherwise it is raised here.
	/// </summary>
	private void EvIconEndShowing(GUICtrlAnim coCtrAnim){
		coCtrAnim.EventEndShowing -= EvIconEndShowing;
		_SfxIconAppear.Play();
		m_vJustUnlocked[0].EvIconEndPopUp();
		if(m_vJustUnlocked[0].CheckStory()){
			m_vUnlockedStory.Add(m_vJustUnlocked[0]);
		}
		
		m_vJustUnlocked.RemoveAt(0);
		if(m_vJustUnlocked.Count > 0){
			GUICtrlAnim coGUICtrAnim = m_vJustUnlocked[0].GetComponentInChildren<GUICtrlAnim>();
			coGUICtrAnim.Delay = 0.0f;
			coGUICtrAnim.EventEndShowing += EvIconEndShowing;
		}else{
			if(m_vUnlockedStory.Count > 0){
				for (int i = 0; i < m_vUnlockedStory.Count; i++) {
					m_vUnlockedStory[i].PlayStory();
				}
			}else{
				if(EventEndShowingIcons != null){
					EventEndShowingIcons();
				}
			}
		}
	}
	
	/// <summary>
	/// Raises the end event only when stories were collected, so a story end with none pending is
	/// ignored.
	/// </summary>
	private void EvEndStory(){
		if(m_vUnlockedStory.Count > 0 && EventEndShowingIcons != null){
			m_vUnlockedStory.Clear();
			EventEndShowingIcons();
		}
	}
	
	#region -------------> auxiliary methods [UnityEditor] <--------------
	[ContextMenu("SetPathToIcons")]
	public void SetPathToIcons(){
		// Editor helper: uses the renderer of each icon's first child as its path and skips icons
		// without children.
		for (int i = 0; i < _Icons.Length; i++) {
			if(_Icons[i].transform.childCount > 0){
				_Icons[i]._Path = _Icons[i].transform.GetChild(0).renderer;
			}
		}
	}
	
	[ContextMenu("Enable Download")]
	public void EnableDownload(){
		for (int i = 0; i < _Icons.Length; i++) {
			_Icons[i]._IsDownloable = true;
		}
	}
	
	[ContextMenu("Disable Download")]
	public void DisableDownload(){
		for (int i = 0; i < _Icons.Length; i++) {
			_Icons[i]._IsDownloable = false;
		}
	}
	
	[ContextMenu("Init URL")]
	public void InitURL(){
		// Editor helper: gives every icon the same fixed download URL.
		for (int i = 0; i < _Icons.Length; i++) {
			_Icons[i]._DownloadURL = "file://c:/AssetBundles/Stage1.1.assetbundle";
		}
	}
	
	[ContextMenu("Init Names")]
	public void InitNames(){
		// Editor helper: a case-sensitive rename of "level" to "Stage" in each icon's name.
		for (int i = 0; i < _Icons.Length; i++) {
			_Icons[i].name = _Icons[i].name.Replace("level", "Stage");
		}
	}
	#endregion
}
