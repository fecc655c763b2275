/*
 * Manages a radial menu of research buttons around the brain tower, reachable through a static
 * instance. InitMenu maps the brain's world position to the screen with the main camera and back
 * into GUI camera space to place the menu. It collects the child buttons whose tower the brain
 * allows and deactivates every button. ShowMenu spreads the unpressed buttons evenly on a circle
 * and activates them; HideMenu, also triggered by the pause and new-monster buttons, unselects
 * them. A single thinking icon is reparented onto the button being researched and returned to the
 * menu by Restart or UnparentThinkingIcon.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class GUIMenuTowerBrain : MonoBehaviour
{
    public const float ICON_SIZE = 64;
	private const float DIST_RADIUS = 48;
	
	public GameObject		_ThinkingIcon;
	
	public static GUIMenuTowerBrain instance;
	
	bool					m_bIsVisible=false;
	/// <summary>
	/// Offset from the menu centre where a researched button sits; the thinking icon uses it too.
	/// </summary>
	Vector3					THINK_ICON_OFFSET = new Vector3(15, 15, 0);
	
	float					m_fInitZPos = 10;
	
	Vector3					m_vBrainScreenPos;
	Vector3					m_vIconsWorldPos;
	
	List<GuiButtonBrainTower>		m_vActiveTowers = new List<GuiButtonBrainTower>();
	
	public bool IsVisible {get{return m_bIsVisible;}}
	
	void Awake()
	{
		if(instance != null)
			Debug.LogError("Moze byc tylko jedno menu dla brain !!!");
		
		instance = this;
		
		// The menu's starting Z is kept as its depth, since screen-to-world mapping produces its
		// own Z.
		m_fInitZPos = transform.position.z;
		
		GUIButtonPause.EventButtonPressed += EvPausePressed;
		GUIButtonNewMonster.EventButtonPressed += EvPausePressed;
	}
	
	void OnDestroy()
	{
		GUIButtonPause.EventButtonPressed -= EvPausePressed;
		GUIButtonNewMonster.EventButtonPressed -= EvPausePressed;
	}
	
	void EvPausePressed()
	{
		HideMenu();
	}
	
	public void InitMenu()
	{
		if(TowerBrain.instance != null)
		{
			CameraStageEnter coCSE =  Camera.main.GetComponent<CameraStageEnter>();
			// The brain's screen point is taken with the camera in the state InitEnd sets, then
			// the camera is put back with InitBegining.
			coCSE.InitEnd();
			// because, init menu is called in Start and awake, during cameras changing
			m_vBrainScreenPos = Camera.main.WorldToScreenPoint(TowerBrain.instance.transform.position + new Vector3(0, 0, 0.5f));
			coCSE.InitBegining();
			
			m_vIconsWorldPos = GUICamera.instance.COGUICamera.ScreenToWorldPoint(m_vBrainScreenPos);
			// X and Y come from the brain's screen point; Z is restored to the menu's own depth.
			m_vIconsWorldPos.z = m_fInitZPos;
			
			transform.position = m_vIconsWorldPos;
			_ThinkingIcon.transform.position = m_vIconsWorldPos + THINK_ICON_OFFSET + new Vector3(0, 0, 2.5f);
			_ThinkingIcon.SetActive(false);
			
			GuiButtonBrainTower[] coButtons = transform.GetComponentsInChildren<GuiButtonBrainTower>();

			for(int i = 0; i<coButtons.Length; ++i)
			{
				if(TowerBrain.instance.IsAvailableTower(coButtons[i].AvailableTower))
				{
					coButtons[i].InitButton();
					// Only buttons whose tower the brain allows join the list that ShowMenu,
					// HideMenu, GetButton and Restart work on.
					m_vActiveTowers.Add(coButtons[i]);
				}
				
				// Every button starts hidden, whether it was listed or not.
				coButtons[i].gameObject.SetActiveRecursively(false);
			}
		}
		else // mapa wyboru i loadu poziomu to wyłącza tu na siłe
		{
			// With no brain, the camera is still reset and all menu children are switched off.
			Camera.main.GetComponent<CameraStageEnter>().InitBegining();
			
			for(int i = 0; i < transform.childCount; ++i)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
	
	public GuiButtonBrainTower GetButton(string strName)
	{
		// Linear search by GameObject name among listed buttons; returns the first match or null.
		for(int i=0; i<m_vActiveTowers.Count; ++i)
			if(m_vActiveTowers[i].name==strName)
				return m_vActiveTowers[i];
		
		return null;
	}
	
	public void ShowMenu()
	{
		// The flag makes repeated ShowMenu calls do nothing until HideMenu clears it.
		if(m_bIsVisible==false)
		{
			m_bIsVisible = true;
			
			UpdateScreenPos();
			
			for(int i=0; i<m_vActiveTowers.Count; ++i)
			{
				GuiButtonBrainTower coGUIButton = m_vActiveTowers[i];
				
				// Already pressed buttons stay where ShowResearchTower put them and are not
				// reshown.
				if(coGUIButton.WasPressed == false)
				{
					coGUIButton.gameObject.SetActive(true);
					coGUIButton.GOPrice.SetActive(true);// utrata, pozwala na aktywacje, chociaz trybik powinien byæ ukryty
					coGUIButton.GONotActive.SetActive(true);
					coGUIButton.onClickTower();
				}
			}
		}
	}
	
	public void HideMenu()
	{
		if(m_bIsVisible)
		{
			m_bIsVisible = false;
			
			for(int i=0; i<m_vActiveTowers.Count; ++i)
			{
				m_vActiveTowers[i].onUnselectTower();
			}
		}
	}
	
	public void ShowResearchTower(GuiButtonBrainTower coButton)
	{
		// The researched button moves to the fixed offset beside the menu centre, out of the
		// circle.
		coButton.transform.position = m_vIconsWorldPos + THINK_ICON_OFFSET;
		_ThinkingIcon.SetActive(true);
		// The thinking icon now follows that button until it is reparented back.
		_ThinkingIcon.transform.parent = coButton.transform;
		_ThinkingIcon.transform.localScale = Vector3.one;
		_ThinkingIcon.transform.localPosition = new Vector3(-3.083359f, -1.597244f, 2);
		
		coButton.onClickTower();
	}
	
	public void ShowResearchComplited(GuiButtonBrainTower coButton)
	{
	}
	
	void UpdateScreenPos()
	{
		int nOtwartychOkienek = 0;

		for(int i=0; i<m_vActiveTowers.Count; ++i)
			if(m_vActiveTowers[i].WasPressed == false)
				nOtwartychOkienek++;

		// jak nie ma ¿adnego okienka to nie ma co czê¶æ obliczeñ robiæ
		if(nOtwartychOkienek > 0)
		{
			// Splits the full circle by the number of open buttons: three give 120 degrees each.
			float fElementRad = 360.0f / nOtwartychOkienek;

			// The counter is reused as the slot index, so with three buttons (0, 48, 0) is rotated
			// by 0, 120 and 240 degrees about Z.
			nOtwartychOkienek = 0;

			Vector3 vPos = new Vector3(0, DIST_RADIUS, 0); // stala


			for(int i=0; i<m_vActiveTowers.Count; ++i)
			{
				if(m_vActiveTowers[i].WasPressed == false)
				{
					m_vActiveTowers[i].transform.position = m_vIconsWorldPos + Quaternion.Euler(0, 0, nOtwartychOkienek * fElementRad) * vPos;
					nOtwartychOkienek++;
				}
			}
		}
	}

	public void Restart()
	{
		// Puts the thinking icon back under the menu and hides it, then resets each listed button.
		_ThinkingIcon.transform.parent = transform;
		_ThinkingIcon.SetActive(false);
		for(int i=0; i<m_vActiveTowers.Count; ++i)
			m_vActiveTowers[i].Restart();
	}
	
	public void UnparentThinkingIcon()
	{
		_ThinkingIcon.transform.parent = transform;
	}
	
	public void SetParentThinkingIcon(GameObject goParent)
	{
		_ThinkingIcon.transform.parent = goParent.transform;
	}
}
