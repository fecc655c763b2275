using UnityEngine;

/// <summary>
/// Snaps scrolling to whole pages of PageWidth each.
/// </summary>
[ExecuteInEditMode]
public class KineticPageScroll : KineticScrollBase
{
    public int PagesCount;
    public float PageWidth;
    public int CurrentPage;
    bool m_bLastMoved = false;

    // Override the protected virtual function.
    protected override void OnSteady()
    {
        // When idle, eases toward the current page's offset; page 2 with width 1.5 targets 3.0.
        float fNewScroll = CurrentPage * PageWidth;
        CurrentScroll = Mathf.Lerp( CurrentScroll, fNewScroll, Time.deltaTime * Sensetivity );
    }

    protected override void OnAuto()
    {
        float fNewScroll = CurrentPage * PageWidth;
        CurrentScroll = Mathf.Lerp( CurrentScroll, fNewScroll, Time.deltaTime * Sensetivity );
    }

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

        float val = Vector3.Dot( direction, deltaPos );

        // A flick counts only if the finger moved in the previous frame, so lifting after holding
        // still does not turn the page.
        bool bFingerUp = GameInput.GetMouseButtonUp( nID ) && m_bLastMoved;

        // Update the move state
        if ( m_vDeltaMove != Vector3.zero )
        {
            m_bLastMoved = true;
        }
        else
        {
            m_bLastMoved = false;
        }

        if ( bFingerUp )
        {
            // On release, moves to the next page edge in the drag direction from where the drag
            // left the scroll, clamped to 0..PagesCount-1; 1.6 widths goes to page 2 forward or 1 back.
            CurrentPage = Mathf.Clamp( Mathf.FloorToInt( CurrentScroll / PageWidth ) + ( val > 0 ? 1 : 0 ), 0, PagesCount - 1 );
        }
        else
        {
            CurrentScroll += val;
            // While dragging, the page is the nearest one; adding 0.5 before flooring rounds, so
            // 1.6 widths selects page 2.
            CurrentPage = Mathf.Clamp( Mathf.FloorToInt( CurrentScroll / PageWidth + 0.5f ), 0, PagesCount - 1 );
        }
    }
}
