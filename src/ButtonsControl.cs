/*
 * Each handler turns the train toward one fixed compass direction, whatever its current heading
 * is.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonsControl : MonoBehaviour
{
	public void OnNorthButtonDown()
	{
		Train.instance.RotateTo(Direction.North);
	}

	public void OnEastButtonDown()
	{
		Train.instance.RotateTo(Direction.East);
	}

	public void OnSouthButtonDown()
	{
		Train.instance.RotateTo(Direction.South);
	}

	public void OnWestButtonDown()
	{
		Train.instance.RotateTo(Direction.West);
	}
}
