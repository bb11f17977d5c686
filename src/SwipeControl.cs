/*
 * Turns a swipe on the y = 0 ground plane into a compass turn. The press records where the pointer
 * ray meets the plane. The release takes the vector from that point to the new one, and picks one
 * of four 90° sectors centred on the axes, with +z as North.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SwipeControl : MonoBehaviour
{
	private Plane plane;
	private bool isDown = false;
	private Vector3 downPt;

	void Start()
	{
		this.plane = new Plane(Vector3.up, Vector3.zero);
	}

	public void OnPointerDown(BaseEventData eventData)
	{
		// isDown makes a second touch during an active press leave the first start point in place.
		if(WindowsManager.shown || this.isDown) { return; }

		Vector2 pos = ((PointerEventData)eventData).position;
		Ray ray = CamerasManager.instance.currentCamera.cam.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));

		float enter = 0;
		// A press whose ray misses the plane does not start a swipe.
		if(this.plane.Raycast(ray, out enter))
		{
			this.downPt = ray.GetPoint(enter);
			this.isDown = true;
		}
	}

	public void OnPointerUp(BaseEventData eventData)
	{
		// A release under a window ends the press too, so the next press is read afresh.
		if(WindowsManager.shown || !this.isDown) { this.isDown = false; return; }

		this.isDown = false;

		Vector2 pos = ((PointerEventData)eventData).position;
		Ray ray = CamerasManager.instance.currentCamera.cam.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));

		float enter = 0;
		if(this.plane.Raycast(ray, out enter))
		{
			Vector3 upPt = ray.GetPoint(enter);

			float dist = Vector3.Distance(upPt, this.downPt);
			// Swipes shorter than one world unit are ignored.
			if(dist >= 1f)
			{
				// For example, from (0,0,0) to (2,0,3) the angle is about 56°, which gives North.
				float angle = Mathf.Atan2(upPt.z - this.downPt.z, upPt.x - this.downPt.x);
				
				Direction dir = Direction.None;
				if((angle >= -45 * Mathf.Deg2Rad) && (angle < 45 * Mathf.Deg2Rad)) { dir = Direction.East; }
				else if((angle >= 45 * Mathf.Deg2Rad) && (angle < 135 * Mathf.Deg2Rad)) { dir = Direction.North; }
				else if((angle >= 135 * Mathf.Deg2Rad) || (angle < -135 * Mathf.Deg2Rad)) { dir = Direction.West; }
				else if((angle < -45 * Mathf.Deg2Rad) && (angle >= -135 * Mathf.Deg2Rad)) { dir = Direction.South; }
				Train.instance.RotateTo(dir);
			}
		}
	}
}
