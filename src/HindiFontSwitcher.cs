/*
 * Switches a UI Text to a shared Hindi font with a larger size while the current language is hi,
 * and restores the component's own settings otherwise. Start records those originals, applies the
 * current language, then subscribes to Localizing.OnLanguageChange; OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent (typeof(Text))]
public class HindiFontSwitcher : MonoBehaviour 
{
	/// <summary>
	/// Shared by all instances, and loaded from Resources/Fonts/Hindi by the first Start that finds
	/// it null.
	/// </summary>
	public static Font hindiFont;

	private Text textField;
	private Font defaultFont;
	private int defaultSize;
	private float defaultSpacing;
	private int defaultMaxSize;

	private void Start() 
	{
		textField = GetComponent<Text>();
		if (hindiFont == null) hindiFont = Resources.Load<Font>("Fonts/Hindi");
		// Defaults are read before OnLanguageChange runs, so they hold the authored values even
		// when Hindi is already active.
		defaultFont = textField.font;
		defaultSize = textField.fontSize;
		defaultSpacing = textField.lineSpacing;
		defaultMaxSize = textField.resizeTextMaxSize;

		OnLanguageChange();

		Localizing.OnLanguageChange += OnLanguageChange;
	}

	private void OnDestroy()
	{
		Localizing.OnLanguageChange -= OnLanguageChange;
	}

	private void OnLanguageChange()
	{
		if (Localizing.currentLanguage == "hi")
		{
			textField.font = hindiFont;
			if (defaultFont.name == "Bankir-Retro")
			{
				// The cast truncates: size 17 gives 25 here and 20 in the 1.2 branch; line spacing
				// is left as it is in this branch.
				textField.fontSize = (int)(defaultSize * 1.5f);
				if (textField.resizeTextForBestFit)
				{
					textField.resizeTextMaxSize = (int)(defaultMaxSize * 1.5f);
				}
			}
			else 
			{
				textField.fontSize = (int)(defaultSize * 1.2f);
				textField.lineSpacing = defaultSpacing * 1.23f;
				if (textField.resizeTextForBestFit)
				{
					textField.resizeTextMaxSize = (int)(defaultMaxSize * 1.2f);
				}
			}
		}
		else
		{
			textField.font = defaultFont;
			textField.fontSize = defaultSize;
			textField.lineSpacing = defaultSpacing;
			if (textField.resizeTextForBestFit)
			{
				textField.resizeTextMaxSize = defaultMaxSize;
			}
		}
	}
}
