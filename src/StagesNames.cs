/*
 * Static registry mapping stage numbers to scene file names, display names, difficulty and
 * Jellypedia unlock lists, with a reverse map from file name back to number. The static
 * constructor fills all five dictionaries through AddStage before first use, and every lookup
 * indexes a dictionary directly, so an unregistered number or file name throws
 * KeyNotFoundException. Numbers and file names must stay unique, because Dictionary.Add throws on
 * a duplicate and that would fail type initialisation.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * Stages names singleton class.
 */ 
[AddComponentMenu("Scripts/GUI/StagesNames")]
public sealed class StagesNames
{
	/// <summary>
	/// All maps share the stage number as key except m_StagesNr, the inverse of m_StagesFilesNames.
	/// </summary>
	private static Dictionary<int,string> m_StagesFilesNames;
	private static Dictionary<int,string> m_StagesNames;
	private static Dictionary<string,int> m_StagesNr;
	private static Dictionary<int,int>	m_StagesDifficult;	// 0 - easy ; 1 - normal; 2 - hard
	private static Dictionary<int,string[]> m_StagesUnlockJellypedia;
	
	/// <summary>
	/// A fixed count subtracted in NumGameplayStages; it is not derived from the registered stages.
	/// </summary>
	public static int NumTutorialStages;

	/**
	 * 
	 * NOTE: DON'T CHANGE, add only 
	 * 
	 */	
	static StagesNames()
	{
		m_StagesFilesNames 			= new Dictionary<int, string>();
		m_StagesNames 				= new Dictionary<int, string>();
		m_StagesNr					= new Dictionary<string, int>();
		m_StagesDifficult			= new Dictionary<int, int>();
		m_StagesUnlockJellypedia	= new Dictionary<int, string[]>();
		
		NumTutorialStages = 14;
		
		// Main stages are numbered chapter times 10 plus index (Stage2.3 is 23); bonus and tower
		// stages use 71 to 78 and the Stage0 group 100 to 103. Newline characters in display names
		// are returned as part of the name.
		AddStage( 10,	"Stage1.0", 					"Tutorial",					0	,
			new string[]{ "Icon0_TowRed", "Icon1_TowRB",  "Icon5_TowBlue"} );
		AddStage( 11,	"Stage1.1", 					"Mountain\nSettlement",		0	,
			new string[]{ "Icon2_MonRN", "Icon6_MonRF" ,"Icon19_MonBN"} );
		AddStage( 12,	"Stage1.2", 					"Pudding Rock",				0 	,
			new string[]{ "Icon9_MonRS"} );
		AddStage( 13,	"Stage1.3", 					"Jelly Peaks",				0	);

		AddStage( 21,	"Stage2.1", 					"Donkey Meadows",			0	,
			new string[]{ "Icon14_BonEarthquake", "Icon7_BonGold" , "Icon18_MonBF" } );
		AddStage( 22,	"Stage2.2", 					"Dry Watermelon\nRiverbed",	0	,
			new string[]{"Icon4_TowSlow","Icon8_BonUpgrade","Icon22_TowBrain"});
		AddStage( 23,	"Stage2.3", 					"Mellow Glades",			0 ,
			new string[]{"Icon15_BonMeteors","Icon23_TowPig"});

		AddStage( 31,	"Stage3.1", 					"Deer Grove",				1	,
			new string[]{"Icon17_MonBS"});		
		AddStage( 32,	"Stage3.2", 					"Beddington"	,			1	,
			new string[]{"Icon10_TowTesla"});		
		AddStage( 33,	"Stage3.3", 					"Forestowl"	,				1	);

		AddStage( 41,	"Stage4.1", 					"Cliffs Of Fun"	,			1	,
			new string[]{"Icon12_BonTornado", "Icon21_TowGen", "Icon3_BonSlow"});
		AddStage( 42,	"Stage4.2", 					"Neck Creek"	,			1	,
			new string[]{"Icon20_TowLaser"});
		AddStage( 43,	"Stage4.3",						"Fruit Sherbet\nBridge"	,	1	);
		AddStage( 44,	"Stage4.4", 					"Stage 4.4"	,				1	);

		AddStage( 51,	"Stage5.1", 					"Creamy\nWilderness"	,		2	,
			new string[]{"Icon11_TowTwin", "Icon16_BonBuka"});
		AddStage( 52,	"Stage5.2", 					"Wonderful\nOasis Of Resting"	,2	);
		AddStage( 53,	"Stage5.3", 					"Frosting\nImmensity",		2	);

		AddStage( 61,	"Stage6.1", 					"Blueberry\nPond",			2	,
			new string[]{"Icon13_BonCloudillac"});
		AddStage( 62,	"Stage6.2", 					"Stream Of\nHappiness"	,	2	);
		AddStage( 63,	"Stage6.3", 					"Waterfalloid"	,			2	);

		AddStage( 100,	"Stage0.0_testground", 			"Test Ground"	,			2	);		// test ground
		AddStage( 101,	"Stage0.1", 					"Whipped Cream\nSoft Core",	0	);
		AddStage( 102,	"Stage0.2",						"Fluffyville",				2	);
		AddStage( 103,	"Stage0.3",						"Inexhaustible\nJar Of Jellies",2	);
		
		AddStage( 71,	"BonusStage_Money", 			"Fortune Field"	,			0	);
		AddStage( 72,	"BonusStage_Tornado", 			"Tornado Field"	,			0	);
		AddStage( 73,	"BonusStage_Storm", 			"Storm Field"	,			0	);
		AddStage( 74,	"BonusStage_Meteor",			"Meteor Field"	,			0	);

		AddStage( 75,	"TowerStage_Tesla",				"Lightning Stage" 			,0 );		// new tower stage!
		AddStage( 76,	"TowerStage_Laser",				"Laser Stage" 			,0 );		// new tower stage!
		AddStage( 77,	"TowerStage_Twin",				"Energy Stage" 			,0 );		// new tower stage!
		AddStage( 78,	"TowerStage_General",			"Command Stage" 			,0 );		// new tower stage!		
	}
	
