/*
 * Turns presses on this object's collider into down, up and click events, ignoring presses that
 * start over UI. A click fires on release only when the pointer moved no more than a fiftieth of
 * the screen width, for example 21.6 pixels on a 1080-wide screen.
 */
using System;
using UnityEngine;

public class CarouselItemModel : MonoBehaviour
{
    public delegate void EventHandler(CarouselItemModel model);

    public CarouselItem item;

    private bool down;
    private Vector3 downPos;
    
    public event EventHandler OnDown;
    public event EventHandler OnUp;
    public event EventHandler OnClick;

    private void OnMouseDown()
    {
        if (TouchManager.IsPointerOverUIObject())
            return;
        
        down = true;
        downPos = Input.mousePosition;

        if (OnDown != null)
        {
            OnDown(this);
        }
    }

    private void OnMouseUp()
    {
        // Release counts only after a down accepted here, so a press that began over UI raises
        // nothing.
        if (!down)
            return;
        
        down = false;

        if (OnUp != null)
        {
            OnUp(this);
        }

        Vector3 upPos = Input.mousePosition;
        if (Vector3.Distance(downPos, upPos) <= Screen.width / 50f)
        {
            if (OnClick != null)
            {
                OnClick(this);
            }
        }
    }
}
