/*
 * Singleton that runs the demo train on a fixed six-point loop. Path points are appended one at a
 * time, and each frame does three things in order. When the engine's forward node reaches the
 * path's last point, the next loop point is appended and OnChangeDirection is raised. Every car
 * then moves by speed times unscaled time. Finally, points behind the last car are trimmed and all
 * cars' point indices are shifted to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemoTrain : MonoBehaviour
{
	public delegate void ChangeDirectionEventHandler( Direction dir, Direction nextDir );
	public event ChangeDirectionEventHandler OnChangeDirection;

	public static DemoTrain instance;

	[HideInInspector]
	public List< DemoTrainItem > items = new List< DemoTrainItem >();

	[HideInInspector]
	public Path path;

	Dictionary< string, GameObject > prefabs = new Dictionary< string, GameObject >();

	// базовая скорость бегущих поездов
	float mSpeed;
	public float speed
	{
		get
		{
			return mSpeed;
		}
		set
		{
			mSpeed = value;
		}
	}

	public float minSpeed
	{
		get;
		private set;
	}

	int scoreFactor = 1;

	[HideInInspector]
	public DemoTrainItem firstItem;

	/// <summary>
	/// Loop corners in map cells, visited in order and wrapping from the last back to the first.
	/// </summary>
	Vector2[] points = new Vector2[]
	{ 
		new Vector2( 0, -2 ),
		new Vector2( 0, 2 ),
		new Vector2( 2, 2 ),
		new Vector2( 2, 0 ),
		new Vector2( -2, 0 ),
		new Vector2( -2, -2 ),
	};

	/// <summary>
	/// directions[i] is the heading from points[i] to the next point: (0,-2) to (0,2) is North, and
	/// (-2,-2) back to (0,-2) is East.
	/// </summary>
	Direction[] directions = new Direction[]
	{
		Direction.North,
		Direction.East,
		Direction.South,
		Direction.West,
		Direction.South,
		Direction.East,
	};

	int pointIdx;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		mSpeed = 1.2f;

		path = new Path();
		// The path begins with the first leg only; later points are added as the engine reaches
		// the end.
		path.AddPoint( points[ 0 ] );
		path.AddPoint( points[ 1 ] );
		pointIdx = 1;

		// All three cars get (0,0), but only the engine's placement uses it; followers are set one
		// unit behind the car ahead.
		firstItem = AddItem( TrainKind.Train, new Vector2( 0, 0 ), false );
		firstItem.isFirstItem = true;
		AddItem( TrainKind.Trailer, new Vector2( 0, 0 ), false );
		AddItem( TrainKind.Wagon3, new Vector2( 0, 0 ), false );
	}
	
	void OnDestroy()
	{
		instance = null;
	}

	// Update is called once per frame
	void Update()
	{
		// путь - линия, проходящая через центры клеток, соединенные дорогами
		// поезд и вагоны - перемещаются вдоль этой линии
		// начало поезда - голова - первая точка линии
		// конец последнего вагона - последняя точка линии

		for( int i = 1; i < path.points.Count; i++ )
		{
			// Debug lines are shifted 40 units along x and slightly up from the field.
			Vector3 pos = DemoField.instance.Map2FieldPosition( path.points[ i - 1 ] ) + new Vector3( 40, 0.02f, 0 );
			Vector3 npos = DemoField.instance.Map2FieldPosition( path.points[ i ] ) + new Vector3( 40, 0.02f, 0 );
			Debug.DrawLine( pos, npos );
		}

		// Reaching the last point before the next one exists is what extends the path, so the
		// engine never runs off the end.
		if( firstItem.forwardMapNode == path.points[ path.points.Count - 1 ] )
		{
			int prev = pointIdx;

			pointIdx++;
			
			if( pointIdx == points.Length )
			{
				pointIdx = 0;
			}

			path.AddPoint( points[ pointIdx ] );

			if( OnChangeDirection != null )
			{
				// Example: reaching (0,2) gives prev 1 and appends (2,2), so the event carries
				// East as the turn now taken and South as the following one.
				OnChangeDirection( directions[ prev ], directions[ pointIdx ] );
			}
		}
		

		// Unscaled time keeps the demo moving regardless of Time.timeScale. Cars move in list
		// order, so each follower sees its leader's new position.
		float delta = speed * Time.unscaledDeltaTime;
		foreach( DemoTrainItem item in items )
		{
			item.Move( delta );
		}


		//-----------------------------------------------
		// удаляем ненужные точки из пути поезда
		DemoTrainItem lastItem = items[ items.Count - 1 ];
		// Keeps two points behind the last car. With prevPointIndex 5, three points are removed
		// and every car's index drops by three.
		if( lastItem.pointDescription.prevPointIndex > 2 )
		{
			int n = lastItem.pointDescription.prevPointIndex - 2;
			for( int i = 0; i < n; i++ )
			{
				path.RemovePointAt( 0 );
			}
			foreach( DemoTrainItem t in items )
			{
				t.pointDescription.prevPointIndex -= n;
			}
		}
		//-----------------------------------------------
	}

	/// <summary>
	/// Loads each kind's prefab once from Resources as "Game/Demo/Demo" plus the kind name and
	/// caches it. It instantiates the prefab under this train and links the new car to the previous
	/// one.
	/// </summary>
	DemoTrainItem AddItem( TrainKind kind, Vector2 mapPos, bool managed )
	{
		// параметры в MapModel пусть пока выводятся из названия модели
		// трейд-офф между дебажностью, возможностью задавать параметры каждой модели, и универсальностью/расширяемостью

		string name = kind.ToString();
		GameObject prefab = null;
		
		if( prefabs.ContainsKey( name ) )
		{
			prefab = prefabs[ name ];
		}
		else
		{
			prefab = Resources.Load< GameObject >( "Game/Demo/Demo" + name );
			prefabs.Add( name, prefab );
		}


		GameObject gobj = Instantiate( prefab );
		gobj.name = name;
		gobj.transform.SetParent( transform, false );

		DemoTrainItem item = gobj.GetComponent< DemoTrainItem >();

		//-----------------------------------------------
		// формируем путь поезда

		if( items.Count == 0 )
		{
			// голова
			// точки 0 и 1
			item.transform.localPosition = DemoField.instance.Map2FieldPosition( mapPos );
			// The engine starts on segment 0, between the first two path points.
			item.pointDescription = new PathPointDescription( mapPos, 0, path.points[ 0 ], path.points[ 1 ] );
		}
		else
		{
			DemoTrainItem prev = items[ items.Count - 1 ];
			prev.nextItem = item;
			item.prevItem = prev;
			// Each follower is placed one path unit behind the car before it.
			item.pointDescription = path.GetOffsetPointDescription( prev.pointDescription, -1 );
			item.transform.localPosition = DemoField.instance.Map2FieldPosition( item.pointDescription.point );
		}
		//-----------------------------------------------


		items.Add( item );

		return item;
	}
}
