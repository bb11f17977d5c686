using UnityEngine;

/// <summary>
/// This script is attached to the element of HintDialog.
/// </summary>

public class MessageHint : HintDialogContent
{
	[HideInInspector]
	public string messageText;

	// Use this for initialization
	// This method is called from SetContent.
	protected override void Start()
	{
		// The base Start is overridden, so messageText must be assigned before Start runs or the
		// label gets an empty or null text.
		message.text = messageText;
	}
}
