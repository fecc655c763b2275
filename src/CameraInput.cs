using UnityEngine;

[AddComponentMenu("Scripts/Inne/CameraInput")]
public class CameraInput : MonoBehaviour 
{
	#region zmienne publiczne
	/// <summary>
	/// Last instance woken wins; a second one only logs a warning.
	/// </summary>
	public static CameraInput instance;			// public static singleton instance.
    
    private float m_fTimeToDoubleClick = 0.3f;
	public float CameraMaxZoom = 2.5f;			// Odleglosc kamery od ziemi od strony "górnej" planszy.
	public float DragSensiblity  = 0.8f ;		// Czulosc przewijania mapy.
    private bool m_bCameraFar = true;            // TRUE - Kamera oddalona, false - Kamera przybliżona.
    public float ZoomTime  = 0.1f ;             // Czas wachania przybliżenia kamery.
	public Vector2 TowerMenuSize ;				// Rozmiar menu wyborów potworka, które wchodzi na pole menu.
	#endregion 

	#region zmienne prywatne

    private float m_fLastTimePressed = 0;		// Czas ostatniego kliniecia.
    private float m_fCameraMinZoom;			    // Minimalne odleglosc od ziemi.
    private float m_fMaxDeltaZoom;				// Maksymalna różnica pomiędzy Kamerą oddaloną i przybliżoną.
    private float m_fCurrCameraZoom = 0.0f;	// Obecny zoom na kameże.
    private float m_fDestCameraZoom = 0.0f;	// Docelowy zoom na kameże.
    private Vector3 m_vTmpVec = new Vector3();	// Zmienna tymczasowa.
    private Vector3 m_vLastMouseScreenPos;		// Pozycja w która wskazywała myszka w poprzednim momencie.
    private GameObject m_GOLastTowerPressed;       // GameObject wiezy która została ostatnio kliknięta.
    private bool m_bDragingEnabled = false;     // Czy włączone przesuwanie mapy.
    private Vector3 m_vLeftTopBoundingBox;      // Prawy lewy róg planszy.
    private Vector3 m_vRightBottomBoundingBox;  // Prawy dolny róg planszy.
    private Vector3 m_vDestPos;	                // Docelowa pozycja kamery.
    private float m_fTimerTowerPressed = 0.0f;     // Czas kliknięcia na wieze.
	#endregion
	
	#region Funkcje Monobehavior
	void Awake ()
	{
		if( instance != null )
		{
			Debug.Log("Warning:  Already an instance of a manager.  Should only be one class "
			          + name, this );
		}
		
		instance = this;	
	}

    // Use this for initialization
    void Start()
    {
        // The starting orthographic size is the widest zoom; CameraMaxZoom is the smallest size,
        // so "max zoom" means closest.
        m_fCameraMinZoom = Camera.main.orthographicSize;  
        m_fCurrCameraZoom = m_fCameraMinZoom;
        m_fDestCameraZoom = m_fCurrCameraZoom;
        // Setting the last press one window back makes the very first tap unable to count as a
        // double click.
        m_fLastTimePressed = -m_fTimeToDoubleClick;

        // For example 3.3 minus 2.5 gives 0.8; zero or less means there is no room to zoom.
        m_fMaxDeltaZoom = m_fCameraMinZoom - CameraMaxZoom;

        if (m_fMaxDeltaZoom <= 0.0f)
        {
            Debug.LogError("Kamera ma zerowy zoom");
        }


        m_vLeftTopBoundingBox = Level.instance.LeftTopScreenBound;
        m_vRightBottomBoundingBox = Level.instance.RightBottomScreenBound;

        m_vDestPos = Camera.main.transform.position;

    }

