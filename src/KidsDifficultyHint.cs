using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is attached to the element of HintDialog.
/// </summary>

public class KidsDifficultyHint : HintDialogContent
{
	public Text title;
	public Text buttonLabel;

	// Use this for initialization
	// This method is called from SetContent.
	void Start()
	{
		// This Start hides the base one, so the default message is not set and the text comes from
		// the fixed keys here.
		title.text = Strings.Get("KidsDifficultyHint_Title");
		message.text = Strings.Get("KidsDifficultyHint_Message");
		buttonLabel.text = Strings.Get("KidsDifficultyHint_ButtonLabel");
	}

	// Behaviour for the play button: switch the level difficulty and show the level.
	public void OnPlayButtonClick()
	{
		// Takes the level from the carousel's current item, so the carousel must have an episode
		// and a selected item when the button is pressed.
		SoundManager.PlaySoundFX("button_tap");

		// Set the level id and kids game difficulty.
		Profile.currentLevelId = Carousel.instance.currentEpisode.currentItem.profile.info.id;
		Profile.difficultyType = DifficultyType.Kids;

		// Show the level.
		ScenesManager.ShowScene(SceneType.Level);
	}
}
