using UnityEngine;

/// <summary>
/// A touch scroll state machine; subclasses move CurrentScroll and UpdateScroll places Target along
/// its local up axis.
/// </summary>
[AddComponentMenu( "Scripts/GUI/KineticScrollBase" )]
public class KineticScrollBase : MonoBehaviour
{
    public float Sensetivity;
    public float ReturnSpeed;

    public Transform Target;

    // Rect 0.0 - 1.0
    public Rect ScreenScanRect = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );

    // States
    protected enum State
    {
        Steady,  //Dont move. interact with esternal events.
        Pressed, //Pressed State. Enter Manual afte some time or go steady after release.
        Manual,  //Player action. Go auto after release.
        Auto     //Dont move. Return to center.
    };

    protected State m_State;
    protected State m_PrevState;

    protected Vector3 m_vDeltaMove = Vector3.zero;

    protected Vector3 m_StartPosition;

    protected float m_fPrevScroll;

    public float m_fCurrentScroll;

    protected int m_nFingerID;

    // Some one wants to know when the scroll changes.
    public delegate void ScrollChangedDelegate( KineticScrollBase scroll, float prevScroll );
    event ScrollChangedDelegate m_ScrollChanged;

    public event ScrollChangedDelegate ScrollChanged
    {
        add
        {
            m_ScrollChanged += value;
        }

        remove
        {
            m_ScrollChanged -= value;
        }
    }

    /// <summary>
    /// Listeners are called only on a real change, after the new value is stored, and receive the
    /// old value.
    /// </summary>
    public float CurrentScroll
    {
        set
        {
            if ( m_fCurrentScroll != value )
            {
                if ( m_ScrollChanged != null )
                {
                    float prev = m_fCurrentScroll;
                    m_fCurrentScroll = value;
                    m_ScrollChanged( this, prev );
                }
                else
                {
                    m_fCurrentScroll = value;
                }
            }
        }

        get
        {
            return m_fCurrentScroll;
        }
    }

    public bool IsPressed
    {
        get
        {
            return ( m_State == State.Pressed ) || ( m_State == State.Manual );
        }
    }

    // Prepare for work. 
    // Initialize scroll level and calculate initial position.
    public void Init()
    {
        // Calculate StartPosition from Scroll and Parent rotation.
        // The formula is in reverse of the UpdateScroll.
        m_StartPosition = Target.localPosition - Target.localRotation * ( Vector3.up * CurrentScroll );

        m_fPrevScroll = CurrentScroll;

        m_State = State.Steady;

        m_PrevState = State.Steady;
    }

    // Called every time to update the position
    // Acts as a finite state machine
    public void UpdateScroll()
    {
        switch ( m_State )
        {
            case State.Steady:
			    OnSteady();
			    break;
            case State.Pressed:
                OnPressed(m_nFingerID);
                break;
            case State.Manual:
                OnManual(m_nFingerID);
                break;
            case State.Auto:
			    OnAuto();
			    break;
        }

        // Position equals the start position plus the scroll distance along Target's up axis in
        // its parent's space.
        Target.localPosition = m_StartPosition + CurrentScroll * Target.parent.InverseTransformDirection( Target.up );

        // m_fPrevScroll is the base for the next frame's manual drag.
        m_fPrevScroll = CurrentScroll;
    }

    public void Awake()
    {
        Init();
    }

    // Use this for initialization
    public void Start()
    {
    }

    void OnDisable()
    {
    }

    // sets the return speed to the sensitivity and turns off script.
    public void Reset()
    {
        ReturnSpeed = Sensetivity;

        this.enabled = false;
    }


    // State methods. Used for overriding.
    protected virtual void OnSteady( ) { }
    protected virtual void OnAuto( ) { }
    protected virtual void OnManual( int nID ) { }
    protected virtual void OnPressed( int nID ) { }

    // events
    public void EvBtnDown( int nID )
    {
        // The finger that pressed is the only one later move and up events respond to.
        m_nFingerID = nID;

        switch ( m_State )
        {
            case State.Steady:
                m_State = State.Pressed;
                break;
            case State.Pressed:
                // Should not occur
                break;
            case State.Manual:
                // Should not occur
                break;      
            case State.Auto:
                m_State = State.Pressed;
                break;
        }

        m_PrevState = m_State;
    }

    // check that mouse moved and apply to state
    public void EvBtnPressed( int nID )
    {
        if ( m_nFingerID == nID )
        {
            switch ( m_State )
            {
                case State.Steady:
                    m_State = State.Pressed;
                    break;
                // A second move event with the same finger turns a press into a drag.
                case State.Pressed:
                    m_State = State.Manual;
                    break;
                case State.Manual:
                    break;
                case State.Auto:
                    m_State = State.Pressed;
                    break;
            }

            m_PrevState = m_State;

            m_vDeltaMove = GameInput.DeltaPosition( m_nFingerID );
        }
    }

    // check that movement stopped and apply to state
    public void EvBtnUp( int nID )
    {
        if ( m_nFingerID == nID )
        {
            switch ( m_State )
            {
                case State.Steady:
                    break;
                case State.Pressed:
                    m_State = State.Steady;
                    break;
                // Releasing a drag switches to Auto for inertia or bounce back, while releasing a
                // plain press goes back to Steady.
                case State.Manual:
                    m_State = State.Auto;
                    break;
                case State.Auto:
                    break;
            }

            m_PrevState = m_State;

            m_vDeltaMove = Vector3.zero;

            // -1 matches no finger, so stray events are ignored until the next press.
            m_nFingerID = -1;
        }
    }

}
