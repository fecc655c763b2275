/*
 * Pause button pinned to the GUI camera's top-right corner. A click in MODE_NORMAL, while unlocked
 * and with its mesh visible, opens the level's pause menu and resets LogicManager.speedUp to 1. It
 * also plays its sound and raises EventButtonPressed, which the fast-forward and play buttons
 * subscribe to.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUIButtonPause")]
public class GUIButtonPause : MonoBehaviour 
{
	public delegate void delegateVoid();
	public static event delegateVoid EventButtonPressed;	
	
	
	private MeshRenderer m_COMeshObj;
	private AudioSource  m_COAudio;
	private bool 		 m_bLocked;
	
	public bool Locked
	{
		get { return m_bLocked; }
		set 
		{ 
			m_bLocked = value;
		}	
	}
	
	void Awake()
	{
		m_COMeshObj = GetComponent<MeshRenderer>();
		m_COAudio = GetComponent<AudioSource>();
	}
	
	void Start()
	{
		Vector3 vPos = transform.position;
		vPos.x = GUICamera.instance.RTWordToScreenPos.x - GUICamera.ICON_HALF_SIZE;
		vPos.y = GUICamera.instance.RTWordToScreenPos.y - GUICamera.ICON_HALF_SIZE;
		transform.position = vPos;
	}
	
	public void EvClick()
	{
		if(!m_bLocked && Level.instance.StageState == Level.EGameState.MODE_NORMAL)
		{
			if(m_COMeshObj.enabled)
			{
				// HideButton and ShowButton gate clicks through the mesh's enabled flag,
				// independently of Locked.
				Level.instance.EnablePauseMenu(true);
				GUICamera.instance.ShowPauseMenu(true);
				LogicManager.speedUp = 1;
				m_COAudio.Play();
				
				if(EventButtonPressed != null)
					EventButtonPressed();					
			}	
		}
	}
	
	void HideButton()
	{
		m_COMeshObj.enabled = false;
	}
	
	void ShowButton()
	{
		m_COMeshObj.enabled = true;
	}
	void OnApplicationPause(bool bPause)
	{
		if(bPause)
		{
			// When the application is paused during normal play, the click path runs, opening the
			// pause menu; Level.instance is null-checked here before EvClick reads it.
			if(Level.instance != null && Level.instance.StageState== Level.EGameState.MODE_NORMAL)
			{
				EvClick();	
			}
		}
	}
}
