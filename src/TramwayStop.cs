/*
 * Holds the pause, in seconds, that Tramway waits after entering this stop's trigger.
 */
using UnityEngine;

public class TramwayStop : MonoBehaviour
{
	// variables -------------------------
	// external
	public float time;

	#region MonoBehaviour ===================================================

	private void Start()
	{
	}

	#endregion
}
