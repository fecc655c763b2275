using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs access for the save game. The ...Secure calls keep both the key and the value
/// encrypted in PlayerPrefs; values are kept there as strings.
/// </summary>
public static class PlayerPrefsWrapper
{
	/// <summary>
	/// Fixed application key of the XOR encoding. The same text always gives the same code, so
	/// encrypted keys can be looked up.
	/// </summary>
	private static readonly byte[] ms_Key = Encoding.UTF8.GetBytes("x7Qe#2kLp9!vTz4W");

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static int GetInt(string key, int def)
	{
		return PlayerPrefs.GetInt(key, def);
	}

	public static void SetInt(string key, int v)
	{
		PlayerPrefs.SetInt(key, v);
	}

	public static float GetFloat(string key, float def)
	{
		return PlayerPrefs.GetFloat(key, def);
	}

	public static void SetFloat(string key, float v)
	{
		PlayerPrefs.SetFloat(key, v);
	}

	public static string GetString(string key, string def)
	{
		return PlayerPrefs.GetString(key, def);
	}

	public static void SetString(string key, string v)
	{
		PlayerPrefs.SetString(key, v);
	}

	public static bool HasKeySecure(string key)
	{
		return PlayerPrefs.HasKey(Encrypt(key));
	}

	public static void DeleteKeySecure(string key)
	{
		PlayerPrefs.DeleteKey(Encrypt(key));
	}

	public static int GetIntSecure(string key, int def = 0)
	{
		return ParseInt(GetStringSecure(key, null), def);
	}

	public static void SetIntSecure(string key, int v)
	{
		SetStringSecure(key, v.ToString(CultureInfo.InvariantCulture));
	}

	public static float GetFloatSecure(string key, float def = 0f)
	{
		return ParseFloat(GetStringSecure(key, null), def);
	}

	public static void SetFloatSecure(string key, float v)
	{
		SetStringSecure(key, v.ToString("R", CultureInfo.InvariantCulture));
	}

	public static string GetStringSecure(string key, string def)
	{
		string strKey = Encrypt(key);
		return PlayerPrefs.HasKey(strKey) ? Decrypt(PlayerPrefs.GetString(strKey)) : def;
	}

	public static void SetStringSecure(string key, string v)
	{
		PlayerPrefs.SetString(Encrypt(key), Encrypt(v));
	}

	/// <summary>
	/// UTF-8 bytes XOR-ed with the application key, then Base64.
	/// </summary>
	public static string Encrypt(string s)
	{
		return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(s)));
	}

	public static string Decrypt(string s)
	{
		return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(s)));
	}

	/// <summary>
	/// Decrypts a stored key and its value in place.
	/// </summary>
	public static void Decrypt(ref string key, ref string value)
	{
		key = Decrypt(key);
		value = Decrypt(value);
	}

	public static int ParseInt(string s, int def)
	{
		int nValue;
		return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue) ? nValue : def;
	}

	public static float ParseFloat(string s, float def)
	{
		float fValue;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue) ? fValue : def;
	}

	private static byte[] Xor(byte[] vData)
	{
		for (int i = 0; i < vData.Length; ++i)
		{
			vData[i] ^= ms_Key[i % ms_Key.Length];
		}
		return vData;
	}
}
