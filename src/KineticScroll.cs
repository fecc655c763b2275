/*
 * Free-scrolling variant of KineticScrollBase over the range 0..MaxScroll: dragging follows the
 * finger, a release keeps the content moving with decaying inertia, and overscroll past either end
 * eases back.
 */
using UnityEngine;

[AddComponentMenu( "Scripts/GUI/KineticScroll" )]
public class KineticScroll : KineticScrollBase
{
    public float MaxScroll;
    public float Friction;

    Vector3 m_vLastDelta; // Used to simulate Kinetic scroll when manual is released.

    public float NormalizedValue
    {
        get
        {
            // Example: CurrentScroll 50 with MaxScroll 200 gives 0.25; values outside 0..1 appear
            // while overscrolled.
            return CurrentScroll / MaxScroll;
        }
    }

    protected override void OnAuto()
    {
        float fNewScroll = CurrentScroll;
        if ( fNewScroll < 0 )
        {
            fNewScroll = 0;
            CurrentScroll = Mathf.Lerp( CurrentScroll, fNewScroll, Time.deltaTime * ReturnSpeed );
        }
        else if ( fNewScroll > MaxScroll )
        {
            fNewScroll = MaxScroll;
            CurrentScroll = Mathf.Lerp( CurrentScroll, fNewScroll, Time.deltaTime * ReturnSpeed );
        }
        else
        {
            Vector3 direction = Target.parent.InverseTransformDirection( Target.up );

            // Inertia: the last drag step shrinks toward zero each frame at a rate set by
            // Friction, and what remains is added to the scroll, clamped to the range.
            m_vLastDelta = Vector3.Lerp( m_vLastDelta, Vector3.zero, Time.deltaTime * Friction );

            CurrentScroll = Mathf.Clamp( CurrentScroll + Vector3.Dot( direction, m_vLastDelta ), 0.0f, MaxScroll );
        }
    }

    // Override the protected virtual function.
    protected override void OnManual( int nID )
    {
        // This is the direction in world space we will be moving.
        // We want to move in our local Y.
        Vector3 direction = Target.parent.InverseTransformDirection( Target.up );

        Vector3 deltaPos = Sensetivity * m_vDeltaMove;

        // Normalize
        deltaPos.x /= Screen.width;
        deltaPos.y /= Screen.height;
        deltaPos.z = 0f;

        m_vLastDelta = deltaPos;

        // Built from m_fPrevScroll, the scroll at the end of the previous UpdateScroll, plus this
        // frame's projected drag.
        CurrentScroll = m_fPrevScroll + Vector3.Dot( direction, deltaPos );
        // A negative ReturnSpeed clamps while dragging; otherwise overscroll is allowed, and
        // OnAuto pulls it back after release.
        if ( ReturnSpeed < 0 )
            CurrentScroll = Mathf.Clamp( CurrentScroll, 0.0f, MaxScroll );
    }


    protected override void OnPressed( int nID )
    {
        CurrentScroll = m_fPrevScroll;
    }
}
