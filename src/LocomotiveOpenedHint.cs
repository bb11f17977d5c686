using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is attached to the element of HintDialog.
/// </summary>

public class LocomotiveOpenedHint : HintDialogContent
{
	public Text title;
	public Image icon;

	public Text buttonLabel;

	[HideInInspector]
	public int puzzleId; // Id of PuzzleProfile for which this hint is shown.

	int locomotiveId; // Id of LocomotiveProfile that was opened.

	// Use this for initialization
	// This method is called from SetContent.
	protected override void Start()
	{
		// Key such as "CompletePuzzle3" for puzzleId 3.
		string hintName = "CompletePuzzle" + puzzleId;
		// Read before SetHintShown, otherwise it would always be true and the first-time texts
		// would never show.
		bool alreadyShown = Profile.IsHintShown(hintName);

		// Mark the hint as shown.
		Profile.SetHintShown(hintName);

		// Get a locomotive for which the puzzle id was given.
		PuzzleProfile puzzle = Profile.GetPuzzleById(puzzleId);
		LocomotiveProfile locomotive = Profile.GetLocomotiveById(puzzle.info.awardValue);
		// Kept in a field because OnShowButtonClick uses it after Start.
		locomotiveId = locomotive.info.id;
		string locomotiveName = Strings.Get("Locomotive" + locomotiveId + "_Title");

		// Set a title and a message.
		if (!alreadyShown)
		{
			title.text = string.Format(Strings.Get("LocomotiveOpenedHint_Title"), locomotiveName);
			message.text = string.Format(Strings.Get("LocomotiveOpenedHint_Message"), locomotiveName);
		}
		else
		{
			title.text = string.Format(Strings.Get("LocomotiveAlreadyOpenedHint_Title"), locomotiveName);
			message.text = string.Format(Strings.Get("LocomotiveAlreadyOpenedHint_Message"), locomotiveName);
		}

		// Set an action button text.
		buttonLabel.text = string.Format(Strings.Get("LocomotiveAlreadyOpenedHint_Button"), locomotiveName);

		// Set an icon.
		icon.sprite = Resources.Load<Sprite>("UI/Windows/HintDialog/locomotive_" + locomotiveId + "_icon");
		icon.SetNativeSize();
	}

	// Show the opened locomotive in the depot.
	public void OnShowButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		// Set before the scene change so the depot can start at this locomotive.
		DepotCarousel.startLocomotiveId = locomotiveId;
		ScenesManager.ShowScene(SceneType.Depot);
	}
}
