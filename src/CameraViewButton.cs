using UnityEngine;

public class CameraViewButton : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	/// <summary>
	/// Toggles the camera view; ControlsManager reacts to the change and swaps the active control
	/// scheme.
	/// </summary>
	public void OnClick()
	{
		CamerasManager.instance.SwitchCameraView();
	}
}
