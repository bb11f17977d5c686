/*
 * Scene-wide field singleton that converts between map cells and field-local positions using the
 * model's half-cell offset. Each frame it also leaves a copy of the trainPosition template at the
 * lead car's forward node, one per new node, forming a trail of visited cells.
 */
using UnityEngine;

public class DemoField : MonoBehaviour
{
	public static DemoField instance;

	public GameObject trainPosition;
	public DemoFieldModel model;

	Vector3 trainPosDelta;
	Vector2 lastTrainPos;

	void Awake()
	{
		instance = this;
		// Lifts trail markers slightly above the field surface so they are drawn over it.
		trainPosDelta = new Vector3( 0, 0.005f, 0 );
	}

	void OnDestroy()
	{
		instance = null;
	}

	public Vector3 Map2FieldPosition( Vector2 pos )
	{
		// Map y becomes field z; height is zero.
		return new Vector3( pos.x + model.offset.x, 0, pos.y + model.offset.z );
	}

	public Vector2 Field2MapPosition( Vector3 pos )
	{
		return new Vector2( pos.x - model.offset.x, pos.z - model.offset.z );
	}

	void Update()
	{
		if( DemoTrain.instance != null && DemoTrain.instance.firstItem != null )
		{
			AddTrainPosition( DemoTrain.instance.firstItem.forwardMapNode );
		}
	}

	public void AddTrainPosition( Vector2 mapPos )
	{
		// Only a change of node spawns a marker. lastTrainPos starts at (0,0), so a first node of
		// (0,0) leaves none.
		if( mapPos == lastTrainPos )
		{
			return;
		}

		lastTrainPos = mapPos;

		GameObject tp = Instantiate( trainPosition );
		tp.name = "TrainPosition";
		// Clones are parented beside the template with local coordinates kept, so
		// Map2FieldPosition values apply directly.
		tp.transform.SetParent( trainPosition.transform.parent, false );
		tp.transform.localPosition = Map2FieldPosition( mapPos ) + trainPosDelta;
		tp.SetActive( true );
	}
}
