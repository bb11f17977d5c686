using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is attached to the base element of all contents for HintDialog.
/// </summary>

public class HintDialogContent : MonoBehaviour
{
	/// <summary>
	/// Optional; derived classes that never assign it skip the default message in Start.
	/// </summary>
	public Text message;

	[HideInInspector]
	public HintDialog dialog;

	[HideInInspector]
	public HintType type;

	/// <summary>
	/// The target scale of the cloud when the dialog shows, letting each content size the cloud to
	/// fit.
	/// </summary>
	public float cloudScale = 1f;

	// Use this for initialization
	// This method can be overridden by derived classes.
	protected virtual void Start()
	{
		if (message != null)
		{
			// The key is the hint type name plus "_Message".
			message.text = Strings.Get(type.ToString() + "_Message");
		}
	}
}
