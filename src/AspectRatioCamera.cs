/*
 * Widens the camera view on screens narrower than 16:9 and shifts the camera vertically. The
 * values are recomputed every frame from the base values captured in Start.
 */
using System;
using UnityEngine;

public class AspectRatioCamera : MonoBehaviour {
	[Range(0, 1)]
	public float expandHeight = 1.0f;

	public float offset;
	
	private Camera cam {
		get;
		set;
	}
	
	private float baseFov;
	
	private float baseOrthSize;
	
	private Vector3 basePosition;

	private float ratio16x9 = 16 / 9.0f;
	
	private float ratio4x3 = 4 / 3.0f;
	
	
	
	void Start () {
		this.cam = this.GetComponent<Camera>();
	
		this.baseFov = this.cam.fieldOfView;
		this.baseOrthSize = this.cam.orthographicSize;
		this.basePosition = this.cam.transform.localPosition;

		this.Update();
	}
	
	void Update () {
		float ratio = (float)cam.pixelWidth / (float)cam.pixelHeight;
		// Example at 4:3 with expandHeight 1: 1.778 / 1.333 = 1.333, minus 1 gives 0.333, times
		// 0.828 gives 0.276, so size or FOV grows by 1.276; at 16:9 the factor stays 1.
		float scaleHeight = this.ratio16x9 / ratio;
		scaleHeight -= 1;
		scaleHeight *= 0.828f * this.expandHeight;
		scaleHeight += 1;

		if(this.cam.orthographic) {
			this.cam.orthographicSize = this.baseOrthSize * scaleHeight;
		} else {
			this.cam.fieldOfView = this.baseFov * scaleHeight;
		}

		float f = (this.ratio16x9 - ratio) / (this.ratio16x9 - this.ratio4x3);
		this.cam.transform.localPosition = this.basePosition + new Vector3(0,  this.offset * f, 0);
	}
}
