/*
 * Demonstrates turning by tapping with two hands, each resting on one of the first two markers. An
 * action measures the turn from the train's leading item direction to the requested one. It taps
 * the marker indexed by that turn, using the left hand for a left turn and the right hand
 * otherwise.
 */
using UnityEngine;

public class DemoTurnClickControl : DemoControl 
{
    public Transform[] buttonMarkers;
    private Direction actionDir;

    private void Start()
    {
        
    }

    public override void Show()
    {
        base.Show();

        leftHand.Show();
        rightHand.Show();

        leftHand.MoveTo(buttonMarkers[0].localPosition);
        rightHand.MoveTo(buttonMarkers[1].localPosition);
    }

    private RotateDirection GetRotateDirection(Direction prevDir, Direction dir)
    {
        int leftOfPrevDir = (int)prevDir;
        leftOfPrevDir--;
        if (leftOfPrevDir == 0) {
            leftOfPrevDir = 4;
        }
        
        if (leftOfPrevDir == (int)dir) {
            return RotateDirection.Left;
        } else {
            return RotateDirection.Right;
        }
    }

    public override void DoAction(Direction dir)
    {
        actionDir = dir;

        // The turn is measured from the train's current leading item, while SetDirection measures
        // from the last requested direction stored in actionDir.
        RotateDirection rotateDir = GetRotateDirection(DemoTrain.instance.firstItem.direction, dir);
        if (rotateDir == RotateDirection.Left) {
            leftHand.MoveTo(buttonMarkers[(int)rotateDir].localPosition);
            leftHand.Click();
        } else {
            rightHand.MoveTo(buttonMarkers[(int)rotateDir].localPosition);
            rightHand.Click();
        }
    }
    
    public override void SetDirection(Direction dir)
    {
        // Predicts the next turn from the direction of the last action, so the hand on that side
        // moves toward its marker before the next tap.
        RotateDirection rotateDir = GetRotateDirection(actionDir, dir);
        if (rotateDir == RotateDirection.Left) {
            leftHand.Move(buttonMarkers[(int)rotateDir].localPosition, 0.7f, 0.4f);
        } else {
            rightHand.Move(buttonMarkers[(int)rotateDir].localPosition, 0.7f, 0.4f);
        }
    }
}
