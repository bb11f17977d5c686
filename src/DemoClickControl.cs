/*
 * Click-style demo that puts the right hand over 3D markers seen by the demo camera but draws it
 * in the UI camera's space. It snaps the hand for the action and glides it to the next marker
 * after 0.7 s.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DemoClickControl : DemoControl
{
	public Transform[] buttonMarkers;
	public Camera demoCamera;

	[HideInInspector]
	public Camera uiCamera;
	
	void Start()
	{
	}

	public override void Show()
	{
		base.Show();

		leftHand.Hide();
		rightHand.Show();
	}

	public override void DoAction( Direction dir )
	{
		rightHand.MoveGlobalTo( GetHandPos( dir ) );
		rightHand.Click();
	}

	public override void SetDirection( Direction dir )
	{
		rightHand.MoveGlobal( GetHandPos( dir ), 0.7f, 0.4f );
	}

	Vector3 GetHandPos( Direction dir )
	{
		uiCamera = GameObject.Find( "WindowsManager/WindowsCamera" ).GetComponent< Camera >();

		// The marker is projected to viewport coordinates by the demo camera, given depth 5, then
		// unprojected by the UI camera, so the hand lands over the marker on screen.
		Vector3 pos = demoCamera.WorldToViewportPoint( buttonMarkers[ (int)dir - 1 ].position );
		pos = new Vector3( pos.x, pos.y, 5 );
		pos = uiCamera.ViewportToWorldPoint( pos );

		return pos;
	}
}
