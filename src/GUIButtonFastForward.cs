/*
 * Swaps the fast-forward icon between a normal-speed and a sped-up UV frame. Awake takes the
 * FastGUITextureC's inspector UVs as the sped-up frame, subscribes to game events and locks the
 * button, hiding it. Only a camera zoom-out ending on a non-bonus stage unlocks it. The component
 * is kept disabled: a click, a boss starting to die or a power-up appearing with speedUp above 1
 * enables it, and LateUpdate then refreshes the icon once and disables it again.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUIButtonPlay")]
public class GUIButtonFastForward : MonoBehaviour 
{
	public Vector2 		_UvStartNormalSpeed;
	public Vector2 		_UvEndNormalSpeed;
	public MeshRenderer _Renderer;
	
	private AudioSource m_COAudio;
	private Vector2 m_vUvStartSpeedUp;
	private Vector2 m_vUvEndSpeedUp;
	private FastGUITextureC m_COFastGUI;
	private bool m_bLocked = false;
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
		m_COFastGUI = GetComponent<FastGUITextureC>();
		
		// These captured inspector UVs become the sped-up frame; _UvStartNormalSpeed and
		// _UvEndNormalSpeed give the other.
		m_vUvStartSpeedUp = m_COFastGUI.UvStart;
		m_vUvEndSpeedUp = m_COFastGUI.UvEnd;
		
		GameStatus.EventCameraZoomOutEnded += EvCameraZoomEnded;
		GUIButtonPause.EventButtonPressed += EvButtonPausePressed;
		Level.EventGameRestart += EvRestartStage;
		MonsterBoss.EventBossStartedDying += EvBossStartedDying;
		
		PowerUpStage.EventPowerUpCreated += EvPowerUpCreated;
		
		Locked = true;
	}
	
	void Start()
	{
		Vector3 vPos = transform.position;
		vPos.x = GUICamera.instance.LBWordToScreenPos.x + GUICamera.ICON_HALF_SIZE;
		vPos.y = GUICamera.instance.RTWordToScreenPos.y - GUICamera.ICON_HALF_SIZE;
		transform.position = vPos;
		
		// Starting disabled means LateUpdate runs only after an event or click enables the
		// component.
		enabled = false;
	}
	
	void EvClick()
	{
		if(!m_bLocked && Level.instance.StageState == Level.EGameState.MODE_NORMAL)
		{
			enabled = true;
			m_COAudio.Play(); 
		}
	}

	void LateUpdate()
	{
		if(Level.instance.StageState == Level.EGameState.MODE_NORMAL)
		{
			// ButtonPlayPressed true shows the normal-speed frame, false the sped-up one; outside
			// MODE_NORMAL the icon stays as is, but the component still disables itself.
			if(GameStatus.instance.ButtonPlayPressed())
			{
				m_COFastGUI.UvStart = _UvStartNormalSpeed;
				m_COFastGUI.UvEnd = _UvEndNormalSpeed;
				m_COFastGUI.UpdateUVs();

			}else
			{
				m_COFastGUI.UvStart = m_vUvStartSpeedUp;
				m_COFastGUI.UvEnd = m_vUvEndSpeedUp;
				m_COFastGUI.UpdateUVs();
			}
		}
		
		enabled = false;
	}
	
	public void SetNormalSpeed()
	{
		// Restores the frame captured in Awake, the same one LateUpdate shows when
		// ButtonPlayPressed is false; pause and restart both lead here.
		m_COFastGUI.UvStart = m_vUvStartSpeedUp;
		m_COFastGUI.UvEnd = m_vUvEndSpeedUp;
		m_COFastGUI.UpdateUVs();
	}
	
	void EvCameraZoomEnded()
	{
		// Locked is cleared only here, so on bonus stages the button stays locked and hidden.
		m_bBonusStage = Level.instance.IsBonusStage;
		if(!m_bBonusStage)
		{
			Locked = false;
		}
	}
	
	void EvButtonPausePressed()
	{
		SetNormalSpeed();
	}
	
	void EvRestartStage()
	{
		SetNormalSpeed();
	}
	
	void EvBossStartedDying(MonsterBoss coBoss)
	{
		if(LogicManager.speedUp > 1)
		{
			enabled = true;
		}
	}
	
	void EvPowerUpCreated(PowerUpStage coPowerUp)
	{
		if(LogicManager.speedUp > 1)
		{
			enabled = true;
		}
	}
	
	void OnDestroy()
	{
		// Drops every static subscription made in Awake, so later events do not reach a destroyed
		// button.
		GameStatus.EventCameraZoomOutEnded -= EvCameraZoomEnded;
		GUIButtonPause.EventButtonPressed -= EvButtonPausePressed;
		Level.EventGameRestart -= EvRestartStage;
		MonsterBoss.EventBossStartedDying -= EvBossStartedDying;
		PowerUpStage.EventPowerUpCreated -= EvPowerUpCreated;
	}
}
