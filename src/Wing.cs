/*
 * Loops a wing through show, idle and hide animations with random pauses, and lets callers force
 * it to show or hide. Start sets up the three clips, and Update then advances the state machine
 * each frame. Because it starts in HIDING with a 2 s timer, the wing first appears about 2 s after
 * start.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Inne/Wing")]
public class Wing : MonoBehaviour 
{
	private enum EWingState
	{
		SHOWING,
		IDLE,
		HIDING,
		HIDE
	}
	
	private EWingState m_eWingState = EWingState.HIDING;
	
	Animation m_COAnimLightning;
	float m_fTimer = 0;
	
	
	// Use this for initialization
	void Start () 
	{
		m_COAnimLightning = gameObject.GetComponent< Animation >();
		
		if( m_COAnimLightning )
		{
			// All clips share layer 1, so Play in its default mode stops whichever of them is
			// running.
			m_COAnimLightning["WingShow"].layer = 1;
			// ClampForever holds the last frame, so normalizedTime reaches 1 and UpdateShowing can
			// detect the end.
			m_COAnimLightning["WingShow"].wrapMode = WrapMode.ClampForever;
			
			m_COAnimLightning["WingIdleShow"].layer = 1;
			m_COAnimLightning["WingIdleShow"].wrapMode = WrapMode.Loop;
			
			m_COAnimLightning["WingHide"].layer = 1;
			m_COAnimLightning["WingHide"].wrapMode = WrapMode.Once;
			
			
			m_fTimer = 2.0f;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch( m_eWingState )
		{
		case EWingState.SHOWING:
			UpdateShowing();
			break;
		case EWingState.IDLE:
			UpdateIdle();
			break;
		case EWingState.HIDING:
			UpdateHiding();
			break;
		case EWingState.HIDE:
			break;
		}
	}

	private void UpdateShowing()
	{
		if( m_COAnimLightning["WingShow"].normalizedTime >= 1.0f )
		{
			// The idle phase lasts a random 1 to 1.5 s.
			m_fTimer = Random.Range(1.0f, 1.5f);
			
						m_COAnimLightning.Stop("WingShow");
						m_COAnimLightning.Play("WingIdleShow");
			
			m_eWingState = EWingState.IDLE;
		}
	}
	
	private void UpdateIdle()
	{
		m_fTimer -= Time.deltaTime;
		
		if( m_fTimer <= 0.0f )
		{
						m_COAnimLightning.Stop("WingIdleShow");
						
						m_COAnimLightning.Play("WingHide");
			
			m_fTimer = Random.Range(1.0f, 1.5f);
			m_eWingState = EWingState.HIDING;
		}
	}
	
	private void UpdateHiding()
	{
		// The pause only counts down once WingHide has stopped playing.
		if( !m_COAnimLightning.IsPlaying("WingHide") )
		{
			m_fTimer -= Time.deltaTime;
			
			if( m_fTimer <= 0.0f )
			{
							m_COAnimLightning.Play("WingShow");
				
				m_eWingState = EWingState.SHOWING;
			}
		}
	}
	
	public void ShowWing()
	{
		// Ignored while already showing or idle. From hiding, it interrupts and shows at once.
		if( m_eWingState != EWingState.IDLE && m_eWingState != EWingState.SHOWING )
		{
						m_COAnimLightning.Play("WingShow");
			
			m_eWingState = EWingState.SHOWING;
		}
	}
	
	public void HideWing()
	{
		if(  m_eWingState != EWingState.HIDE && m_eWingState != EWingState.HIDING )
		{
						m_COAnimLightning.Stop("WingIdleShow");
						m_COAnimLightning.Play("WingHide");
			
			m_fTimer = Random.Range(1.0f, 1.5f);
			m_eWingState = EWingState.HIDING;
		}
	}
}
