/*
 * Drives a uniform-scale animation through five states: hidden at min scale, growing to max at a
 * constant rate, a damped sine shake around max, shown, and shrinking back to min. StartShowing
 * and StartHiding only set the state. Update then advances m_fCurrScale each frame and writes it
 * to transform.localScale, while HIDE and SHOW leave the transform alone. Showing ends in a shake
 * before SHOW, and hiding raises EventEndHiding on reaching min. Each setter that changes min, max
 * or the hide/show time recomputes the shared per-second rate.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Inne/ScaleShake")]
public class ScaleShake : MonoBehaviour
{
	public delegate void delegateEvVoid();

    public float m_fConstMinScale;

	public float m_fConstMaxAmp = 0.5f;
	public float m_fConstTimeHideShow = 0.1f;
	public float m_fConstMaxScale = 1.0f;
	public float m_fConstHeadShakeTime = 1.0f;
	public float m_fNumShakes = 2.0f;

    public float ConstHeadShakeTime
    {
        get { return m_fConstHeadShakeTime; }
        set { m_fConstHeadShakeTime = value; }
    }

    public delegateEvVoid EventEndShowing;
    public delegateEvVoid EventEndHiding;

	/// <summary>
	/// Scale change per second while showing or hiding, (max - min) / m_fConstTimeHideShow. With
	/// min 0, max 1 and 0.1 s it is 10, so a full show takes 0.1 s; it must be recomputed whenever
	/// any of those three values changes.
	/// </summary>
	float m_fConstDeltaScale;
	float m_fAmp;
	float m_fShakeTime;
	float m_fCurrScale;

    public Vector3 CurrScale
    {
        get { return Vector3.one * m_fCurrScale; }
    }

    public Vector3 MaxScale
    {
        get { return Vector3.one * m_fConstMaxScale; }
    }

	public enum eHEAD_STATE
	{
		HEAD_STATE_HIDE,
		HEAD_STATE_SHOWING,
		HEAD_STATE_SHAKING,
		HEAD_STATE_HIDING,
		HEAD_STATE_SHOW
	}
	eHEAD_STATE m_eHeadState;

    public eHEAD_STATE State
    {
        get { return m_eHeadState; }
    }

    /// <summary>
    /// When false, Start skips Reset and UpdateScale, so the transform keeps its authored scale
    /// until a call such as StartShowing writes m_fCurrScale.
    /// </summary>
    bool m_bInitScale = true;
    public bool InitScale
    {
        get { return m_bInitScale; }
        set{ m_bInitScale = value; }
    }

	Vector3 m_vScale;
	// Use this for initialization
	void Start ()
	{
		m_fConstDeltaScale=(m_fConstMaxScale-m_fConstMinScale)/m_fConstTimeHideShow;
        if (m_bInitScale)
        {
            Reset();
            UpdateScale();
        }
	}

	void Init (int nFramesHideShow,float fMaxAmpl,float fDeltaTime, float fMaxScale, float fShakeTime)
	{
		m_fConstTimeHideShow=nFramesHideShow;
		m_fConstMaxAmp=fMaxAmpl;
		m_fConstMaxScale=fMaxScale;
		m_fConstHeadShakeTime=fShakeTime;
		m_fConstDeltaScale=(m_fConstMaxScale-m_fConstMinScale)/m_fConstTimeHideShow;
		m_eHeadState=eHEAD_STATE.HEAD_STATE_HIDE;
        Reset();
	}

	// Update is called once per frame
	void Update ()
	{
		// HIDE and SHOW do nothing per frame, so a scale set on the transform by other code
		// persists in those states.
		switch(m_eHeadState)
		{
		case eHEAD_STATE.HEAD_STATE_HIDE:
			break;
		case eHEAD_STATE.HEAD_STATE_HIDING:
			UpdateHiding();
			UpdateScale();
			break;
		case eHEAD_STATE.HEAD_STATE_SHOWING:
			UpdateShowing();
			UpdateScale();
			break;
		case eHEAD_STATE.HEAD_STATE_SHAKING:
			UpdateShaking();
			UpdateScale();
			break;
		case eHEAD_STATE.HEAD_STATE_SHOW:
			break;
		}
	}

	void UpdateScale ()
	{
        m_vScale.x = m_fCurrScale;
        m_vScale.y = m_fCurrScale;
        m_vScale.z = m_fCurrScale;

		transform.localScale = m_vScale;
	}

	float getFramesHideShow ()
	{
		return m_fConstTimeHideShow;
	}

	void setFramesHideShow (float fFramesHideShow)
	{
		m_fConstTimeHideShow = fFramesHideShow;
		m_fConstDeltaScale = (m_fConstMaxScale-m_fConstMinScale)/m_fConstTimeHideShow;
	}

	float getMaxAmplitude ()
	{
		return m_fConstMaxAmp;

	}

	void setMaxAmplitude (float fMaxAmpl)
	{
		m_fConstMaxAmp = fMaxAmpl;

	}

	float getMaxScale ()
	{
		return m_fConstMaxScale;
	}

	void setMaxScale (float fMaxScale)
	{
		m_fConstMaxScale = fMaxScale;
		m_fConstDeltaScale = (m_fConstMaxScale-m_fConstMinScale)/m_fConstTimeHideShow;
	}

    /// <summary>
    /// Returns to hidden at min scale with a fresh amplitude and shake clock; it does not write the
    /// transform, which is why Start follows it with UpdateScale.
    /// </summary>
    public void Reset()
    {
        m_fAmp = m_fConstMaxAmp;
		m_fShakeTime = 0;
		m_fCurrScale = m_fConstMinScale;
		m_eHeadState = eHEAD_STATE.HEAD_STATE_HIDE;
    }

	/// <summary>
	/// Jumps straight to SHOW at max scale, skipping growth and shake; only the stored scale
	/// changes here, and SHOW does not write the transform in Update.
	/// </summary>
	public void SetVisible ()
	{
		m_fCurrScale = m_fConstMaxScale;
		m_eHeadState = eHEAD_STATE.HEAD_STATE_SHOW;
		m_fAmp = m_fConstMaxAmp;
		m_fShakeTime = 0;
	}

	void UpdateShowing ()
	{
		m_fCurrScale = m_fCurrScale + m_fConstDeltaScale*Time.deltaTime;

		// The rate's sign picks the direction, so a max below min also works and the scale then
		// shrinks toward max; overshoot is clamped to max exactly.
		if ((m_fConstDeltaScale >= 0 && m_fCurrScale >= m_fConstMaxScale) ||
		    (m_fConstDeltaScale < 0 && m_fCurrScale <= m_fConstMaxScale))
		{
			m_fCurrScale = m_fConstMaxScale;
			m_eHeadState = eHEAD_STATE.HEAD_STATE_SHAKING;
			m_fAmp=m_fConstMaxAmp;
			m_fShakeTime = Time.deltaTime;
		}
	}

	void UpdateHiding ()
	{
		m_fCurrScale = m_fCurrScale - m_fConstDeltaScale*Time.deltaTime;
		// Same sign test as showing, mirrored toward min; EventEndHiding fires on the frame the
		// scale reaches min, after the state is already HIDE.
		if ((m_fConstDeltaScale>=0 && m_fCurrScale <= m_fConstMinScale) ||
		    (m_fConstDeltaScale<0 && m_fCurrScale>=m_fConstMinScale))
		{
			m_fCurrScale = m_fConstMinScale;
			m_eHeadState = eHEAD_STATE.HEAD_STATE_HIDE;
			if (EventEndHiding != null)
            {
				EventEndHiding();
            }
		}
	}

	void UpdateShaking ()
	{
		// Damped sine around max: amp * sin(2π * m_fNumShakes * t/T) * (1 - t/T). With amp 0.5, 2
		// shakes, T 1 and t 0.125 the sine is 1 and the damping 0.875, so the scale is max +
		// 0.4375; the swing fades linearly to zero at t = T, using t from before this frame's
		// increment.
		m_fCurrScale = m_fConstMaxScale + m_fAmp*Mathf.Sin((Mathf.PI*2)*m_fNumShakes*(m_fShakeTime/m_fConstHeadShakeTime))*(1.0f-(m_fShakeTime/m_fConstHeadShakeTime));

		m_fShakeTime = m_fShakeTime + Time.deltaTime;
		// Once the clock reaches T the scale snaps back to max and the state becomes SHOW.
		if (m_fShakeTime >= m_fConstHeadShakeTime)
		{
			m_fShakeTime = 0;
			m_eHeadState = eHEAD_STATE.HEAD_STATE_SHOW;
			m_fCurrScale = m_fConstMaxScale;
		}
	}
	

		float getScale ()
	{
		return m_fCurrScale;
	}

	/// <summary>
	/// Growth continues from the current scale rather than from min, so calling this mid-hide turns
	/// back smoothly; UpdateScale applies that scale this same frame.
	/// </summary>
	public void StartShowing ()
	{
		
		m_eHeadState = eHEAD_STATE.HEAD_STATE_SHOWING;
        UpdateScale();
	}

	/// <summary>
	/// Shrinks from whatever scale is current, including a mid-shake value.
	/// </summary>
	public void StartHiding ()
	{
		m_eHeadState = eHEAD_STATE.HEAD_STATE_HIDING;
	}

	public eHEAD_STATE getState ()
	{
		return m_eHeadState;
	}

	float getMinScale ()
	{
		return m_fConstMinScale;
	}

	void setMinScale (float fMinScale)
	{
		m_fConstMinScale = fMinScale;
		m_fConstDeltaScale= (m_fConstMaxScale-m_fConstMinScale)/m_fConstTimeHideShow;
	}
	
}
