/*
 * A drag joystick that turns the train toward the compass sector the handle is pulled into. The
 * press records the handle's current position. Each drag event adds the scaled pointer delta to
 * it. Once the offset passes half the radius, the sector is turned into a direction. After
 * release, Update eases the handle back to the centre.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class JoystickControls : MonoBehaviour
{
	public float radius = 200f;
	/// <summary>
	/// The width in degrees of each direction's sector. Anything below 90 leaves dead zones between
	/// the sectors.
	/// </summary>
	public float activeCorner = 90;
	public Color normalColor = Color.white;
	public Color pressedColor = Color.white;
	public Image targetGraphic;
	public Transform handle;

	private float scale;
	private bool drag = false;
	private Vector3 dragPos;
	
	// Use this for initialization
	void Start()
	{
		// Converts screen pixels to a 1536-unit-tall canvas space. For example, a 768-pixel-tall
		// screen gives a scale of 2.
		this.scale = 1536f / Screen.height;

		this.UpdateGraphic();
	}
	
	private void UpdateGraphic()
	{
		this.targetGraphic.color = this.drag ? this.pressedColor : this.normalColor;
	}

	public void OnPointerDown(BaseEventData eventData)
	{
		this.drag = true;
		// The drag starts from where the handle currently is, which may be partway through its
		// return to the centre.
		this.dragPos = this.handle.localPosition;

		this.UpdateGraphic();
	}

	public void OnDrag(BaseEventData eventData)
	{
		PointerEventData pointer = (PointerEventData)eventData;

		Vector2 delta = pointer.delta;
		this.dragPos = this.dragPos + new Vector3(delta.x * this.scale, delta.y * this.scale, 0);

		float alpha = Mathf.Atan2(dragPos.y, dragPos.x);
		
		float distance = Vector3.Distance(Vector3.zero, dragPos);
		// With the default of 90, activeAngle is 0 and the four sectors meet, for example North
		// (45°, 135°]. With 60, it is 15, North narrows to (60°, 120°], and 30° gaps do nothing.
		float activeAngle = (90f - this.activeCorner) / 2f;
		if(distance > this.radius / 2f)
		{
			float angle = alpha * Mathf.Rad2Deg;
			if((angle > 45 + activeAngle) && (angle <= 135 - activeAngle))
			{
				Train.instance.RotateTo(Direction.North);
			}
			if((angle > -45 + activeAngle) && (angle <= 45 - activeAngle))
			{
				Train.instance.RotateTo(Direction.East);
			}
			if((angle > -135 + activeAngle) && (angle <= -45 - activeAngle))
			{
				Train.instance.RotateTo(Direction.South);
			}
			if((angle > 135 + activeAngle) || (angle <= -135 - activeAngle))
			{
				Train.instance.RotateTo(Direction.West);
			}
		}

		Vector3 handlePos = dragPos;
		if(distance > this.radius)
		{
			// Past the radius, the handle is clamped to the circle at the same angle, while
			// dragPos keeps its unclamped value.
			handlePos = new Vector3(this.radius * Mathf.Cos(alpha), this.radius * Mathf.Sin(alpha), 0);
		}

		this.handle.localPosition = handlePos;
	}
	
	public void OnPointerUp(BaseEventData eventData)
	{
		this.drag = false;

		this.UpdateGraphic();
	}

	void Update()
	{
		if(!this.drag)
		{
			// Eases a fraction of the way each frame, so the handle approaches the centre without
			// ever snapping to it.
			this.handle.localPosition = Vector3.Lerp(this.handle.localPosition, Vector3.zero, Time.deltaTime * 4f);
		}
	}
}