    // Update is called once per frame
    void Update()
    {
        // While paused or at game end the double-click memory is cleared, so a tap before and
        // after cannot pair up.
        if(LogicManager.speedUp == 0 || Level.instance.StageState == Level.EGameState.END_GAME)
        {
            m_fLastTimePressed = -m_fTimeToDoubleClick;
        }

        bool bRestricted = false;

        //Zmien zoom kamery
        if (Mathf.Abs(m_fCurrCameraZoom - m_fDestCameraZoom) > 0.01f)
        {
            // Moves 10% of the remaining gap each frame and stops within 0.01, so speed depends on
            // frame rate.
            m_fCurrCameraZoom = Mathf.Lerp(m_fCurrCameraZoom, m_fDestCameraZoom, 0.1f);
            Camera.main.orthographicSize = m_fCurrCameraZoom;
            bRestricted = true;
        }

        m_vTmpVec = Camera.main.transform.position;
        if (Mathf.Abs(m_vDestPos.x - m_vTmpVec.x) > 0.01f || Mathf.Abs(m_vDestPos.z - m_vTmpVec.z) > 0.01f)
        {
            // Only x and z are eased, 15% of the gap per frame; height stays as set.
            m_vTmpVec.x = Mathf.Lerp(m_vTmpVec.x, m_vDestPos.x, 0.15f);
            m_vTmpVec.z = Mathf.Lerp(m_vTmpVec.z, m_vDestPos.z, 0.15f);
            Camera.main.transform.position = m_vTmpVec;

            bRestricted = true;
        }
  
        // sprawdzanie ograniczen pozycji kamery
        if (bRestricted)
        {
            // Bounds are re-checked only on frames where zoom or position changed.
            CheckCameraPosRestrictions();
        }

    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (GameplayInput.instance.MouseInputLocked)
        {
            return;
        }

        if (LogicManager.speedUp == 0 || Level.instance.StageState != Level.EGameState.MODE_NORMAL)
        { 
            m_fTimerTowerPressed = 0.0f;
            m_bDragingEnabled = false;
            if (Input.GetMouseButtonDown(0))
            {
                // Called only so GUI buttons still react while the map is locked; the result is
                // ignored.
                GUICamera.instance.IsGuiButtonPressed();
            }
            return;
        }
        

        // Puszczenie myszy/palca zatrzymuje przesuwanie
        if (Input.GetMouseButtonUp(0))
        {
            m_bDragingEnabled = false;
            m_fTimerTowerPressed = 0.0f;
        }
        // The GUI check runs only on press frames and wins over the map, so a button press never
        // starts a drag.
        if (Input.GetMouseButtonDown(0) && !GUICamera.instance.IsGuiButtonPressed())
        {
            // check if hit tower or coin
            m_bDragingEnabled = CheckRayHit(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0) && m_bDragingEnabled)
        {
            // Przesuwanie planszy
            if (!m_GOLastTowerPressed && !Level.instance.IsDragingTower())
            {
                DragCamera();
                m_vTmpVec = Camera.main.transform.position;
                // Clamps the target, not the shown camera: it moves the camera to the target,
                // clamps it, stores the result, then restores the camera for Update to ease
                // toward.
                Camera.main.transform.position = m_vDestPos;
                CheckCameraPosRestrictions();
                m_vDestPos = Camera.main.transform.position;
                Camera.main.transform.position = m_vTmpVec;
            }
            else if (m_GOLastTowerPressed && m_fTimerTowerPressed < 0.1f)
            {
                m_fTimerTowerPressed += Time.deltaTime;
                if (m_fTimerTowerPressed >= 0.1f)
                {
                    m_GOLastTowerPressed.GetComponent<Tower>().OnClick();
                }
            }

        }

        // Zapamiętanie pozycji kliniecia
        m_vLastMouseScreenPos = Input.mousePosition;
    }
    #endregion

    #region Funkcje publiczne

    #region Dwu-palcowy zoom
    /// <summary>
    /// A positive delta widens the view toward the farthest setting; the target size is kept
    /// between CameraMaxZoom and the starting size.
    /// </summary>
    void  Update2FingerZoom(float delta)
    {
		m_fDestCameraZoom += delta;
		m_fDestCameraZoom = Mathf.Clamp(m_fDestCameraZoom , CameraMaxZoom, m_fCameraMinZoom);

        //jeżeli jest kamera przybliżona to rozsuwamy palce, czyli oddalamy od siebie
        if (delta > 0)
        {
            m_bCameraFar = false;
        }
        else if (delta < 0) 
        {
            m_bCameraFar = true;
        }
    }
    #endregion
    #endregion

    #region Funkcje prywatne

