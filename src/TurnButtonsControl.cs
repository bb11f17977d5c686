/*
 * Each button turns the train a quarter turn to the left or right, relative to its current
 * heading.
 */
using UnityEngine;

public class TurnButtonsControl : MonoBehaviour
{
	public void OnLeftButtonDown()
	{
		Train.instance.Rotate(RotateDirection.Left);
	}

	public void OnRightButtonDown()
	{
		Train.instance.Rotate(RotateDirection.Right);
	}
}
