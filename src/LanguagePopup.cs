using UnityEngine;

/// <summary>
/// This script is attached to the element of CenterWindow.
/// </summary>

public class LanguagePopup : CenterWindow
{
	public GameObject sourceItemObject;

	protected override void Start()
	{
		base.Start();

		// Hide the source object.
		sourceItemObject.SetActive(false);

		// Add objects for available languages.
		for (int i = 0; i < Localizing.availableLanguages.Count; i++)
		{
			// Items are created in the order of availableLanguages.
			string languageCode = Localizing.availableLanguages[i];

			// Instantiate the item object and set parent.
			GameObject itemObject = Instantiate(sourceItemObject);
			// The code is upper-cased only for the object name; the item key keeps its original
			// case.
			itemObject.name = "Item_" + languageCode.ToUpper();
			// Items are added as siblings of the template, under the same layout parent.
			itemObject.transform.SetParent(sourceItemObject.transform.parent, false);
			itemObject.SetActive(true);

			// Set the language code for the language item.
			LanguagePopupItem item = itemObject.GetComponent<LanguagePopupItem>();
			item.languagePopup = this;
			// Set right after instantiation, before the item's own Start reads it.
			item.key = languageCode;
		}
	}
}
