/*
 * Picks Chinese or English from the system language. Labels are English keys, returned as they are
 * or looked up in a Chinese table, and the font loads from Resources as Font/ plus the language
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
	public static LanguageManager instance = new LanguageManager();

	// 中文文本, by the English key
	private Dictionary<string, string> chinese = new Dictionary<string, string>
	{
		{ "Rate Us", "给我们评分" }
	};

	public string GetLanguageName()
	{
		return Application.systemLanguage == SystemLanguage.Chinese ? "Chinese" : "English";
	}

	public string GetTargetStr(string key)
	{
		return GetLanguageName() == "Chinese" ? chinese[key] : key;
	}

	public Font GetFont()
	{
		return Resources.Load<Font>("Font/" + GetLanguageName());
	}
}
