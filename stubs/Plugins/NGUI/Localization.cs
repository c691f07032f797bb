// Stand-in for NGUI's Localization: the current language and a key -> text table per language
// (filled by the layout or tests); Get gives the key itself when no text is known.
using System.Collections.Generic;

public static class Localization
{
	// language -> (key -> text)
	public static Dictionary<string, Dictionary<string, string>> texts = new Dictionary<string, Dictionary<string, string>>();

	static string mLanguage = "Chinese";
	public static string language
	{
		get { return mLanguage; }
		set { mLanguage = value; }
	}

	public static void Set(string lang, string key, string value)
	{
		Dictionary<string, string> table;
		if (!texts.TryGetValue(lang, out table)) texts[lang] = table = new Dictionary<string, string>();
		table[key] = value;
	}

	public static bool Exists(string key)
	{
		Dictionary<string, string> table;
		return key != null && mLanguage != null && texts.TryGetValue(mLanguage, out table) && table.ContainsKey(key);
	}

	public static string Get(string key)
	{
		Dictionary<string, string> table;
		string value;
		if (key != null && mLanguage != null && texts.TryGetValue(mLanguage, out table) && table.TryGetValue(key, out value))
			return value;
		return key;
	}
}
