/*
 * Keeps a singleton registry of dialogs keyed by GameObject name, tracks which are open and which
 * one has focus, and routes the back key and pointer input to the focused dialog. Dialogs listed
 * in _Dialogs are registered in Start, and each registration hooks the dialog's hide-end and
 * destroy events. When a dialog finishes hiding, it leaves the open list and focus passes to the
 * most recently focused one left. The open list is kept in focus order with the newest last. When
 * _SortDialogs is set, focus changes also space the open dialogs along the camera's depth, and a
 * modal focused dialog takes every mouse-down.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogManager : TSingleton<DialogManager>
{
	/// <summary>
	/// Raised only by ShowDialogAt, and only when a dialog first enters the open list; ShowDialog
	/// does not raise it.
	/// </summary>
	public static System.Action< TDialog > EventDialogOpened;
	
    /// <summary>
    /// Used as a layer index, turned into a raycast mask by shifting: the default 8 gives mask 256.
    /// </summary>
    public int _DialogLayer = 8;
    public Camera _Camera = null;
    public bool _SortDialogs = false;
    public TDialog[] _Dialogs = null;

    // dialogs
    private Dictionary< string, TDialog > m_vDialogs = new Dictionary< string, TDialog >();
    // opened dialogs
    private List< TDialog > m_vOpenedDialogs = new List< TDialog >();
    // wyswietlany dialog
    private TDialog m_coFocusDialog = null;//ma focusa

    //==============================property========================
    public int NumOpenedDialogs
    {
        get
        { 
            return m_vOpenedDialogs.Count;
        }
    }

    public int NumDialogs
    {
        get
        {
            return m_vDialogs.Count;
        }
    }
    
    /// <summary>
    /// Unlike the show and hide methods, which print an error, an unknown name here throws
    /// KeyNotFoundException.
    /// </summary>
    public TDialog this[ string name ]
    {
        get
        {
            return m_vDialogs[ name ];
        }
    }
    //===================unity========================
    void Start()
    {
        // Dialogs with no _DialogInOut that are already active count as open from the start; the
        // others join the open list only when shown.
        for( int i = 0; i < _Dialogs.Length; ++i )
        {
            AddDialog( _Dialogs[ i ] );

            if( !_Dialogs[ i ]._DialogInOut && _Dialogs[ i ].gameObject.activeSelf )
            {
                m_vOpenedDialogs.Add( _Dialogs[ i ] );
            }
        }
    }

    void Update()
    {
    }
    //=================interface========================
    public void AddDialog( TDialog coNewDialog )
    {
        // A second dialog with the same name is neither registered nor hooked to events; only a
        // message is printed.
        if( !m_vDialogs.ContainsKey( coNewDialog.name ) )
        {
            m_vDialogs.Add( coNewDialog.name, coNewDialog );

            coNewDialog.EvDialogEndHiding += EvDialogEndHiding;
            coNewDialog.EvDialogDestroyed += RemoveDialog;
        }
        else
        {
            print( "Istnieje juz dialog o nazwie = " + coNewDialog.name );
        }
    }

    /// <summary>
    /// Called through each dialog's destroy event; it drops the name entry only and leaves the open
    /// list as it is.
    /// </summary>
    public void RemoveDialog( string strDialogName )
    {
        if( m_vDialogs.ContainsKey( strDialogName ) )
        {
            m_vDialogs.Remove( strDialogName );
        }
    }

    public void ShowDialogAt( string strDialogName, Vector3 vPos )
    {
        if( m_vDialogs.ContainsKey( strDialogName ) )
        {
            m_vDialogs[ strDialogName ].transform.position = vPos;
            m_vDialogs[ strDialogName ].Visible = true;
            if( !m_vOpenedDialogs.Contains( m_vDialogs[ strDialogName ] ) )
            {
                m_vOpenedDialogs.Add( m_vDialogs[ strDialogName ] );
                if( EventDialogOpened != null )
                {
                    EventDialogOpened( m_vDialogs[ strDialogName ] );
                }
            }
            // A modal dialog keeps focus here, and the newly shown dialog waits in the open list
            // behind it.
            if( ( m_coFocusDialog == null ) || !m_coFocusDialog.IsModal )
            {
                SetFocusOn( m_vDialogs[ strDialogName ] );
            }
        }
        else
        {
            print( "Error - Nie ma dialogu o nazwie = " + strDialogName );
        }
    }

    public void ShowDialog( string strDialogName )
    {
        if( m_vDialogs.ContainsKey( strDialogName ) )
        {
            m_vDialogs[ strDialogName ].Visible = true;

            if( !m_vOpenedDialogs.Contains( m_vDialogs[ strDialogName ] ) )
            {
                m_vOpenedDialogs.Add( m_vDialogs[ strDialogName ] );
            }

            // Unlike ShowDialogAt, this always moves focus to the shown dialog, even past a modal
            // one.
            SetFocusOn( m_vDialogs[ strDialogName ] );
        }
        else
        {
            print( "Error - Nie ma dialogu o nazwie = " + strDialogName );
        }
    }

    public void HideDialog( string strDialogName )
    {
        if( m_vDialogs.ContainsKey( strDialogName ) )
        {
            // Only starts hiding; leaving the open list and moving focus wait for the dialog's
            // hide-end event, so a dialog with a transition stays focused until it finishes.
            m_vDialogs[ strDialogName ].Visible = false;
        }
        else
        {
            print( "Error - Nie ma dialogu o nazwie = " + strDialogName );
        }
    }

    public bool IsDialogVisible( string strDialogName )
    {
        if( m_vDialogs.ContainsKey( strDialogName ) )
        {
            return m_vDialogs[ strDialogName ].Visible;
        }

        print( "Error - Nie ma dialogu o nazwie = " + strDialogName );
        return false;
    }

    
    public bool HasFocus( string strDialogName )
    {
        // Matched by name, so any dialog object with that name counts.
        if(m_coFocusDialog!=null && m_coFocusDialog.name==strDialogName)
            return true;
        return false;
    }

    public void EvKeyBackPressed()
    {
        // A focused dialog that is mid-transition, not active, ignores the back key.
        if (m_coFocusDialog && m_coFocusDialog.IsActive)
        {
            m_coFocusDialog.EvKeyESCPressed();
        }
    }

    public void EvDialogEndHiding( string strDialogName )
    {
        // When the focused dialog finishes hiding, focus passes to the last entry of the open
        // list, which is the most recently focused one still open.
        m_vOpenedDialogs.Remove( m_vDialogs[ strDialogName ] );
        if( m_coFocusDialog != null && m_vDialogs[ strDialogName ] == m_coFocusDialog )
        {
            m_coFocusDialog = null;
            if( m_vOpenedDialogs.Count > 0 )
            {
                SetFocusOn( m_vOpenedDialogs[ m_vOpenedDialogs.Count - 1 ] );
            }
        }
    }

    public bool EvMouseButtonDown( int nID, Vector3 vPos )
    {
        // A modal focused dialog receives every mouse-down wherever it lands, and the event is
        // reported as handled.
        if( m_coFocusDialog && m_coFocusDialog.IsModal )
        {
            m_coFocusDialog.EvMouseButtonDown( nID, vPos, _Camera );
            return true;
        }
        // Otherwise only colliders on _DialogLayer are hit-tested; it returns false when nothing
        // is hit or the hit dialog is not active, leaving the press to the caller.
        Ray cRay = _Camera.ScreenPointToRay( GameInput.GetPosition(nID) );
        RaycastHit hit;
        if( Physics.Raycast( cRay , out hit, float.PositiveInfinity, 1 << _DialogLayer ) )
        {
			// The TDialog must sit on the object the raycast hit reports.
			TDialog coDialog = hit.transform.GetComponent< TDialog >();
            if( coDialog.IsActive )
            {
                SetFocusOn( coDialog );
                m_coFocusDialog.EvMouseButtonDown( nID, vPos, _Camera );
                return true;
            }
            return false;
        }
        return false;
    }

    public bool EvMouseButtonUp( int nID, Vector3 vPos, bool bClicked )
    {
        if( m_coFocusDialog)
        {
			// The click is delivered before the button-up.
			if( bClicked )
			{
				m_coFocusDialog.EvMouseClick( nID, vPos, _Camera );
			}
            // The click may have closed the dialog at once (one without a transition).
            if( m_coFocusDialog )
                m_coFocusDialog.EvMouseButtonUp( nID, vPos, _Camera );
            return true;
        }
        return false;
    }

    public bool EvMouseButton( int nID, Vector3 vPos )
    {
        // Held-button updates go only to the focused dialog.
        if( m_coFocusDialog )
        {
            m_coFocusDialog.EvMouseButton( nID, vPos, _Camera );
            return true;
        }
        return false;
    }

    //==============================implementation========================
    private void SetFocusOn( TDialog coDialog )
    {
        // Focusing a dialog moves it to the end of the open list (adding one that is not listed),
        // which keeps the list in focus order.
        if( m_coFocusDialog != coDialog )
        {
            if( m_coFocusDialog )
            {
                // The old dialog loses focus before the new one gains it.
                m_coFocusDialog.EvLostFocus();
            }
            m_coFocusDialog = coDialog;
            if( m_coFocusDialog )
            {
                m_coFocusDialog.EvGotFocus();
                // The dialog is moved to the end only when it is not already last, so repeated
                // focusing leaves the list untouched.
                if( m_vOpenedDialogs.Count == 0 || m_vOpenedDialogs[ m_vOpenedDialogs.Count - 1 ] != m_coFocusDialog )
                {
                    m_vOpenedDialogs.Remove( m_coFocusDialog );
                    m_vOpenedDialogs.Add( m_coFocusDialog );
                }

                if( _SortDialogs && m_vOpenedDialogs.Count > 1 )
                {
                    SimpleDialogSortZPlus();
                }
            }
        }
    }

    private void SimpleDialogSortZPlus()
    {
        // Splits the clip range into Count + 2 slots and puts dialog i at far − (i + 2) × slot
        // along the camera's forward axis, changing z only. Example: near 0.3, far 1000 and three
        // dialogs give a slot of 199.94, so distances are 600.12, 400.18 and 200.24, with later
        // dialogs nearer the camera.
        float fZOffset = ( _Camera.farClipPlane - _Camera.nearClipPlane ) / ( m_vOpenedDialogs.Count + 2 );
        Vector3 vPos;
        Vector3 vCameraPos = _Camera.transform.position;
        for( int i = 0; i < m_vOpenedDialogs.Count; ++i )
        {
            vPos = m_vOpenedDialogs[ i ].transform.position;
            vPos.z = ( _Camera.transform.forward * ( _Camera.farClipPlane - ( i + 2 ) * fZOffset ) ).z + vCameraPos.z;
            m_vOpenedDialogs[ i ].transform.position = vPos;
        }
    }

    private void DialogSort()
    {
        // Uses the same spacing but keeps each dialog's screen position: it projects to the
        // screen, takes the world point at zero depth, then pushes it out along forward.
        float fZOffset = ( _Camera.farClipPlane - _Camera.nearClipPlane ) / ( m_vOpenedDialogs.Count + 2 );
        Vector3 vPos;
        
        
        for( int i = 0; i < m_vOpenedDialogs.Count; ++i )
        {
            vPos = _Camera.WorldToScreenPoint( m_vOpenedDialogs[ i ].transform.position );
            vPos.z = 0;
            vPos = _Camera.ScreenToWorldPoint( vPos );
            vPos += _Camera.transform.forward * ( _Camera.farClipPlane - ( i + 2 ) * fZOffset );
            m_vOpenedDialogs[ i ].transform.position = vPos;
        }
    }

   
}
