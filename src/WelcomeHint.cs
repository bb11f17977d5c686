using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is attached to the element of HintDialog.
/// </summary>

public class WelcomeHint : HintDialogContent
{
	public Text title;

	// Use this for initialization
	// This method is called from SetContent.
	protected override void Start()
	{
		// Set a title.
		title.text = Strings.Get("Tutorial_Welcome_Title");

		// Set a message.
		message.text = Strings.Get("Tutorial_Welcome_Message");
	}
}
