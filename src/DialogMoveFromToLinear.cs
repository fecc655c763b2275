/*
 * Slides a dialog between _PositionFrom and _PositionTo using the same four-state machine and
 * timer as DialogMoveFromTo, but the curve eases only the move-in. Move-out runs linearly from
 * wherever the dialog actually is, which is why the Visible setter converts the timer when hiding
 * mid-move-in. SetPos takes final path progress directly, and the initial snap happens in Start
 * instead of Awake.
 */
using UnityEngine;

public class DialogMoveFromToLinear : DialogInOut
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
    /// Cached once in Awake; later changes to the end points are not picked up.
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
                gameObject.SetActive(true);
                if (m_eState == EState.HIDE || m_eState == EState.MOVE_OUT)
                {
                    m_eState = EState.MOVE_IN;
                }
            }
            else if (m_eState == EState.ACTIVE || m_eState == EState.MOVE_IN)
            {
                // Hiding during a move-in turns the timer into the eased fraction times _MoveTime,
                // so the linear move-out starts at the dialog's real position. Example: _MoveTime
                // 0.5, timer 0.25 and curve(0.5) = 0.8 give a timer of 0.4, starting the way back
                // at 80% of the path.
                if (m_eState == EState.MOVE_IN)
                {
                    m_fTimer = _Anim.Evaluate(m_fTimer / _MoveTime) * _MoveTime;
                }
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
    }

    private void Start()
    {
        // Done in Start, so the dialog stays where the scene placed it until every Awake has run.
        SetVisible(!_HideOnAwake);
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
        m_fTimer -= Time.deltaTime;
        if (m_fTimer > 0)
        {
            // The move-out is linear: the timer fraction is used as path progress directly.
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
        if (m_fTimer < _MoveTime)
        {
            // Only the move-in passes the fraction through the curve.
            SetPos(_Anim.Evaluate(m_fTimer / _MoveTime));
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
        // The incoming value is already path progress, so nothing is eased here.
        m_COTransform.position = _PositionFrom + m_vDir * fPos;
    }

    public void SetVisible(bool bVisible)
    {
        // Snaps with no events, and sets the timer to match the end so the next transition starts
        // from it.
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
