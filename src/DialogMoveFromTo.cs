/*
 * Slides a dialog between _PositionFrom and _PositionTo over _MoveTime seconds, with a four-state
 * machine driven from Update. Setting Visible only requests a move in or out; UpdateMoveIn and
 * UpdateMoveOut advance a shared timer and raise _EvShowingEnd or _EvHidingEnd when they reach the
 * end. SetVisible jumps straight to an end without raising events. The animation curve is applied
 * in SetPos, so both directions are eased the same way.
 */
using UnityEngine;

public class DialogMoveFromTo : DialogInOut
{
    public Vector3 _PositionFrom = Vector3.zero;
    public Vector3 _PositionTo = Vector3.zero;
    public float _MoveTime = 0.5f;
    public AnimationCurve _Anim = null;
    public bool _HideOnAwake = true;

    protected enum EState
    {
        HIDE,
        MOVE_IN,
        ACTIVE,
        MOVE_OUT
    }
    protected EState m_eState = EState.HIDE;

    //============================================
    protected float m_fTimer = 0;
    protected Transform m_COTransform;
    /// <summary>
    /// Cached once in Awake; moving the end points later does not change the path until the next
    /// Awake.
    /// </summary>
    protected Vector3 m_vDir;//ułatwia mnożenie itp
    //============================================


    //==============property==============
    public override bool Visible
    {
        get { return m_eState != EState.HIDE; }
        set
        {
            if (value)
            {
                // The object is activated before MOVE_IN so Update runs. Reversing during a
                // move-out keeps the timer, so the slide turns back from where it is without a
                // jump.
                gameObject.SetActive(true);
                if (m_eState == EState.HIDE || m_eState == EState.MOVE_OUT)
                {
                    m_eState = EState.MOVE_IN;
                }
            }
            else if (m_eState == EState.ACTIVE || m_eState == EState.MOVE_IN)
            {
                // A finished move-out sets HIDE but leaves the GameObject active; only
                // SetVisible(false) deactivates it.
                m_eState = EState.MOVE_OUT;
            }
        }
    }
    public override bool IsActive
    {
        get { return m_eState == EState.ACTIVE; }
    }

    //==============unity==================

    private void Awake()
    {
        m_COTransform = transform;
        m_vDir = _PositionTo - _PositionFrom;
        // Snaps straight to an end in Awake: with _HideOnAwake the dialog starts hidden and
        // inactive.
        SetVisible(!_HideOnAwake);
    }

    private void Start()
    {
    }

    private void Update()
    {
        switch (m_eState)
        {
            case EState.HIDE:
                break;
            case EState.MOVE_IN:
                UpdateMoveIn();
                break;
            case EState.ACTIVE:
                break;
            case EState.MOVE_OUT:
                UpdateMoveOut();
                break;
        }
    }

    private void UpdateMoveOut()
    {
        // Counts down from the current timer: with _MoveTime 0.5, a timer of 0.5 and a 0.1 s
        // frame, the timer becomes 0.4 and SetPos gets 0.8.
        m_fTimer -= Time.deltaTime;
        if (m_fTimer > 0)
        {
            SetPos(m_fTimer / _MoveTime);
        }
        else
        {
            m_fTimer = 0.0f;
            SetPos(0);
            m_eState = EState.HIDE;
            if (_EvHidingEnd != null)
            {
                _EvHidingEnd();
            }
        }
    }

    private void UpdateMoveIn()
    {
        m_fTimer += Time.deltaTime;
        // On reaching the end the timer is clamped to exactly _MoveTime and the event fires once,
        // since the state change stops further calls.
        if (m_fTimer < _MoveTime)
        {
            SetPos(m_fTimer / _MoveTime);
        }
        else
        {
            m_fTimer = _MoveTime;
            SetPos(1.0f);
            m_eState = EState.ACTIVE;
            if (_EvShowingEnd != null)
            {
                _EvShowingEnd();
            }
        }
    }

    //==============interface========================

    protected virtual void SetPos(float fPos)
    {
        // The curve maps the linear fraction to path progress: a curve value of 0.5 puts the
        // dialog halfway along m_vDir.
        m_COTransform.position = _PositionFrom + m_vDir * _Anim.Evaluate(fPos);
    }

    public void SetVisible(bool bVisible)
    {
        // Snaps with no events, and sets the timer to match the chosen end so the next transition
        // starts from the right place.
        if (bVisible)
        {
            SetPos(1.0f);
            m_eState = EState.ACTIVE;
            gameObject.SetActive(true);
            m_fTimer = _MoveTime;
        }
        else
        {
            SetPos(0);
            m_eState = EState.HIDE;
            gameObject.SetActive(false);
            m_fTimer = 0;
        }
    }

    public override void Reset()
    {
        SetVisible(false);
    }

    [ContextMenu("Save Vector From")]
    public void SaveVectorFrom()
    {
        // Editor helpers that record or apply the current position; recorded values reach m_vDir
        // only at the next Awake.
        _PositionFrom = transform.position;
    }

    [ContextMenu("Set Vector From")]
    public void SetVectorFrom()
    {
        transform.position = _PositionFrom;
    }

    [ContextMenu("Save Vector To")]
    public void SaveVectorTo()
    {
        _PositionTo = transform.position;
    }

    [ContextMenu("Set Vector To")]
    public void SetVectorTo()
    {
        transform.position = _PositionTo;
    }

}
