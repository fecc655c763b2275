/*
 * Per-stage controller kept as a static singleton: it finds out which stage is loaded, tracks the
 * stage's game state, and passes restart, load and pause requests on to the manager singletons.
 * Awake works out the stage name and number and hooks the dialog button events, which OnDestroy
 * unhooks. Player progress, such as stage state, unlocks and the save flag, lives in
 * PlayerPrefsWrapper keys, many built from the stage name. It also answers map queries: bounds
 * from its own mesh, whether a point may hold coins through a mask texture, and which monster and
 * wave paths to use.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent( typeof( Drag ) )]
[AddComponentMenu("Scripts/Stage/Level")]
[RequireComponent(typeof(HelperClass))]
[RequireComponent(typeof(GameStatus))]
public class Level : MonoBehaviour
{
    /// <summary>
    /// The key is deleted before the bot starts, so the request is acted on only once.
    /// </summary>
    private void Start()
    {
        if (PlayerPrefsWrapper.HasKeySecure("LoadBotInLevel"))
        {
            PlayerPrefsWrapper.DeleteKeySecure("LoadBotInLevel");
            Console.instance.StartBot();
        }
        EnableBilinear(FilterMode.Bilinear);
    }

    /// <summary>
    /// Pausing sets the state and shows the console but leaves timeScale alone; unpausing puts
    /// timeScale back to 1. GameStatus is told in both cases.
    /// </summary>
    public void EnablePauseMenu(bool pause)
    {
        Console.Visible = pause;
        if (pause)
        {
            m_eStageState = EGameState.PAUSE;
        }
        else
        {
            Time.timeScale = 1f;
            m_eStageState = EGameState.MODE_NORMAL;
        }
        GameStatus.instance.EvGamePaused(pause);
    }

    /// <summary>
    /// Spawns a copy of the prefab and starts its drag with the tower count plus one (3 towers
    /// already give 4). It records the prefab name so the tower can be matched to its prefab, then
    /// hands the instance to Drag for this touch.
    /// </summary>
    public void CreateTowerToDrag(GameObject tower, Vector2 vPosScreen, int nTouchID)
    {
        GameObject instantiated = Object.Instantiate(tower) as GameObject;
        Tower towerTmp = instantiated.GetComponent<Tower>();
        towerTmp.StartDraging(TowerManager.instance.NumTowers+1);
        towerTmp.PrefabName = tower.name;
        m_CODrag.StartDraging(instantiated, vPosScreen, nTouchID);
    }

    public bool IsLevelComplited()
    {
        // The stage counts as complete only when no monster is alive, none is still dying and
        // every wave has been emitted; any one failing returns false.
        if (MonsterManager.instance.NumMonsters > 0 || !WaveManager.instance.IsAllWavesEmited() || MonsterManager.instance.NumMonstersDying > 0)
        {
            return false;
        }
        return true;
    }

    public bool IsDragingTower()
    {
        return m_CODrag.IsDragingTower();
    }

    public Vector3 GetBoundRightBottom()
    {
        // Both bound getters read the renderer's world-space axis-aligned box, so they follow the
        // object's current transform.
        return m_COMeshRenderer.bounds.min;
    }

    public Vector3 GetBoundLeftTop()
    {
        return m_COMeshRenderer.bounds.max;
    }

    public bool IsLastStage()
    {
        // The last stage is one with no stage registered at the next number; for example, stage 12
        // is last if StagesNames knows no stage 13.
        return !StagesNames.IsStageExist(m_nStageNr + 1);
    }

    public bool IsStageExist(int stageNr)
    {
        return StagesNames.IsStageExist(stageNr);
    }

    public string GetNextStageName()
    {
        return StagesNames.GetStageFileName(m_nStageNr+1);
    }

    public void StartNextStage()
    {
        // Clears the save flag, then picks the scene to load next. Progress is chosen only when
        // JustUnlockedGems is non-zero and no JellyBot is running; otherwise Planeta is chosen.
        // Finally it starts the loading screen's fade-in.
        PlayerPrefsWrapper.SetIntSecure("IsSaveGame", 0);
        if (PlayerPrefsWrapper.GetIntSecure("JustUnlockedGems", 0) == 0 || GameStatus.instance.COJellyBot != null)
        {
            PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "Planeta");
        }
        else
        {
            PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "Progress");
            PlayerPrefsWrapper.SetIntSecure("ProgressMainMenu", 0);
        }
        GUILoadingScreen2.singleton.ActivateFadeIn();
    }

    public void UpdateStageStatus()
    {
        // A finish with life equal to initLife counts as perfect; a review prompt is asked for on
        // such runs except on bonus stages and Stage1.1.
        if (GameStatus.instance.CurrentLife == initLife && !IsBonusStage && StageName != "Stage1.1")
        {
            EtceteraWrapper.AskForReview(20, 168f, 168f, "Do you like this game?", "Please review this game if you do!", "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=APP_STORE_ID", false);
        }
        PlanetStageIcon.EStageStatus currentState = (PlanetStageIcon.EStageStatus)PlayerPrefsWrapper.GetIntSecure(m_strStageName+"State", 0);
        // Stored state never drops from perfect. A perfect stage is left alone. Otherwise unlocks
        // run, and the stage becomes perfect, with the perfect count raised, or completed; each
        // sets the just-finished flag. A stage already completed and not finished perfectly again
        // gets no write.
        if (currentState != PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT)
        {
            UnlockThings(currentState);
            if (GameStatus.instance.CurrentLife == initLife && !IsBonusStage)
			{
                PlayerPrefsWrapper.SetIntSecure(m_strStageName + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT);
				PlayerPrefsWrapper.SetIntSecure(m_strStageName + "StageJustFinished", 1);
				PlayerPrefsWrapper.SetIntSecure("NumPerfectLevels", PlayerPrefsWrapper.GetIntSecure("NumPerfectLevels", 0) + 1);
			}
			else if (currentState != PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED)
			{
                PlayerPrefsWrapper.SetIntSecure(m_strStageName + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED);
				PlayerPrefsWrapper.SetIntSecure(m_strStageName + "StageJustFinished", 1);
			}
        }
    }

    public float GetMonstersExtraArmor()
    {
        float result = 1f;
        // Difficulty maps to an armor multiplier: EASY 1, MEDIUM 1.5, HARD 2. Any other value
        // keeps the default of 1.
        switch (Difficult)
        {
            case EDifficult.EASY:
                result = m_fDifficultEasy;
                break;
            case EDifficult.MEDIUM:
                result = m_fDifficultMedium;
                break;
            case EDifficult.HARD:
                result = m_fDifficultHard;
                break;
        }
        return result;
    }

    public GameObject GetTowerPrefab(string strName)
    {
        return GUICamera.instance.GetTowerPrefab(strName);
    }

    public bool GetCoinMask(Vector3 vPosition)
    {
        // With no mask assigned, every point allows coins.
        if (MaskForCoins)
        {
            RaycastHit hitinfo;
            // Casts straight down against layer 10 only (mask 1 << 10). textureCoord is meaningful
            // only when the hit collider is a MeshCollider.
            if (Physics.Raycast(vPosition, -Vector3.up, out hitinfo, float.PositiveInfinity, 1 << 10))
            {
                Vector2 vFinalPixelPos = hitinfo.textureCoord;
                // UV is scaled to pixel coordinates: UV (0.5, 0.25) on a 256×128 mask reads pixel
                // (128, 32). GetPixel needs the texture to be readable.
                vFinalPixelPos.x *= MaskForCoins.width;
                vFinalPixelPos.y *= MaskForCoins.height;

                if (MaskForCoins.GetPixel((int)vFinalPixelPos.x, (int)vFinalPixelPos.y).a != 0.0f)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        // A point whose ray hits nothing is allowed too.
        return true;
    }

    /// <summary>
    /// This is called before the stage state is rewritten, so status is the state from before this
    /// finish.
    /// </summary>
    private void UnlockThings(PlanetStageIcon.EStageStatus status)
    {
        switch (StageName)
        {
            case "Stage1.0":
                PlayerPrefsWrapper.SetIntSecure("CompletedTut1", 1);
                break;
            case "Stage1.1":
                PlayerPrefsWrapper.SetIntSecure("UnlockBtnHiScore", 1);
                PlayerPrefsWrapper.SetIntSecure("UnlockBtnMoreGames", 1);
                break;
            case "Stage6.3":
                PlayerPrefsWrapper.SetIntSecure("CompletedLastStage", 1);
                // The final-stage achievement fires only if the stage was still AVAILABLE before
                // this finish.
                if(status == PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE)
                {
                    JDAchievements.singleton.EvFinishedAllStages();
                }
                break;
            default:
                break;
        }

        // Each Jellypedia entry listed for this stage number gets its flag set to 1; null means
        // there is nothing to unlock.
        string[] unlocks = StagesNames.GetUnlockJellypedia(m_nStageNr);
        if (unlocks != null)
        {
            for (int i = 0; i < unlocks.Length; i++)
            {
                PlayerPrefsWrapper.SetIntSecure("Jellypedia"+unlocks[i], 1);
            }
        }
    }

    public void EnableBilinear(FilterMode filterMode)
    {
		// Renderer.material gives this renderer its own material instance, but the texture it
		// points to is the shared asset, so the filter change reaches every user of that texture.
		m_COMeshRenderer.material.GetTexture("_MainTex").filterMode = filterMode;
    }

    private void SaveGame()
    {
        // Writes only the save flag as 0, which EvLoadingScreenFadeOutEnd reads as a normal start.
        PlayerPrefsWrapper.SetIntSecure("IsSaveGame", 0);
    }

    public bool CanLoadGame()
    {
        // LoadGame should wait for this. It checks every system that LoadGame calls except
        // GUICamera and TowerBrain.
        return (GameStatus.instance.StartFinished &&
                CoinsManager.instance.StartFinished && 
                WaveManager.instance.StartFinished && 
                MonsterManager.instance.StartFinished && 
                m_COMainGemsPool.StartFinished &&
                TowerManager.instance.StartFinished);
    }

    public void LoadGame()
    {
        // The save keys are removed and the entry camera move is turned off; then each subsystem
        // loads in this order.
        PlayerPrefsWrapper.DeleteKeySecure("IsSaveGame");
        PlayerPrefsWrapper.DeleteKeySecure("SaveGameStageName");

        m_COCameraStageEnter.Enable(false);

        GameStatus.instance.Load();
        CoinsManager.instance.Load();
        WaveManager.instance.Load();
        MonsterManager.instance.Load();
        m_COMainGemsPool.Load();
        TowerManager.instance.Load();
        GUICamera.instance.Load();
        // TowerBrain may be absent from the scene, so it is loaded only if an instance exists.
        if (TowerBrain.instance != null)
        {
            TowerBrain.instance.Load();
        }
    }

    [ContextMenu("Skasuj Save'a")]
    public void ClearSave()
    {
        // Wipes every pref, including settings, then seeds first-launch defaults and hides every
        // stage.
        PlayerPrefs.DeleteAll();

        PlayerPrefsWrapper.SetIntSecure("LaunchFirstTime", 1);
        PlayerPrefsWrapper.SetIntSecure("IsSaveGame", 0);

        // Every registered stage is hidden first, so the stage set below is the only available
        // one.
        Dictionary<int, string>.Enumerator iter = StagesNames.GetStageFileNamesEnumerator();
        while (iter.MoveNext())
        {
            PlayerPrefsWrapper.SetIntSecure(iter.Current.Value + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_HIDE);
        }

        // Stage number 11 is the single stage made available on a cleared profile.
        PlayerPrefsWrapper.SetIntSecure(StagesNames.GetStageFileName(11) + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE);
    }

    public enum EDifficult
    {
        EASY,
        MEDIUM,
        HARD,
    }

    /// <summary>
    /// The stage phase held in m_eStageState and changed through StageState, EnablePauseMenu and
    /// EvStopDrawTutorial.
    /// </summary>
    public enum EGameState
    {
        FADE_IN,
        TUTORIAL,
        MODE_NORMAL,
        PAUSE,
        END_GAME,
        PREPARE_GAME,
    }

    public delegate void delegateEvVoid();
    /// <summary>
    /// Raised by EvRestartStage after every manager has restarted and before the wave is activated.
    /// Because it is static, subscribers outlive this Level unless they unsubscribe.
    /// </summary>
    public static event delegateEvVoid EventGameRestart;

    public void EvStopDrawTutorial()
    {
        // The event is ignored unless the tutorial is showing; then play switches to normal and
        // the entry camera is turned on.
        if (m_eStageState == EGameState.TUTORIAL)
        {
            m_eStageState = EGameState.MODE_NORMAL;
            m_COCameraStageEnter.Enable(true);
        }
    }

    public void EvRestartStage()
    {
        // Time, frames, sound and state are reset first. Then each subsystem restarts and the
        // restart event and achievements fire. The wave is activated last, so it starts on fully
        // reset state.
        Time.timeScale = 1f;

        m_Frames = 0;

        SoundManager.instance.StopAllSounds();

        MusicManager.instance.EvRestartStage();

        StageState = EGameState.MODE_NORMAL;

        GameStatus.instance.RestartStage();
        CoinsManager.instance.RestartStage();
        MonsterManager.instance.RestartStage();
        TowerManager.instance.RestartStage();
        WaveManager.instance.RestartStage();
        PowerUpManager.singleton.RestartStage();
        TowerPlaceManager.instance.RestartStage();
        GUIMenuTowerSelect.instance.Restart();
        this.m_COMainGemsPool.Restart();

        if (EventGameRestart != null)
        {
            EventGameRestart();
        }

        JDAchievements.singleton.EvRestartStage();
        WaveManager.instance.ActivateWave();
    }

    //sytuacja mogaca zaistniec na androidzie i innych urzadzeniach.

    private void OnApplicationPause()
    {
        SaveGame();
    }

    public void EvLoadingScreenFadeOutEnd()
    {
        GameInput.IsActive = true;
        // Input is enabled. With no saved game, the stage starts normally with the entry camera;
        // with a saved game, the pause menu opens, so a loaded game waits for the player.
        if (PlayerPrefsWrapper.GetIntSecure("IsSaveGame", 0) == 0)
        {
            StageState = EGameState.MODE_NORMAL;
            m_COCameraStageEnter.Enable(true);
        }
        else
        {
            this.EnablePauseMenu(true);
        }
    }

    public void EvDlgPauseBtnResumePressed()
    {
        EnablePauseMenu(false);
    }


    public void EvDlgPauseBtnRestartPressed()
    {
        // Unpauses first so time scale and state are normal before the restart runs.
        EnablePauseMenu(false);
        EvRestartStage();
    }

    public void EvDlgSummaryBtnRestartPressed()
    {
        EvRestartStage();
    }

    public void EvCameraZoomOutEnded()
    {
        // Projects the screen's top-left and bottom-right corners into world space and flattens
        // both to y = 0.
        m_vLetTopScreenBound = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
        m_vLetTopScreenBound.y = 0;
        m_vRightBottomScreenBound = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        m_vRightBottomScreenBound.y = 0;
    }

    public GameObject GetMonstersPath()
    {
        // The three path getters return the inspector default while their per-stage path is null.
        if(m_MonstersPath == null)
        {
            return defaultMonstersPath;
        }

        return m_MonstersPath;
    }

    public GameObject GetWavePathIn()
    {
        if (m_WavePathIn == null)
        {
            return defaultWavePathIn;
        }

        return m_WavePathIn;
    }

    public GameObject GetWavePathOut()
    {
        if (m_WavePathOut == null)
        {
            return defaultWavePathOut;
        }

        return m_WavePathOut;
    }

    public GameObject GOMainGemsPool
	{
		get{return m_GOMainGemsPool;}
		set{m_GOMainGemsPool = value;}
	}

    public GemsPool COMainGemsPool
    {
        get { return m_COMainGemsPool; }
    }

    public EGameState StageState
    {
        get { return m_eStageState; }
        set { m_eStageState = value; }
    }

    public string StageName
    {
        get { return m_strStageName; }
        set { m_strStageName = value; }
    }

    /// <summary>
    /// Both screen bounds stay zero vectors until EvCameraZoomOutEnded has run.
    /// </summary>
    public Vector3 RightBottomScreenBound
    {
        get
        {
            return m_vRightBottomScreenBound;
        }
    }

    public Vector3 LeftTopScreenBound
    {
        get
        {
            return m_vLetTopScreenBound;
        }
    }

    public bool IsBonusStage
    {
        get { return m_bIsBonusStage; }
        set { m_bIsBonusStage = value; }
    }

    private void Awake()
    {
        Application.runInBackground = true;

        // A second Level logs a warning but still replaces the earlier instance.
        if (instance != null)
        {
            Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
        }
        instance = this;

        // Requires a child transform named GemsPool that carries a GemsPool component.
        m_GOMainGemsPool = transform.FindChild("GemsPool").gameObject;
		m_COMainGemsPool = m_GOMainGemsPool.GetComponent<GemsPool>();

        // With no GUICamera yet, the name comes from the loaded scene and the GUIpanel scene is
        // loaded additively. Otherwise the name passed in LoadingStageName is read and then
        // cleared so it is not used again.
        if (!GUICamera.instance)
        {
            m_strStageName = Application.loadedLevelName;
            m_nStageNr = StagesNames.GetStageNr( Application.loadedLevelName );
            Application.LoadLevelAdditive("GUIpanel");
        }
        else
        {
            m_strStageName = PlayerPrefsWrapper.GetStringSecure("LoadingStageName", string.Empty);
            m_nStageNr = StagesNames.GetStageNr(m_strStageName);
            PlayerPrefsWrapper.SetStringSecure("LoadingStageName", string.Empty);
        }

        m_CODrag = GetComponent<Drag>();
        m_COMeshRenderer = GetComponent<MeshRenderer>();

        m_COCameraStageEnter = Camera.main.GetComponent<CameraStageEnter>();

        // These static events keep a reference to this instance, so OnDestroy must remove the same
        // three handlers.
        DialogPauseMenu.EventBtnResumePressed += EvDlgPauseBtnResumePressed;
        DialogPauseMenu.EventBtnRestartPressed += EvDlgPauseBtnRestartPressed;
        DialogEndGame.EventBtnRestartPressed += EvDlgSummaryBtnRestartPressed;
    }

    private void OnDestroy()
    {
        DialogPauseMenu.EventBtnResumePressed -= EvDlgPauseBtnResumePressed;
        DialogPauseMenu.EventBtnRestartPressed -= EvDlgPauseBtnRestartPressed;
        DialogEndGame.EventBtnRestartPressed -= EvDlgSummaryBtnRestartPressed;

    }

    #region Fields

    public EDifficult Difficult;
    /// <summary>
    /// Ending a stage with CurrentLife equal to this value marks a perfect finish.
    /// </summary>
    public int initLife = 10;
    public int initMoney = 100;
    public GameObject defaultWavePathIn;
    public GameObject defaultWavePathOut;
    public GameObject defaultMonstersPath;
    private GameObject m_MonstersPath;
    private GameObject m_WavePathIn;
    private GameObject m_WavePathOut;

    public Texture2D MaskForCoins;

    public GameObject[] m_tAvailableTowers;
    /// <summary>
    /// Armor multipliers per difficulty; they are private and so not shown in the inspector.
    /// </summary>
    private float m_fDifficultEasy = 1f;
    private float m_fDifficultMedium = 1.5f;
    private float m_fDifficultHard = 2f;

    public static Level instance;

    private int m_nStageNr;

    private string m_strStageName;

    private EGameState m_eStageState;

    private GameObject m_GOMainGemsPool;

	private GemsPool m_COMainGemsPool;

    private Drag m_CODrag;

    private MeshRenderer m_COMeshRenderer;

    private CameraStageEnter m_COCameraStageEnter;

    /// <summary>
    /// Reset to 0 on every restart.
    /// </summary>
    public int m_Frames;

    private Vector3 m_vLetTopScreenBound;

    private Vector3 m_vRightBottomScreenBound;

    private bool m_bIsBonusStage;
    #endregion
}
