using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The component menu path differs from the class name GameplayInput.
/// </summary>
[AddComponentMenu("Scripts/Inne/CameraInput")]
public class GameplayInput : MonoBehaviour
{

	public static GameplayInput instance;
	private GameObject m_GOLastTowerPressed;

	/// <summary>
	/// Static, so the lock applies to the static mouse helpers whichever instance set it.
	/// </summary>
	private static bool m_bIsActive = true;
	public static bool IsActive
	{
		get { return m_bIsActive; }
		set { m_bIsActive = value; }
	}

	public static bool GetMouseButtonDown(int nIndex)
	{
		return m_bIsActive && Input.GetMouseButtonDown(nIndex);
	}

    public static bool GetMouseButton(int nIndex)
    {
        return m_bIsActive && Input.GetMouseButton(nIndex);
    }

    public static bool GetMouseButtonUp(int nIndex)
    {
        return m_bIsActive && Input.GetMouseButtonUp(nIndex);
    }
	
	private bool m_bMouseInputLocked;
	public bool MouseInputLocked
	{
		get { return m_bMouseInputLocked; }
		set { m_bMouseInputLocked = value; }
	}
	
	public const float TIME_TO_SHOW_TOWER_MENU = 0.2f;          
	private bool KILL_MONSTERS_BY_PRESS = false;


	void Awake()
	{
		if(instance != null)
		{
			Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
		}
		instance = this;
		
		// The subscriptions are removed in OnDestroy so that the static events do not call a
		// destroyed component.
		GameInput.EventTouchDown += EvTouchDown;
		GameInput.EventTouchPressed += EvTouchPressed;
		GameInput.EventBtnBackPressed += EvBtnBackPressed;
	}
	
	void OnDestroy()
	{
		GameInput.EventTouchDown -= EvTouchDown;
		GameInput.EventTouchPressed -= EvTouchPressed;
		GameInput.EventBtnBackPressed -= EvBtnBackPressed;
	}

	// Sprawdzamy czy jest wykrycie z monetą lub klejnotem - zabieramy te obiekty, robimy return true;	
	private bool CheckRayHitCoinsGems(Ray coRay)
	{
		if(Level.instance.StageState == Level.EGameState.MODE_NORMAL ||
			Level.instance.StageState == Level.EGameState.END_GAME)
		{
			// Layer mask 8192 is bit 13, so only colliders on layer 13 are hit. Every hit object
			// is sent the click, so overlapping coins are all picked up by one tap.
			RaycastHit[] tHitsGems = Physics.RaycastAll(coRay, float.PositiveInfinity, 8192);
			
			for(int i=0; i<tHitsGems.Length; ++i)
			{
				tHitsGems[i].collider.gameObject.SendMessage( "EvMouseLBClick", tHitsGems[i].point );
			}
			
			// Jesli jest jakikolwiek przedmiot, to odpalamy waiter na stworki - nie pozwalamy podarowac
			// stworkom stanu hit na dotkniety obiekt
			if(tHitsGems.Length > 0)
			{
				// Any pickup consumes the tap, so a touch that collects a coin never also reaches
				// buttons or towers.
				return true;
			}

			return false;
		}
		return false;
	}

	private bool CheckRayHitTowers(Ray coRay)
	{
		// Sprawdzamy, czy klawisz myszki zostal wcisniety - jesli tak, wykonujemy odpowiednie akcje.
		
		//------------------------- sprawdzanie czy truchamimy brainowa baze -----------------//
		
		// pobieramy wszystkie hity w promien myszki
		RaycastHit[] tHits = Physics.RaycastAll(coRay, float.PositiveInfinity, 16384);
		
		bool bFoundObj = false;
		bool bFoundTower = false;
		
		for(int i=0; i<tHits.Length; ++i)
		{
			if(tHits[i].collider.gameObject.tag == "BrainTower")
			{
				tHits[i].collider.gameObject.SendMessage( "EvMouseLBClick", tHits[i].point );
				
				bFoundObj = true;
			}
		}

		// nie klikneliscmy w brainowa baze
		if(bFoundObj == false)
		{
			if(tHits.Length == 0)
			{
				UnselectTower();
			}
			
			GUIMenuTowerBrain.instance.HideMenu();
			
			// teraz sprawdzamy, czy trafilismy w jakas instancje towera
			foreach(RaycastHit hit in tHits)
			{
				// Every non-BrainTower hit on this layer is assumed to carry a Tower component; a
				// hit without one makes tower null.
				Tower tower = hit.collider.gameObject.GetComponent<Tower>();			
				
				if(tower.CanBePressed && GUIMenuTowerSelect.instance.IsOverTower(tower)==false)
				{
					bFoundTower = true;
					UnselectTower();
					// When several towers lie under the ray, the last one that passes the check
					// becomes the selection.
					m_GOLastTowerPressed = hit.collider.gameObject;
				}
			}
			// Also true when the tap landed on no new tower but one stayed selected, so a tower
			// that is still selected gets OnClick again.
			if(m_GOLastTowerPressed != null)
			{
				m_GOLastTowerPressed.GetComponent<Tower>().OnClick();
				bFoundTower = true;
			}
		}
		else
		{
			UnselectTower();
		}
		
		// znaleezlismy obiekt, albo w brainowy tower, albo w tower, więc podaemy wynik
		if(bFoundTower || bFoundObj)
		{
			return true;
		}
		else
		{
			UnselectTower();
		}

			
		
		return false;
	}

