/*
 * Play button that starts wave emission immediately. Awake locks it, which hides its renderer.
 * Activating wave 0, or ending the emission of any wave before the last, unlocks it; a wave
 * starting to emit or a click locks it again. Once the camera zoom-out marks a bonus stage, the
 * wave events leave it unchanged.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUIButtonPlay")]
public class GUIButtonPlay : MonoBehaviour 
{
	public MeshRenderer		_Renderer;
	
	private AudioSource  m_COAudio;
	private bool 		 m_bLocked = false;
	private bool m_bBonusStage;
	
	public bool Locked
	{
		get { return m_bLocked; }
		set 
		{ 
			m_bLocked = value;
			_Renderer.enabled = !value;
		}	
	}
	
	public bool BonusStage
	{
		get { return m_bBonusStage; }
		set { m_bBonusStage = value; }	
	}
	
	void Awake()
	{
		m_COAudio = GetComponent<AudioSource>();
		
		Wave.EventWaveStartedEmiting += EvWaveStartedEmitting;
		Wave.EventWaveEndedEmiting += EvWaveEndedEmitting;
		GameStatus.EventWaveActivated +=EvWaveActivated;
		
		GameStatus.EventCameraZoomOutEnded += EvCameraZoomEnded;
		GUIButtonPause.EventButtonPressed += EvButtonPausePressed;
		
		Locked = true;
		enabled = false;
	}
	
	void EvClick()
	{
		if(!m_bLocked && Level.instance.StageState == Level.EGameState.MODE_NORMAL)
		{
			// Locking straight after starting emission keeps a second click from triggering again
			// before the wave's start event arrives.
			WaveManager.instance.StartEmittingNow();
			Locked = true;

			m_COAudio.Play(); 
		}
	}
	
	public void EvWaveStartedEmitting(Wave coWave)
	{
		if(!m_bBonusStage)
		{
			Locked = true;
		}

	}
	
	public void EvWaveEndedEmitting(Wave coWave)
	{
		// With NumWaves 5, ending wave IDs 0 to 3 unlocks the button; ending wave 4, the last,
		// leaves it locked.
		if(!m_bBonusStage && coWave.WaveID < (WaveManager.instance.NumWaves -1))
		{
			Locked = false;
		}
	}
	
	public void EvWaveActivated(Wave coWave)
	{
		if(coWave.WaveID == 0 && !m_bBonusStage)
		{
			Locked = false;
		}
	}

	
	void EvCameraZoomEnded()
	{
		m_bBonusStage = Level.instance.IsBonusStage;
	}
	
	void EvButtonPausePressed()
	{
	}	
	
	void OnDestroy()
	{
		Wave.EventWaveStartedEmiting -= EvWaveStartedEmitting;
		Wave.EventWaveEndedEmiting -= EvWaveEndedEmitting;
		GameStatus.EventWaveActivated -=EvWaveActivated;
		GameStatus.EventCameraZoomOutEnded -= EvCameraZoomEnded;
		GUIButtonPause.EventButtonPressed -= EvButtonPausePressed;
	}
}
