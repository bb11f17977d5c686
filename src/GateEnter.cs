/*
 * Sets the gate's Opened state when the train passes this entrance, and clears it once no train
 * item stands on the entrance's map node. CheckTrain polls every 0.2 s, so the clearing happens at
 * least 0.2 s after PassTrain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GateEnter : MonoBehaviour 
{
	public int 						id;
	public Direction 				direction;
	[HideInInspector] public Gate 	gate;

	private Vector2 				mapPos;

	private void OnDestroy()
	{
		gate = null;
	}

	public void PassTrain()
	{
		gate.SetOpened(true);

		mapPos = Field.instance.Field2MapPosition(transform.localPosition);
		StartCoroutine(CheckTrain());
	}

	private IEnumerator CheckTrain()
	{
		bool hasWagons = false;

		do
		{
			yield return new WaitForSeconds(0.2f);

			hasWagons = false;

			for (int i = 0; i < Train.instance.items.Count; i++)
			{
				var node = Train.instance.items[i].mapNode;

				if (node == mapPos)
				{
					hasWagons = true;
					break;
				}
			}
		}
		while (hasWagons);
		
		gate.SetOpened(false);
	}
}
