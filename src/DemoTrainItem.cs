/*
 * Per-car movement along DemoTrain's shared path. Move advances the car's path description by the
 * frame distance and keeps a follower one unit behind its leader. A follower speeds up when the
 * gap grows and snaps back when the gap shrinks. Move then sets the position, turns the car when
 * it passes a path point, and applies a squash-and-stretch wobble. Heading comes from the current
 * segment's endpoints, and forwardMapNode rounds the position toward that heading.
 */
using UnityEngine;

// тонкий кат - скрипт на компоненте поезда в префабе
public class DemoTrainItem : MonoBehaviour
{
	// ссылка на модель
	public DemoTrainModel model;

	[HideInInspector]
	public DemoTrainItem prevItem;
	[HideInInspector]
	public DemoTrainItem nextItem;

	[HideInInspector]
	public Direction direction
	{
		get;
		private set;
	}

	[HideInInspector]
	public bool isShown
	{
		get;
		private set;
	}

	// координаты поезда на игровом поле
	public Vector2 mapNode
	{
		get
		{
			// Nearest cell to the current position, independent of heading.
			return new Vector2( Mathf.Round( transform.localPosition.x - DemoField.instance.model.offset.x ),
				Mathf.Round( transform.localPosition.z - DemoField.instance.model.offset.z ) );
		}
	}

	[HideInInspector]
	public PathPointDescription pointDescription;

	[HideInInspector]
	public bool isFirstItem;

	bool accelerateStarted;

	// вращение
	float moveAngle;

	float accelerateFactor = 1;

	void Awake()
	{
		isShown = true;
		direction = Direction.None;
		// Random phase so the cars' wobbles are out of step.
		moveAngle = Random.Range( 0f, 360f );
	}

	// Use this for initialization
	void Start()
	{
		// Skipped if something set a direction before Start. With no path description it stays
		// None.
		if( direction == Direction.None )
		{
			SetDirection( GetCurrentDirection() );
		}
	}

	// по направлению путей на маркерах определяем текущее будущее направление поезда
	Direction GetCurrentDirection()
	{
		if( pointDescription == null )
		{
			return Direction.None;
		}

		Direction currentDirection = Direction.None;
		// Equal x means a vertical segment. Identical points also fall here and give South.
		if( pointDescription.nextPoint.x == pointDescription.prevPoint.x )
		{
			if( pointDescription.nextPoint.y > pointDescription.prevPoint.y )
			{
				currentDirection = Direction.North;
			}
			else
			{
				currentDirection = Direction.South;
			}
		}
		else
		{
			if( pointDescription.nextPoint.x > pointDescription.prevPoint.x )
			{
				currentDirection = Direction.East;
			}
			else
			{
				currentDirection = Direction.West;
			}
		}

		return currentDirection;
	}

	// координаты игрового поля, на который вскоре заедет поезд - округление должно быть однонаправленным
	// если поезд смотрит на запад, то SlotId будет искать целочисленный путь слева, в противном случае справа.
	public Vector2 forwardMapNode
	{
		get
		{
			Vector2 mapPos = DemoField.instance.Field2MapPosition( transform.localPosition );
			// Rounds toward the heading: at map x 2.3, West gives 2, East gives 3, and North or
			// South gives 2.
			float x = direction == Direction.West ? Mathf.Floor( mapPos.x ) : direction == Direction.East ? Mathf.Ceil( mapPos.x ) : Mathf.Round( mapPos.x );
			float y = direction == Direction.South ? Mathf.Floor( mapPos.y ) : direction == Direction.North ? Mathf.Ceil( mapPos.y ) : Mathf.Round( mapPos.y );
			return new Vector2( x, y );
		}
	}

	// поиск координат кандидата на переключение - по направлению движения поезда
	public Vector2 GetDistantMapNode( int distance )
	{
		// Example: heading North from cell (1,2) with distance 3 gives (1,5). A None heading
		// returns the current cell.
		Vector2 gridId = mapNode;
		switch( direction )
		{
		case Direction.North:
			gridId += new Vector2( 0, distance );
			break;
		case Direction.East:
			gridId += new Vector2( distance, 0 );
			break;
		case Direction.South:
			gridId += new Vector2( 0, -distance );
			break;
		case Direction.West:
			gridId += new Vector2( -distance, 0 );
			break;
		}
		return gridId;
	}

