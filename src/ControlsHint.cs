using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is attached to the element of HintDialog.
/// </summary>

public class ControlsHint : HintDialogContent
{
	public Text title;
	public Image icon;

	[HideInInspector]
	public ControlType controlType;

	// Use this for initialization
	// This method is called from SetContent.
	protected override void Start()
	{
		// The name doubles as the hint key and as part of the string keys and the icon path, so
		// renaming an enum member breaks all three.
		string controlTypeName = controlType.ToString();

		// Mark the hint as shown.
		Profile.SetHintShown(controlTypeName);

		// Set a title.
		title.text = Strings.Get(type.ToString() + "_" + controlTypeName + "_Title");

		// Set a message.
		message.text = Strings.Get(type.ToString() + "_" + controlTypeName + "_Message");

		// Set an icon.
		icon.sprite = Resources.Load<Sprite>("UI/Windows/HintDialog/controls_" + controlTypeName.ToLower() + "_icon");
		// Resize to the loaded sprite so icons of differing sizes keep their proportions.
		icon.SetNativeSize();
	}
}
