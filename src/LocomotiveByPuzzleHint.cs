using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is attached to the element of HintDialog.
/// </summary>

public class LocomotiveByPuzzleHint : HintDialogContent
{
	public Text title;
	public Image icon;

	[HideInInspector]
	public int puzzleId; // Id of PuzzleProfile for which this hint is shown.

	// Use this for initialization
	// This method is called from SetContent.
	protected override void Start()
	{
		// Key such as "StartPuzzle3" for puzzleId 3.
		string hintName = "StartPuzzle" + puzzleId;

		// Mark the hint as shown to avoid a dialog overlapping.
		Profile.SetHintShown(hintName);

		// Get a locomotive for which the puzzle id was given.
		PuzzleProfile puzzle = Profile.GetPuzzleById(puzzleId);
		// The puzzle's awardValue is used as a locomotive id here.
		LocomotiveProfile locomotive = Profile.GetLocomotiveById(puzzle.info.awardValue);
		int locomotiveId = locomotive.info.id;
		// Title key such as "Locomotive2_Title" for locomotive id 2; the same name is inserted
		// into both the title and the message formats.
		string locomotiveName = Strings.Get("Locomotive" + locomotiveId + "_Title");

		// Set a title.
		title.text = string.Format(Strings.Get("LocomotiveByPuzzleHint_Title"), locomotiveName);

		// Set a message.
		message.text = string.Format(Strings.Get("LocomotiveByPuzzleHint_Message"), locomotiveName);

		// Set an icon.
		icon.sprite = Resources.Load<Sprite>("UI/Windows/HintDialog/locomotive_" + locomotiveId + "_icon");
		icon.SetNativeSize();
	}
}
