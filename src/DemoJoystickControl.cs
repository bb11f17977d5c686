/*
 * Animates a demo hand on a virtual joystick. Showing it centres the handle and presses the right
 * hand onto it, and each action moves the hand toward a direction marker. Every frame the handle
 * is snapped to the hand, so the stick follows the drag.
 */
using UnityEngine;

public class DemoJoystickControl : DemoControl 
{
    public Transform[] buttonMarkers;
    public Transform handle;

    private void Start()
    {
        
    }

    public override void Show()
    {
        base.Show();

        leftHand.Hide();
        rightHand.Show();

        handle.localPosition = Vector3.zero;
        rightHand.MoveGlobalTo(handle.position);
        rightHand.Down();
    }

    public override void DoAction(Direction dir)
    {
        // Direction values are treated as starting at 1, so direction 1 selects marker 0.
        rightHand.Move(buttonMarkers[(int)dir - 1].localPosition, 0, 0.4f);
    }
    
    private void Update()
    {
        handle.position = rightHand.transform.position;
    }
    
    public override void SetDirection(Direction dir)
    {
        
    }
}
