using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUICamera")]
public class GUICamera : MonoBehaviour
{
    public const int ICON_SIZE = 50;
    public const int ICON_HALF_SIZE = 25;
    public const int ICON_OFFSET_FROM_RIGHT = 10;
    
    public static GUICamera instance;
    
    public GameObject 	        _TowerIcons;
    public Camera 		        _GUICamera;
    public DialogPauseMenu      _GODialogPause;
    public GameObject 	        _GODialogEndGame;
    public DialogEndGame        _CODialogEndGame;
    public DialogTutorial	    _GODialogTutorial;
    public DialogGeneral	    _CODialogGeneral;
    public DialogConfirm	    _CODialogConfirm;
    public GameObject           _GOBtnPause;
    public DialogManager 	    _DialogManager;
    public GUIButtonPlay        _BtnSpeedUp;
    public GUIButtonFastForward _BtnFastForward;
    public GUIButtonPause       _BtnPause;
    public DialogTimer          _CODialogTimer;
    public DialogFadeInOut      _Darken;
    public GUIButtonNewMonster  _ButtonNewEnemy;
    
    private TowerIconManager 	m_COIconManager = new TowerIconManager();
    private bool                m_bLoadingStage = false;
    private bool                m_bLockAllGUI = false;
    
    private Vector3 		    m_vRTScreenWorldPos;
    private Vector3 		    m_vLBScreenWorldPos;
    
    private GameObject          m_GOTextMoney;
    private AsyncOperation      m_AsyncOperation;
    
    public Camera COGUICamera
    {
        get
        {
            return _GUICamera;
        }
    }
    public Vector3 RTWordToScreenPos
    {
        get
        {
            return m_vRTScreenWorldPos;
        }
    }
    
    public Vector3 LBWordToScreenPos
    {
        get
        {
            return m_vLBScreenWorldPos;
        }
    }
    
    public bool LockAllGUI
    {
        set
        {
            m_bLockAllGUI = value;
        }
        get
        {
            return m_bLockAllGUI;
        }
    }
    
    public bool LockBtnSpeedUp
    {
        set
        {
            _BtnSpeedUp.Locked = value;
        }
        get
        {
            return _BtnSpeedUp.Locked;
        }
    }
    
    public bool LockBtnPause
    {
        set
        {
            _BtnPause.Locked = value;
        }
        get
        {
            return _BtnPause.Locked;
        }
    }
    
    public bool LockTowers
    {
        set
        {
            m_COIconManager.LockTowers = value;
        }
    }
    
    void Awake()
    {
        if (instance != null)
            Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + this.name, this);
        instance = this;
        
        _GODialogEndGame.SetActive(false); 
        
        // The screen corners are converted once; the icon row layout depends on the top-right
        // value and does not follow a later resolution change.
        m_vRTScreenWorldPos = _GUICamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        m_vLBScreenWorldPos = _GUICamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
        
        // With no level present yet, the stage scene is loaded additively and Update polls it;
        // otherwise Start builds the GUI at once.
        if(!Level.instance)
        {
            m_bLoadingStage = true;
            // A downloaded stage's scene comes from its bundle first; EvSceneDidLoad then runs the
            // additive load and switches Update back on.
            if (PlayerPrefsWrapper.GetIntSecure("DownloadStage", 0) == 1)
            {
                enabled = false;
                StartCoroutine(AssetBundleLoader.LoadScene(PlayerPrefsWrapper.GetStringSecure("LoadingStageName", string.Empty), PlayerPrefsWrapper.GetStringSecure("DownloadURL", string.Empty), 1, EvSceneDidLoad, EvSceneFailLoad));
            }
            else
            {
            // The stage name comes from saved preferences; an empty name starts a load with no
            // valid scene.
            m_AsyncOperation = Application.LoadLevelAdditiveAsync(PlayerPrefsWrapper.GetStringSecure("LoadingStageName", string.Empty));
            TSingleton<GUILoadingScreen2>.singleton.LoadingProgress = 0.2f;
            }
        }
        // Icons must be registered before InitGuiForStage, which looks them up by tower prefab.
        m_COIconManager.InitAllIcons (_TowerIcons);
        
