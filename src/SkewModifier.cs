/*
 * Keeps an object standing on the nearest Ground surface below it, tilted to the surface normal
 * and then turned by item.rotateAngle about its own up axis. Start snaps it with a long first
 * cast. Later Modify calls ease the tilt at a rate scaled by the train's speed.
 */
using UnityEngine;

public class SkewModifier : Modifier
{
	private Quaternion currRotation;
	private Quaternion destRotation;
	
	#region MonoBehaviour ===================================================================

	private void Start()
	{
		destRotation = transform.rotation;
		currRotation = transform.rotation;
		Modify(true);
	}
	
	#endregion
	
	#region Base ============================================================================
	
	public override void Modify(bool first = false)
	{
		// The first cast starts 10 units up and reaches 20. Later casts start 0.7 up and reach 2,
		// so they search only 1.3 below.
		Ray ray = new Ray(transform.position + new Vector3(0, first ? 10 : 0.7f, 0), Vector3.down);
		RaycastHit[] hits = Physics.RaycastAll(ray, first ? 20 : 2);
		float minDistance = float.MaxValue;
		RaycastHit posHit = new RaycastHit();
		bool needModify = false;
		foreach (RaycastHit hit in hits)
		{
			if (hit.collider.tag == "Ground" && minDistance > hit.distance)
			{
				minDistance = hit.distance;
				posHit = hit;
				needModify = true;
			}
		}
		
		if (needModify)
		{
			transform.position = new Vector3(transform.position.x, posHit.point.y, transform.position.z);
			destRotation = Quaternion.FromToRotation(Vector3.up, posHit.normal);
			if (first)
			{
				currRotation = destRotation;
			}
			else
			{
				// For example, deltaTime 0.02 and speed 5 move the tilt 0.2 of the way per call.
				// At speed 0 the tilt stays.
				float factor = Time.deltaTime * Train.instance.speed * 2;
				if (factor > 0)
					currRotation = Quaternion.Lerp(currRotation, destRotation, factor);
			}
			transform.rotation = currRotation;
			transform.Rotate(new Vector3(0, item.rotateAngle, 0), Space.Self);
		}
	}
	
	#endregion
}
