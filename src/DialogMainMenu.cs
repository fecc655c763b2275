/*
 * Runs the main menu: on Start it reads secure player prefs to decide which buttons to reveal,
 * fills in the Game Center rank and a progress percentage, then shows "DialogMain" and enables
 * input. Presses arrive by button name through ButtonPressed, which hands them to handlers that
 * play a sound, move the glow, open other dialogs or start a fade-in to a loading stage. Game
 * Center and cloud events are subscribed in Awake and removed in OnDestroy. Those events keep the
 * login buttons and rank text current, and through the Refresh coroutine they rewrite the progress
 * text once cloud data arrives. Quitting goes through the shared DialogConfirm dialog, whose event
 * subscription is dropped when an answer comes back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DialogMainMenu : TDialog
{
    public static event Action EventBtnCreditsPressed;
    public static event Action EventBtnHelpPressed;
    public static event Action EventQuitGame;


    public MainMenuCameraScript _CameraScript = null;
    public GameObject _StartGameButton = null;
    public GameObject _BtnHiScore = null;
    public GameObject _BtnCredits = null;
    public GameObject _BtnMoreGames = null;
    public GameObject _BtnAchievements = null;
    public GameObject _BtnExitGame = null;
    public GameObject _BtnNews = null;

    public TextMesh _GameProgress = null;
    public TextMesh _GCRank = null;

    public GameObject _BtnLogIn = null;
    public GameObject _BtnLogOut = null;

    /// <summary>
    /// Button whose glow was last switched on; it starts as the start-game button and is replaced
    /// on each SwitchButtonGlow call.
    /// </summary>
    private GameObject m_GOLastButtonpressed = null;

    public override void Awake()
    {
        base.Awake();

        // Exactly one of the two login buttons is shown, matching the current state; the login and
        // logout event handlers keep them in sync afterwards.
        _BtnLogIn.SetActive(!IDGameCenterWrapper.singleton.IsLoggedIn);
        _BtnLogOut.SetActive(IDGameCenterWrapper.singleton.IsLoggedIn);

        // These are static events, so each subscription is paired with a removal in OnDestroy;
        // otherwise a destroyed menu would still be called back.
        IDGameCenterWrapper.EventRetrieveAppFriendsFailed += EvRetrieveAppFriendsFailed;
        IDGameCenterWrapper.EventRetrieveAppFriendsSuccess += EvRetrieveAppFriendsSuccess;
        IDGameCenterWrapper.EventLogInSuccess += EvLoggedToGCSuccess;
        IDGameCenterWrapper.EventLogOutCompleted += EvLogOutFromGCSuccess;

        IDCloudManager.EventCloudEnabled += EvCloudEnabled;
    }

    public override void OnDestroy()
    {
        IDGameCenterWrapper.EventRetrieveAppFriendsFailed -= EvRetrieveAppFriendsFailed;
        IDGameCenterWrapper.EventRetrieveAppFriendsSuccess -= EvRetrieveAppFriendsSuccess;
        IDGameCenterWrapper.EventLogInSuccess -= EvLoggedToGCSuccess;
        IDGameCenterWrapper.EventLogOutCompleted -= EvLogOutFromGCSuccess;

        IDCloudManager.EventCloudEnabled -= EvCloudEnabled;

        base.OnDestroy();
    }

    void Start()
    {
        m_GOLastButtonpressed = _StartGameButton;

        // NumOpenedMainMenu is a staged unlock counter. At 0 it is moved to 1 and hi-score,
        // achievements and more-games stay hidden for this run. At 1 those stay hidden until
        // UnlockBtnHiScore is 1, which moves the counter to 2 and reveals all but more-games. At
        // 2, more-games appears once UnlockBtnMoreGames is 1 (counter to 3). Values of 3 or more
        // leave every button as placed.
        int casespeciala = PlayerPrefsWrapper.GetIntSecure("NumOpenedMainMenu", 0);
        if (casespeciala == 0)              // casespeciala - pierwsze i drugie włączenie gry
        {
            PlayerPrefsWrapper.SetIntSecure("NumOpenedMainMenu", 1);
            _BtnHiScore.SetActive(false);
            _BtnAchievements.SetActive(false);
            _BtnMoreGames.SetActive(false);
        }
        else if (casespeciala == 1)
        {
            if (PlayerPrefsWrapper.GetIntSecure("UnlockBtnHiScore", 0) == 1)
            {
                PlayerPrefsWrapper.SetIntSecure("NumOpenedMainMenu", 2);
                _BtnMoreGames.SetActive(false);
            }
            else
            {
                _BtnHiScore.SetActive(false);
                _BtnAchievements.SetActive(false);
                _BtnMoreGames.SetActive(false);
            }
        }
        else if (casespeciala == 2)
        {
            if (PlayerPrefsWrapper.GetIntSecure("UnlockBtnMoreGames", 0) == 1)
            {
                PlayerPrefsWrapper.SetIntSecure("NumOpenedMainMenu", 3);
            }
            else
            {
                _BtnMoreGames.SetActive(false);
            }
        }

        // Whatever the unlock stage, news is hidden and exit is shown.
        _BtnNews.SetActive(false);
        _BtnExitGame.SetActive(true);

        // The rank is requested only when the hi-score button is visible and the player is logged
        // in; the answer comes back later through EvRetrieveAppFriendsSuccess or
        // EvRetrieveAppFriendsFailed, otherwise the localized fallback text is shown at once.
        if (_BtnHiScore.activeSelf && IDGameCenterWrapper.singleton.IsLoggedIn)
        {
            IDGameCenterWrapper.singleton.RetrieveAppFriends("id.JD.Rank.Global");
        }
        else
        {
            _GCRank.text = TSingleton<LocalizationManager>.singleton.GetText("ID_M_5");
        }

        // The gem total is clamped to 0..180 and written back before use. Progress is gems /
        // (stages × 10) × 100 plus 100 per finished game: with 18 stages and 90 gems that is 50.0,
        // and one finished game makes it 150.0. The result is appended to the label's existing
        // text.
        PlayerPrefsWrapper.SetIntSecure("TotalGemHiScore", Mathf.Clamp(PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore", 0), 0, 180));
        _GameProgress.text += ((PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore", 0) / (StagesNames.NumGameplayStages() * 10.0f)) * 100.0f +
                            PlayerPrefsWrapper.GetIntSecure("NumFinishedGame", 0) * 100.0f).ToString("F1") + "%";

        DialogManager.singleton.ShowDialog("DialogMain");
        GameInput.IsActive = true;
    }

    void OnApplicationPause(bool bPause)
    {
        // On resume from pause, Refresh restarts so the progress text picks up cloud data;
        // stopping coroutines first keeps a single Refresh running.
        if (!bPause)
        {
            StopAllCoroutines();
            StartCoroutine(Refresh());
        }
    }

    #region Buttons
    protected override void ButtonPressed(string strName)
    {
        // A camera position strictly between 0.02 and 0.98 means it is still moving between views,
        // so presses are dropped; they only go through near either end.
        if (_CameraScript.Position <= 0.98f && _CameraScript.Position >= 0.02f)
        {
            return;
        }

        GameObject GOButton = GetButton(strName);

        // Case labels must match the incoming names exactly, spacing included ("8. Achievements");
        // "11.Cloud" and unknown names do nothing.
        switch (strName)
        {
            case "1.Start Game":
                EvBtnStartGamePressed(GOButton);
                break;
            case "2.HiScore":
                EvBtnHiScorePressed(GOButton);
                break;
            case "3.Credits":
                EvBtnCreditsPressed(GOButton);
                break;
            case "4.Help":
                EvBtnHelpPressed(GOButton);
                break;
            case "5.More Games":
                EvBtnMoreGamesPressed();
                break;
            case "6.IDcopyright":
                EvBtnCopyrightsPressed();
                break;
            case "7.GameProgress":
                EvBtnGameProgressPressed();
                break;
            case "8. Achievements":
                IDGameCenterWrapper.singleton.ShowPanelAchievements();
                break;
            case "9.Exit (Mac)":
                EvBtnExitPressed();
                break;
            case "10.News":
                EvBtnNewsPressed();
                break;
            case "11.Cloud":
                break;
            case "BtnLogIn":
                EvBtnLogInPressed();
                break;
            case "BtnLogOut":
                EvBtnLogOutPressed();
                break;
            default:
                break;
        }
    }

    public void SwitchButtonGlow(GameObject goButtonPressed)
    {
        m_GOLastButtonpressed = goButtonPressed;
        // The glow is a child named "plane_xy_GLOW" found at any depth under the button, so every
        // button passed here needs that child with a FadeInOutItem on it.
        m_GOLastButtonpressed.transform.FindChildRecursively("plane_xy_GLOW").GetComponent<FadeInOutItem>().Activate();
    }

    private void PlaySfxPress(GameObject goButton)
    {
        // Plays the first AudioSource on the button or its children; a button with none stays
        // silent instead of failing.
        AudioSource aSndPress = goButton.GetComponentInChildren<AudioSource>();
        if (aSndPress)
        {
            aSndPress.Play();
        }
    }


    private void EvBtnLogInPressed()
    {
        // Only starts a login when logged out; the buttons are swapped by EvLoggedToGCSuccess, not
        // here.
        if (!IDGameCenterWrapper.singleton.IsLoggedIn)
        {
            IDGameCenterWrapper.singleton.LogIn();
        }
    }

    private void EvBtnLogOutPressed()
    {
        if (IDGameCenterWrapper.singleton.IsLoggedIn)
        {
            IDGameCenterWrapper.singleton.LogOut();
        }
    }

    private  void EvBtnStartGamePressed(GameObject goButton)
    {
        // Stops any running Refresh before the menu starts leaving.
        StopAllCoroutines();

        PlaySfxPress(goButton);
        SwitchButtonGlow(goButton);

        // LoadingStageName is set before the fade-in. It is the saved stage name when IsSaveGame
        // is 1 (an empty string if none was stored), otherwise "Planeta".
        if (PlayerPrefsWrapper.GetIntSecure("IsSaveGame", 0) == 1)
        {
            PlayerPrefsWrapper.SetStringSecure("LoadingStageName", PlayerPrefsWrapper.GetStringSecure("SaveGameStageName", string.Empty));
        }
        else
        {
            PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "Planeta");
        }

        // Input is switched off for the fade so no other button can fire meanwhile.
        GameInput.IsActive = false;

        GUILoadingScreen2.singleton.ActivateFadeIn();
    }

    private void EvBtnCreditsPressed(GameObject goButton)
    {
        PlaySfxPress(goButton);
        SwitchButtonGlow(goButton);

        DialogManager.singleton.ShowDialog("DialogAbout");

        if (EventBtnCreditsPressed != null)
        {
            EventBtnCreditsPressed();
        }
    }

    private void EvBtnHiScorePressed(GameObject goButton)
    {
        // Unlike credits and help, no press sound is played here.
        SwitchButtonGlow(goButton);
        Console.Visible = !Console.Visible;

        IDGameCenterWrapper.singleton.ShowPanelLeaderboard(); 
    }

    private void EvBtnHelpPressed(GameObject goButton)
    {
        PlaySfxPress(goButton);
        SwitchButtonGlow(goButton);

        DialogManager.singleton.ShowDialog("DialogHelp");

        if (EventBtnHelpPressed != null)
        {
            EventBtnHelpPressed();
        }
    }

    private void EvBtnMoreGamesPressed()
    {
        EtceteraWrapper.ShowWebPage("http://www.studio.example/MoreGames/");
    }

    private void EvBtnCopyrightsPressed()
    {
        EtceteraWrapper.ShowWebPage("http://www.studio.example/");
    }

    private void EvBtnGameProgressPressed()
    {
        // The progress screen opens only once CompletedTut1 is 1; before that the press is
        // ignored. ProgressMainMenu is set to 1 before the load starts.
        if (PlayerPrefsWrapper.GetIntSecure("CompletedTut1", 0) == 1)
        {
            PlayerPrefsWrapper.SetStringSecure("LoadingStageName", "Progress");
            GameInput.IsActive = false;
            PlayerPrefsWrapper.SetIntSecure("ProgressMainMenu", 1);
            GUILoadingScreen2.singleton.ActivateFadeIn();
        }
    }

    private void EvBtnExitPressed()
    {
        // The subscription is made before the dialog appears; EvQuitConfirmed removes it on the
        // first answer. The confirm dialog is fetched by name through the manager's indexer, which
        // throws if "DialogConfirm" was never registered.
        DialogConfirm.EventButtonPressed += EvQuitConfirmed;
        ((DialogConfirm)DialogManager.singleton["DialogConfirm"]).InitText(DialogConfirm.EType.QUIT);
        DialogManager.singleton.ShowDialog("DialogConfirm");
    }

    private void EvBtnNewsPressed()
    {
    }


    #endregion

    /// <summary>
    /// Reached from DialogManager.EvKeyBackPressed when this dialog has focus and is active; it
    /// opens the same quit confirmation as the exit button.
    /// </summary>
    public override void EvKeyESCPressed()
    {
        base.EvKeyESCPressed();

        ((DialogConfirm)DialogManager.singleton["DialogConfirm"]).InitText(DialogConfirm.EType.QUIT);
        DialogManager.singleton.ShowDialog("DialogConfirm");
        DialogConfirm.EventButtonPressed += EvQuitConfirmed;
    }


    protected void EvQuitConfirmed(EButtonType eButtonType, DialogConfirm.EType eType)
    {
        // Unsubscribing first means later uses of the shared confirm dialog do not reach this
        // handler, whichever button was pressed.
        DialogConfirm.EventButtonPressed -= EvQuitConfirmed;

        // Only YES quits: listeners of EventQuitGame run first, then Application.Quit, which has
        // no effect in the editor.
        if (eButtonType == EButtonType.YES)
        {
            print("Quit");
            if (EventQuitGame != null)
            {
                EventQuitGame();
            }
            Application.Quit();
        }
    }


    private void EvRetrieveAppFriendsFailed( string strError )
    {
        _GCRank.text = TSingleton<LocalizationManager>.singleton.GetText("ID_M_5");
    }

    private void EvRetrieveAppFriendsSuccess(string streLeaderboardID,  Dictionary<string, IDGameCenterWrapper.GCFriend> vAppFriends)
    {
        // The friends are copied into a list and sorted by _Value, highest first, and the player's
        // rank is their 1-based index. Example: values 300, 500 and 100 sort to 500, 300, 100, so
        // a player with 300 shows "2". Ties may come out in either order, and a player not found
        // gets the fallback text.
        List<IDGameCenterWrapper.GCFriend> vFriends = new List<IDGameCenterWrapper.GCFriend>(vAppFriends.Values);
        vFriends.Sort(SortFriends);
        for ( int i = 0; i < vFriends.Count; ++i )
        {
            if ( vFriends[i]._Id == IDGameCenterWrapper.singleton.PlayerIdentifier )
            {
                _GCRank.text = ( i + 1 ).ToString();
                return;
            }
        }

        _GCRank.text = TSingleton<LocalizationManager>.singleton.GetText("ID_M_5");
    }

    private void EvLoggedToGCSuccess()
    {
        // After a login the rank is requested again if the hi-score button is visible, the login
        // buttons are swapped, and Refresh restarts for cloud data.
        if ( _BtnHiScore.activeSelf )
        {
            IDGameCenterWrapper.singleton.RetrieveAppFriends("id.JD.Rank.Global");
        }
        _BtnLogIn.SetActive(false);
        _BtnLogOut.SetActive(true);

        StopAllCoroutines();
        StartCoroutine(Refresh());
    }

    private void EvLogOutFromGCSuccess()
    {
        _BtnLogIn.SetActive(true);
        _BtnLogOut.SetActive(false);
    }

    /// <summary>
    /// Returning 1 when the first value is smaller puts larger values first.
    /// </summary>
    private int SortFriends(IDGameCenterWrapper.GCFriend cFr1, IDGameCenterWrapper.GCFriend cFr2)
    {
        if (cFr1._Value < cFr2._Value)
        {
            return 1;
        }
        else if (cFr1._Value > cFr2._Value)
        {
            return -1;
        }
        return 0;
    }

    private void EvCloudEnabled()
    {
        // Cloud becoming available restarts Refresh so the progress text follows the cloud copy.
        StopAllCoroutines();
        StartCoroutine(Refresh());
    }

    IEnumerator Refresh()
    {
        // Waits one frame at a time until cloud data is flagged, consumes it, then clamps the gem
        // total and replaces the whole progress text, with no prefix kept.
        while (!IDCloudWrapper.HasDataFromCloud)
        {
            yield return null;
        }

        IDCloudManager.singleton.ConsumeCloudData();

        PlayerPrefsWrapper.SetIntSecure("TotalGemHiScore", Mathf.Clamp(PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore", 0), 0, 180));
        _GameProgress.text = ((PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore", 0) / (StagesNames.NumGameplayStages() * 10.0f)) * 100.0f +
                                PlayerPrefsWrapper.GetIntSecure("NumFinishedGame", 0) * 100.0f).ToString("F1") + "%";

        // Waits for the flag again and repeats the same steps once more; if the flag is still set,
        // both passes finish in the same frame.
        while (!IDCloudWrapper.HasDataFromCloud)
        {
            yield return null;
        }

        IDCloudManager.singleton.ConsumeCloudData();

        PlayerPrefsWrapper.SetIntSecure("TotalGemHiScore", Mathf.Clamp(PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore", 0), 0, 180));
        _GameProgress.text = ((PlayerPrefsWrapper.GetIntSecure("TotalGemHiScore", 0) / (StagesNames.NumGameplayStages() * 10.0f)) * 100.0f +
                                PlayerPrefsWrapper.GetIntSecure("NumFinishedGame", 0) * 100.0f).ToString("F1") + "%";
    }
}
