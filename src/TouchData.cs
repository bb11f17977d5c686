/*
 * Holds one pointer sample for a frame: its finger id, screen position and phase.
 */
using UnityEngine;

public class TouchData {
	public int fingerId;
	public Vector3 position;
	public TouchPhase phase;
}
