/*
 * Two-handed button demo: East and West buttons are pressed by the left hand, and North and South
 * buttons by the right hand. Show parks the left hand on buttons[1] and the right hand on
 * buttons[0]. The same pressed-button fade as the single-row version follows each click. Button
 * index is the Direction's integer value minus one.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DemoDualsidedButtonsControl : DemoControl
{
	public Transform[] buttons;

	Direction actionDir;
	
	void Start()
	{
	}

	public override void Show()
	{
		base.Show();

		leftHand.Show();
		rightHand.Show();

		leftHand.MoveTo( buttons[ 1 ].localPosition );
		rightHand.MoveTo( buttons[ 0 ].localPosition );
	}

	public override void DoAction( Direction dir )
	{
		actionDir = dir;

		// This split is repeated in SetDirection, so each axis always stays with the same hand.
		if( dir == Direction.East || dir == Direction.West )
		{
			leftHand.MoveTo( buttons[ (int)dir - 1 ].localPosition );
			leftHand.Click();
		}
		else
		{
			rightHand.MoveTo( buttons[ (int)dir - 1 ].localPosition );
			rightHand.Click();
		}

		Color col = new Color( 1, 1, 1, 0.75f );
		// Tween callbacks read actionDir, so a second press before this tween ends recolors the
		// newer button.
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
		if( dir == Direction.East || dir == Direction.West )
		{
			leftHand.Move( buttons[ (int)dir - 1 ].localPosition, 0.7f, 0.4f );
		}
		else
		{
			rightHand.Move( buttons[ (int)dir - 1 ].localPosition, 0.7f, 0.4f );
		}
	}
}
