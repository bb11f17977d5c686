/*
 * Component whose Start and Update are both empty.
 */
using UnityEngine;

public class TrainPositionSkewModifier : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
