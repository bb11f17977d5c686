using UnityEngine;

public class SettingsHint : HintDialogContent
{
	// Use this for initialization
	// This method is called from SetContent.
	protected override void Start()
	{
		// Overrides the base text with a fixed tutorial key.
		message.text = Strings.Get("Tutorial_Settings");								
	}

	// The click handler for SettingsButton object.
	public void OnSettingsButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		// Hide the hint dialog.
		dialog.Close();

		// Show SettingsWindow.
		WindowsManager.ShowWindow(WindowType.SettingsWindow, false);
	}
}
