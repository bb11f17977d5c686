/*
 * Drop shadow that follows a target: each frame it sits under the target's x and z, shadowY above
 * root or above world zero, and grows and fades as the target rises from minY to maxY. Hide tweens
 * the alpha to zero over 0.3 seconds with DOTween and stops height-driven alpha changes.
 */
using UnityEngine;
using DG.Tweening;

public class TrainShadow : MonoBehaviour
{
	public Transform target;
	public Transform root;
	public float shadowY = 0.01f;
	public float minY = 1.0f;
	public float maxY = 3.0f;
	public float minScale = 1.0f;
	public float maxScale = 2.0f;

	private MeshRenderer mesh;
	private Tweener hideTween;
	private float hideAlpha;
	/// <summary>
	/// Starts at -1, outside the clamped range, so the first update always sets scale and alpha.
	/// </summary>
	private float yFactor = -1.0f;
	private bool shown = true;

	private void Awake()
	{
		mesh = GetComponent<MeshRenderer>();
	}

	private void OnDestroy()
	{
		// Killing the tween stops its callbacks from writing to this object's material after
		// destruction.
		if(hideTween != null)
		{
			hideTween.Kill();
		}
	}

	private void Update()
	{
		UpdatePosition();
	}

	public void UpdatePosition()
	{
		if(root != null)
		{
			transform.position = new Vector3(target.position.x, root.position.y + shadowY, target.position.z);
		}
		else
		{
			transform.position = new Vector3(target.position.x, shadowY, target.position.z);
		}

		// With defaults, target y 2 gives f 0.5, scale 1.5, alpha 0.5; y below 1 clamps to scale
		// 1, alpha 1.
		float f = (target.position.y - minY) / (maxY - minY);
		f = Mathf.Clamp(f, 0.0f, 1.0f);
		if(yFactor != f)
		{
			yFactor = f;
			float scale = minScale + (maxScale - minScale) * yFactor;
			transform.localScale = Vector3.one * scale;

			if(shown)
			{
				float alpha = 1.0f - yFactor;
				// Renderer.material gives this renderer its own material instance, so shared
				// materials are untouched.
				mesh.material.color = new Color(1.0f, 1.0f, 1.0f, alpha);
			}
		}
	}

	public void Hide()
	{
		// Nothing here sets shown back to true.
		if(!shown) return;
		shown = false;

		hideAlpha = mesh.material.color.a;
		// Starts from the current alpha so the fade continues smoothly.
		hideTween = DOTween.To(()=> hideAlpha, x=> hideAlpha = x, 0.0f, 0.3f).SetEase(Ease.OutCubic).OnUpdate(HideTweenUpdate).OnComplete(HideTweenComplete);
	}

	private void HideTweenUpdate()
	{
		mesh.material.color = new Color(1.0f, 1.0f, 1.0f, hideAlpha);
	}

	private void HideTweenComplete()
	{
		hideTween = null;
	}
}