	bool CheckHitMonster(Vector3 vTouchPos)
	{
		// wersja debug: każde klikniecie na ekran mysza zabiera nam życie 100 hp
		if(KILL_MONSTERS_BY_PRESS)
		{
			// wersja debugowa: mozemy zniszczyc monstery w jakims zakresie zaznaczania
			// normal version:  niszczenie monsterow przez graczy jest wylaczone!!! :)
			Debug.LogWarning("DO USUNIECIA W KONCOWEJ WERSJI");
			List<MonsterManager.CMonsterDistPair> tCOMonsterSimpleObjs = new List<MonsterManager.CMonsterDistPair>();
			Vector3 vTouchPosOnMap = Camera.main.ScreenToWorldPoint(vTouchPos);
			vTouchPosOnMap.y = 0.0f;
			
			MonsterManager.instance.GetMonstersInRangeSorted(ref tCOMonsterSimpleObjs, vTouchPosOnMap, 0.1f);
			
			if(tCOMonsterSimpleObjs.Count > 0)
			{	
				MonsterManager.CMonsterDistPair pair = tCOMonsterSimpleObjs[0];
				pair.m_COObj.Hit(100.0f);
			}
		}
		// Always returns true, whether or not the debug kill branch runs.
		return true;
	}


	private void UnselectTower()
	{
		if(m_GOLastTowerPressed)
		{
			GUIMenuTowerSelect.instance.HideMenu();
			m_GOLastTowerPressed = null;
		}
	}

	void OnDrawGizmos()
	{

	}
	
	private void EmitFxFingerPressed(Vector3 vScreenPos)
	{
		Vector3 vPosInWorldSpace = Camera.main.ScreenToWorldPoint(vScreenPos);
		// The effect is placed on a fixed plane at y = 1 whatever the camera depth of the touch.
		vPosInWorldSpace.y = 1.0f;
		FxManager.instance.EmitFx(FxManager.EFxId.FINGER_COLL_COINS, vPosInWorldSpace);
	}

	void EvTouchDown(int nTouchID)
	{
		//> m_bMouseInputLocked - gorna flaga ustawiana w misjach, dzieki ktorej nie mozemy wykonywac
		//	klikniec, w stylu kliknecia na menu typu 'upgrade tower' albo 'options'
		if(m_bMouseInputLocked)
			return;
			
		// Outside normal play, such as pause or end of game, taps only collect coins or reach the
		// GUI; towers are never hit-tested.
		if(Level.instance.StageState != Level.EGameState.MODE_NORMAL)
		{
			Ray touchRay = Camera.main.ScreenPointToRay(GameInput.GetPosition(nTouchID));
			
			if(!CheckRayHitCoinsGems(touchRay)) // nie uzyskalismy monety na ekranie - sprawdzamy dalej
			{
				GUICamera.instance.EvMouseLBBtnPressed(nTouchID);		// wyciagamy menu z buttonami pauzy, start itd.
			}
		}
		else if(Level.instance.StageState != Level.EGameState.PREPARE_GAME && !Level.instance.IsDragingTower())
		{
			Ray touchRay = Camera.main.ScreenPointToRay(GameInput.GetPosition(nTouchID));
			
			// jesli nic nie znajdzie, to potem bedziemy prowadzic kolizje z innymi obiektami
			if(!CheckRayHitCoinsGems(touchRay))
			{
				// gorny metoda szybko sprawdza, czy trafill w gui menu button
				// bez tej metody - moglibysmy kliknac na przycisk, a trafilibysmy w tower pod nim - st¹d ten chwyt.
				if(!GUICamera.instance.EvMouseLBBtnPressed(nTouchID))
				{
					CheckRayHitTowers(touchRay);
				}
			}
			else
			{
				UnselectTower();
			}
			
		}
	}
	
	void EvTouchUp(int nTouchID)
	{
	}
	
	void EvTouchPressed(int nTouchID)
	{
		if(m_bMouseInputLocked)
			return;

		if(Level.instance.StageState != Level.EGameState.MODE_NORMAL)
		{
			Vector3 vScreenPos = GameInput.GetPosition(nTouchID);
			Ray touchRay = Camera.main.ScreenPointToRay(vScreenPos);
			CheckRayHitCoinsGems(touchRay);
			
			EmitFxFingerPressed(vScreenPos);
		}
		else if(Level.instance.StageState != Level.EGameState.PREPARE_GAME && !Level.instance.IsDragingTower() &&
			!m_GOLastTowerPressed) // prepare game jest wtedy, gdy mapa jest obracana - po czym mogą zostać wyblokowane wszystkie funkcje zwiazane z inputem
		{
			Vector3 vScreenPos = GameInput.GetPosition(nTouchID);
			Ray touchRay = Camera.main.ScreenPointToRay(vScreenPos);
			CheckRayHitCoinsGems(touchRay);
			
			EmitFxFingerPressed(vScreenPos);
		}
	}
	
	void EvBtnBackPressed()
	{
		if(m_bMouseInputLocked)
			return;
		
		// - menu is on the top
		if(Level.instance.StageState == Level.EGameState.MODE_NORMAL ||
			Level.instance.StageState == Level.EGameState.PAUSE)
		{
			GUICamera.instance.SimulateBackPressed();
		}
	}
	
}
