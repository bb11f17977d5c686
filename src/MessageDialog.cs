using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog is used to show a message and confirm it.
/// </summary>

public class MessageDialog : TopWindow
{
	public Text message;
	public Text okLabel;

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
	}

	// The click handler for the ok object.
	public void OnOkButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");
		Close();
	}
}
