/*
 * Tracks player progress toward achievements and reports each one, by ID, to the
 * IDGameCenterWrapper singleton once its condition holds. Gameplay code calls the public Ev
 * methods, while coin presses, lost coins and monster kills arrive through static events. Only the
 * live singleton subscribes to those events in Awake and drops them in OnDestroy. Lifetime
 * counters are loaded from secure prefs in Awake and written back in OnDestroy, while per-stage
 * flags live only in memory until EvRestartStage clears them. Most awards go through
 * AwardAchievement, which also raises EventAchievementAwarded for listeners.
 */
using UnityEngine;
using System;

public class JDAchievements : TSingleton<JDAchievements>
{    
    /// <summary>
    /// Per-stage flags read by EvFinishedStage; they are set during play, reset only by
    /// EvRestartStage and never saved.
    /// </summary>
    bool m_bTowerUpgraded;
    bool m_bTowerLostCoin;
    bool m_bUsingDiffrentTowerTypes;

    /// <summary>
    /// Name of the first tower dropped since the last restart; empty means no tower has been
    /// dropped yet.
    /// </summary>
    string m_strLastPlacedTower = System.String.Empty;
    /// <summary>
    /// Lifetime counters, down to m_nTotalKilledMonsters; these are the values persisted under the
    /// JD_ keys, so they keep counting across sessions.
    /// </summary>
    int m_nRetrievedGems;
    int m_nCoinsCollected;

    int m_nBukaKilledMonsters;
    int m_nTornadoKilledMonsters;
    int m_nMeteorKilledMonsters;
    int m_nTotalKilledMonsters;

    int m_nTowerDropped = 0;

    // Achievement awarded
    public static event System.Action<string> EventAchievementAwarded;

    protected override void Awake()
    {
        base.Awake();

        // base.Awake decides which instance is the singleton; only that one loads counters and
        // subscribes, so a duplicate never adds a second set of handlers.
        if ( TSingleton<JDAchievements>.singleton == this )
        {
            LoadAchievementsFromPrefs();

            // register events
            Coin.EventCoinPressed += EvCoinPressed;
            GameStatus.EventMonsterKilled += EvMonsteKilled;
            Coin.EventCoinLost += EvLostCoin;
        }
    }

    protected override void OnDestroy()
    {
        // Same guard as Awake: only the instance that loaded the counters saves them, under the
        // same keys LoadAchievementsFromPrefs reads, so the two key lists must stay in step.
        // Unsubscribing removes the static events' references to this object.
        if ( TSingleton<JDAchievements>.singleton == this )
        {
            // save achievements
            PlayerPrefsWrapper.SetIntSecure( "JD_GEMS_RET", m_nRetrievedGems );
            PlayerPrefsWrapper.SetIntSecure( "JD_COINS_COLL", m_nCoinsCollected );
            PlayerPrefsWrapper.SetIntSecure( "JD_BUKA_KILLED", m_nBukaKilledMonsters );
            PlayerPrefsWrapper.SetIntSecure( "JD_TORNADO_KILLED", m_nTornadoKilledMonsters );
            PlayerPrefsWrapper.SetIntSecure( "JD_METEOR_KILLED", m_nMeteorKilledMonsters );
            PlayerPrefsWrapper.SetIntSecure( "JD_TOTAL_KILLED", m_nTotalKilledMonsters );

            // unregister events
            Coin.EventCoinPressed -= EvCoinPressed;
            Coin.EventCoinLost -= EvLostCoin;
            GameStatus.EventMonsterKilled -= EvMonsteKilled;
        }

        base.OnDestroy();
    }

    // Use this for initialization
    void Start()
    {
       
    }

    #region Load
    /// <summary>
    /// A missing key starts its counter at 0.
    /// </summary>
    void LoadAchievementsFromPrefs()
    {
        m_nRetrievedGems = PlayerPrefsWrapper.GetIntSecure( "JD_GEMS_RET", 0 );
        m_nCoinsCollected = PlayerPrefsWrapper.GetIntSecure( "JD_COINS_COLL", 0 );
        
        m_nBukaKilledMonsters = PlayerPrefsWrapper.GetIntSecure( "JD_BUKA_KILLED", 0 );
        m_nTornadoKilledMonsters = PlayerPrefsWrapper.GetIntSecure( "JD_TORNADO_KILLED", 0 );
        m_nMeteorKilledMonsters = PlayerPrefsWrapper.GetIntSecure( "JD_METEOR_KILLED", 0 );
        m_nTotalKilledMonsters = PlayerPrefsWrapper.GetIntSecure( "JD_TOTAL_KILLED", 0 );

    }
    #endregion Load