        GUILoadingScreen2.EvEndFadeOut += EvFadeOutEnd;
        DialogPauseMenu.EventBtnResumePressed += new DialogPauseMenu.delegateButtonPressed(EvDlgPauseBtnResumePressed);
        DialogPauseMenu.EventBtnRestartPressed += new DialogPauseMenu.delegateButtonPressed(EvDlgPauseBtnRestartPressed);
        DialogPauseMenu.EventBtnQuitPressed += new DialogPauseMenu.delegateButtonPressed(EvDlgPauseBtnQuitPressed);
        DialogEndGame.EventBtnRestartPressed += new DialogEndGame.delegateVoid(EvDlgSummaryBtnRestartPressed);
    }
    void Start()
    {
        TSingleton<GUILoadingScreen2>.singleton.SetVisible();
        if (!m_bLoadingStage)
        {
            StartCoroutine(InitGuiForStage());
            
            // Update is only needed to poll a pending load, so it is switched off once the GUI is
            // being built.
            enabled = false; 
        }
    }
    
    void Update()
    {
        if (m_bLoadingStage)
        {
            if (!m_AsyncOperation.isDone)
            {
                // The bar creeps 0.05 per frame but stays below 1.0; only InitGuiForStage sets it
                // to full.
                if (TSingleton<GUILoadingScreen2>.singleton.LoadingProgress + 0.05f < 1.0f)
                    TSingleton<GUILoadingScreen2>.singleton.LoadingProgress += 0.05f;
            }
            else
            {
                StartCoroutine(InitGuiForStage());
                
                enabled = false;
            }
        }
        else
        {
            enabled = false; 
        }
    }
    
    void OnDrawGizmos()
    {
        Gizmos.DrawLine(transform.position + new Vector3(-160, -240, 0), transform.position + new Vector3(-160, 240, 0));
        Gizmos.DrawLine(transform.position + new Vector3(-160, -240, 0), transform.position + new Vector3(160, -240, 0));
        Gizmos.DrawLine(transform.position + new Vector3(160, 240, 0), transform.position + new Vector3(160, -240, 0));
        Gizmos.DrawLine(transform.position + new Vector3(160, 240, 0), transform.position + new Vector3(-160, 240, 0));
    }
    public IEnumerator InitGuiForStage()
    {
        for(int i = 0; i < Level.instance.m_tAvailableTowers.Length; ++i)
        {
            m_COIconManager.AddBasicIcon(Level.instance.m_tAvailableTowers[i]);
        }
        m_COIconManager.InitIconsPos();
        HideEndGameMenu();
        ShowPauseMenu(false);
        
        GUIMenuTowerBrain.instance.InitMenu();
        int nIsGameSaved = PlayerPrefsWrapper.GetIntSecure("IsSaveGame", 0);
        if (nIsGameSaved == 1)
        {
            // A saved game is restored only once the level reports it can load; the coroutine
            // waits a frame at a time until then.
            while (!Level.instance.CanLoadGame())
                yield return null;
            Level.instance.LoadGame();
        }
        TSingleton<GUILoadingScreen2>.singleton.LoadingProgress = 1.0f;
        TSingleton<GUILoadingScreen2>.singleton.ActivateFadeOut();
        yield return null;
    }
    public bool IsGuiButtonPressed()
    {
        // Any input counts as consumed while the loading screen is enabled, so gameplay ignores
        // taps under it.
        if (TSingleton<GUILoadingScreen2>.singleton.enabled)
            return true;
        
        for(int i = 0; i < Input.touchCount; ++i) 
        {
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                if(CheckRayHit(Input.touches[i].fingerId))
                    return true;
            }
        }
        // Mouse input is checked only with no touches, so on devices a tap is not handled twice.
        if (Input.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0))
                return CheckRayHit(0);
        }
        return false;
    }
    public void ShowPauseMenu(bool bVisible)
    {
        if (bVisible)
        {
            _DialogManager.ShowDialog(_GODialogPause.name);
            _GOBtnPause.SendMessage("HideButton");
        }
        else
        {
            _DialogManager.HideDialog(_GODialogPause.name);
            _GOBtnPause.SendMessage("ShowButton");
        }
        _Darken.Visible = bVisible;
    }
    public void ShowDialogTutorial(bool bVisible, MenuHelp.EUnlockHelp eEventId)
    {
        if (bVisible)
        {
            _DialogManager.ShowDialog(_GODialogTutorial.name);
            _GODialogTutorial.SetTutorialVisible(eEventId, bVisible);
        }
        else
        {
            _DialogManager.HideDialog(_GODialogTutorial.name);
        }
    }
    public void ShowDialogTimer(bool bVisible)
    {
        if (bVisible)
        {
            _DialogManager.ShowDialog(_CODialogTimer.name);
        }
        else
        {
            _DialogManager.HideDialog(_CODialogTimer.name);
        }
    }
    public void ShowButtonNewEnemy(bool bVisible, MenuHelp.EUnlockHelp eID)
    {
        _ButtonNewEnemy.UnlockID = eID;
        _ButtonNewEnemy.Visible = bVisible;
    }
    public void ShowDialogConfirm(bool bVisible, DialogConfirm.EType eType)
    {
        if (bVisible)
        {
            _DialogManager.ShowDialog(_CODialogConfirm.name);
            _CODialogConfirm.InitText(eType);
        }
        else
        {
            _DialogManager.HideDialog(_CODialogConfirm.name);
        }
    }
    public void SetTutorialVisible(MenuHelp.EUnlockHelp eEventId, bool bVisible)
    {
        _GODialogTutorial.SetTutorialVisible(eEventId, bVisible);
    }
    public bool IsPauseMenuVisible()
    {
        return _GODialogPause.Visible;
    }
    public bool IsDialogConfirmVisible()
    {
        return _CODialogConfirm.Visible;
    }
    public void ShowEndGameMenu()
    {
        _DialogManager.ShowDialog(_GODialogEndGame.name);
        _Darken.Visible = true;
    }
    public void HideEndGameMenu()
    {
        _DialogManager.HideDialog(_GODialogEndGame.name);
        _GOBtnPause.SendMessage("ShowButton");
        _Darken.Visible = false;
    }
    public void ShowDialogGeneral(bool bVisible, string strText, DialogGeneral.EMessageType eMsgType)
    {
        // The text is treated as a localization key and translated before display, also when
        // hiding.
        strText = TSingleton<LocalizationManager>.singleton.GetText(strText);
        if (bVisible)
        {
            _DialogManager.ShowDialog(_CODialogGeneral.name);
            _CODialogGeneral.SetText(strText, eMsgType);
        }
        else
        {
            _CODialogGeneral.SetText(strText, eMsgType);
            _DialogManager.HideDialog(_CODialogGeneral.name);
        }
    }
    public void ShowDialogGeneral(bool bVisible, string strText, DialogGeneral.EMessageType eMsgType, int nValue)
    {
        // The translated text must contain a {0} placeholder for nValue; a malformed format string
        // makes Format throw.
        strText = string.Format(TSingleton<LocalizationManager>.singleton.GetText(strText), nValue);
        if (bVisible)
        {
            _DialogManager.ShowDialog(_CODialogGeneral.name);
            _CODialogGeneral.SetText(strText, eMsgType);
        }
        else
        {
            _CODialogGeneral.SetText(strText, eMsgType);
            _DialogManager.HideDialog(_CODialogGeneral.name);
        }
    }
    public void HideDialogGeneral()
    {
        // Passes the current shown text back through ShowDialogGeneral, so it is looked up as a
        // key again.
        ShowDialogGeneral(false, _CODialogGeneral.GetText(), DialogGeneral.EMessageType.NONE);
    }

    public bool IsEndGameMenuVisible()
    {
        return _CODialogEndGame.IsVisible;
    }
    
    public void SaveGame()
    {
        m_COIconManager.Save();
    }

    public void SimulateBackPressed()
    {
        if (_GODialogPause.Visible)
            _GODialogPause.EvButtonResume();
        else
        if (!_CODialogGeneral.EvBtnBackPressed())
            _BtnPause.EvClick();
    }
    public void Load()
    {
        m_COIconManager.Load();
    }
    
    public GameObject GetTowerPrefab(string strTowerName)
    {
        return m_COIconManager.GetTowerPrefab(strTowerName);
    }
    
    bool CheckRayHit(int nTouchID)
    {
        Vector3 vPos = GameInput.GetPosition(nTouchID);
        // Open dialogs get the tap first; the scene buttons are raycast only when no dialog
        // consumed it.
        if(_DialogManager.NumOpenedDialogs == 0 || !_DialogManager.EvMouseButtonDown(0, vPos))
        {
            // Index 1 of all cameras is assumed to be the one that renders the GUI buttons.
            Ray ray = Camera.allCameras[1].ScreenPointToRay(new Vector3(vPos.x, vPos.y, 0));
            // 256 is a mask for layer 8 alone; buttons on other layers are never hit.
            RaycastHit[] tRaycastHit = Physics.RaycastAll(ray, float.PositiveInfinity, 256);
            bool bFound = false;
            foreach(RaycastHit rayHit in tRaycastHit)
            {
                if(rayHit.collider.gameObject.activeSelf && rayHit.collider.gameObject.tag == "GUIButton")
                {
                    // Every active button under the ray receives the click, not just the nearest.
                    rayHit.collider.gameObject.SendMessage("EvClick", nTouchID);
                    bFound = true;
                }
            }
            return bFound;
        }
        else
            return true;
    }
    void EvSceneDidLoad(AssetBundle coBundle, string strName)
    {
        // Once the bundle scene is ready, the same additive load as in Awake runs and Update is
        // enabled to poll it.
        m_AsyncOperation = Application.LoadLevelAdditiveAsync(PlayerPrefsWrapper.GetStringSecure("LoadingStageName", string.Empty));
        TSingleton<GUILoadingScreen2>.singleton.LoadingProgress = 0.2f;
        enabled = true;
    }
    
    void EvSceneFailLoad(string strError)
    {
        TSingleton<GUILoadingScreen2>.singleton.EnableError(strError);
    }

    void EvBundleDidLoad(AssetBundle coBundle, string strName)
    {
        StartCoroutine
        (
            AssetBundleLoader.LoadScene
            (
                PlayerPrefsWrapper.GetStringSecure("LoadingStageName", string.Empty), 
                PlayerPrefsWrapper.GetStringSecure("DownloadURL", string.Empty), 
                1,
                EvSceneDidLoad,
                EvSceneFailLoad
            )
        );
    }
    
    void EvBundleFailLoad(string strError)
    {
        TSingleton<GUILoadingScreen2>.singleton.EnableError(strError);
    }
    
    public void EvDlgPauseBtnResumePressed()
    {
        ShowPauseMenu(false);
    }
    
    public void EvDlgPauseBtnRestartPressed()
    {
        ShowPauseMenu(false);
        EvRestartStage();
    }
    
    public void EvDlgSummaryBtnRestartPressed()
    {
        HideEndGameMenu();
        EvRestartStage();
    }
    public void EvDlgPauseBtnQuitPressed()
    {
        HideEndGameMenu();
        // Clears the saved-game flag so the next stage load starts fresh instead of restoring.
        PlayerPrefsWrapper.SetIntSecure("IsSaveGame", 0);
        PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "Planeta");
        TSingleton<GUILoadingScreen2>.singleton.ActivateFadeIn();
    }
    
    void EvFadeOutEnd()
    {
        Level.instance.EvLoadingScreenFadeOutEnd();
    }
    public bool EvMouseLBBtnPressed(int nTouchID)
    {
        if (m_bLockAllGUI)
            return false;
        return CheckRayHit(nTouchID);
    }
    
    public void EvRestartStage()
    {
        m_COIconManager.Restart();
        
        // Stage state is only reset when a tower brain exists; the icon row is reset regardless.
        if (TowerBrain.instance != null)
        {
            GUIMenuTowerBrain.instance.HideMenu();
            GUIMenuTowerBrain.instance.Restart();
            TowerBrain.instance.RestartStage();
        }
    }
    
    public void UnlockTower(GameObject goTower)
    {
        m_COIconManager.EnableIcon(goTower);
    }
    
    public void LockTower(GameObject goTower, bool bLock)
    {
        m_COIconManager.LockTower(goTower, bLock);
    }
    
    public void BounceTower(GameObject goTower, bool bBounce)
    {
        m_COIconManager.BounceTower(goTower, bBounce);
    }
    
    public void EvBuyTowerDropCoin()
    {
        // The drop-coin tower icon is hidden once bought and shown again when sold, so only one
        // can exist.
        m_COIconManager.DisableIcon("Tower Drop Coins");
    }
    
    public void EvSellTowerDropCoin()
    {
        m_COIconManager.EnableIcon("Tower Drop Coins");
    }
    public List<GUITowerButton> GetActiveTowers()
    {
        return m_COIconManager.GetActiveTowers();
    }
    public GameObject GetActiveTower(string strTowerName)
    {
        return m_COIconManager.GetActiveTower(strTowerName);
    }
    
    void OnDestroy()
    {
        GUILoadingScreen2.EvEndFadeOut -= EvFadeOutEnd;
        // Unsubscribing matches Awake; the static events would otherwise keep calling into a
        // destroyed object.
        DialogPauseMenu.EventBtnResumePressed -= new DialogPauseMenu.delegateButtonPressed(EvDlgPauseBtnResumePressed);
        DialogPauseMenu.EventBtnRestartPressed -= new DialogPauseMenu.delegateButtonPressed(EvDlgPauseBtnRestartPressed);
        DialogPauseMenu.EventBtnQuitPressed -= new DialogPauseMenu.delegateButtonPressed(EvDlgPauseBtnQuitPressed);
        DialogEndGame.EventBtnRestartPressed -= new DialogEndGame.delegateVoid(EvDlgSummaryBtnRestartPressed);
    }
    
    void OnApplicationQuit()
    {
    }
    
    private class TowerIconManager 
    {
        private Dictionary<GameObject, GUITowerButton> 	m_vAllIcons = new Dictionary<GameObject, GUITowerButton>();
        private List<GUITowerButton>                		m_vBasicIcons = new List<GUITowerButton>();
        private List<GUITowerButton>                		m_vActiveIcons = new List<GUITowerButton>();
        
        public bool LockTowers
        {
            set
            {
                // Only active icons are affected; icons enabled later keep their own lock state.
                for(int i = 0; i < m_vActiveIcons.Count; ++i)
                {
                    m_vActiveIcons[i].Locked = value;
                }
            }
        }
        
        public void LockTower(GameObject goTower, bool bLock)
        {
            for(int i = 0; i < m_vActiveIcons.Count; ++i)
            {
                // Matching is by name, so it also works when goTower is a separate instance of the
                // registered prefab.
                if(m_vActiveIcons[i].AvailableTower.name == goTower.name)
                {
                    m_vActiveIcons[i].Locked = bLock;
                    break;
                }
            }
        }

        public void BounceTower(GameObject goTower, bool bBounce)
        {
            for(int i = 0; i < m_vActiveIcons.Count; ++i)
            {
                if(m_vActiveIcons[i].AvailableTower.name == goTower.name)
                {
                    m_vActiveIcons[i].EnableBounce = bBounce;
                    break;
                }
            }
        }
        public void InitAllIcons(GameObject goPatrentAllIcons)
        {
            for(int i = 0; i < goPatrentAllIcons.transform.childCount; ++i)
            {
                var button = goPatrentAllIcons.transform.GetChild(i).GetComponent<GUITowerButton>();
                // Every icon starts hidden; only those listed for the stage or unlocked later are
                // shown by InitIconsPos or EnableIcon.
                button.gameObject.SetActive(false); 
                // Keys are the tower prefabs referenced by the buttons; two children pointing at
                // the same prefab make Add throw during Awake.
                m_vAllIcons.Add(button.AvailableTower, button);
            }
        }
        public List<GUITowerButton> GetActiveTowers()
        {
            return m_vActiveIcons;
        }
        public GameObject GetActiveTower(string strTowerName)
        {
            var Iter = m_vAllIcons.GetEnumerator();
            while (Iter.MoveNext())
            {
                if (Iter.Current.Value.AvailableTower.name == strTowerName)
                    return Iter.Current.Value.AvailableTower;
            }
            return null;
        }
        public GameObject GetTowerPrefab(string strTowerName)
        {
            var Iter = m_vAllIcons.GetEnumerator();
            while (Iter.MoveNext())
            {
                if (Iter.Current.Value.AvailableTower.name == strTowerName)
                    return Iter.Current.Value.AvailableTower;
            }
            Debug.LogError("Nie znaleziono wiezy o podanej nazwie = " + strTowerName);
            return null;
        }
        public void SynchroAvailableTowers()
        {
            for(int i = 0; i < Level.instance.m_tAvailableTowers.Length; ++i)
            {
                var Iter = m_vAllIcons.GetEnumerator();
                while (Iter.MoveNext())
                {
                    if (Iter.Current.Key.name == Level.instance.m_tAvailableTowers[i].name)
                    {
                        // Replaces each level entry with the registered key of the same name, so
                        // later dictionary lookups by object hit.
                        Level.instance.m_tAvailableTowers[i] = Iter.Current.Key;
                        break;
                    }
                }
            }
        }
        public void AddBasicIcon(GameObject goIcon)
        {
            // The icon is put in both lists: the basic list is the state Restart returns to, and
            // the active list is what is shown.
            m_vBasicIcons.Add(m_vAllIcons[goIcon]);
            m_vActiveIcons.Add(m_vAllIcons[goIcon]);
        }
        public void InitIconsPos()
        {
            for(int i = 0; i < m_vActiveIcons.Count; ++i)
            {
                var Tower = m_vActiveIcons[i];
                Tower.gameObject.SetActive(true); 
                Tower.SetVisible(true, false);
                Tower.SetEnabledTower(true); 

                Vector3 vPos = new Vector3();
                vPos = Tower.transform.position; 
                // Icons are right-aligned as a row: with 3 icons, right edge R and size 50, slots
                // sit at, so the last icon keeps a 10-unit gap from the
                // right edge.
                vPos.x = GUICamera.instance.RTWordToScreenPos.x - m_vActiveIcons.Count * ICON_SIZE + i*ICON_SIZE - ICON_OFFSET_FROM_RIGHT;
                Tower.transform.position = vPos;
            }
        }
        public void DisableIcon(GameObject goIcon)
        {
            // The dictionary lookup throws if goIcon was never registered, so the -1 check only
            // covers icons that exist but are not active.
            int nIndex = m_vActiveIcons.IndexOf(m_vAllIcons[goIcon], 0, m_vActiveIcons.Count);
            if (nIndex == -1) // Nie znaleziono
                return;

            var Tower = m_vActiveIcons[nIndex];

            Tower.SetEnabledTower(false); 

            FadeInOutTowerIcon[] tChild = Tower.gameObject.GetComponentsInChildren<FadeInOutTowerIcon>();
            for(int i = 0; i < tChild.Length; ++i)
                tChild[i].StartFadeOut();

            m_vActiveIcons.RemoveAt(nIndex);
            // Only indices below nIndex are animated; the list has already shrunk, so this range
            // never goes past the end.
            for(int i = 0; i < nIndex; ++i)
            {
                Tower = m_vActiveIcons[i];

                Vector3 vCurPos = Tower.transform.position;
                Vector3 vNewPos = vCurPos; 
                // Uses the count after RemoveAt, so the icons left of the removed one shift right
                // by one slot; icons to its right already sit in the right place for the shorter
                // row and are not moved.
                vNewPos.x = GUICamera.instance.RTWordToScreenPos.x - m_vActiveIcons.Count * ICON_SIZE + i * ICON_SIZE - ICON_OFFSET_FROM_RIGHT;

                MoveObjFromTo fromTo = Tower.gameObject.GetComponentInChildren<MoveObjFromTo>();
                fromTo.SetFromTo(vCurPos, vNewPos);
                fromTo.MoveForward();
            }
        }
        public void DisableIcon(string strGameObjTowerName)
        {
            for(int i = 0; i < m_vActiveIcons.Count; ++i)
            {
                if(m_vActiveIcons[i].AvailableTower.name == strGameObjTowerName)
                {
                    DisableIcon(m_vActiveIcons[i].AvailableTower);
                    return;
                }
            }
        }
        
        public void EnableIcon(string strGameObjTowerName)
        {
            var Iter = m_vAllIcons.GetEnumerator();
            while (Iter.MoveNext())
            {
                if (Iter.Current.Value.AvailableTower.name == strGameObjTowerName)
                {
                    EnableIcon(Iter.Current.Value.AvailableTower);
                    return;
                }
            }
        }
        public void EnableIcon(GameObject goIcon)
        {
            // goIcon must be a key from InitAllIcons; any other object makes the dictionary lookup
            // throw before IndexOf runs.
            int nIndex = m_vActiveIcons.IndexOf(m_vAllIcons[goIcon], 0, m_vActiveIcons.Count);
            // An icon that is already active is re-enabled at its current index instead of being
            // added twice.
            if (nIndex == -1) // Nie znaleziono
            {
                m_vActiveIcons.Add(m_vAllIcons[goIcon]);
                nIndex = m_vActiveIcons.Count - 1;
            }
            
            var Tower = m_vActiveIcons[nIndex];

            Tower.gameObject.SetActive(true);
            Tower.SetEnabledTower(true);
            Vector3 vPos = Tower.transform.position;
            vPos.x = GUICamera.instance.RTWordToScreenPos.x - m_vActiveIcons.Count * ICON_SIZE + nIndex*ICON_SIZE - ICON_OFFSET_FROM_RIGHT;
            Tower.transform.position = vPos;

            FadeInOutTowerIcon[] tChilds = Tower.gameObject.GetComponentsInChildren<FadeInOutTowerIcon>();
            for(int i = 0; i < tChilds.Length; ++i)
                tChilds[i].StartFadeIn();
            for(int i = 0; i < m_vActiveIcons.Count-1; ++i)
            {
                Tower = m_vActiveIcons[i];

                Vector3 vCurPos = Tower.transform.position;
                Vector3 vNewPos = vCurPos; 
                // The last icon is placed directly above, so only the earlier icons are animated
                // to slots recomputed for the grown count.
                vNewPos.x = GUICamera.instance.RTWordToScreenPos.x - m_vActiveIcons.Count * ICON_SIZE + i*ICON_SIZE - ICON_OFFSET_FROM_RIGHT;

                MoveObjFromTo fromTo = Tower.gameObject.GetComponentInChildren<MoveObjFromTo>();
                fromTo.SetFromTo(vCurPos, vNewPos);
                fromTo.MoveForward();
            }
        }
        
        public void Restart()
        {
            // Shows the fade children again and stops movement before hiding, so the icons start
            // from a neutral state when reactivated.
            for(int i = 0; i < m_vActiveIcons.Count; ++i)
            {
                FadeInOutTowerIcon[] tChild = m_vActiveIcons[i].gameObject.GetComponentsInChildren<FadeInOutTowerIcon>();
                for(int j = 0; j < tChild.Length; ++j)
                    if (tChild[j].enabled)
                        tChild[j].ShowObj();
                m_vActiveIcons[i].gameObject.GetComponentInChildren<MoveObjFromTo>().enabled = false;
                m_vActiveIcons[i].gameObject.SetActive(false);
            }
            // The active list is rebuilt from the basic list, discarding every tower unlocked
            // during the stage.
            m_vActiveIcons.Clear();
            for(int i = 0; i < m_vBasicIcons.Count; ++i)
            {
                m_vActiveIcons.Add(m_vBasicIcons[i]);
            }
            InitIconsPos();
        }
        
        public void Save()
        {
            int nIndex = 0;
            for(int i = 0; i < m_vActiveIcons.Count; ++i)
            {
                // Only towers unlocked during play are saved; the stage's basic towers are rebuilt
                // from the level on load.
                if (!m_vBasicIcons.Contains(m_vActiveIcons[i]))
                {
                    PlayerPrefsWrapper.SetStringSecure("ActiTower" + nIndex, m_vActiveIcons[i].gameObject.name);
                    ++nIndex;
                }
            }
            // The count is written after the names so Load reads exactly the entries written by
            // this save; stale higher entries are ignored.
            PlayerPrefsWrapper.SetIntSecure("NumActiTowers", nIndex);
        }
        public void Load()
        {
            int nNumActiTowers = PlayerPrefsWrapper.GetIntSecure("NumActiTowers", 0);
            if(nNumActiTowers > 0)
            {
                List<string> vNames = new List<string>();
                for(int i = 0; i < nNumActiTowers; ++i)
                {
                    vNames.Add(PlayerPrefsWrapper.GetStringSecure("ActiTower" + i, string.Empty));
                }
                var Iter = m_vAllIcons.GetEnumerator();
                while (Iter.MoveNext())
                {
                    for(int i = 0; i < vNames.Count; ++i)
                    {
                        // Compares against the button object's name, which is what Save writes,
                        // not the tower prefab's name.
                        if(vNames[i] == Iter.Current.Value.name)
                        {
                            // Appends to the icons already added by AddBasicIcon, so Load must run
                            // after InitGuiForStage has filled the basic row.
                            m_vActiveIcons.Add(Iter.Current.Value);
                            // Removing the matched name lets each saved entry add at most one
                            // icon; names with no matching button are dropped.
                            vNames.RemoveAt(i);
                            break;
                        }
                    }
                }
                InitIconsPos(); 
            }
        }
    }
}
