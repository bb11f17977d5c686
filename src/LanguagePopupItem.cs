using UnityEngine;
using UnityEngine.UI;

public class LanguagePopupItem : MonoBehaviour
{
	public Image icon;
	public Text title;

	[HideInInspector]
	public LanguagePopup languagePopup;

	[HideInInspector]
	public string key;

	// Use this for initialization
	void Start()
	{
		// Load a language icon.
		Sprite iconSprite = Resources.Load<Sprite>("UI/Windows/SettingsWindow/icon_language_" + key);
		icon.sprite = iconSprite;
		icon.SetNativeSize();

		// Get a language title.
		title.text = Strings.Get("LanguageName").values[key];
	}

	// The click handler for the language item object.
	public void OnButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		// Set the language.
		Localizing.currentLanguage = key;
		languagePopup.Close();
	}
}
