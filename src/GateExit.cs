/*
 * Destination of a gate, whose level and entry gate ids are set by FieldModel.RedefineGates.
 */
using UnityEngine;

public class GateExit : MonoBehaviour 
{
	public int 						levelId;
	public int 						gateEnterId;
	[HideInInspector] public Gate 	gate;

	private void OnDestroy()
	{
		gate = null;
	}
}
