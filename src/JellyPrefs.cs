using System;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Saves an object's public fields as JSON under a secure PlayerPrefs key, and loads it back.
/// </summary>
public static class JellyPrefs
{
	private static readonly JsonSerializerOptions ms_Options = new JsonSerializerOptions
	{
		IncludeFields = true,
		IgnoreReadOnlyProperties = true,
		NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
	};

	public static void SaveObject(string strName, object o)
	{
		PlayerPrefsWrapper.SetStringSecure(strName, JsonSerializer.Serialize(o, o.GetType(), ms_Options));
	}

	/// <summary>
	/// A missing key gives null.
	/// </summary>
	public static object LoadObject(string strName, Type t)
	{
		return JsonSerializer.Deserialize(PlayerPrefsWrapper.GetStringSecure(strName, "null"), t, ms_Options);
	}
}
