/*
 * Runs an in-game debug window drawn with immediate-mode GUILayout: OnGUI opens the window and
 * MyConsole fills it with cheat toggles, save and unlock buttons, bot options, numeric fields and
 * a per-wave bot report. Inspector fields are mirrored into static flags that other code reads
 * through the class, and the most recent Awake sets the static instance that Visible uses. Bot
 * settings are read from secure player prefs in Awake, partly replaced from GameStatus in Start,
 * and written back in OnDestroy. StartBot pushes the stored settings into GameStatus and
 * JellyBot2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Konsola w grze
/// </summary>
public class Console : MonoBehaviour
{
	/// <summary>
	/// Id passed to GUILayout.Window so Unity can match this window between GUI passes.
	/// </summary>
	const int windowId = 9999;
	public GUISkin _GUISkin;
	/// <summary>
	/// Position and width are fractions of the screen size, set in Awake; the height of 100 only
	/// seeds GUILayout.Window, which grows it to fit the content.
	/// </summary>
	private Rect windowRect;
	/// <summary>
	/// Set by each Awake, so with several consoles the last one to wake wins after a warning;
	/// Visible returns false while it is null.
	/// </summary>
	public static Console instance;

	//Widocznosc Mozliwosci Widocznosc GUI
	public bool _ShowConsole = true;//Wiodczna konsola
	/// <summary>
	/// Gates the acceleration and orientation row at the top of the window, and on its own keeps
	/// the window drawn in OnGUI.
	/// </summary>
	private bool _ShowDebug = false;
	
	//Code for GUI
	//Melta
	static public bool GodMode = false;					//Dla true Melta dziala zawsze
	//HealthBar
	static public bool ShowHelathBar = true;			//Pokazywanie na ekranie ile HP monster posiada
	//Money
	static public bool TakeCoins = false;				//Podnosi dzwonieczki zeby nie znikaly



	/// <summary>
	/// These GUIContent objects are static and shared, and enableBot's text is rewritten at runtime
	/// to match the bot state, so every console instance shows the same label.
	/// </summary>
	static public GUIContent casualMode =		new GUIContent("Casual","All money x2");
	static public GUIContent extraMoney =		new GUIContent("Extra Coins","+ 10000");
	static public GUIContent godMode =			new GUIContent("God Mode","Utrata krysztalow nie przerywa gry");
	static public GUIContent healthBar =		new GUIContent("Show Helth Bar","Pozaywanie wskaznika z zyciem potworkow");
	static public GUIContent takeCoins =		new GUIContent("Take Coins","Automatyczne zbieranie pieniazkow");
	static public GUIContent unlockAll =		new GUIContent("Unlock All","Odblokowywanie wszystkiego");
	static public GUIContent deleteSave = 		new GUIContent("Delete Save","Kasowanie Save'a");
	static public GUIContent deleteAchievements=new GUIContent("Delete Achievements","Kasowanie Achievementow");

	/// <summary>
	/// Remembers whether the 10000 bonus is currently applied, so Start and the toggle add or take
	/// it back exactly once per change.
	/// </summary>
	public bool _AddExtraMoney = false;
	public bool _GodMode = false;
	public bool _ShowHelathBar = false;
	public bool _TakeCoins = false;

	static public GUIContent enableBot = new GUIContent("Enable Bot","Wlaczanie bota");
	public bool _EnableBot = false;

	static public GUIContent botPlayPerfect = new GUIContent("Bot - Play Pefect","Bog stara sie grac na perfect");
	public bool _BotPlayPerfect = true;

	static public GUIContent botSellTowers = new GUIContent("Bot - Sell Towers","Bot sprzedaje wiezyczki gdy zniszczy wave");
	public bool _BotSellTowers = true;

	static public GUIContent botUsePowerUps = new GUIContent("Bot - Use power ups","Bot uzywa power up'y");
	/// <summary>
	/// The static bot flags below have no inspector field; the window edits them and they are saved
	/// and loaded with the other bot settings.
	/// </summary>
	static public bool UsePowerUps = false;
	
	static public GUIContent botSellWeakestTower = new GUIContent("Bot - Sell Weakest Tower","Bot sprzedaje najmniej wydajna wieze");
	static public bool SellWeakestTower = false;

	static public GUIContent botBuyUpgradeEvey50 = new GUIContent("Bot - Buy/Upgrade every 50","Bot Upgrade'uje/kupuje co 50");
	static public bool BuyUpgradeEvery50 = false;

	public bool _CasualMode =false;
	
	public bool _BotConsoleVisible = false;

	/// <summary>
	/// Shown in the debug row of the window.
	/// </summary>
	static public Vector3 m_vFixAccel = new Vector3();
	static public Vector3 m_vDeltaAcceleration = new Vector3();

	/// <summary>
	/// Edited through the text fields in the window; they start at 3000 and 5000.
	/// </summary>
	static public int m_nMinNumTries = 3000;
	static public int m_nMaxNumTries = 5000;

	/// <summary>
	/// Copied into JellyBot2.instance.NumTriesBeforeReturn on each GUI pass while the bot report is
	/// drawn.
	/// </summary>
	static int m_nLiczbaProbCofanie = 20;
	/// <summary>
	/// Copied into GameStatus.instance.SpeedUp the same way; 22 matches the default StartBot reads
	/// when nothing is stored.
	/// </summary>
	static int m_nPredkoscBota = 22;

	/// <summary>
	/// Mirror of the "NumFinishedGame" pref, loaded in Awake and written back whenever its field
	/// parses.
	/// </summary>
	static int m_nLiczbaPrzejscGry = 0;

	void  Awake ()
	{
		if (instance != null)
			Debug.LogWarning("Jest wiecej niz jedna instancja Konsoli");
		
		instance = this;
		// With a 1920 by 1080 screen the window starts at x 192, y 162 and is 960 wide.
		windowRect = new Rect(Screen.width * 0.1f,Screen.height * 0.15f,Screen.width * 0.5f,100);
		// Seed the static flags from the inspector; GodMode is then replaced by the stored value
		// in LoadBotData, while ShowHelathBar and TakeCoins keep the inspector values because they
		// are not stored.
		GodMode = _GodMode;
		ShowHelathBar = _ShowHelathBar;
		TakeCoins = _TakeCoins;
		m_nLiczbaPrzejscGry = PlayerPrefsWrapper.GetIntSecure("NumFinishedGame",0);
		LoadBotData();
	}

	void Start()
	{
		// A bonus ticked in the inspector is added once here, so turning the toggle off later
		// subtracts the same 10000.
		if ((GameStatus.instance!=null) && _AddExtraMoney)
			GameStatus.instance.CurrentMoney = GameStatus.instance.CurrentMoney+10000;

		// Start runs after Awake, so these two bot flags take the values of
		// GameStatus.instance.COJellyBot over the ones LoadBotData read.
		if (GameStatus.instance!=null && GameStatus.instance.COJellyBot!=null)
		{
			_BotPlayPerfect = GameStatus.instance.COJellyBot._PlayPerfect;
			_BotSellTowers  = GameStatus.instance.COJellyBot._SellTowers;		
		}
	}
	

	void  OnGUI ()
	{
		// The window is drawn when any of the three switches is on, so an enabled bot keeps its
		// report visible even with the console hidden.
		if (!_ShowConsole && !_EnableBot && !_ShowDebug)
			return;
		
		if (_GUISkin)
		{
			GUI.skin = _GUISkin;
		}
		// GUILayout.Window returns the rect after dragging and layout; storing it back keeps the
		// window where the user left it.
		windowRect = GUILayout.Window(windowId, windowRect,  MyConsole, "Console");
	}
	
	void  MyConsole (int windowID)
	{
		//Debug info
		if (_ShowDebug)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("Curr Acc = "+Input.acceleration.ToString());
			GUILayout.Label("Fix Acc = "+m_vFixAccel.ToString());
			GUILayout.Label("Delta Vec = "+m_vDeltaAcceleration.ToString());
			GUILayout.Label("Oreintation = "+Screen.orientation);
			GUILayout.EndHorizontal();
		}


		
		
		
		if (_ShowConsole)
		{			
			GUILayout.BeginHorizontal();
			{
				_CasualMode = GUILayout.Toggle(_CasualMode,casualMode);
				bool newAddExtraMoney = GUILayout.Toggle(_AddExtraMoney,extraMoney);
				// The new value is committed only when a level exists; otherwise _AddExtraMoney is
				// unchanged and the box snaps back next pass. On commit money moves by 10000 each
				// way, e.g. 500 becomes 10500 and then 500 again.
				if (newAddExtraMoney!=_AddExtraMoney && Level.instance!=null)
				{
					_AddExtraMoney = newAddExtraMoney;
					if (_AddExtraMoney)
						GameStatus.instance.CurrentMoney = GameStatus.instance.CurrentMoney+10000;
					else
						GameStatus.instance.CurrentMoney = GameStatus.instance.CurrentMoney-10000;
				}
			
				_GodMode = GUILayout.Toggle(_GodMode,godMode);
				_ShowHelathBar = GUILayout.Toggle(_ShowHelathBar,healthBar);
				_TakeCoins = GUILayout.Toggle(_TakeCoins,takeCoins);
				// Copied every pass so code reading the static flags sees the checkbox state at
				// once.
				GodMode = _GodMode;
				ShowHelathBar = _ShowHelathBar;
				TakeCoins = _TakeCoins;	
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginVertical();
			GUILayout.Space(20);
			GUILayout.EndVertical();
			
			GUILayout.BeginHorizontal();
			{
				// Like the money toggle, the button does nothing while no level exists.
				if (GUILayout.Button(enableBot) && Level.instance!=null)
				{
					// Turning off informs GameStatus right away; turning on only sets the flag,
					// and the bot section below then calls EnableBot on every pass.
					if (_EnableBot)
					{
						enableBot.text = "Enable Bot";
						_EnableBot = false;
						GameStatus.instance.EnableBot(_EnableBot,_BotPlayPerfect,_BotSellTowers);
					}
					else
					{
						enableBot.text = "Disable Bot";
						_EnableBot = true;
					}
				}
			
				if (GUILayout.Button(unlockAll))
					UnlockAllStages();
				
				if (GUILayout.Button(deleteSave))
					DeleteSave(string.Empty);
				
				if (GUILayout.Button(deleteAchievements))
					IDGameCenterWrapper.singleton.ResetAchievements();
			}		
			GUILayout.EndHorizontal();


			GUILayout.BeginVertical();
			GUILayout.Space(30);
			GUILayout.EndVertical();

			GUILayout.BeginHorizontal();
			{
				// These reach GameStatus through the next EnableBot call in the bot section and
				// are saved in OnDestroy.
				_BotPlayPerfect = GUILayout.Toggle(_BotPlayPerfect,botPlayPerfect);
				_BotSellTowers = GUILayout.Toggle(_BotSellTowers,botSellTowers);
				UsePowerUps = GUILayout.Toggle(UsePowerUps,botUsePowerUps);
			}
			GUILayout.EndHorizontal();

			GUILayout.BeginVertical();
			GUILayout.Space(15);
			GUILayout.EndVertical();

			GUILayout.BeginHorizontal();
			SellWeakestTower = GUILayout.Toggle(SellWeakestTower,botSellWeakestTower);
			BuyUpgradeEvery50 = GUILayout.Toggle(BuyUpgradeEvery50,botBuyUpgradeEvey50);
			GUILayout.EndHorizontal();

			//Liczba prob
			GUILayout.BeginHorizontal();
			
			//Min
			GUILayout.Label("Min Num Tries");
			// The text is parsed every GUI pass; a field that is not a whole number (empty, a lone
			// minus sign, a letter) keeps the old value.
			int nValue;
			string strNumTries = GUILayout.TextArea(m_nMinNumTries.ToString());
			if (int.TryParse(strNumTries, out nValue))		
				m_nMinNumTries = nValue;
			
			GUILayout.Label("Max Num Tries");
			strNumTries = GUILayout.TextArea(m_nMaxNumTries.ToString());
			if (int.TryParse(strNumTries, out nValue))		
				m_nMaxNumTries = nValue;
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();

			GUILayout.Label("Cofanie Liczba Prob");
			strNumTries = GUILayout.TextArea(m_nLiczbaProbCofanie.ToString());
			if (int.TryParse(strNumTries, out nValue))		
				m_nLiczbaProbCofanie = nValue;
            
			GUILayout.Label("Speed Up");
			strNumTries = GUILayout.TextArea(m_nPredkoscBota.ToString());
			if (int.TryParse(strNumTries, out nValue))		
				m_nPredkoscBota = nValue;


			GUILayout.Label("Liczba Przejsc Gry");
			strNumTries = GUILayout.TextArea(m_nLiczbaPrzejscGry.ToString());
			if (int.TryParse(strNumTries, out nValue))	
			{
				m_nLiczbaPrzejscGry = nValue;
				// Unchanged text parses too, so this pref write and the WaveManager update repeat
				// on every GUI pass while the console is shown.
				PlayerPrefsWrapper.SetIntSecure("NumFinishedGame",m_nLiczbaPrzejscGry);
				if (WaveManager.instance != null)
					WaveManager.instance.ExtraMonstersInWave = -0.2f + 0.2f*Mathf.Clamp(m_nLiczbaPrzejscGry,0,3);
			}

			GUILayout.EndHorizontal();
			
		}



		//Bot Console
		if (_EnableBot)
		{
			// Called every pass while the bot is on, so changes to the perfect and sell-towers
			// toggles reach GameStatus on the next pass.
			GameStatus.instance.EnableBot(_EnableBot,_BotPlayPerfect,_BotSellTowers);
			GUILayout.BeginVertical();
			GUILayout.Space(15);
			GUILayout.EndVertical();
			if (JellyBot2.instance != null)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label("Max Nr Wave Killed = "+JellyBot2.instance.MaxWaveKilled.ToString());
				GUILayout.Label("Calkowita Liczba prob = "+JellyBot2.instance.TotalNumTries.ToString());
				GUILayout.Label("Aktualna Liczba prob = "+JellyBot2.instance.CurrNumTries.ToString());
				GUILayout.EndHorizontal();
				
				// Push the two numeric fields each pass; they are only applied while
				// JellyBot2.instance exists.
				JellyBot2.instance.NumTriesBeforeReturn = m_nLiczbaProbCofanie;
				GameStatus.instance.SpeedUp = m_nPredkoscBota;
				
				GUILayout.BeginHorizontal();
				List<int> numPerfectsList = JellyBot2.instance.NumPerfects;
				Dictionary<int,int> numRestartsList = JellyBot2.instance.NumRestartStage;
				string strWaveInfo = string.Empty;
				int numRestarts = 0;
				int numPerfects = 0;
                		// One line per wave from 0 to MaxWaveKilled inclusive, labelled from 1; a
                		// wave missing from either collection shows 0. E.g. MaxWaveKilled 2 with
                		// NumPerfects [4] and no restarts gives three lines with perfect 4, 0 and
                		// 0, all with 0 iterations.
                		for (int waveNo=0; waveNo< (JellyBot2.instance.MaxWaveKilled+1); ++waveNo)
				{
					numRestarts = 0;
					numPerfects = 0;
					if (numRestartsList.ContainsKey(waveNo))
						numRestarts = numRestartsList[waveNo];
					if (numPerfectsList.Count > waveNo)
						numPerfects = numPerfectsList[waveNo];
						// The line is appended for every wave, whether or not either collection
						// has an entry for it.
						strWaveInfo += "Wave no: "+(waveNo+1).ToString()+"    perfect : "+numPerfects.ToString()+"     iteracje : "+numRestarts.ToString()+"\n";
				}
				
				GUILayout.Label(strWaveInfo);
				GUILayout.EndHorizontal();
			}
		}
		
		
		// Only the top 20 pixels of the window act as the drag handle; the 10000 width spans the
		// title strip at any window size.
		GUI.DragWindow(new Rect (0,0,10000,20));
	}
	
	/// <summary>
	/// Reads and writes go to the current instance; without one the getter returns false and the
	/// setter does nothing.
	/// </summary>
	static public bool Visible
	{
		get	
		{
			if (instance!=null)
				return instance._ShowConsole;
			else
				return false;
		}
		set
		{
			if (instance != null)
			{
				instance._ShowConsole = value;
			}
		}
	}

	/// <summary>
	/// Clears the whole save through InitSaveGame.StaticClearSave; the window passes an empty stage
	/// name.
	/// </summary>
	static public void DeleteSave(string strCurrStageName)
	{
		InitSaveGame.StaticClearSave();
	}
	
	
	/// <summary>
	/// For each stage file name the "&lt;name&gt;State" secure pref is read with -1 when absent;
	/// absent, 0 and 3 are raised to 2, and any other stored value is kept, so states 0, 1, 3
	/// become 2, 1, 2.
	/// </summary>
	static public void UnlockAllStages()
	{
		Dictionary<int,string>.Enumerator fileNameEnum = StagesNames.GetStageFileNamesEnumerator();
		int statusVal = 0;
		
		while (fileNameEnum.MoveNext())
		{	
			statusVal = PlayerPrefsWrapper.GetIntSecure(fileNameEnum.Current.Value.ToString()+"State",-1);
			if ((statusVal == -1) || (statusVal == 0) || (statusVal == 3))
				PlayerPrefsWrapper.SetIntSecure(fileNameEnum.Current.Value.ToString()+"State",2);
		}
		
	}
	
	/// <summary>
	/// Booleans are stored as 1 or 0; SpeedUp and NumBeforeReturn are written only when their
	/// owning instances exist, so an earlier stored value survives otherwise.
	/// </summary>
	public void SaveBotData()
	{
		PlayerPrefsWrapper.SetIntSecure("_EnableBot",Convert.ToInt32(_EnableBot));
		PlayerPrefsWrapper.SetIntSecure("_GodMode",Convert.ToInt32(_GodMode));
		PlayerPrefsWrapper.SetIntSecure("_CasualMode",Convert.ToInt32(_CasualMode));
		PlayerPrefsWrapper.SetIntSecure("_BotPlayPerfect",Convert.ToInt32(_BotPlayPerfect));
		PlayerPrefsWrapper.SetIntSecure("_BotSellTowers",Convert.ToInt32(_BotSellTowers));
		PlayerPrefsWrapper.SetIntSecure("UsePowerUps",Convert.ToInt32(UsePowerUps));
		PlayerPrefsWrapper.SetIntSecure("SellWeakestTower",Convert.ToInt32(SellWeakestTower));
		PlayerPrefsWrapper.SetIntSecure("BuyUpgradeEvery50",Convert.ToInt32(BuyUpgradeEvery50));
		
		if (GameStatus.instance != null)
			PlayerPrefsWrapper.SetIntSecure("SpeedUp",GameStatus.instance.SpeedUp);
		
		if (JellyBot2.instance != null)
			PlayerPrefsWrapper.SetIntSecure("NumBeforeReturn",JellyBot2.instance.NumTriesBeforeReturn);
		
	}
	
	public void LoadBotData()
	{
		// The label follows the loaded flag: "Disable Bot" while the bot is on, "Enable Bot" while off.
		enableBot.text = "Disable Bot";
		_EnableBot = true;
		// Convert.ToBoolean maps 0, which is also the result for a missing key, to false and any
		// other number to true.
		_EnableBot = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure("_EnableBot",0));
		if (!_EnableBot)
			enableBot.text = "Enable Bot";
		_GodMode = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure("_GodMode",0));
		GodMode = _GodMode;
		_CasualMode = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure("_CasualMode",0));
		// With no stored key these read false, replacing the true inspector defaults of the two
		// bot fields until Start copies them from COJellyBot, if it exists.
		_BotPlayPerfect = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure("_BotPlayPerfect",0));
		_BotSellTowers = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure("_BotSellTowers",0));
		UsePowerUps = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure("UsePowerUps",0));
		SellWeakestTower = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure("SellWeakestTower",0));
		BuyUpgradeEvery50 = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure("BuyUpgradeEvery50",0));
	}

	/// <summary>
	/// Persist the bot settings when the console is destroyed, for example on a scene change.
	/// </summary>
	void OnDestroy()
	{
		SaveBotData();
	}
	/// <summary>
	/// Needs GameStatus.instance and JellyBot2.instance; applies the current flags, the stored
	/// speed (22 when none, also copied into LogicManager.speedUp) and the stored NumBeforeReturn
	/// (0 when none).
	/// </summary>
	public void StartBot()
	{
		GameStatus.instance.EnableBot(_EnableBot,_BotPlayPerfect,_BotSellTowers);
		GameStatus.instance.SpeedUp = PlayerPrefsWrapper.GetIntSecure("SpeedUp",22);
		LogicManager.speedUp = GameStatus.instance.SpeedUp;
		JellyBot2.instance.NumTriesBeforeReturn = PlayerPrefsWrapper.GetIntSecure("NumBeforeReturn",0);
	}
}
