/*
 * Keeps an arrow on the edge of its parent UI area that points toward an off-screen world target.
 * The target's viewport position is re-centred and scaled to area units. Past the left or right
 * bounds, the indicator slides along that side. Otherwise, or when the side crossing falls off the
 * area, the top or bottom edge is used. The arrow rotates toward the target while the icon
 * counter-rotates to stay upright.
 */
using UnityEngine;
using UnityEngine.UI;

public class OffscreenIndicator : MonoBehaviour
{
	/// <summary>
	/// These margins only delay when the arrow appears. The indicator is still placed exactly on
	/// the area's edge.
	/// </summary>
	private static float rightOffset = 50;
	private static float bottomOffset = 50;
	private static float leftOffset = 80;
	private static float topOffset = 0;

	public Transform arrow;
	public Transform icon;
	public Image iconImage;
	[HideInInspector] public Transform target;
	
	private RectTransform areaTransform;

	// Use this for initialization
	void Start()
	{
		// The parent must be a RectTransform, or this cast throws.
		this.areaTransform = (RectTransform)this.transform.parent;

		// Runs once right away, so the indicator is placed correctly before the first frame.
		this.Update();
	}

	// Update is called once per frame
	void Update()
	{
		if(this.target == null) { return; }

		float width = this.areaTransform.rect.width;
		float height = this.areaTransform.rect.height;
		float hw = width / 2f;
		float hh = height / 2f;

		bool change = true;
		bool show = false;

		Vector3 pt = CamerasManager.instance.currentCamera.cam.WorldToViewportPoint(this.target.position);
		pt += new Vector3(-0.5f, -0.5f, 0);

		if(pt.z >= 0.0f)
		{
			pt = new Vector3(pt.x * width, pt.y * height, 0);
		}
		else
		{
			// Targets behind the camera project mirrored, so both axes are negated to point the
			// arrow the correct way.
			pt = new Vector3(-pt.x * width, -pt.y * height, 0);
		}

		if(pt.x < -hw - leftOffset)
		{
			// Scales the direction from the centre until it touches the side. With hw = 500 and pt
			// = (-800, 200), y = 125 and the position becomes (-500, 125).
			float y = pt.y * hw / -pt.x;
			if((y >= -hh) && (y <= hh))
			{
				this.transform.localPosition = new Vector3(-hw, y, 0);
				change = false;
			}
			show = true;
		}
		if(pt.x > hw + rightOffset)
		{
			float y = pt.y * hw / pt.x;
			if((y >= -hh) && (y <= hh))
			{
				this.transform.localPosition = new Vector3(hw, y, 0);
				change = false;
			}
			show = true;
		}

		// Top and bottom are tried only when no side placement fit.
		if(change)
		{
			if(pt.y < -hh - bottomOffset)
			{
				float x = pt.x * hh / -pt.y;
				this.transform.localPosition = new Vector3(x, -hh, 0);
				show = true;
			}
			if(pt.y > hh + topOffset)
			{
				float x = pt.x * hh / pt.y;
				this.transform.localPosition = new Vector3(x, hh, 0);
				show = true;
			}
		}
		// While the target is on screen, only the arrow is hidden and the position is left as it
		// was.
		this.arrow.gameObject.SetActive(show);

		if(show)
		{
			float angle = Mathf.Atan2(pt.y, pt.x) * Mathf.Rad2Deg;
			this.arrow.localEulerAngles = new Vector3(0, 0, angle);
			this.icon.localEulerAngles = new Vector3(0, 0, -angle);
		}
	}
}
