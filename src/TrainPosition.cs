/*
 * A fading ground marker. On Start it reads the material's _TintColor and snaps to the nearest
 * Ground surface below. It then tweens alpha to 0 over 2 s and destroys its own GameObject.
 * timeScaleIndependent chooses whether the fade ignores Time.timeScale.
 */
using UnityEngine;
using DG.Tweening;

public class TrainPosition : MonoBehaviour
{
	// components ------------------------
	public Renderer posRenderer;
	public bool timeScaleIndependent;
	// tween
	private Tweener alphaTween;
	private Color color;
	private float alpha;

	#region MonoBehaviour ===================================================

	private void Start()
	{
		color = posRenderer.material.GetColor("_TintColor");
		alpha = color.a;
		Skew();
		Hide();
	}

	private void OnDestroy()
	{
		// Kill(false) stops an unfinished fade without firing AlphaTweenComplete. A finished fade
		// has already set alphaTween to null.
		if (alphaTween != null) alphaTween.Kill(false);
	}

	#endregion

	private void Skew()
	{
		// The cast starts 0.7 above and reaches 2, so it finds ground up to 1.3 below.
		Ray ray = new Ray(transform.position + new Vector3(0, 0.7f, 0), Vector3.down);
		RaycastHit[] hits = Physics.RaycastAll(ray, 2);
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
			transform.rotation = Quaternion.FromToRotation(Vector3.up, posHit.normal);
		}
	}

	#region Base ============================================================

	private void Hide()
	{
		alphaTween = DOTween.To(()=> alpha, x=> alpha = x, 0, 2).SetEase(Ease.InQuad)
			.SetUpdate(timeScaleIndependent).OnUpdate(AlphaTweenUpdate).OnComplete(AlphaTweenComplete);
	}

	private void AlphaTweenUpdate()
	{
		color.a = alpha;
		posRenderer.material.SetColor("_TintColor", color);
	}

	private void AlphaTweenComplete()
	{
		alphaTween = null;
		Destroy(gameObject);
	}

	#endregion
}
