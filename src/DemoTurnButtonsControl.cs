/*
 * Demonstrates turning with two on-screen rotate buttons. Each action works out whether the
 * requested direction is a left or right turn from the train's leading item. It then moves the
 * right hand onto that button, clicks it and flashes the button's alpha. SetDirection positions
 * the hand ahead of time, relative to the direction of the last action.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DemoTurnButtonsControl : DemoControl 
{
    public Transform[] buttons;
    private Direction actionDir;
    private RotateDirection actionRotateDir;

    private void Start()
    {
        
    }

    public override void Show()
    {
        base.Show();

        leftHand.Hide();
        rightHand.Show();

        rightHand.MoveTo(buttons[0].localPosition);
    }

    private RotateDirection GetRotateDirection(Direction prevDir, Direction dir)
    {
        // Directions are treated as a cycle of values 1 to 4, where value minus one, wrapping 0 to
        // 4, is the left neighbour. For example, prevDir 1 gives 4, so dir 4 is Left. Every other
        // dir, including the same or the opposite one, counts as Right.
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
        actionRotateDir = GetRotateDirection(DemoTrain.instance.firstItem.direction, dir);

        rightHand.MoveTo(buttons[(int)actionRotateDir].localPosition);
        rightHand.Click();

        Color c = new Color(1f, 1f, 1f, 0.75f);
        // The tint starts 0.1 seconds later. Its start callback sets the button straight to alpha
        // 0.75, the value holds through the 0.3 second tween, and the complete callback drops it
        // to 0.4. Both callbacks read actionRotateDir at the moment they fire.
        buttons[(int)actionRotateDir].GetComponent<Image>().DOColor(c, 0.3f).SetDelay(0.1f).SetUpdate(true).OnStart(ButtonColorStart).OnComplete(ButtonColorComplete);
    }
    
    void ButtonColorStart()
    {
        Color c = new Color(1f, 1f, 1f, 0.75f);
        buttons[(int)actionRotateDir].GetComponent<Image>().color = c;
    }

    void ButtonColorComplete()
    {
        Color c = new Color(1f, 1f, 1f, 0.4f);
        buttons[(int)actionRotateDir].GetComponent<Image>().color = c;
    }

    public override void SetDirection(Direction dir)
    {
        RotateDirection rotateDir = GetRotateDirection(actionDir, dir);
        rightHand.Move(buttons[(int)rotateDir].localPosition, 0.7f, 0.4f);
    }
}
