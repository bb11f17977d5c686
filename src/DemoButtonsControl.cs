/*
 * Drives the single-row button demo: DoAction snaps the right hand onto the button for a direction
 * and clicks it, and SetDirection glides the hand to the next button after a delay. The pressed
 * button's Image is tweened brighter and then dimmed. A button's index is the Direction's integer
 * value minus one, so the inspector order of buttons must follow the enum.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DemoButtonsControl : DemoControl
{
	public Transform[] buttons;
	
	Direction actionDir;
	
	void Start()
	{
	}

	public override void Show()
	{
		base.Show();
		
		leftHand.Hide();
		rightHand.Show();

		rightHand.MoveTo( buttons[ 3 ].localPosition );
	}

	public override void DoAction( Direction dir )
	{
		// Kept for the tween callbacks, which run later and find the pressed button through this
		// field.
		actionDir = dir;

		rightHand.MoveTo( buttons[ (int)dir - 1 ].localPosition );
		rightHand.Click();

		Color col = new Color( 1, 1, 1, 0.75f );
		// The tween starts after 0.1 s and ignores time scale. OnStart forces alpha 0.75 at once,
		// and OnComplete drops it to 0.4.
		buttons[ (int)dir - 1 ].GetComponent< Image >().DOColor( col, 0.3f ).SetDelay( 0.1f ).SetUpdate( true ).OnStart( ButtonColorStart ).OnComplete( ButtonColorComplete );
	}

	void ButtonColorStart()
	{
		Color col = new Color( 1, 1, 1, 0.75f );
		buttons[ (int)actionDir - 1 ].GetComponent< Image >().color = col;
	}

	void ButtonColorComplete()
	{
		Color col = new Color( 1, 1, 1, 0.4f );
		buttons[ (int)actionDir - 1 ].GetComponent< Image >().color = col;
	}

	public override void SetDirection( Direction dir )
	{
		rightHand.Move( buttons[ (int)dir - 1 ].localPosition, 0.7f, 0.4f );
	}
}
