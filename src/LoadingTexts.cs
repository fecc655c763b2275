/*
 * Chooses the scene to load asynchronously from values in secure prefs and drives the
 * GUILoadingScreen2 progress bar while it loads. An empty LoadingStageName means a fresh start,
 * which loads MainMenu3D, or the saved stage via GUIpanel when a save exists. Any name other than
 * Progress, MainMenu3D, Planeta or EndGame also goes through GUIpanel, while those four scenes
 * load directly.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Inne/LoadingTexts")]
public class LoadingTexts : MonoBehaviour
{
    string m_StageName;
    AsyncOperation m_AsyncOperation;
    bool m_bLoadingStage;

    // Use this for initialization
    void Start()
    {
        TSingleton<GUILoadingScreen2>.singleton.LoadingProgress = 0.0f;

        LoadLevel();
    }


    void LoadLevel()
    {
        m_StageName = PlayerPrefsWrapper.GetStringSecure( "LoadingStageName", string.Empty );
        if ( m_StageName.Length == 0 )
        {
            if ( PlayerPrefsWrapper.GetIntSecure( "IsSaveGame", 0 ) == 0 )
            {
                m_AsyncOperation = Application.LoadLevelAsync( "MainMenu3D" );
                TSingleton<GUILoadingScreen2>.singleton.SetVisible();
            }
            else
            {
                TSingleton<GUILoadingScreen2>.singleton.SetVisible();
                m_bLoadingStage = true;
                // Copies the saved stage name, defaulting to MainMenu3D, into LoadingStageName
                // before GUIpanel loads.
                PlayerPrefsWrapper.SetStringSecure( "LoadingStageName", PlayerPrefsWrapper.GetStringSecure( "SaveGameStageName", "MainMenu3D" ) );
                m_AsyncOperation = Application.LoadLevelAsync( "GUIpanel" );
                PlayerPrefsWrapper.DeleteKeySecure( "StageLoaded" );
            }
        }
        else
        {
            TSingleton<GUILoadingScreen2>.singleton.SetVisible();

            if(m_StageName != "Progress" && m_StageName != "MainMenu3D" && m_StageName != "Planeta" && m_StageName != "EndGame")
            {
                m_bLoadingStage = true;
                m_AsyncOperation = Application.LoadLevelAsync( "GUIpanel" );
                PlayerPrefsWrapper.DeleteKeySecure( "StageLoaded" );
            }
            else
            {
                if(m_StageName == "MainMenu3D" || m_StageName == "Planeta")
                {
                    TSingleton<IDCloudManager>.singleton.ConsumeCloudData();
                }
                m_AsyncOperation = Application.LoadLevelAsync(m_StageName);
            }
        }
    }

    void Update()
    {
        if ( m_bLoadingStage )
        {
            // stage loading
            float fNewP = TSingleton<GUILoadingScreen2>.singleton.LoadingProgress + 0.1f;
            // While a stage goes through GUIpanel, the bar stops at 0.2: from 0 it reads 0.1, then
            // 0.2 on every later frame.
            if ( fNewP > 0.2f )
                fNewP = 0.2f;
            TSingleton<GUILoadingScreen2>.singleton.LoadingProgress = fNewP;
        }
        else
        {
            // Update progress
            float fNewProgress = TSingleton<GUILoadingScreen2>.singleton.LoadingProgress + 0.2f;
            // Otherwise it rises by 0.2 per frame regardless of real progress, reaching 1.0 after
            // about five frames, or at once when the load finishes.
            if ( m_AsyncOperation.isDone || fNewProgress > 1.0f )
                fNewProgress = 1.0f;

            TSingleton<GUILoadingScreen2>.singleton.LoadingProgress = fNewProgress;	
        }
    }
}
