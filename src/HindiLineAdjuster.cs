/*
 * Sets the left offset of this object's RectTransform to hindiLeft while Hindi is selected and to
 * left otherwise, reapplying on each language change until destroyed.
 */
using UnityEngine;

public class HindiLineAdjuster : MonoBehaviour 
{
	public float left;
	public float hindiLeft;

	private void Start() 
	{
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
			// Only x of offsetMin changes; y is kept.
			transform.GetComponent<RectTransform>().offsetMin = new Vector2(hindiLeft, transform.GetComponent<RectTransform>().offsetMin.y);
		}
		else 
		{
			transform.GetComponent<RectTransform>().offsetMin = new Vector2(left, transform.GetComponent<RectTransform>().offsetMin.y);
		}
	}
}
