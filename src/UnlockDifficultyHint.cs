using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is attached to the element of HintDialog.
/// </summary>

public class UnlockDifficultyHint : HintDialogContent
{
	public Image image;

	[HideInInspector]
	public DifficultyProfile difficulty; // This profile is hold by HintDialog.

	// Use this for initialization
	// This method is called from SetContent.
	protected override void Start()
	{
		// Key such as "UnlockDifficultyHint_Kids_Message" when the type is UnlockDifficultyHint
		// and the difficulty type is Kids.
		message.text = Strings.Get(type.ToString() + "_" + difficulty.info.type.ToString() + "_Message");
		image.sprite = Resources.Load<Sprite>("UI/Windows/HintDialog/unlock_difficulty_" + difficulty.info.type.ToString().ToLower() + "_hint_image");
		image.SetNativeSize();
	}
}
