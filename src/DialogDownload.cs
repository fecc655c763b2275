/*
 * Downloads a configured list of scene and asset bundles one after another, showing per-file and
 * overall progress. Showing the dialog finds the first entry not yet cached. YES starts loading
 * from that entry, and each success callback advances the index and starts the next load until the
 * list ends. Pressing NO during a download stops the coroutines, disposes an unfinished request
 * and hides the dialog. A failure shows a message, and YES then closes the dialog.
 */
using UnityEngine;
using System;

public class DialogDownload : TDialog
{
    [Serializable]
    public class DownloadData
    {
        public enum EDataType
        {
            BUNDLE,
            SCENE,
        };

        public EDataType _DataType;
        public string       _Name;
        public string       _Url;
    }

    public string       _TextStartDownload;
    public string       _TextAllDownloaded;

    public MeshRenderer _BtnYes;
    public MeshRenderer _BtnNo;
    public TextMesh     _StartTextMesh;
    public TextMesh     _DownloadTextMesh;

    public DownloadData[] _Bundles;

    private bool        m_bIsDownloading;
    private bool        m_bAllDownloaded;
    private WWW         m_COWWW;
    private bool        m_bError;
    private string      m_strError;
    /// <summary>
    /// This is the index of the entry being loaded. It stays at -1 until CheckNotCachedDownloads
    /// finds a missing entry, and YES only starts a load when such an entry was found.
    /// </summary>
    private int         m_nCurrURL = -1;
    private bool        m_bNotCached;

	public override bool Visible
	{
		set
		{
			base.Visible = value;

			if(value == true)
			{
                // Picks the first entry to fetch; with none missing, YES only closes.
                m_bAllDownloaded = !CheckNotCachedDownloads();
                _StartTextMesh.gameObject.SetActive(true);
                _DownloadTextMesh.gameObject.SetActive(false);
			}
		}
	}

