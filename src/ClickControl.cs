/*
 * Turns the train toward a tapped point on the ground. The pick is always a turn to the left or
 * right of the lead item's heading, never straight ahead or back.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ClickControl : MonoBehaviour
{
	private Plane plane;

	void Start()
	{
		this.plane = new Plane(Vector3.up, Vector3.zero);
	}

	public void OnPointerDown(BaseEventData eventData)
	{
		// Taps are ignored while a window is open.
		if(WindowsManager.shown) { return; }

		Vector2 pos = ((PointerEventData)eventData).position;
		Ray ray = CamerasManager.instance.currentCamera.cam.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));

		// Among all hits within 100 units, only the nearest collider tagged Ground is kept.
		RaycastHit[] hits = Physics.RaycastAll(ray, 100);
		float dist = float.MaxValue;
		RaycastHit hit = new RaycastHit();
		bool found = false;
		foreach(RaycastHit candidate in hits)
		{
			if(candidate.collider.tag == "Ground" && dist > candidate.distance)
			{
				dist = candidate.distance;
				hit = candidate;
				found = true;
			}
		}

		Vector3 point = Vector3.zero;
		if(found)
		{
			point = hit.point;
		}
		else
		{
			// If no Ground collider was hit, the horizontal plane at y = 0 is used instead. A ray
			// that is parallel to it or points away from it gives no point, and nothing turns.
			float enter = 0;
			bool back = false;
			if(!plane.Raycast(ray, out enter))
			{
				back = true;
			}

			if(!back)
			{
				found = true;
				point = ray.GetPoint(enter);
			}
		}

		if(found)
		{
			Vector3 tPos = Train.instance.firstItem.transform.position;
			Direction dir = Direction.None;
			// The side of the train the point lies on picks the new heading. For example, heading
			// North at x = 2 and tapping at x = 5 gives East. Any other heading leaves None.
			switch(Train.instance.firstItem.direction)
			{
				case Direction.North:
				case Direction.South:
				if(point.x > tPos.x) { dir = Direction.East; }
				else { dir = Direction.West; }
				break;
				case Direction.East:
				case Direction.West:
				if(point.z > tPos.z) { dir = Direction.North; }
				else { dir = Direction.South; }
				break;
			}
			Train.instance.RotateTo(dir);
		}
	}
}
