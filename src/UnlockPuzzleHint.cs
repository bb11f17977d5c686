using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is attached to the element of HintDialog.
/// </summary>

public class UnlockPuzzleHint : HintDialogContent
{
	public Image image;

	public Text buyButtonLabel;
	public Text buyButtonCost;

	[HideInInspector]
	public PuzzleProfile puzzle; // This profile is hold by HintDialog.

	// Use this for initialization
	// This method is called from SetContent.
	protected override void Start()
	{
		// Insert a difficulty into string.
		string levelDifficultyText = Strings.Get(type.ToString() + "_" + puzzle.info.difficulty.ToString());
		// Format argument {0} is the difficulty text and {1} is Settings.dropPuzzleScore.
		message.text = string.Format(Strings.Get(type.ToString() + "_Message"), levelDifficultyText, Settings.dropPuzzleScore);

		image.sprite = Resources.Load<Sprite>("UI/Windows/HintDialog/unlock_puzzle_" + puzzle.info.difficulty.ToString().ToLower() + "_hint_image");
		image.SetNativeSize();

		buyButtonLabel.text = Strings.Get("UnlockPuzzleHint_BuyButtonLabel");										
		buyButtonCost.text = puzzle.info.cost.ToString();
	}

	// Behaviour for the buy button: spend game score simultaneously reduce the number of hidden items and close the hint.
	public void OnBuyButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		// The item is picked before spending, so no score is spent when no hidden item is left.
		PuzzleItemProfile hiddenItem = puzzle.GetRandomHiddenItem();
		if (hiddenItem != null && Profile.SpendScore(puzzle.info.cost))
		{
			hiddenItem.state = PuzzleItemState.Shown;
			dialog.Close();
		}
	}	
}
