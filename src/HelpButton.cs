/*
 * A button handler that opens the help dialog and plays the tap sound.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour
{
	public void OnButtonClick()
	{
		WindowsManager.ShowDialog(WindowType.HelpDialog);
		SoundManager.PlaySoundFX("button_tap");
	}
}
