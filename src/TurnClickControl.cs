/*
 * Tapping the left half of the screen turns the train left, and tapping the right half turns it
 * right. Taps are ignored while a window is open.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TurnClickControl : MonoBehaviour
{
	public void OnPointerDown(BaseEventData eventData)
	{
		if(WindowsManager.shown) { return; }

		Vector2 pos = ((PointerEventData)eventData).position;
		// A tap exactly on the middle counts as the right half.
		if(pos.x < Screen.width / 2f)
		{
			Train.instance.Rotate(RotateDirection.Left);
		}
		else
		{
			Train.instance.Rotate(RotateDirection.Right);
		}
	}
}
