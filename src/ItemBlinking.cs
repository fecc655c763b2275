using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
/// <summary>
/// Script to active mesh fade-in-out to show visible ending blink items
/// </summary>
public class ItemBlinking : MonoBehaviour {

	public float _TimeFadeIn = 0.5f;
	public float _TimeActive = 1.0f;
	public float _TimeFadeOut = 0.5f;
	public bool  _EnableOnAwake = true;

	/// <summary>
	/// Item blink states.
	/// </summary>
	enum EState{
		HIDE,
		FADE_IN,
		ACTIVE,
		FADE_OUT
	}

	float m_fTimer;
	EState m_eState;
	Color m_Color = new Color(1.0f,1.0f,1.0f,1.0f);

	MeshRenderer 	m_COMeshReneder;
	Material 		m_COMaterial;
		

	/// <summary>
	/// Get Mesh renderer component and set the state
	/// </summary>
	void Awake () {
		// MeshRenderer.material gives this renderer its own material instance, so setting the
		// alpha here does not change other objects that share the asset.
		m_COMeshReneder = GetComponent<MeshRenderer>();
		m_COMaterial = m_COMeshReneder.material;
		m_COMeshReneder.enabled = _EnableOnAwake;
		enabled = _EnableOnAwake;

		if(_EnableOnAwake) {
			m_eState = EState.FADE_IN;
		}
		

		// The material starts fully transparent whether or not the blink is enabled on awake.
		m_Color.a = 0;
		m_COMaterial.SetColor("_Color", m_Color );

	}

	/// <summary>
	/// Enable script to active fade in
	/// </summary>
	public void OnEnable () {
		// OnEnable runs again each time the component is re-enabled, so the cycle always restarts
		// from alpha 0 with a cleared timer.
		if(_EnableOnAwake) {
			m_eState = EState.FADE_IN;
		}

		m_Color.a = 0;
		m_COMaterial.SetColor("_Color", m_Color );
		m_fTimer = 0;

	}
	
	void OnDestroy () {
		Destroy(m_COMaterial);
	}
	
	/// <summary>
	/// Update the items blink.
	/// </summary>
	void Update () {
		switch(m_eState) {
		case EState.HIDE:
			break;
		case EState.FADE_IN:

			UpdateFadeIn();
			break;
		case EState.FADE_OUT:

			UpdateFadeOut();
			break;
		case EState.ACTIVE:
			UpdateActive();
			break;
		}

	}
	
	/// <summary>
	/// Update smooth fade in.
	/// </summary>
	void UpdateFadeIn () {

		m_fTimer += Time.deltaTime;

		// Alpha rises linearly; with _TimeFadeIn 0.5, a timer of 0.25 gives alpha 0.5.
		if(m_fTimer <= _TimeFadeIn) {
			// Smooth FadeIn 
			m_Color.a = m_fTimer / _TimeFadeIn;

		} else {
			// Activate and event fade in
			m_Color.a = 1.0f;
			m_fTimer = 0;
			m_eState = EState.ACTIVE;
		}

		m_COMaterial.SetColor("_Color", m_Color );


	}

	/// <summary>
	/// Update smooth fade out.
	/// </summary>
	void UpdateFadeOut () {
		
		m_fTimer += Time.deltaTime;

	    if(m_fTimer <= _TimeFadeOut) {
			// Smooth FadeOut 
			m_Color.a = 1 - m_fTimer / _TimeFadeOut;
	  		
	    } else {
			// Event Fade out and reset timer
			m_Color.a = 0;
			m_fTimer = 0;
			// After fading out the cycle goes back to FADE_IN, so once started the item keeps
			// blinking and never reaches HIDE here.
			m_eState = EState.FADE_IN;
	    }

		m_COMaterial.SetColor("_Color", m_Color );

	}

	/// <summary>
	/// Update the active item counting.
	/// </summary>
	void UpdateActive () {
		
		m_fTimer += Time.deltaTime;
		
	    if(m_fTimer >= _TimeActive) {
			m_fTimer = 0;
			m_eState = EState.FADE_OUT;
	    }

	}

	/// <summary>
	/// Activate item blink on true
	/// </summary>
	public void Activate () {
		// Only a hidden item is restarted; calling this during a blink leaves its phase and timer
		// unchanged.
		if(m_eState == EState.HIDE) {
			m_eState = EState.FADE_IN;
			m_COMeshReneder.enabled = true;
			enabled = true;
		}
	}

}
