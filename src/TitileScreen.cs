/*
 * Shows a sequence of title images on a GUITexture, each fading in, staying and fading out, with
 * alpha capped at half. After the last image's active time it enables the _DownloadObb component,
 * while Escape quits at any time and an empty image list loads the LoadingScreen level at once.
 * The remaining members handle an expansion-file download. EvFileInfoLoaded stores the remote
 * file's size, URL and local path and creates its folder, and EvFileFailedLoad records errors.
 * printError draws an immediate-mode error message with a button that clears the download state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[AddComponentMenu("Scripts/GUI/TitileScreen")]
public class TitileScreen : MonoBehaviour 
{
    private enum EFadeState { FADE_IN, ACTIVE, FADE_OUT }
	
	public float TimeFadeIn = 1;
	public float TimeActive = 1;
	public float TimeFadeOut = 1;

	public GUITexture _GUITexture;
	public DownloadObbExample _DownloadObb;

	public GUISkin _GUISkinLoader;


    public Texture[] TitleImages = null;

    /// <summary>
    /// Countdown for the current fade phase, reset to that phase's duration at each change of
    /// state.
    /// </summary>
    private float m_fTimer;
    private int m_nActiveImg;

    private Color m_vColor = new Color(1, 1, 1, 0);
    float m_fBlend = 0;
    private EFadeState m_eFadeState = EFadeState.FADE_IN;

	private string m_strError = string.Empty;

	bool m_bFileExist = false;
	WWW m_COWWW = null;
	bool m_bDownloadStarted = false;
	bool m_bCanDownload = false;
	int m_nSizeGooglePlayFile;
	string m_strLocalPathGooglePlayFile;
	string m_strURLGooglePlayFile;

	/// <summary>
	/// Placed in Awake for the screen size at that moment (Screen may not be read while the object
	/// is constructed).
	/// </summary>
	Rect windowRect;
	private const int windowId = 9999;
	private const float WINDOW_WIDTH = 400;
	private const float WINDOW_HEIGHT = 200;

    void Awake()
    {
		// Centered horizontally, 5% down from the top.
		windowRect = new Rect( Screen.width/2 - WINDOW_WIDTH/2, Screen.height*0.05f , WINDOW_WIDTH, WINDOW_HEIGHT);
    }
    
	void OnDestroy()
	{
		m_COWWW = null;
	}

    void Start()
    {
		// Keeps the screen awake during the intro and download.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

        m_fTimer = TimeFadeIn;
		
		PlayerPrefsWrapper.SetStringSecure("LoadingStageName", string.Empty);

        _GUITexture.texture = TitleImages[m_nActiveImg];
		// A square as wide as the screen, centered vertically, e.g. 480x800 gives a 480x480
		// rectangle at y 160.
		_GUITexture.pixelInset = new Rect(0, (Screen.height - Screen.width)/2, Screen.width, Screen.width);

		// Keeps the texture's tint and starts fully transparent.
		m_vColor = _GUITexture.color;
		m_vColor.a = 0;
		_GUITexture.color = m_vColor;
    }
    

    // Update, not OnGUI: OnGUI runs several times a frame, which would count each frame's time
    // several times over.
    void Update()
    {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}
        else
        {
            if (TitleImages.Length > 0)
            {
                switch (m_eFadeState)
                {
                    case EFadeState.FADE_IN:
                        UpdateFadeIn();
                        break;

                    case EFadeState.ACTIVE:
                        UpdateActive();
                        break;

                    case EFadeState.FADE_OUT:
                        UpdateFadeOut();
                        break;
                }
            }
			else
			{
				Application.LoadLevel("LoadingScreen");
			}
        }
    }

    void UpdateFadeIn()
    {
        m_fTimer -= Time.deltaTime;
        if (m_fTimer <= 0)
        {
            m_fTimer = TimeActive;
            m_eFadeState = EFadeState.ACTIVE;
            m_fBlend = 1;
        }
        else
        {
            // Blend rises from 0 to 1 over TimeFadeIn and is then halved, e.g. TimeFadeIn 1 with
            // 0.25 s left gives alpha 0.375.
            m_fBlend = 1-m_fTimer/TimeFadeIn;
        }
        
        m_fBlend *= 0.5f;
        m_vColor.a = m_fBlend;
        _GUITexture.color = m_vColor;
    }

    void UpdateActive()
    {
        m_fTimer -= Time.deltaTime;
        if (m_fTimer <= 0)
        {
            // On the last image the state stays ACTIVE, so the image stays at half alpha and the
            // downloader is enabled again each frame.
            if (m_nActiveImg + 1 >= TitleImages.Length)
            {
				_DownloadObb.enabled = true;
            }
            else
            {
                m_fTimer = TimeFadeOut;
                m_eFadeState = EFadeState.FADE_OUT;
            }
        }
    }

    void UpdateFadeOut()
    {
        m_fTimer -= Time.deltaTime;
        if (m_fTimer <= 0)
        {
            // When the fade-out ends, the next image is shown and the fade-in starts over from
            // transparent.
            m_fTimer = TimeFadeIn;
            m_eFadeState = EFadeState.FADE_IN;
            m_fBlend = 0;
            if (m_nActiveImg + 1 >= TitleImages.Length)
            {
                Application.LoadLevel("LoadingScreen");
            }
            else
            {
                m_nActiveImg++;
                _GUITexture.texture = TitleImages[m_nActiveImg];
            }
        }
        else
        {
            // Blend falls from 1 to 0 over TimeFadeOut.
            m_fBlend = m_fTimer / TimeFadeOut;
        }
        
        m_fBlend *= 0.5f;
        m_vColor.a = m_fBlend;
        _GUITexture.color = m_vColor;
    }
    
	void printError(WWW coWWW)
	{
		string strError = "Unable to connect !";
		// Message priority: no connectivity first, then the stored error, then the generic text.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			strError = "No internet connection !";
		}
		else
		{
			if(m_strError != string.Empty)
				strError = m_strError;
		}
		
		GUILayout.BeginVertical();
		GUILayout.Space(20);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(strError);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();

		// Clearing the flags and the WWW lets the download process start over.
		if(GUILayout.Button("Reconect", GUILayout.Width(WINDOW_HEIGHT), GUILayout.Height(50)))
		{
			m_bDownloadStarted = false;
			m_bCanDownload = false;
			m_strError = string.Empty;
			m_COWWW = null;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}

	int GetMBToDownload(int nSize)
	{
		// Integer division truncates, e.g. 5,000,000 bytes give 4, and anything under 1 MiB gives
		// 0.
		return nSize/(1024 * 1024);
	}
    
	void CheckFileSize()
	{

	}

	void EvFileDidLoad()
	{
		m_bFileExist = true;
	}

	void EvFileFailedLoad(string strError)
	{
		m_strError = strError;
		m_bDownloadStarted = false;
	}

	private void EvFileInfoLoaded(string strURL, string strLocalPath, string strFileName, int nSize)
	{
		m_nSizeGooglePlayFile = nSize;
		m_strURLGooglePlayFile = strURL;
		m_strLocalPathGooglePlayFile = strLocalPath;

		print("m_nSizeGooglePlayFile = " + m_nSizeGooglePlayFile);
		print("m_strURLGooglePlayFile = " + m_strURLGooglePlayFile);
		print("m_strLocalPathGooglePlayFile = " + m_strLocalPathGooglePlayFile);

		// Download is allowed only with a positive size and a non-empty URL and local path.
		// Otherwise the generic error is stored.
		if(m_nSizeGooglePlayFile > 0 && m_strURLGooglePlayFile != string.Empty && m_strLocalPathGooglePlayFile != string.Empty)
		{
			m_bCanDownload = true;

			// Keeps everything before the last '/', e.g. "a/b/c.obb" gives "a/b". The path must
			// contain a '/', or Remove throws.
			string strPath = m_strLocalPathGooglePlayFile.Remove(m_strLocalPathGooglePlayFile.LastIndexOf('/'));

			if(!Directory.Exists(strPath))
			{
				print ("Nie ma takiej sciezki = " + m_strLocalPathGooglePlayFile + " !!!!!!!!!!!!!!!!!!!!!!!!!!!!!");

				// If the folder cannot be created, downloading is turned back off and the
				// exception message is kept for printError.
				try{
						Directory.CreateDirectory(strPath);
				}
				catch(System.Exception e)
				{
					m_bCanDownload = false;
					m_strError = e.Message;
				}
			}
		}
		else
		{
			m_strError = "Unable to connect !";
		}
	}


}
