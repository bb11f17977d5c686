/*
 * Decides which on-screen control scheme is active, and translates keyboard input into train
 * turns. No control is shown until the tutorial is complete. In normal camera view, the object
 * that matches the profile's control type is enabled. The turn-click control is also enabled in
 * train view, whatever the control type. The choice is recomputed at Awake and on every
 * control-type or camera-view change.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour
{
	public static ControlsManager instance;

	public GameObject buttonsControl;
	public GameObject dualsidedButtonsControl;
	public GameObject joystickControl;
	public GameObject clickControl;
	public GameObject swipeControl;
	public GameObject turnButtonsControl;
	public GameObject turnClickControl;
	/// <summary>
	/// A cached copy of the profile flag, refreshed only by UpdateControls, which Update relies on.
	/// </summary>
	private bool isTutorialComplete;

	void Awake()
	{
		instance = this;

		this.UpdateControls();
		Profile.OnControlTypeChange += OnControlTypeChange;
		CamerasManager.OnCameraViewChange += OnCameraViewChange;
	}

	void OnDestroy()
	{
		Profile.OnControlTypeChange -= OnControlTypeChange;
		CamerasManager.OnCameraViewChange -= OnCameraViewChange;
	}

	private void OnControlTypeChange()
	{
		this.UpdateControls();
	}

	private void OnCameraViewChange()
	{
		this.UpdateControls();
	}

	public void UpdateControls()
	{
		this.isTutorialComplete = Profile.isTutorialComplete;

		this.buttonsControl.SetActive(this.isTutorialComplete && (CamerasManager.cameraView == CameraView.Normal) && (Profile.controlType == ControlType.Buttons));
		this.dualsidedButtonsControl.SetActive(this.isTutorialComplete && (CamerasManager.cameraView == CameraView.Normal) && (Profile.controlType == ControlType.DualsidedButtons));
		this.joystickControl.SetActive(this.isTutorialComplete && (CamerasManager.cameraView == CameraView.Normal) && (Profile.controlType == ControlType.Joystick));
		this.clickControl.SetActive(this.isTutorialComplete && (CamerasManager.cameraView == CameraView.Normal) && (Profile.controlType == ControlType.Click));
		this.swipeControl.SetActive(this.isTutorialComplete && (CamerasManager.cameraView == CameraView.Normal) && (Profile.controlType == ControlType.Swipe));

		this.turnButtonsControl.SetActive(this.isTutorialComplete && (CamerasManager.cameraView == CameraView.Normal) && (Profile.controlType == ControlType.TurnButtons));
		// Turn-click is the only control that stays enabled in train view. In normal view it is
		// enabled only for the TurnClick type.
		this.turnClickControl.SetActive(this.isTutorialComplete && ((Profile.controlType == ControlType.TurnClick) || (CamerasManager.cameraView == CameraView.Train)));
	}

	void Update()
	{
		if(!this.isTutorialComplete)
		{
			return;
		}

		// In train view, the arrows turn relative to the lead item's heading, converted to an
		// absolute direction. For example, heading North with Left gives West. If both arrows go
		// down in the same frame, Right wins because it is checked last. When neither key went
		// down this frame, None is still passed on.
		if(CamerasManager.cameraView == CameraView.Train)
		{
			Direction dir = Direction.None;
			if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				switch(Train.instance.firstItem.direction)
				{
					case Direction.North: dir = Direction.West; break;
					case Direction.East: dir = Direction.North; break;
					case Direction.South: dir = Direction.East; break;
					case Direction.West: dir = Direction.South; break;
				}
			}
			if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				switch(Train.instance.firstItem.direction)
				{
					case Direction.North: dir = Direction.East; break;
					case Direction.East: dir = Direction.South; break;
					case Direction.South: dir = Direction.West; break;
					case Direction.West: dir = Direction.North; break;
				}
			}
			Train.instance.RotateTo(dir);
		}
		else if((Profile.controlType == ControlType.TurnButtons) || (Profile.controlType == ControlType.TurnClick))
		{
			// In the turn modes, each key that went down this frame calls Rotate on its own, so
			// pressing Right and Left together makes two calls.
			RotateDirection dir = RotateDirection.Left;
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
			{
				dir = RotateDirection.Right;
				Train.instance.Rotate(dir);
			}
			if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
			{
				dir = RotateDirection.Left;
				Train.instance.Rotate(dir);
			}
		}
		else
		{
			// Absolute mode: the later checks overwrite the earlier ones, so W and A in the same
			// frame give West.
			Direction dir = Direction.None;
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) { dir = Direction.North; }
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) { dir = Direction.East; }
			if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)) { dir = Direction.South; }
			if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) { dir = Direction.West; }
			Train.instance.RotateTo(dir);
		}
	}
}
