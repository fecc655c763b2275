/*
 * Makes sure the main expansion file is present on Android before loading the main menu scene.
 * Each OnGUI pass looks up the expansion path; on the first pass that has one it loads at once if
 * the main file exists, and otherwise starts one GooglePlayDownloader.FetchOBB together with a
 * LoadLevel coroutine that polls every half second for the file. Both routes store "TitleScreen"
 * under LoadingStageName before loading MainMenu3D.
 */
using System;
using System.Collections;
using UnityEngine;

public class DownloadObbExample : MonoBehaviour
{
	private string expPath;
	private string logtxt;
	private bool alreadyLogged;
	
	private bool downloadStarted;
	public GUISkin mySkin;


	/// <summary>
	/// Keeps FetchOBB and its waiting coroutine to a single start.
	/// </summary>
	bool m_bStartedDowlnloading = false;

	void OnGUI()
	{
		GUI.skin = this.mySkin;
		
		if (!GooglePlayDownloader.RunningOnAndroid())
		{
			GUI.Label(new Rect(10, 10, Screen.width-10, 20), "Use GooglePlayDownloader only on Android device!");
			return;
		}
		
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null)
		{
			GUI.Label(new Rect(10, 10, Screen.width-10, 20), "External storage is not available!");
		}
		else
		{
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
			
			// The exists check and immediate load happen only on the first pass with a path.
			if (!alreadyLogged)
			{
                alreadyLogged = true;
                if (mainPath != null)    //file exist
				StartCoroutine(LoadLevel(true));
			}
			
			if ((mainPath == null) && !m_bStartedDowlnloading)
			{
				m_bStartedDowlnloading = true;
				print("Start Downloading !!!!!!!!!!");
				GooglePlayDownloader.FetchOBB();	//start download
				StartCoroutine(LoadLevel(false));
			}
		}
	}

	

	protected IEnumerator LoadLevel(bool bFileExist)
	{
		if (bFileExist)   // wszsytkie zasoby zostaly pobrane 
		{
			// Przekieruj do TitleScreena
			PlayerPrefsWrapper.SetStringSecure("LoadingStageName","TitleScreen");
			Application.LoadLevel("MainMenu3D");
		}
		else
		{
			print("Expansion file not found.");
			string mainPath = String.Empty;
			do
			{
				yield return new WaitForSeconds(0.5f);
				// Reads the expPath field, which OnGUI refreshes on each pass.
				mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				print("waiting mainPath "+mainPath);
			} while (mainPath == null);


			if (!downloadStarted)
			{
				downloadStarted = true;
				string uriString = "file://" + mainPath;
				print("downloading " + uriString);

				// The file is read through WWW with version 0; the scene loads only after this
				// request completes.
				WWW	uriWWW = WWW.LoadFromCacheOrDownload (uriString, 0);

					 yield return uriWWW;
					
					// On an error only a message is printed and no scene is loaded.
					if (uriWWW.error != null)
					{
						 print("wwww error " + uriWWW.error);
					}
					else
					{
						PlayerPrefsWrapper.SetStringSecure("LoadingStageName","TitleScreen");
						Application.LoadLevel("MainMenu3D");
					}
			}
		}
	}


}
