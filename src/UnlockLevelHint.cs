using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is attached to the element of HintDialog.
/// </summary>

public class UnlockLevelHint : HintDialogContent
{
	public Text buyButtonLabel;
	public Text buyButtonCost;

	[HideInInspector]
	public LevelProfile level; // This profile is hold by HintDialog.

	// Use this for initialization
	// This method is called from SetContent.
	protected override void Start()
	{
		// The base sets the message from the type key.
		base.Start();

		buyButtonLabel.text = Strings.Get("UnlockLevelHint_BuyButtonLabel");										
		buyButtonCost.text = level.info.cost.ToString();
	}

	// Behaviour for the buy button: spend game score, unlock the level and close the hint.
	public void OnBuyButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		// The level unlocks and the dialog closes only if the score was spent; otherwise the
		// dialog stays open.
		if (Profile.SpendScore(level.info.cost))
		{
			level.state = LevelState.Unlocked;
			dialog.Close();
		}
	}	
}
