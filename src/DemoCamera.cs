/*
 * On Start, picks camera parameters for the current camera mode and applies their target angles.
 * The parameters depend on how far the field's larger side exceeds a base size of 12; a 15x10
 * field gives sizeDelta 3.
 */
using UnityEngine;

public class DemoCamera : MonoBehaviour
{
	public Transform targetTransform;
	public Transform cameraTransform;

	[HideInInspector]
	public Camera cam;

	static int baseSize = 12;
	int levelSize;
	int sizeDelta;

	CameraParams cameraParams;

	void Awake()
	{
		cam = cameraTransform.gameObject.GetComponent<Camera>();
	}

	// Use this for initialization
	void Start ()
	{
		CameraModeInfo info = Info.camera.GetModeInfo( Profile.cameraMode );
		levelSize = Mathf.Max( DemoField.instance.model.width, DemoField.instance.model.height );
		sizeDelta = levelSize - baseSize;

		cameraParams = info.GetParams( sizeDelta );

		targetTransform.localEulerAngles = cameraParams.targetAngles;
	}
	
	void Update ()
	{
		
	}
}
