/*
 * A button that queues tutorial help entries and opens the tutorial for the oldest one when
 * clicked. Setting UnlockID appends an entry, or clears the queue on HELP_UNLOCK_NOTHING. While
 * bouncing is on and the DialogInOut is active, the button pulses its scale. When the tutorial
 * dialog finishes hiding, the button resumes bouncing if entries remain and hides otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUIButtonPause")]
public class GUIButtonNewMonster : MonoBehaviour 
{
	public delegate void delegateVoid();
	public static event delegateVoid EventButtonPressed;	
	
	public DialogInOut _InOut;
	public float _BounceSpeed = 7;
	public float _MaxBounceAmplitude = 0.1f;
	
	private bool m_bEnableBounce;
	private float m_fTimerBounce;
	private Transform m_COTransform;
	private Vector3 	m_vInitScale;
	private bool m_bLocked;
	
	/// <summary>
	/// Works first in, first out: EvClick shows and removes index 0, so entries open in the order
	/// they were set.
	/// </summary>
	List<MenuHelp.EUnlockHelp> m_eUnlockID = new List<MenuHelp.EUnlockHelp>();
	
	public bool Visible
	{
		set 
		{
			_InOut.Visible = value;
			
			if(!value && EnableBounce)
				EnableBounce = false;
		}
	}

	public bool EnableBounce
	 {
		 get
		 {
			 return m_bEnableBounce;
		 }
		 set
		 {
			 // Turning the bounce off resets the timer and restores the scale captured in Awake,
			 // so the button never stays at a mid-pulse size.
			 if(m_bEnableBounce != value)
			 {
				m_bEnableBounce = value;
				if(!value) // wyl animacje
				{
					m_fTimerBounce = 0.0f;
					m_COTransform.localScale = m_vInitScale;
				}
			 }
		 }
	 }
	
	public bool Locked
	{
		get { return m_bLocked; }
		set 
		{ 
			m_bLocked = value;
		}	
	}
	
	public MenuHelp.EUnlockHelp UnlockID
	{
		set
		{
			if(value != MenuHelp.EUnlockHelp.HELP_UNLOCK_NOTHING)
			{
				m_eUnlockID.Add(value);
			}else
			{
				m_eUnlockID.Clear();
			}
		}
	}
	
	
	void Awake()
	{
		m_COTransform = transform;
		m_vInitScale = m_COTransform.localScale;
		
		_InOut._EvShowingEnd += EvEndShowing;
		DialogTutorial.EventDialogEndHidng += EvDialogTutorialEndHide;
	}
	
	void EvClick()
	{
		if(!m_bLocked && Level.instance.StageState == Level.EGameState.MODE_NORMAL)
		{
			// A click does nothing with an empty queue or while the dialog is inactive, and
			// bouncing stops until the tutorial hides again.
			if(m_eUnlockID.Count > 0 && _InOut.IsActive)
			{
				GUICamera.instance.ShowDialogTutorial(true, m_eUnlockID[0]);
				
				if(EventButtonPressed != null)
					EventButtonPressed();
			
				m_eUnlockID.RemoveAt(0);
				
				EnableBounce = false;
			}		
		}
	}	
	
	void Update()
	{
		if(m_bEnableBounce && _InOut.IsActive)
		{
			UpdateBounce();	
		}
	}
	
	void UpdateBounce()
	{
		m_fTimerBounce += Time.deltaTime * _BounceSpeed;
		// Scale swings between (1 - amplitude) and (1 + amplitude) times the initial scale; with
		// 0.1 and speed 7 a unit scale moves from 0.9 to 1.1 and back about every 0.9 seconds.
		m_COTransform.localScale = m_vInitScale + (m_vInitScale * _MaxBounceAmplitude * Mathf.Sin(m_fTimerBounce));
	}
	
	void EvEndShowing()
	{
		EnableBounce = true;	
	}
	
	void EvDialogTutorialEndHide()
	{
		if(m_eUnlockID.Count == 0)
			Visible = false;
		else
			EnableBounce = true;
	}
	
	void OnDestroy()
	{
		DialogTutorial.EventDialogEndHidng -= EvDialogTutorialEndHide;
	}
}
