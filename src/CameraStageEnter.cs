/*
 * Plays a one-time intro move of this object and the main camera's orthographic size. Enable(true)
 * sets the start pose and locks gameplay mouse input. Update then follows two animation curves
 * over _ShowTime seconds, moving from _MoveFrom to _MoveTo and growing the size from _StartFov to
 * the base size. When time runs out it unlocks input, reports the zoom-out end, activates the wave
 * and turns itself off. InitBegining and InitEnd snap to either end pose.
 */
using UnityEngine;

public class CameraStageEnter : MonoBehaviour {
    public AnimationCurve _AnimCurve;
    public AnimationCurve _AnimFov;

    public Vector3 _MoveFrom = new Vector3(0, 10, -1.228408f);
    public Vector3 _MoveTo = new Vector3(0, 10, 1.1f);
    public float _StartFov = 1.5f;
    public float _ShowTime = 2.0f;

    private Vector3 m_vMoveDelta;
    private Transform m_COTransform;

    private float m_fTimer;

    private float m_fBasicFov;
    private float m_fDeltaFov;

    private bool m_bPlayed;
    

	void Awake () {
        m_COTransform = transform;
        m_vMoveDelta = _MoveTo - _MoveFrom;
        // The base size is fixed at 3.3, overriding the scene value. The size range is that base
        // minus _StartFov, for example 3.3 - 1.5 = 1.8.
        Camera.main.orthographicSize = 3.3f;
        m_fBasicFov = Camera.main.orthographicSize;
        m_fDeltaFov = m_fBasicFov - _StartFov;
        enabled = false;
	}
	
	void Update () 
    {
        m_fTimer += Time.deltaTime;
        if (m_fTimer >= _ShowTime)
        {
            // Clamping the timer means both curves are sampled at exactly t = 1 on this last
            // frame.
            m_fTimer = _ShowTime;
			GameplayInput.instance.MouseInputLocked = false;
			GameStatus.instance.EvCameraZoomOutEnd();
            WaveManager.instance.ActivateWave();

            if((Screen.width == 1024 && Screen.height == 768) || (Screen.width == 2048 && Screen.height == 1536))
            { 
                Level.instance.EnableBilinear(FilterMode.Point); 
            }

            enabled = false;
        }

        // The curve outputs are fractions: 0 gives _MoveFrom and _StartFov, 1 gives _MoveTo and
        // the base size. Halfway through a 2 s show, both curves are read at 0.5.
        m_COTransform.position = _MoveFrom + m_vMoveDelta * _AnimCurve.Evaluate(m_fTimer/_ShowTime);
        Camera.main.orthographicSize = _StartFov + m_fDeltaFov*_AnimFov.Evaluate(m_fTimer/_ShowTime);
	}

    public void Enable(bool bEnable)
    {
        // m_bPlayed lets only the first call act, whether it passes true or false.
        if (!m_bPlayed)
        {
            enabled = bEnable;
            if (bEnable)
            {
                if (_ShowTime > 0)
                {
                    m_COTransform.position = _MoveFrom;
                    Camera.main.orthographicSize = _StartFov;
                    GameplayInput.instance.MouseInputLocked = true;
                }
                else
                {
					// A zero or negative _ShowTime skips the animation. The wave and pop-up start
					// at once, and the pose is left as it was.
					GameplayInput.instance.MouseInputLocked = false;
                    WaveManager.instance.ActivateWave();
                    TowerPlaceManager.instance.ActivatePopUp();
					enabled = false;
                }
            }
            else
            {
                // On a first call with false, it jumps straight to the end pose without playing.
                m_COTransform.position = _MoveTo;
                Camera.main.orthographicSize = m_fBasicFov;
            }

            m_bPlayed = true;
        }
    }

    public void InitEnd()
    {
        m_COTransform.position = _MoveTo;
        Camera.main.orthographicSize = m_fBasicFov;
    }

    public void InitBegining()
    {
        m_COTransform.position = _MoveFrom;
        Camera.main.orthographicSize = _StartFov;
    }
}