	/**
	 * 
	 * Add single stage
	 * 
	 */	
	static void AddStage( int nStageNr, string strStageFileName, string strStageName, int nDifficult, string[] strUnlockItems )
	{
		// Writes the same key into all five maps; a repeated number or file name throws
		// ArgumentException partway through, leaving the earlier maps already filled.
		m_StagesFilesNames.Add( nStageNr, strStageFileName );
		m_StagesNames.Add( nStageNr, strStageName );
		m_StagesDifficult.Add( nStageNr, nDifficult );
		m_StagesNr.Add( strStageFileName, nStageNr );
		m_StagesUnlockJellypedia.Add( nStageNr, strUnlockItems );
	}
	/// <summary>
	/// Stages registered through this overload get a null unlock list.
	/// </summary>
	static void AddStage( int nStageNr, string strStageFileName, string strStageName, int nDifficult )
	{
		AddStage( nStageNr, strStageFileName, strStageName, nDifficult, null );
	}
	
	/**
	 * 
	 * return specyfic stage by unic number
	 * 
	 */
	public static string GetStageFileName( int stage_nr )
	{
		return m_StagesFilesNames[stage_nr];
	}
	
	/**
	 * 
	 * return level name
	 * 
	 */
	public static string GetStageName( int stage_nr )
	{
		return m_StagesNames[stage_nr];
	}
	
	public static int GetStageNr( string strStageFileName )
	{
		return m_StagesNr[strStageFileName];
	}
	
	public static int GetStageDifficult( int stage_nr )
	{
		return m_StagesDifficult[stage_nr];
	}
	
	/**
	 * 
	 * Chceck the stage exist (some helper for main menu)
	 * 
	 */
	public static bool IsStageExist( int nNrStage )
	{
		return m_StagesFilesNames.ContainsKey( nNrStage );
	}
	
	/// <summary>
	/// Returns the dictionary's struct enumerator; Dictionary does not specify an order, so callers
	/// should not assume registration or numeric order.
	/// </summary>
	public static Dictionary<int,string>.Enumerator GetStageFileNamesEnumerator()
	{
		return m_StagesFilesNames.GetEnumerator();
	}
	
	public static Dictionary<int,string>.Enumerator GetStageNamesEnumerator()
	{
		return m_StagesNames.GetEnumerator();
	}
	
	/**
	 * 
	 * Return nums of all stages
	 * 
	 */
	public static int NumStages()
	{
		return m_StagesNames.Count;
	}
	/// <summary>
	/// With the 32 stages registered above and NumTutorialStages at 14 this returns 18.
	/// </summary>
	public static int NumGameplayStages()
	{
		return m_StagesNames.Count - NumTutorialStages; 
	}
	
	/// <summary>
	/// Returns null for stages added without unlock items, such as 13 (Stage1.3).
	/// </summary>
	public static string[] GetUnlockJellypedia( int nStageNr )
	{
		return m_StagesUnlockJellypedia[ nStageNr ];
	}
	
	/// <summary>
	/// The file name is resolved through m_StagesNr first, so an unknown name throws before the
	/// unlock map is read.
	/// </summary>
	public static string[] GetUnlockJellypedia( string strFileName )
	{
		return m_StagesUnlockJellypedia[GetStageNr( strFileName )];
	}
};
