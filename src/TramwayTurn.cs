/*
 * Marks a tram turn: Tramway reads its side and uses its position as the arc centre.
 */
using UnityEngine;

public class TramwayTurn : MonoBehaviour
{
	// variables -------------------------
	// external
	public RotateDirection direction;

	#region MonoBehaviour ===================================================

	private void Start()
	{
	}

	#endregion
}
