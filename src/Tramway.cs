/*
 * Drives a tram along straight, axis-aligned track and around quarter-circle turns set off by
 * trigger colliders. Update ramps the speed and then moves the tram. In Move mode it goes
 * straight. In Turn mode it goes straight until it reaches the turn marker's coordinate along the
 * travel axis, then follows an arc around the marker. OnTriggerEnter sets up a turn from a
 * TramwayTurn or a timed pause from a TramwayStop. DoTurn switches back to Move with the new
 * direction when the arc ends.
 */
using UnityEngine;

public class Tramway : MonoBehaviour
{
	public enum Mode
	{
		Move, Turn
	}
	// variables -------------------------
	// external
	public Direction direction;
	// internal
	[HideInInspector]
	public Mode mode;
	private float speed;
	private float angle;
	// turn
	private float maxSpeed = 5;
	private float acceleration = 2;
	private float deceleration = 4;
	private Direction newDirection;
	private Vector3 turnCenter;
	private float turnRadius;
	private float toAngle;
	private float dAngleSign;
	private float turnAngle;
	// stop
	private bool paused = false;

	#region MonoBehaviour ===================================================

	private void Start()
	{
	}

	private void Update()
	{
		if (paused)
		{
			speed -= deceleration * Time.deltaTime;
			speed = Mathf.Max(speed, 0);
		}
		else
		{
			speed += acceleration * Time.deltaTime;
			speed = Mathf.Min(speed, maxSpeed);
		}
		switch (this.mode)
		{
			case Mode.Move:
				DoMove();
				break;
			case Mode.Turn:
				switch (direction)
				{
					case Direction.North:
						// Heading north, the tram keeps moving straight while its z is below the
						// marker's z. Each other heading compares its own axis the same way.
						if (transform.position.z < turnCenter.z)
						{
							DoMove();
						}
						else
						{
							DoTurn();
						}
						break;
					case Direction.East:
						if (transform.position.x < turnCenter.x)
						{
							DoMove();
						}
						else
						{
							DoTurn();
						}
						break;
					case Direction.South:
						if (transform.position.z > turnCenter.z)
						{
							DoMove();
						}
						else
						{
							DoTurn();
						}
						break;
					case Direction.West:
						if (transform.position.x > turnCenter.x)
						{
							DoMove();
						}
						else
						{
							DoTurn();
						}
						break;
				}
				break;
		}
	}

	#endregion

	private void DoMove()
	{
		switch (direction)
		{
			case Direction.North:
				angle = 0;
				break;
			case Direction.East:
				angle = -90;
				break;
			case Direction.South:
				angle = 180;
				break;
			case Direction.West:
				angle = 90;
				break;
		}
		// Yaw is the negated angle, so East gives 90 and West gives -90 degrees, facing +x and -x.
		transform.eulerAngles = new Vector3(0, -angle, 0);
		transform.Translate(new Vector3(0, 0, speed * Time.deltaTime), Space.Self);
	}

	private void DoTurn()
	{
		// Arc length speed*deltaTime over the radius gives the swept angle in radians. It is
		// converted to degrees and signed by the turn direction.
		float dAngle = dAngleSign * (speed * Time.deltaTime / turnRadius) * Mathf.Rad2Deg;
		turnAngle += dAngle;
		angle += dAngle;
		// проверить закончен ли поворот
		if ((dAngleSign > 0 && turnAngle >= toAngle) || (dAngleSign < 0 && turnAngle <= toAngle))
		{
			turnAngle = toAngle;
			direction = newDirection;
			mode = Mode.Move;
		}
		// повернуть
		transform.eulerAngles = new Vector3(0, -angle, 0);
		// Sets the position on the circle around turnCenter at turnAngle, with height fixed at 0.
		transform.position = new Vector3(turnCenter.x + turnRadius * Mathf.Cos(turnAngle * Mathf.Deg2Rad), 0, turnCenter.z + turnRadius * Mathf.Sin(turnAngle * Mathf.Deg2Rad));
	}

	private void ResumeMove()
	{
		paused = false;
	}

	private void OnTriggerEnter(Collider other)
	{
		// tramway bent
		if (other.tag == "TramwayTurn")
		{
			TramwayTurn tramwayTurn = other.gameObject.GetComponent<TramwayTurn>();
			turnCenter = tramwayTurn.transform.position;
			switch (direction)
			{
				case Direction.East:
				case Direction.West:
					// The radius is the tram's sideways offset from the marker, measured across
					// its direction of travel.
					turnRadius = Mathf.Abs(transform.position.z - tramwayTurn.transform.position.z);
					break;
				case Direction.North:
				case Direction.South:
					turnRadius = Mathf.Abs(transform.position.x - tramwayTurn.transform.position.x);
					break;
			}
			switch (tramwayTurn.direction)
			{
				case RotateDirection.Left:
					// Example heading north (angle 0): a left turn takes turnAngle from 0 to 90,
					// starting east of the centre and ending north of it, facing west. A right
					// turn starts at 180, west of the centre, and falls to 90, facing east.
					turnAngle = angle;
					toAngle = turnAngle + 90;
					break;
				case RotateDirection.Right:
					turnAngle = angle + 180;
					toAngle = turnAngle - 90;
					break;
			}
			dAngleSign = Mathf.Sign(toAngle - turnAngle);
			switch (direction)
			{
				case Direction.North:
					switch (tramwayTurn.direction)
					{
						case RotateDirection.Left:
							newDirection = Direction.West;
							break;
						case RotateDirection.Right:
							newDirection = Direction.East;
							break;
					}
					break;
				case Direction.East:
					switch (tramwayTurn.direction)
					{
						case RotateDirection.Left:
							newDirection = Direction.North;
							break;
						case RotateDirection.Right:
							newDirection = Direction.South;
							break;
					}
					break;
				case Direction.South:
					switch (tramwayTurn.direction)
					{
						case RotateDirection.Left:
							newDirection = Direction.East;
							break;
						case RotateDirection.Right:
							newDirection = Direction.West;
							break;
					}
					break;
				case Direction.West:
					switch (tramwayTurn.direction)
					{
						case RotateDirection.Left:
							newDirection = Direction.South;
							break;
						case RotateDirection.Right:
							newDirection = Direction.North;
							break;
					}
					break;
			}
			mode = Mode.Turn;
		}
		// tramway stop zone
		if (other.tag == "TramwayStop")
		{
			TramwayStop tramwayStop = other.gameObject.GetComponent<TramwayStop>();
			// ResumeMove clears the pause after the stop's time in seconds, and speed then ramps
			// back up.
			paused = true;
			Invoke("ResumeMove", tramwayStop.time);
		}
	}
}
