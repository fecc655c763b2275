using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Texts by ID, read from the language file shipped in Data/Localization (one ID, a tab and the
/// text a line). An ID the file lacks comes back as the ID itself.
/// </summary>
[AddComponentMenu("Scripts/Managers/LocalizationManager")]
public class LocalizationManager : TSingleton<LocalizationManager>
{
	public enum ELanguageID { ENGLISH }

	public static event Action<ELanguageID> EventNewLanguageLoaded;

	/// <summary>
	/// File names by ELanguageID.
	/// </summary>
	private static readonly string[] ms_LanguageFiles = { "English" };

	private Dictionary<string, string> m_vTexts = new Dictionary<string, string>();

	protected override void Awake()
	{
		base.Awake();
		LoadLanguage(ELanguageID.ENGLISH);
	}

	private void LoadLanguage(ELanguageID eLanguageID)
	{
		m_vTexts.Clear();
		string strPath = Path.Combine(AppContext.BaseDirectory, "Data", "Localization", ms_LanguageFiles[(int)eLanguageID] + ".txt");
		foreach (string strLine in File.ReadAllLines(strPath))
		{
			int nTab = strLine.IndexOf('\t');
			if (nTab > 0)
				m_vTexts[strLine.Substring(0, nTab)] = strLine.Substring(nTab + 1).Replace("\\n", "\n");
		}
		if (EventNewLanguageLoaded != null)
			EventNewLanguageLoaded(eLanguageID);
	}

	public string GetText(string strID)
	{
		string strText;
		return m_vTexts.TryGetValue(strID, out strText) ? strText : strID;
	}

	/// <summary>
	/// Texts drawn as images: a blank placeholder texture named by the ID.
	/// </summary>
	public Texture GetTextureText(string strID)
	{
		Texture2D coTexture = new Texture2D(1, 1);
		coTexture.name = strID;
		return coTexture;
	}
}