	public void Move( float delta )
	{
		delta *= accelerateFactor;

		int pointIdx = pointDescription.prevPointIndex;
		// The next point is re-read at the stored index because DemoTrain appends points between
		// frames.
		pointDescription.nextPoint = DemoTrain.instance.path.points[ pointDescription.prevPointIndex + 1 ];
		pointDescription = DemoTrain.instance.path.GetOffsetPointDescription( pointDescription, delta );

		// ускорение
		if( prevItem != null )
		{
			// Followers are held to one path unit behind their leader.
			float distance = DemoTrain.instance.path.GetDistance( prevItem.pointDescription, pointDescription );
			// A gap over 1.1 eases the factor toward 4 at rate 2 per second. A gap under 1 places
			// the car exactly one unit behind and resets the factor to 1. Gaps between 1 and 1.1
			// keep the current factor.
			if( distance > 1.1f )
			{
				accelerateFactor = Mathf.Lerp( accelerateFactor, 4f, Time.unscaledDeltaTime * 2f );
				accelerateStarted = true;
			}
			else if( distance < 1 )
			{
				// стоп
				pointDescription = DemoTrain.instance.path.GetOffsetPointDescription( prevItem.pointDescription, -1 );
				accelerateFactor = 1;

				if( accelerateStarted == true )
				{
					accelerateStarted = false;
				}
			}
		}
		else
		{
			accelerateFactor = 1;
		}
		// The model uses this factor to shorten its turn animation while the car is catching up.
		model.accelerateFactor = accelerateFactor;

		transform.localPosition = DemoField.instance.Map2FieldPosition( pointDescription.point );

		// если индекс предыщей точки вырос, значит поезд повернул
		if( pointIdx != pointDescription.prevPointIndex )
		{
			// A changed segment index means a path point was passed, so the heading is recomputed
			// from the new segment.
			SetDirection( GetCurrentDirection() );
		}

		// At speed 1.2 and factor 1 the phase advances 288 degrees per second.
		moveAngle += 240f * DemoTrain.instance.speed * accelerateFactor * Time.unscaledDeltaTime;
		float scaleOffset = 0;
		if( DemoTrain.instance.speed > 0 )
		{
			scaleOffset = 0.07f * Mathf.Sin( moveAngle * Mathf.Deg2Rad );
		}
		// x and z grow while y shrinks by the same 7 percent amplitude, and the reverse, giving a
		// bounce. At zero speed the scale stays at 1.
		transform.localScale = new Vector3( 1 + scaleOffset, 1 - scaleOffset, 1 + scaleOffset );
	}

	public bool IsDirectionPerpendicular( Direction dir )
	{
		// True only for a quarter turn; None, the same heading and the opposite heading all return
		// false.
		bool result = true;
		if( dir == Direction.None || direction == dir ||
			( direction == Direction.North && dir == Direction.South ) ||
			( direction == Direction.South && dir == Direction.North ) ||
			( direction == Direction.East && dir == Direction.West ) ||
			( direction == Direction.West && dir == Direction.East ) )
		{
			result = false;
		}

		return result;
	}

	public void SetDirection( Direction dir )
	{
		Direction prev = direction;

		direction = dir;

		// North and None leave zero rotation; East is 90, South 180 and West -90 degrees around y.
		Vector3 angles = Vector3.zero;
		switch( direction )
		{
		case Direction.North:
			break;
		case Direction.East:
			angles = new Vector3( 0, 90, 0 );
			break;
		case Direction.South:
			angles = new Vector3( 0, 180, 0 );
			break;
		case Direction.West:
			angles = new Vector3( 0, -90, 0 );
			break;
		}
		transform.localEulerAngles = angles;

		// Clockwise quarter turns rotate the model Right and counterclockwise ones Left. Reversals
		// and turns from None only snap the car's root rotation.
		if( ( prev == Direction.North && direction == Direction.East ) ||
			( prev == Direction.East && direction == Direction.South ) ||
			( prev == Direction.South && direction == Direction.West ) ||
			( prev == Direction.West && direction == Direction.North ) )
		{
			model.Rotate( RotateDirection.Right );
		}
		else if( ( prev == Direction.North && direction == Direction.West ) ||
			( prev == Direction.West && direction == Direction.South ) ||
			( prev == Direction.South && direction == Direction.East ) ||
			( prev == Direction.East && direction == Direction.North ) )
		{
			model.Rotate( RotateDirection.Left );
		}
	}
}
