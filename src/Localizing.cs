/*
 * Tracks the active UI language, saves the player's choice in PlayerPrefs under Language, and
 * announces changes through the static OnLanguageChange event that display components subscribe
 * to. Init must run before the setter or nextLanguage are used. It creates availableLanguages, has
 * Strings.Init fill it, then takes the saved language or else the device language, applying it
 * only if listed; otherwise en stays.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public delegate void LocalizingEventHandler();

public class Localizing
{
	private const string LOCALIZING_VAR_NAME = "Language";

	private static string mCurrentLanguage = defaultLanguage;
	public static List<string> availableLanguages;

	public static string defaultLanguage { get { return "en"; } }
	public static string currentLanguage 
	{ 
		get { return mCurrentLanguage; }
		set
		{
			// A value equal to the current one, or not in availableLanguages, is ignored; only a
			// real change is saved and announced.
			if (!mCurrentLanguage.Equals(value) && availableLanguages.Contains(value))
			{
				mCurrentLanguage = value;
				PlayerPrefs.SetString(LOCALIZING_VAR_NAME, mCurrentLanguage);

				if (OnLanguageChange != null)
				{
					OnLanguageChange();
				}
			}
		}
	}
	public static string nextLanguage
	{
		get
		{
			// Cycles in list order and wraps. With [en, ru, hi] and current hi, index 2 becomes 3,
			// equals Count and resets to 0, giving en. A current language missing from the list
			// gives IndexOf -1, so the first entry is returned.
			int index = availableLanguages.IndexOf(mCurrentLanguage);
			index++;
			if (index == availableLanguages.Count)
			{
				index = 0;
			}

			return availableLanguages[index];
		}
	}

	public static event LocalizingEventHandler OnLanguageChange;

	public static void Init()
	{
		// The list must exist before Strings.Init, which appends the asset's languages to it.
		availableLanguages = new List<string>();
		Strings.Init();

		string lang = string.Empty;
		if (PlayerPrefs.HasKey(LOCALIZING_VAR_NAME))
		{
			lang = PlayerPrefs.GetString(LOCALIZING_VAR_NAME);
		}
		if (string.IsNullOrEmpty(lang))
		{
			lang = GetAndroidLanguage();
		}
		if (availableLanguages.Contains(lang))
		{
			// Set directly, so startup neither saves the language nor raises OnLanguageChange.
			mCurrentLanguage = lang;
		}
	}

	private static string GetSystemLanguage()
	{
		string lang = string.Empty;

		// All three Chinese variants share zh; any other system language yields an empty string.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.English:
			lang = "en";
			break;
		case SystemLanguage.Russian:
			lang = "ru";
			break;
		case SystemLanguage.French:
			lang = "fr";
			break;
		case SystemLanguage.German:
			lang = "de";
			break;
		case SystemLanguage.Spanish:
			lang = "es";
			break;
		case SystemLanguage.Portuguese:
			lang = "pt";
			break;
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
			lang = "zh";
			break;
		case SystemLanguage.Japanese:
			lang = "ja";
			break;
		case SystemLanguage.Korean:
			lang = "ko";
			break;
		}

		return lang;
	}

	private static string GetAndroidLanguage()
	{
		string lang = string.Empty;
		// Calls java.util.Locale.getDefault().getLanguage() through Unity's Java bridge; any
		// exception is logged and an empty string is returned.
		try
		{
			AndroidJavaClass androidLocaleClass = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject androidLocale = androidLocaleClass.CallStatic<AndroidJavaObject>("getDefault");
			lang = androidLocale.Call<string>("getLanguage");
		}
		catch (System.Exception e)
		{
			Debug.Log(e.ToString());
		}

		return lang;
	}
}
