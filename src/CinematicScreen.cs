/*
 * Draws letterbox bars by shrinking the main camera's viewport rect from the top and bottom.
 * ShowCinematic turns on the background camera and grows the bar height from 0 to _MaxCinematic
 * over _TimeFadeIn. HideCinematic shrinks it back over _TimeFadeOut, then turns that camera off.
 * Update runs only while a fade is in progress. Reversing mid-fade rescales the timer so the bars
 * carry on from their current height.
 */
using UnityEngine;

public class CinematicScreen : MonoBehaviour
{
    public float _TimeFadeIn = 0.5f;
    public float _TimeFadeOut = 0.5f;
    public float _MaxCinematic = 0.1f;
    public bool _EnableOnStart;
    public Camera _BgrCamera;

    private float m_fTimer;
    private EState m_eState = EState.HIDE;
    private float m_fCinematicHeight = 0;

    private Rect m_ScreenRect = new Rect(0, 0, 1, 1);

	void Awake () 
    {
        if (_EnableOnStart)
        {
            ShowCinematic();
        }
        else
        {
            enabled = false;
        }
	}
	
	void Update () 
    {
        switch (m_eState)
        {
            // HIDE and ACTIVE have nothing to animate, so the component turns itself off until
            // Show or Hide enables it again.
            case EState.HIDE: enabled = false; break;
            case EState.FADE_IN: UpdateFadeIn(); break;
            case EState.ACTIVE: enabled = false; break;
            case EState.FADE_OUT: UpdateFadeOut(); break;
        }
	}

    void UpdateFadeIn()
    {
        m_fTimer += Time.deltaTime;
        if (m_fTimer >= _TimeFadeIn)
        {
            m_fTimer = _TimeFadeIn;
            m_eState = EState.ACTIVE;
        }

        // The height grows linearly. With a 0.1 maximum and a 0.5 s fade-in, bars are 0.05 at 0.25
        // s.
        m_fCinematicHeight = _MaxCinematic * (m_fTimer / _TimeFadeIn);
        SetCinematicHeight(m_fCinematicHeight);
    }

    void UpdateFadeOut()
    {
        m_fTimer -= Time.deltaTime;
        if (m_fTimer <= 0)
        {
            // The background camera is turned off only once the bars have fully closed.
            _BgrCamera.gameObject.SetActive(false);
            m_fTimer = 0;
            m_eState = EState.HIDE;
        }

        m_fCinematicHeight = _MaxCinematic * (m_fTimer / _TimeFadeOut);
        SetCinematicHeight(m_fCinematicHeight);
    }

    public void SetCinematicHeight(float fHeight)
    {
        m_ScreenRect.y = fHeight;
        // Viewport units are normalised, so h is taken from both the bottom and the top. For h =
        // 0.1, y is 0.1 and the height is 0.8. This holds for h from 0 to 0.5.
        m_ScreenRect.height = 1.0f - 2.0f * fHeight;
        Camera.main.rect = m_ScreenRect;
    }

    public void ShowCinematic()
    {
        switch (m_eState)
        {
            case EState.HIDE:
                _BgrCamera.gameObject.SetActive(true);
                m_fTimer = 0.0f;
                m_eState = EState.FADE_IN;
                enabled = true;
                break; 
            case EState.FADE_IN: break;
            case EState.ACTIVE: break;
            // Keeps the same fraction of the bar height. With a 1 s fade-out and a 0.5 s fade-in,
            // a timer of 0.4 becomes 0.2, which is 40% of the maximum either way.
            case EState.FADE_OUT: m_fTimer = m_fTimer / _TimeFadeOut * _TimeFadeIn; m_eState = EState.FADE_IN; break;    
        }
    }

    public void HideCinematic()
    {
        switch (m_eState)
        {
            case EState.HIDE: break;
            // This is the same rescaling in reverse. The component is already enabled during a
            // fade-in, so it is not re-enabled here.
            case EState.FADE_IN: m_fTimer = m_fTimer / _TimeFadeIn * _TimeFadeOut; m_eState = EState.FADE_OUT; break;
            case EState.ACTIVE: 
                m_fTimer = _TimeFadeOut; 
                m_eState = EState.FADE_OUT;
                enabled = true;
                break;
            case EState.FADE_OUT: break;
        }
    }

    public enum EState
    {
        HIDE,
        FADE_IN,
        ACTIVE,
        FADE_OUT
    }
}
