/*
 * Prepares PlayerPrefs save data at startup: Awake writes factory defaults on a device's first
 * launch and then, unless InitVers1.2 was already set, imports keys from
 * PluginUtil.PlayerPrefsGetMalpaKeys and merges each into the current save. The two listed stage
 * keys go through HandleStage, which may recompute dependent stages with InitStage and
 * IsCompleted, while every other key keeps the larger of the old and current integer. A successful
 * import sets m_bEnableCloud, which Start reads, so Unity's Awake-before-Start order carries it.
 * The remaining methods wipe and rebuild the save, some carrying counters and scores across a
 * PlayerPrefs.DeleteAll.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Inicjalizuje fabryczny stan gry w PlayerPrefs. Aktualizuje stare zapisy, os. użytkownika.
/// </summary>
[AddComponentMenu("Scripts/Inne/InitSaveGame")]
public class InitSaveGame : MonoBehaviour {

    /// <summary>
    /// Set only when ConvertToVersion1_2 decodes a non-null key dictionary; Start calls EnableCloud
    /// only when this and IDCloudWrapper.CloudEnabled are both true.
    /// </summary>
    private bool m_bEnableCloud = false;

    /* PRIVATE !!! */
    static Dictionary<string, int> s_dValues;
	void Awake()
	{
		// Read before InitFirstTime marks it, so an older install's keys are also imported on the first launch.
		bool bConvert = PlayerPrefsWrapper.GetIntSecure("InitVers1.2", 0) == 0;
		// A missing key reads -1, marking a device with no save; InitFirstTime writes 1, so later
		// launches skip it.
		if (PlayerPrefsWrapper.GetIntSecure("LaunchFirstTime", -1) == -1)
		{
			// Inicjalizacja początkowa gry.
			InitFirstTime();
		}
		// Runs after InitFirstTime, so imported values are merged over the fresh defaults instead
		// of being overwritten by them.
		if (bConvert)
			ConvertToVersion1_2();
	}

    void Start()
    {
        if (m_bEnableCloud)
        {
            if (IDCloudWrapper.CloudEnabled == true)
            {
                IDCloudManager.singleton.EnableCloud();
            }
        }
    }

    /// <summary>
    /// Overwrites a fixed set of keys: the intro animation flag, planet rotation and angle, the
    /// selected stage, a story flag and the states of stage files 10, 21, 22 and 23; other keys are
    /// left as they are.
    /// </summary>
    private void InitForDebug()
    {
        PlayerPrefsWrapper.SetIntSecure("PlanetAnimStartGame", 1);
        PlayerPrefsWrapper.SetIntSecure(StagesNames.GetStageFileName(10) + "State", 0);
        PlayerPrefsWrapper.SetIntSecure(StagesNames.GetStageFileName(21) + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT);

        PlayerPrefsWrapper.SetFloatSecure("PlanetRotX", -0.1f);
        PlayerPrefsWrapper.SetFloatSecure("PlanetRotY", -1.0f);
        PlayerPrefsWrapper.SetFloatSecure("PlanetRotZ", 0.1f);
        PlayerPrefsWrapper.SetFloatSecure("PlanetRotAngle", 168.3518f);

        PlayerPrefsWrapper.SetIntSecure("CurrSelStage", 5);

        PlayerPrefsWrapper.SetIntSecure(StagesNames.GetStageFileName(22) + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE);
        PlayerPrefsWrapper.SetIntSecure(StagesNames.GetStageFileName(23) + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_NOT_AVAILABLE);
        PlayerPrefsWrapper.SetIntSecure("Stage2.2UnlockStory", 1);
    }

	/* Ta funkcja będzie wywołana tyko raz gdy gra będzie uruchomiona pierwszy raz
	 * na danym telefonie */

	private static void InitFirstTime()
	{
		// Every stage name StagesNames enumerates starts at state 0, and then stage file 10 alone
		// is set to AVAILABLE.
		PlayerPrefsWrapper.SetIntSecure("LaunchFirstTime", 1);
		PlayerPrefsWrapper.SetIntSecure("IsSaveGame", 0);

		Dictionary<int, string>.Enumerator itStageFileName = StagesNames.GetStageFileNamesEnumerator();

		while (itStageFileName.MoveNext())
		{
			PlayerPrefsWrapper.SetIntSecure(itStageFileName.Current.Value.ToString() + "State", 0);
		}
        PlayerPrefsWrapper.SetIntSecure(StagesNames.GetStageFileName(10) + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE);
        // Setting the version flags means the next Awake finds InitVers1.2 set and skips the
        // import.
        PlayerPrefsWrapper.SetIntSecure("InitVers1.08", 1);
        PlayerPrefsWrapper.SetIntSecure("InitVers1.12", 1);
        PlayerPrefsWrapper.SetIntSecure("InitVers1.2", 1);
	}

    private void ConvertToVersion1_2()
    {
        // An empty or null result skips the import but still reaches the flag write at the end, so
        // the import is not attempted again on later launches.
        string strMalpaKeys = PluginUtil.PlayerPrefsGetMalpaKeys();
        if (!string.IsNullOrEmpty(strMalpaKeys))
        {
            object oObj = Json.decode(strMalpaKeys);
            Dictionary<string, string> dMalpaKeys = Json.decodeObject<Dictionary<string, string>>(oObj);
            if(dMalpaKeys != null)
            {
                foreach (KeyValuePair<string, string> itMalpaKeys in dMalpaKeys)
                {
                    string strKey = itMalpaKeys.Key;
                    string strValue = itMalpaKeys.Value;

                    // Key and value are passed by ref to PlayerPrefsWrapper.Decrypt before
                    // matching; a null decode result skips this loop and leaves m_bEnableCloud
                    // false.
                    PlayerPrefsWrapper.Decrypt(ref strKey, ref strValue);
                    // Only these two keys get status-aware merging; every other key, other stage
                    // states included, keeps the larger integer.
                    switch (strKey)
                    {
                        case "BonusStage_MeteorState":
                        case "Stage4.2State":
                            HandleStage(strKey, strValue);
                            break;
                        default:
                            HandleIntTakeBigger(strKey, strValue, 0);
                            break;
                    }
                }
                m_bEnableCloud = true;
            }
        }
        else
            Debug.Log("jSon jest Nullem");
        PlayerPrefsWrapper.SetIntSecure("InitVers1.2", 1);
    }

    /// <summary>
    /// Merges one old stage status into the current one; text that does not parse becomes 0 and
    /// changes nothing. Old 4 is written unless the current is already 4, old 1 unless the current
    /// is 4, and old 2 only when the current is neither 1 nor 4. For example, old 2 over current 1
    /// keeps 1, while old 1 over current 2 writes 1.
    /// </summary>
    private void HandleStage(string strKey, string strOldValue)
    {
        int nStageStatus = 0;
        int.TryParse(strOldValue, out nStageStatus);
        int nCurrentStageValue = PlayerPrefsWrapper.GetIntSecure(strKey, 0);
        if(nStageStatus == 4 && nCurrentStageValue != 4)
        {
            PlayerPrefsWrapper.SetIntSecure(strKey, nStageStatus);
            // Accepting Stage4.2 recomputes stages 4.3, 5.1, 0.1 and 0.2, and the meteor bonus
            // stage recomputes 2.3, skipping any already COMPLETED or PERFECT; 4.3 needs six
            // perfect levels, the others none.
            if (strKey == "Stage4.2State")
            {
                if (!IsCompleted("Stage4.3State"))
                    InitStage("Stage4.3", 6);
                if (!IsCompleted("Stage5.1State"))
                    InitStage("Stage5.1", 0);
                if (!IsCompleted("Stage0.1State"))
                    InitStage("Stage0.1", 0);
                if (!IsCompleted("Stage0.2State"))
                    InitStage("Stage0.2", 0);
            }
            else if (strKey == "BonusStage_MeteorState")
            {
                if (!IsCompleted("Stage2.3State"))
                    InitStage("Stage2.3", 0);
            }
        }
        else if (nStageStatus == 1 && nCurrentStageValue != 4)
        {
            PlayerPrefsWrapper.SetIntSecure(strKey, nStageStatus);
            // Same follow-up as for status 4, so either accepted status triggers the same
            // recomputation.
            if (strKey == "Stage4.2State")
            {
                if (!IsCompleted("Stage4.3State"))
                    InitStage("Stage4.3", 6);
                if (!IsCompleted("Stage5.1State"))
                    InitStage("Stage5.1", 0);
                if (!IsCompleted("Stage0.1State"))
                    InitStage("Stage0.1", 0);
                if (!IsCompleted("Stage0.2State"))
                    InitStage("Stage0.2", 0);
            }
            else if (strKey == "BonusStage_MeteorState")
            {
                if (!IsCompleted("Stage2.3State"))
                    InitStage("Stage2.3", 0);
            }
        }
        else if (nStageStatus == 2 && nCurrentStageValue != 1 && nCurrentStageValue != 4)
        {
            // Status 2 updates only this key and recomputes no dependent stage.
            PlayerPrefsWrapper.SetIntSecure(strKey, nStageStatus);
        }
    }

    /// <summary>
    /// Picks a state from the stage's GemHiScore and the global NumPerfectLevels: 10 gives PERFECT,
    /// any other positive score COMPLETED, otherwise AVAILABLE once the perfect count reaches the
    /// threshold, else WAIT_TO_UNLOCK. For Stage4.3 with threshold 6, score 0 and 5 perfect levels
    /// give WAIT_TO_UNLOCK; 6 give AVAILABLE.
    /// </summary>
    private void InitStage(string strKey, int nNumPerfectToUnlock)
    {
        int nStageHighScore = PlayerPrefsWrapper.GetIntSecure(strKey + "GemHiScore", 0);
        int nNumPerfect = PlayerPrefsWrapper.GetIntSecure("NumPerfectLevels", 0);
        if(nStageHighScore == 10)
        {
            PlayerPrefsWrapper.SetIntSecure(strKey + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT);
        }
        else if(nStageHighScore > 0)
        {
            PlayerPrefsWrapper.SetIntSecure(strKey + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED);
        }
        else if(nNumPerfect >= nNumPerfectToUnlock)
        {
            PlayerPrefsWrapper.SetIntSecure(strKey + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_AVAILABLE);
        }
        else
        {
            PlayerPrefsWrapper.SetIntSecure(strKey + "State", (int)PlanetStageIcon.EStageStatus.STAGE_STATE_WAIT_TO_UNLOCK);
        }
    }

    /// <summary>
    /// Only COMPLETED and PERFECT count; the argument is the full key including the State suffix,
    /// unlike InitStage, which appends it.
    /// </summary>
    private bool IsCompleted(string strKey)
    {
        PlanetStageIcon.EStageStatus eState = (PlanetStageIcon.EStageStatus)PlayerPrefsWrapper.GetIntSecure(strKey, 0);
        return eState == PlanetStageIcon.EStageStatus.STAGE_STATE_COMPLETED ||
               eState == PlanetStageIcon.EStageStatus.STAGE_STATE_PERFECT;
    }

    /*********************
     * Wartość liczbowa - zapisywana jest większa ************
     * *******************/
    private void HandleIntTakeBigger(string strKey, string strOldValue, int nDefaultVal = 0)
    {
        int nValue = nDefaultVal;
        // TryParse overwrites nValue, so an unparseable old value becomes 0 whatever nDefaultVal
        // is. The stored value is only raised: old "12" over current 7 writes 12, while old "3"
        // leaves 7.
        int.TryParse(strOldValue, out nValue);

        int nCurrVal = PlayerPrefsWrapper.GetIntSecure(strKey, nDefaultVal);

        if (nValue > nCurrVal)
            PlayerPrefsWrapper.SetIntSecure(strKey, nValue);
    }

    /// <summary>
    /// Rebuilds the save while keeping progress: it snapshots gem counts, high scores and previous
    /// high scores, stage states and global counters, clears everything, then writes the snapshot
    /// back with the menu buttons unlocked.
    /// </summary>
    private void ConvertToVesion1_12()
    {
        /* Zapisuję po kolei ilość zdobytych gwiazdek we wszystkich leveach */
        Dictionary<string, int> dGemsInLevels = new Dictionary<string, int>();
        // Easy
        for (int i = 1; i <= 7; ++i)
        {
            // D2 pads to two digits, so the keys run JD_E01–JD_E07, JD_M01–JD_M09, JD_H01–JD_H04
            // and JD_S01–JD_S05, 25 in all.
            dGemsInLevels.Add("JD_E" + i.ToString("D2"), PlayerPrefsWrapper.GetIntSecure("JD_E" + i.ToString("D2"), 0));
        }
        // Medium
         for (int i = 1; i <= 9; ++i)
        {
            dGemsInLevels.Add("JD_M" + i.ToString("D2"), PlayerPrefsWrapper.GetIntSecure("JD_M" + i.ToString("D2"), 0));
        }
         // Hard
         for (int i = 1; i <= 4; ++i)
         {
             dGemsInLevels.Add("JD_H" + i.ToString("D2"), PlayerPrefsWrapper.GetIntSecure("JD_H" + i.ToString("D2"), 0));
         }
         // Special
         for (int i = 1; i <= 5; ++i)
         {
             dGemsInLevels.Add("JD_S" + i.ToString("D2"), PlayerPrefsWrapper.GetIntSecure("JD_S" + i.ToString("D2"), 0));
         }

         Dictionary<string, int> dHiScores = new Dictionary<string, int>();
         Dictionary<string, int> dPrevHiScores = new Dictionary<string, int>();

         // Zapisuję poprzednie highscoree i artualne
         Dictionary<int, string>.Enumerator itStages = StagesNames.GetStageFileNamesEnumerator();
         while (itStages.MoveNext())
         {
             // Dictionary.Add throws on a repeated key, so each stage file name must come from
             // StagesNames only once.
             dPrevHiScores.Add(itStages.Current.Value, PlayerPrefsWrapper.GetIntSecure(itStages.Current.Value + "PrevHiScore", 0));
             dHiScores.Add(itStages.Current.Value, PlayerPrefsWrapper.GetIntSecure(itStages.Current.Value + "HiScore", 0));
         }
         //
         int nGlobalScoresCollected = PlayerPrefsWrapper.GetIntSecure("id.JD.Rank.GlobalScores", 0);
         //
         int nGemsRetrieved = PlayerPrefsWrapper.GetIntSecure("JD_GEMS_RET", 0);
         int nCoinsCollected = PlayerPrefsWrapper.GetIntSecure("JD_COINS_COLL", 0);
         int nBuka001Killed = PlayerPrefsWrapper.GetIntSecure("JD_BUKA_KILLED", 0);
         int nTornado001Killed = PlayerPrefsWrapper.GetIntSecure("JD_TORNADO_KILLED", 0);
         int nMeteor001Killed = PlayerPrefsWrapper.GetIntSecure("JD_METEOR_KILLED", 0);
         int nTotalMonsterKilled = PlayerPrefsWrapper.GetIntSecure("JD_TOTAL_KILLED", 0);
         int nMonsterScoresCollected = PlayerPrefsWrapper.GetIntSecure("id.JD.Monster.KilledScores", 0);
         int nCoinsScoresCollected = PlayerPrefsWrapper.GetIntSecure("id.JD.Collected.CoinsScores", 0); 
        //
         int nLoadNumFinishedGame = PlayerPrefsWrapper.GetIntSecure("NumFinishedGame", 0);
         // MusicEnabled goes through plain PlayerPrefs rather than the wrapper, defaulting to 1
         // when missing.
         int nMusicEnabled = PlayerPrefs.GetInt("MusicEnabled", 1);

        // Zapisujemy teraz jakie mamy dotychczas stany stage'y
         Dictionary<string, int> dStageStates = new Dictionary<string, int>();
         Dictionary<int, string>.Enumerator itStages2 = StagesNames.GetStageFileNamesEnumerator();
         while (itStages2.MoveNext())
         {
             dStageStates.Add(itStages2.Current.Value.ToString() + "State", PlayerPrefsWrapper.GetIntSecure(itStages2.Current.Value.ToString() + "State", 0));
         }

        // This wipes every key, including LaunchFirstTime and the version flags, not only the
        // secure ones; LaunchFirstTime is written back so the next start keeps this save.
        PlayerPrefs.DeleteAll();
        PlayerPrefsWrapper.SetIntSecure("LaunchFirstTime", 1);

        itStages2 = StagesNames.GetStageFileNamesEnumerator();
        while (itStages2.MoveNext())
        {
            // Stage states come straight from the snapshot instead of InitFirstTime, so they
            // survive this rebuild unchanged.
            PlayerPrefsWrapper.SetIntSecure(itStages2.Current.Value.ToString() + "State", dStageStates[itStages2.Current.Value.ToString() + "State"]);
        }

         Dictionary<string, int>.Enumerator itGEMSInLevels = dGemsInLevels.GetEnumerator();
         while (itGEMSInLevels.MoveNext())
         {
             PlayerPrefsWrapper.SetIntSecure(itGEMSInLevels.Current.Key, itGEMSInLevels.Current.Value);
         }
        
         // These four menu keys are forced on rather than restored, with the same values
         // UnlockButtons writes.
         PlayerPrefsWrapper.SetIntSecure("UnlockBtnHiScore", 1);
         PlayerPrefsWrapper.SetIntSecure("UnlockBtnCredits", 1);
         PlayerPrefsWrapper.SetIntSecure("UnlockBtnMoreGames", 1);
         PlayerPrefsWrapper.SetIntSecure("NumOpenedMainMenu", 4);
         PlayerPrefsWrapper.SetIntSecure("id.JD.Monster.KilledScores", nMonsterScoresCollected);
         PlayerPrefsWrapper.SetIntSecure("id.JD.Collected.CoinsScores", nCoinsScoresCollected);
         PlayerPrefsWrapper.SetIntSecure("NumFinishedGame", nLoadNumFinishedGame);
         PlayerPrefsWrapper.SetIntSecure("JD_GEMS_RET", nGemsRetrieved);
         PlayerPrefsWrapper.SetIntSecure("JD_COINS_COLL", nCoinsCollected);
         PlayerPrefsWrapper.SetIntSecure("JD_BUKA_KILLED", nBuka001Killed);
         PlayerPrefsWrapper.SetIntSecure("JD_TORNADO_KILLED", nTornado001Killed);
         PlayerPrefsWrapper.SetIntSecure("JD_METEOR_KILLED", nMeteor001Killed);
         PlayerPrefsWrapper.SetIntSecure("JD_TOTAL_KILLED", nTotalMonsterKilled);
         PlayerPrefsWrapper.SetIntSecure("id.JD.Rank.GlobalScores", nGlobalScoresCollected);
         PlayerPrefs.SetInt("MusicEnabled", nMusicEnabled);

         Dictionary<string, int>.Enumerator itPrevHiScores = dPrevHiScores.GetEnumerator();
         while (itPrevHiScores.MoveNext())
         {
             PlayerPrefsWrapper.SetIntSecure(itPrevHiScores.Current.Key + "PrevHiScore", itPrevHiScores.Current.Value);
         }

         itPrevHiScores = dHiScores.GetEnumerator();
         while (itPrevHiScores.MoveNext())
         {
             PlayerPrefsWrapper.SetIntSecure(itPrevHiScores.Current.Key + "HiScore", itPrevHiScores.Current.Value);
         }


        PlayerPrefsWrapper.SetIntSecure("InitVers1.12", 1);
    }

    [ContextMenu("Skasuj Save'a")]
    public void ClearSave()
    {
        // Deletes every key, plain PlayerPrefs such as MusicEnabled included, then rewrites
        // first-launch defaults, whose version flags keep the next Awake from reinitializing or
        // importing.
        PlayerPrefs.DeleteAll();
        InitFirstTime();
    }

    public static void StaticClearSave()
    {
        // Static form of ClearSave for callers without an instance, with the same result.
        PlayerPrefs.DeleteAll();
        InitFirstTime();
    }

    [ContextMenu("Unlock Buttons")]
    public void UnlockButtons()
    {
        PlayerPrefsWrapper.SetIntSecure("UnlockBtnHiScore", 1);
        PlayerPrefsWrapper.SetIntSecure("UnlockBtnCredits", 1);
        PlayerPrefsWrapper.SetIntSecure("UnlockBtnMoreGames", 1);
        PlayerPrefsWrapper.SetIntSecure("NumOpenedMainMenu", 4);
    }

    [ContextMenu("Unlock Last Stage")]
    public void UnlockLastStage()
    {
        PlayerPrefsWrapper.SetIntSecure("CompletedLastStage", 1);
        PlayerPrefsWrapper.SetIntSecure("JustUnlockedLastStage", 1);
    }

    /// <summary>
    /// Unlike the 1.12 rebuild, this calls InitFirstTime after the wipe, so every stage state
    /// returns to the fresh defaults while gems, high scores and counters are restored. It also
    /// stores NumFinishedGame increased by one.
    /// </summary>
    public static void InitEngGame()
    {
        /* Zapisuję po kolei ilość zdobytych gwiazdek we wszystkich leveach */
        Dictionary<string, int> dGemsInLevels = new Dictionary<string, int>();
        // Easy
        for (int i = 1; i <= 7; ++i)
        {
            dGemsInLevels.Add("JD_E" + i.ToString("D2"), PlayerPrefsWrapper.GetIntSecure("JD_E" + i.ToString("D2"), 0));
        }
        // Medium
        for (int i = 1; i <= 9; ++i)
        {
            dGemsInLevels.Add("JD_M" + i.ToString("D2"), PlayerPrefsWrapper.GetIntSecure("JD_M" + i.ToString("D2"), 0));
        }
        // Hard
        for (int i = 1; i <= 4; ++i)
        {
            dGemsInLevels.Add("JD_H" + i.ToString("D2"), PlayerPrefsWrapper.GetIntSecure("JD_H" + i.ToString("D2"), 0));
        }
        // Special
        for (int i = 1; i <= 5; ++i)
        {
            dGemsInLevels.Add("JD_S" + i.ToString("D2"), PlayerPrefsWrapper.GetIntSecure("JD_S" + i.ToString("D2"), 0));
        }

        Dictionary<string, int> dHiScores = new Dictionary<string, int>();
        Dictionary<string, int> dPrevHiScores = new Dictionary<string, int>();

        // Zapisuję poprzednie highscoree i artualne
        Dictionary<int, string>.Enumerator itStages = StagesNames.GetStageFileNamesEnumerator();
        while (itStages.MoveNext())
        {
            dPrevHiScores.Add(itStages.Current.Value, PlayerPrefsWrapper.GetIntSecure(itStages.Current.Value + "PrevHiScore", 0));
            dHiScores.Add(itStages.Current.Value, PlayerPrefsWrapper.GetIntSecure(itStages.Current.Value + "HiScore", 0));
        }
        //
        int nGlobalScoresCollected = PlayerPrefsWrapper.GetIntSecure("id.JD.Rank.GlobalScores", 0);
        //
        int nGemsRetrieved = PlayerPrefsWrapper.GetIntSecure("JD_GEMS_RET", 0);
        int nCoinsCollected = PlayerPrefsWrapper.GetIntSecure("JD_COINS_COLL", 0);
        int nBuka001Killed = PlayerPrefsWrapper.GetIntSecure("JD_BUKA_KILLED", 0);
        int nTornado001Killed = PlayerPrefsWrapper.GetIntSecure("JD_TORNADO_KILLED", 0);
        int nMeteor001Killed = PlayerPrefsWrapper.GetIntSecure("JD_METEOR_KILLED", 0);
        int nTotalMonsterKilled = PlayerPrefsWrapper.GetIntSecure("JD_TOTAL_KILLED", 0);
        int nMonsterScoresCollected = PlayerPrefsWrapper.GetIntSecure("id.JD.Monster.KilledScores", 0);
        int nCoinsScoresCollected = PlayerPrefsWrapper.GetIntSecure("id.JD.Collected.CoinsScores", 0); 
        //
        int nLoadNumFinishedGame = PlayerPrefsWrapper.GetIntSecure("NumFinishedGame", 0) + 1;
        int nMusicEnabled = PlayerPrefs.GetInt("MusicEnabled", 1);
        


        PlayerPrefs.DeleteAll();
        // Runs before the restores and writes only the first-launch, version and stage-state keys,
        // so no carried value is overwritten by it.
        InitFirstTime();

        Dictionary<string, int>.Enumerator itGEMSInLevels = dGemsInLevels.GetEnumerator();
        while (itGEMSInLevels.MoveNext())
        {
            PlayerPrefsWrapper.SetIntSecure(itGEMSInLevels.Current.Key, itGEMSInLevels.Current.Value);
        }
        
        PlayerPrefsWrapper.SetIntSecure("UnlockBtnHiScore", 1);
        PlayerPrefsWrapper.SetIntSecure("UnlockBtnCredits", 1);
        PlayerPrefsWrapper.SetIntSecure("UnlockBtnMoreGames", 1);
        PlayerPrefsWrapper.SetIntSecure("NumOpenedMainMenu", 4);
        PlayerPrefsWrapper.SetIntSecure("id.JD.Monster.KilledScores", nMonsterScoresCollected);
        PlayerPrefsWrapper.SetIntSecure("id.JD.Collected.CoinsScores", nCoinsScoresCollected);
        PlayerPrefsWrapper.SetIntSecure("NumFinishedGame", nLoadNumFinishedGame);
        PlayerPrefsWrapper.SetIntSecure("JD_GEMS_RET", nGemsRetrieved);
        PlayerPrefsWrapper.SetIntSecure("JD_COINS_COLL", nCoinsCollected);
        PlayerPrefsWrapper.SetIntSecure("JD_BUKA_KILLED", nBuka001Killed);
        PlayerPrefsWrapper.SetIntSecure("JD_TORNADO_KILLED", nTornado001Killed);
        PlayerPrefsWrapper.SetIntSecure("JD_METEOR_KILLED", nMeteor001Killed);
        PlayerPrefsWrapper.SetIntSecure("JD_TOTAL_KILLED", nTotalMonsterKilled);
        PlayerPrefsWrapper.SetIntSecure("id.JD.Rank.GlobalScores", nGlobalScoresCollected);
        PlayerPrefs.SetInt("MusicEnabled", nMusicEnabled);

        Dictionary<string, int>.Enumerator itPrevHiScores = dPrevHiScores.GetEnumerator();
        while (itPrevHiScores.MoveNext())
        {
            PlayerPrefsWrapper.SetIntSecure(itPrevHiScores.Current.Key + "PrevHiScore", itPrevHiScores.Current.Value);
        }

        itPrevHiScores = dHiScores.GetEnumerator();
        while (itPrevHiScores.MoveNext())
        {
            PlayerPrefsWrapper.SetIntSecure(itPrevHiScores.Current.Key + "HiScore", itPrevHiScores.Current.Value);
        }
    }

	private void LoadAchievementsFromPrefs()
	{
		
	}
}