	public static event Action EventEndHiding;

	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && IsActive)
		{
			ButtonPressed("NO");
		}

		if(m_bIsDownloading == true && m_bError == false && m_COWWW != null)
		{
			// Example: with 4 bundles, index 1 at 50% progress shows "File 2/4 : 50%", and the
			// total is (1 + 0.5) * 100 / 4 = 37.5, truncated to 37%.
			_DownloadTextMesh.text = "File " + (m_nCurrURL + 1) + "/" + _Bundles.Length + " : " + (int)(m_COWWW.progress * 100)
                                   + "%\nTotal : " + (int)((m_nCurrURL + m_COWWW.progress) * 100 / _Bundles.Length) + "%";
		}
	}				

	protected override void ButtonPressed(string strName)
	{
		switch(strName)
		{
			case "YES" :
				if(m_bIsDownloading == false)
				{
					if(m_bAllDownloaded == false)
					{
						m_bIsDownloading = true;
						m_bError = false;
                        _BtnYes.enabled = false;
                        
						_StartTextMesh.gameObject.SetActive(false);
						_DownloadTextMesh.gameObject.SetActive(true);
                        // CheckNotCachedDownloads set m_nCurrURL when the dialog was shown, so
                        // loading starts at the first missing entry.
                        LoadBundle(m_nCurrURL);
					}
					else
					{
						Visible = false;
					}
				}
				break;
				
			case "NO" :
				if(m_bIsDownloading == false)
				{
					Visible = false;
				}
				else
				{
					// The index is moved to the last entry, so a later EvSceneDidLoad call would
					// take the finished branch rather than start another load.
					m_nCurrURL = _Bundles.Length - 1;
					StopAllCoroutines();

					// Only a request still in progress is disposed, and the reference is cleared
					// so Update stops reading its progress.
					if(m_COWWW != null && m_COWWW.isDone == false)
					{
						m_COWWW.Dispose();
						m_COWWW = null;
					}
					m_bIsDownloading = false;
					Visible = false;
				}
				break;
		}
	}

    public bool CheckNotCachedDownloads()
    {
        m_bNotCached = false;

        for (int nIndex = 0; nIndex < _Bundles.Length; nIndex++)
        {
            if (_Bundles[nIndex]._DataType == DownloadData.EDataType.SCENE)
            {
                // Version 1 matches the version number that LoadBundle passes when loading scenes.
                if (Caching.IsVersionCached(_Bundles[nIndex]._Url, 1) == false)
                {
                    m_bNotCached = true;
                    // The scan stops at the first missing entry. From there, EvSceneDidLoad loads
                    // every later entry in turn, including entries that are already present.
                    m_nCurrURL = nIndex;
                    break;
                }
            }
            else
            {
                if (AssetBundleLoader.IsBundleExist(_Bundles[nIndex]._Name) == false)
                {
                    m_bNotCached = true;
                    m_nCurrURL = nIndex;
                    break;
                }
            }
        }

        return m_bNotCached;
    }

	public override void EvEndHiding()
	{
		base.EvEndHiding();

		_BtnYes.enabled = true;
		_BtnNo .enabled = true;

        _StartTextMesh.gameObject.SetActive(true);
        _DownloadTextMesh.gameObject.SetActive(false);

        _StartTextMesh.text = _TextStartDownload;
		m_bAllDownloaded = false;

		if(EventEndHiding != null)
			EventEndHiding();
	}

    private void EvSceneDidLoad(AssetBundle coBundle, string strName)
    {
        // Both loaders report success through this method. Example with 2 entries: index 1 becomes
        // 2 and reaches the finished branch.
        m_nCurrURL++;

        if( m_nCurrURL < _Bundles.Length)
        {            
            AssetBundleLoader.UnloadAll();

            LoadBundle(m_nCurrURL);
        }
        else
        {
            m_COWWW = null;
            
            AssetBundleLoader.UnloadAll();
            
            _StartTextMesh.gameObject.SetActive(true);
            _DownloadTextMesh.gameObject.SetActive(false);
            
            _StartTextMesh.text = _TextAllDownloaded;
            _BtnYes.enabled = true;
            // m_bAllDownloaded is now true, so YES closes the dialog. NO is disabled until
            // EvEndHiding turns it back on.
            _BtnNo.enabled = false;
            m_bAllDownloaded = true;
            m_bIsDownloading = false;
        }
    }

    private void EvSceneFailLoad(string strError)
    {
        // m_bError keeps the progress text on the error message until YES starts the next download.
        m_bError = true;

        if( Application.internetReachability == NetworkReachability.NotReachable )
        {
            m_strError = "No internet connection !";
        }
        else
        {
            m_strError = "Unable to connect !";
        }             

        _DownloadTextMesh.text = m_strError;
        
        m_COWWW = null;
        _BtnNo.enabled = false;
        _BtnYes.enabled = true;
        // Setting m_bAllDownloaded makes YES close the dialog instead of retrying. The next time
        // the dialog is shown, its value is recomputed.
        m_bAllDownloaded = true;
        m_bIsDownloading = false;
    }

    private void EvDownloadStarted(WWW coWWW)
    {
        // This request lets Update read download progress and lets NO dispose an unfinished
        // download.
        m_COWWW = coWWW;
    }
    
    void LoadBundle(int nIndex)
    {
        if(_Bundles[nIndex]._DataType == DownloadData.EDataType.SCENE)
        {
            StartCoroutine(AssetBundleLoader.LoadScene(_Bundles[nIndex]._Name, _Bundles[nIndex]._Url, 
                                                       1,
                                                       EvSceneDidLoad, 
                                                       EvSceneFailLoad,
                                                       EvDownloadStarted));
        }
        else
        {
            StartCoroutine(AssetBundleLoader.DownloadBundle(_Bundles[nIndex]._Name, _Bundles[nIndex]._Url, true, 
                                                            EvSceneDidLoad, 
                                                            EvSceneFailLoad,
                                                            EvDownloadStarted));
        }
    }

    /// <summary>
    /// This editor context-menu helper replaces _Bundles with two scene entries, Stage0.1 and
    /// Stage0.2, each read from a local file URL. The outer loop runs once, for stage 0.
    /// </summary>
    [ContextMenu("Init URL's")]
    public void InitURL()
    {
        int nTotalLevels = 2;

        _Bundles = new DownloadData[nTotalLevels];
        for (int nIndex = 0; nIndex < nTotalLevels; nIndex++)
            _Bundles[nIndex] = new DownloadData();

        int nCurrLevel = 0;
        for (int nStage = 0; nStage <= 0; nStage++)
        {
            for (int nSubLev = 1; nSubLev <= 2; nSubLev++)
            {
                _Bundles[nCurrLevel]._DataType  = DownloadData.EDataType.SCENE;
                _Bundles[nCurrLevel]._Name      = "Stage" + nStage + "." + nSubLev;
                _Bundles[nCurrLevel]._Url       = "file://c:/AssetBundles/Stage" + nStage + "." + nSubLev + ".assetbundle";
                nCurrLevel++;
            }
        }
    }
}
