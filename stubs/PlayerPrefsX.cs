// Stand-in for the PlayerPrefsX plug-in: string arrays kept through PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX
{
	public static string[] GetStringArray(string key)
	{
		string value = PlayerPrefs.GetString(key, "");
		return value == "" ? new string[0] : value.Split('\n');
	}

	public static void SetStringArray(string key, string[] value)
	{
		PlayerPrefs.SetString(key, string.Join("\n", value));
	}
}
