/*
 * Plays swipe gestures with the demo right hand. An action puts the hand on the direction's down
 * marker, presses, slides to the matching up marker and releases; SetDirection only moves the hand
 * to a down marker. Marker positions are in the demo camera's view and are mapped into the UI
 * camera's space.
 */
using UnityEngine;

public class DemoSwipeControl : DemoControl
{
    public Transform[] downMarkers;
    public Transform[] upMarkers;
    public Camera demoCamera;
    [HideInInspector]
    public Camera uiCamera;

    private void Start()
    {
        
    }

    public override void Show()
    {
        base.Show();

        leftHand.Hide();
        rightHand.Show();
    }

    public override void DoAction(Direction dir)
    {
        rightHand.MoveGlobalTo(GetHandPos(dir, downMarkers));
        rightHand.Down();
        rightHand.MoveGlobal(GetHandPos(dir, upMarkers), 0.1f, 0.2f);
        rightHand.Up(0.3f);
    }

    public override void SetDirection(Direction dir)
    {
        rightHand.MoveGlobal(GetHandPos(dir, downMarkers), 0.7f, 0.4f);
    }

    private Vector3 GetHandPos(Direction dir, Transform[] markers)
    {
        uiCamera = GameObject.Find("WindowsManager/WindowsCamera").GetComponent<Camera>();

        // Projects the marker through the demo camera into viewport space, then back out from the
        // UI camera at a fixed depth of 5. A marker in the middle of the demo view, viewport (0.5,
        // 0.5), lands in the middle of the UI view 5 units ahead. Marker indexes assume direction
        // values start at 1.
        Vector3 res = demoCamera.WorldToViewportPoint(markers[(int)dir - 1].position);
        res = new Vector3(res.x, res.y, 5);
        res = uiCamera.ViewportToWorldPoint(res);
        return res;
    }
}
