/*
 * Loads the strings asset, registers its language list with Localizing and indexes its localized
 * entries by key for lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Strings
{
	private static Dictionary<string, LocalizedString> strings;

	public static void Init()
	{
		TextAsset stringsJson = Resources.Load<TextAsset>("strings");
		JSONNode stringsNode = JSON.Parse(stringsJson.ToString());

		// Appends to Localizing.availableLanguages, which Localizing.Init creates just before
		// calling this.
		for (int i = 0; i < stringsNode["languages"].Count; i++)
		{
			Localizing.availableLanguages.Add(stringsNode["languages"][i]);
		}

		strings = new Dictionary<string, LocalizedString>();
		for (int i = 0; i < stringsNode["strings"].Count; i++)
		{
			LocalizedString str = new LocalizedString(stringsNode["strings"][i]);
			// Entries without a key are skipped; a repeated key makes Dictionary.Add throw
			// ArgumentException.
			if (!string.IsNullOrEmpty(str.key))
			{
				strings.Add(str.key, str);
			}
		}
	}

	public static LocalizedString Get(string key)
	{
		if (strings.ContainsKey(key))
		{
			return strings[key];
		}
		else
		{
			// A missing key returns a new empty LocalizedString, whose text is empty rather than
			// null.
			return new LocalizedString();
		}
	}
}