    #region Evs
    /// <summary>
    /// Detects whether more than one tower name was placed this stage. Example: drops named A, A, B
    /// set the flag on the third drop, and it stays set until EvRestartStage.
    /// </summary>
    public void EvTowerDropped( Tower coTower )
    {
        ++m_nTowerDropped;

        if ( !m_bUsingDiffrentTowerTypes )
        {
            if ( m_strLastPlacedTower.Length == 0 )
            {
                m_strLastPlacedTower = coTower.name;
            }
            else
            {
                if ( m_strLastPlacedTower != coTower.name )
                {
                    m_bUsingDiffrentTowerTypes = true;
                }
            }
        }
    }

    /// <summary>
    /// JD_E02 is attempted when the upgraded tower reports it can no longer be upgraded; any
    /// upgrade also marks the stage as upgraded, which blocks JD_E04 in EvFinishedStage.
    /// </summary>
    public void EvTowerUpgrade( Tower coTower )
    {
        // 4a. All maxed towers
        if ( !coTower.IsUpgradeable && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_E02" ) )
        {
            AwardAchievement( "JD_E02" );
        }

        m_bTowerUpgraded = true;
    }

    public void EvTowerInvented()
    {
        // 4b. Invent new tower
        if ( !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_E03" ) )
        {
            AwardAchievement( "JD_E03" );
        }
    }

    /// <summary>
    /// Marks the stage as having lost a coin, which blocks JD_E05.
    /// </summary>
    public void EvLostCoin(Coin coCoin)
    {
        // 5. lost coins
        m_bTowerLostCoin = true;
    }

    public void EvGemsRetrieved()
    {
        ++m_nRetrievedGems;
        // Thresholds use >=, so a counter already past its threshold from an earlier session
        // triggers on the next increment; reporting is attempted only while the wrapper lists the
        // ID as incomplete.
        if ( m_nRetrievedGems >= 100 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_E06" ) )
        {
            AwardAchievement( "JD_E06" );
        }
    }

    public void EvCoinPressed( Coin coin )
    {
        ++m_nCoinsCollected;
        if ( m_nCoinsCollected >= 1000 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_E07" ) )
        {
            AwardAchievement( "JD_E07" );
        }
    }

    /// <summary>
    /// JD_E01, JD_E04, JD_E05 and JD_S05 are skipped on bonus stages, but JD_M01 is not. JD_E01
    /// needs at most one tower name placed, JD_E04 needs no upgrades and a perfect status, JD_E05
    /// needs no lost coin, JD_M01 needs at least 3000 money and JD_S05 needs exactly 1 life left.
    /// </summary>
    public void EvFinishedStage()
    {
        // 1. efficiency
        if ( !Level.instance.IsBonusStage && !m_bUsingDiffrentTowerTypes && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_E01" ) )
        {
            AwardAchievement( "JD_E01" );
        }

        // 4. perfect genghis
        if ( !Level.instance.IsBonusStage && !m_bTowerUpgraded && GameStatus.instance.IsPerfect && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_E04" ) )
        {
            AwardAchievement( "JD_E04" );
        }

        // 5. lost coins
        if ( !Level.instance.IsBonusStage && !m_bTowerLostCoin && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_E05" ) )
        {
            AwardAchievement( "JD_E05" );
        }

        // 7 Tron Will Be Proud
        if ( GameStatus.instance.CurrentMoney >= 3000 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_M01" ) )
        {
            AwardAchievement( "JD_M01" );
        }

        // JD_S05
        // 34. Perfection vs Lazyness
        if ( !Level.instance.IsBonusStage && GameStatus.instance.CurrentLife == 1 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_S05" ) )
        {
            AwardAchievement( "JD_S05" );
        }
    }

    // JD_M03
    // 9. Good Engrish
    public void EvTwinTowerBuilded() 
    {
        // Reports JD_M03 directly rather than through AwardAchievement, so EventAchievementAwarded
        // is not raised for it; the completed check runs first, so the TowerManager connection
        // check is skipped once the ID is done.
        if ( !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_M03" ) && TowerManager.instance.CheckAchiveTwinTowersConnected() )
        {
            TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement( "JD_M03" );
        }
    }

    // JD_M02
    // 8. towers met (connected by a link)
    public void EvTowerMetGeneral( int nNumTowers )
    {
        // nNumTowers is judged per call, not summed: a single call with 5 or more is needed, as
        // with the other count arguments below.
        if ( nNumTowers >= 5 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_M02" ) )
        {
            AwardAchievement( "JD_M02" );
        }
    }

    /// <summary>
    /// Buka kills need 100 for JD_M04; Tornado and Meteor kills, counted the same way, need 300
    /// each.
    /// </summary>
    public void EvBukaKilledMonster()
    {
        ++m_nBukaKilledMonsters;
        if ( m_nBukaKilledMonsters >= 100 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_M04" ) )
        {
            AwardAchievement( "JD_M04" );
        }
    }

    public void EvTornadoKilledMonster()
    {
        ++m_nTornadoKilledMonsters;
        if ( m_nTornadoKilledMonsters >= 300 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_M05" ) )
        {
            AwardAchievement( "JD_M05" );
        }
    }

    public void EvMeteorKilledMonster()
    {
        ++m_nMeteorKilledMonsters;
        if ( m_nMeteorKilledMonsters >= 300 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_M06" ) )
        {
            AwardAchievement( "JD_M06" );
        }
    }

    public void EvPowerupSlow( int nNumMonsterSlowed )
    {
        if ( nNumMonsterSlowed >= 30 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_M07" ) )
        {
            AwardAchievement( "JD_M07" );
        }
    }

    // JD_M08
    // 17. Time to autobots, roll out.
    public void EvPowerupUpgrade( int nNumTowersUpgraded )
    {
        if ( nNumTowersUpgraded >= 15 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_M08" ) )
        {
            AwardAchievement( "JD_M08" );
        }
    }

    public void EvEndGame()
    {
        if ( !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_H04" ) )
        {
            AwardAchievement( "JD_H04" );
        }
    }

    public void EvFinishedAllStages()
    {
        if ( !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_M09" ) )
        {
            AwardAchievement( "JD_M09" );
        }
    }

    // JD_H01
    // 20. Bullseye!
    public void EvBulletRedHit( int nNumMonsters )
    {
        if ( nNumMonsters >= 20 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_H01" ) )
        {
            AwardAchievement( "JD_H01" );
        }
    }

    public void EvBulletBlueHit( int nNumMonsters )
    {
        if ( nNumMonsters >= 20 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_H02" ) )
        {
            AwardAchievement( "JD_H02" );
        }
    }

    /// <summary>
    /// Runs for every GameStatus.EventMonsterKilled; JD_H03 comes at 30000 kills in total.
    /// </summary>
    public void EvMonsteKilled( Monster coMonster )
    {
        ++m_nTotalKilledMonsters;
        if ( m_nTotalKilledMonsters >= 30000 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_H03" ) )
        {
            AwardAchievement( "JD_H03" );
        }
    }

    public void EvFoundAllSecrets()
    {
        if ( !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_S01" ) )
        {
            AwardAchievement( "JD_S01" );
        }
    }

    public void EvNumTurnedDiploglob( int nNumTurned )
    {
        if ( nNumTurned >= 10 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_S02" ) )
        {
            AwardAchievement( "JD_S02" );
        }
    }

    public void EvNumTappedSleepyhead( int nNumTapped )
    {
        if ( nNumTapped >= 10 && !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_S03" ) )
        {
            AwardAchievement( "JD_S03" );
        }
    }

    public void EvWatchedCredits()
    {
        if ( !TSingleton<IDGameCenterWrapper>.singleton.IsAchievementCompleted( "JD_S04" ) )
        {
            AwardAchievement( "JD_S04" );
        }
    }

    /// <summary>
    /// Clears only per-stage state; the lifetime counters are kept.
    /// </summary>
    public void EvRestartStage()
    {
        // reset stage only achievements
        m_bUsingDiffrentTowerTypes = false;
        // An empty name lets the next drop become the new reference tower.
        m_strLastPlacedTower = System.String.Empty;
        m_bTowerUpgraded = false;
        m_bTowerLostCoin = false;
    }
    #endregion Evs

    /// <summary>
    /// Reports first, then notifies listeners; the null check avoids invoking an event that has no
    /// subscribers.
    /// </summary>
    void AwardAchievement( string strId )
    {
        TSingleton<IDGameCenterWrapper>.singleton.ReportAchievement( strId );

        if ( EventAchievementAwarded != null )
        {
            EventAchievementAwarded( strId );
        }
    }

    /// <summary>
    /// Raises EventAchievementAwarded without reporting to the wrapper or changing any counter.
    /// </summary>
    public void TestAwarding( string strId )
    {
        // test
        if ( EventAchievementAwarded != null )
        {
            EventAchievementAwarded( strId );
        }
    }
}