    /*! \brief Sprawdza czy pole widzenia kamery nie wychodzi poza plansze, jeżeli wychodzi to koryguje jej pozycję. */
    void CheckCameraPosRestrictions()
    {
        // Viewport (0,0) and (1,1) are the bottom-left and top-right view corners; y is dropped so
        // only the ground plane is compared.
        Vector3 screenLeftTop = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, camera.farClipPlane));
        Vector3 screenRightBottom = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, camera.farClipPlane));
        screenLeftTop.y = 0;
        screenRightBottom.y = 0;

        Vector3 deltaCameraPos = new Vector3();

        // Pushes back by the overshoot on each axis; the far-side checks add to it, so a view
        // larger than the board lands between both corrections.
        if (screenLeftTop.x < m_vRightBottomBoundingBox.x)
        {
            float fDelta = m_vRightBottomBoundingBox.x - screenLeftTop.x;
            deltaCameraPos.x = fDelta;
        }

        if (screenLeftTop.z < m_vRightBottomBoundingBox.z)
        {
            float fDelta = m_vRightBottomBoundingBox.z - screenLeftTop.z;
            deltaCameraPos.z = fDelta;
        }

        if (screenRightBottom.x > m_vLeftTopBoundingBox.x)
        {
            float fDelta = m_vLeftTopBoundingBox.x - screenRightBottom.x;
            deltaCameraPos.x += fDelta;
        }
        if (screenRightBottom.z > m_vLeftTopBoundingBox.z)
        {
            float fDelta = m_vLeftTopBoundingBox.z - screenRightBottom.z;
            deltaCameraPos.z += fDelta;
        }
        Camera.main.transform.position += deltaCameraPos;
    }

    /*! \brief Przesuwa kamere, zgodnie z ustalona sygnaturą, jak proporcjonalna jest zmiana w screen space do word space. */
    void DragCamera()
    {
        //oblicz wzgledna zmiane pozycji kliknięcia myszki 
        Vector3 lastScreenPos = Camera.main.ScreenToWorldPoint(m_vLastMouseScreenPos);
        Vector3 screenPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // World-space delta, so the pan follows the finger at any zoom; height is dropped.
        Vector3 deltaScreenPos = screenPos - lastScreenPos;
        deltaScreenPos.y = 0;


        // w zalezności od czułości scrolling ma być szybszy lub wolniejszy
        deltaScreenPos *= DragSensiblity;

        // Subtracted so the map moves with the finger, like dragging paper.
        m_vDestPos -= deltaScreenPos;
    }

    /*! \brief Sprawdza czy użytkownik trafił w obiekt. 
     * 
     * <param name="vTouchPos">Pozycja kliknięcia, używana jako pozycja z jakiej będzie wystrzelony raycast.</param>*/
    bool CheckRayHit(Vector3 vTouchPos)
    {
        // Codes used: 0 board only, 1 coin or gem, 2 tower.
        int iWhatObjectWasTouched = 0;	//0- tylko plansza, 1 - cos innego

        Ray rCast = Camera.main.ScreenPointToRay(new Vector3(vTouchPos.x, vTouchPos.y, 0.0f));

        RaycastHit[] hitList;
		hitList = Physics.RaycastAll(rCast);

        for (int i = 0; i < hitList.Length; ++i)
        {
            RaycastHit rHit = hitList[i];

            // najwyzszy priorytet coins i gems
            if (rHit.collider.gameObject.tag == "Coin" || rHit.collider.gameObject.tag == "Gem")
            {
                rHit.collider.gameObject.SendMessage("EvMouseLBClick", rHit.point);
                iWhatObjectWasTouched = 1;	//cos innego
            }
        }

        // drugi priorytet towers
        if (iWhatObjectWasTouched == 0)
        {
            for (int i = 0; i < hitList.Length; ++i)
            {
                RaycastHit rHit = hitList[i];

                // If several towers are hit, the last one in the hit list stays selected.
                if (rHit.collider.gameObject.tag == "Tower")
                {
                    iWhatObjectWasTouched = 2;	//tower
                    UnselectTower();
                    m_GOLastTowerPressed = rHit.collider.gameObject;

                }
            }
        }

        // Touching coins or empty board clears any tower selection and hides its menu.
        if (iWhatObjectWasTouched != 2)
        {
            UnselectTower();
        }
        // Jezeli dotknoleś planszy to zwróć true, w przeciwnym wypadku -false;
        if (iWhatObjectWasTouched == 0 || iWhatObjectWasTouched == 2)
        {
            return true;
        }
        return false;
    }

    private void UnselectTower()
    {
        if (m_GOLastTowerPressed)
        {
            GUIMenuTowerSelect.instance.HideMenu();
            m_GOLastTowerPressed = null;
        }

    }

    /*!Bool mówiący czy wystąpił dwuklik, dodatkowo sprawdza na jakiej podstawie istnieje możliwość wystąpienia zdarzenia. */
    bool CheckDoubleClick()
    {
        // A second press within 0.3 s counts; it then resets so a third press starts a new pair.
        if (Time.time - m_fLastTimePressed < m_fTimeToDoubleClick)
        {
            onDoubleClick();
            return true;
        }
        m_fLastTimePressed = Time.time;
        return false;
    }

    /*!Funkcja wywoływana w wyniku wystąpienia dwuklika. */
    void onDoubleClick()
    {
        m_fLastTimePressed = -m_fTimeToDoubleClick;
        m_vDestPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0.0f));
        m_vDestPos.y = 0.0f;

        // Toggles between the two extreme zooms and centres on the tap point.
        if (m_bCameraFar)
        {
            m_fDestCameraZoom = CameraMaxZoom;
        }
        else
        {
            m_fDestCameraZoom = m_fCameraMinZoom;
        }
        m_bCameraFar = !m_bCameraFar;
    }

    #endregion
	
	public void onClickTower(Tower tower)
	{
		Vector3 pos = new Vector3();
		Vector3 offset = new Vector3();
		pos = Camera.main.WorldToScreenPoint(tower.gameObject.transform.position);
		
		// Offsets are the screen pixels by which the tower sits inside a TowerMenuSize margin from
		// an edge.
		if(pos.x > Screen.width-TowerMenuSize.x)
		{
			offset.x = pos.x - (Screen.width-TowerMenuSize.x);
		}
		else if(pos.x < TowerMenuSize.x)
		{
			offset.x = pos.x - (TowerMenuSize.x);
		}
		
		if(pos.y > Screen.height-TowerMenuSize.y)
		{
			offset.y = pos.y - (Screen.height-TowerMenuSize.y);
		}
		else if(pos.y < TowerMenuSize.y)
		{
			offset.y = pos.y - (TowerMenuSize.y);
		}
	
		pos.x = Screen.width/2.0f+offset.x;
		pos.y = Screen.height/2.0f+offset.y;
			
		// The result is kept only in a local and nothing is moved.
		pos = Camera.main.ScreenToWorldPoint(pos);
	}
}
