/*
 * Holds one string key with its translations by language code, and resolves to the text for the
 * current language each time it is converted.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class LocalizedString 
{
	public string key = string.Empty;
	public Dictionary<string, string> values = new Dictionary<string, string>();

	public LocalizedString() {}

	public LocalizedString(JSONNode jsonNode)
	{
		foreach (string language in jsonNode.Keys)
		{
			if (language == "key")
			{
				key = jsonNode[language];
			}
			else
			{
				string value = jsonNode[language];
				// Non-breaking spaces become plain spaces before Hindi correction, so
				// HindiCorrector.Correct, which splits words on ' ' only, treats them as word
				// breaks too.
				value = value.Replace('\u00A0', ' ');

				if (language == "hi")
				{
					value = HindiCorrector.Correct(value);
				}

				values.Add(language, value);
			}
		}
	}

	/// <summary>
	/// A null LocalizedString throws NullReferenceException here.
	/// </summary>
	public static implicit operator string(LocalizedString str)
	{
		return str.ToString();
	}

	/// <summary>
	/// Falls back from the current language to the default language, then to an empty string.
	/// </summary>
	public override string ToString()
	{
		string currentString = string.Empty;

		if (values.ContainsKey(Localizing.currentLanguage))
		{
			currentString = values[Localizing.currentLanguage];
		}
		else if (values.ContainsKey(Localizing.defaultLanguage))
		{
			currentString = values[Localizing.defaultLanguage];
		}
		else
		{
			currentString = string.Empty;
		}

		return currentString;
	}
}
