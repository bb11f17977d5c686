/*
 * A pop-up tube trap that is inactive after Start. Show shakes the cameras, activates the trap at
 * a random quarter turn, raises it through the animator and enables its collider. Hide lowers it
 * and stops the smoke. It then disables the collider after 0.5 s and deactivates the trap after 4
 * s.
 */
using UnityEngine;

public class TubeTrap : Trap
{
	// components --------------------------
	public Animator tubeAnimator;
	public Collider tubeCollider;
	public ParticleSystem smokeEffect;

	#region MonoBehaviour ===================================================

	protected override void Start()
	{
		this.gameObject.SetActive(false);
	}

	#endregion

	#region Base ============================================================

	public override void Show()
	{
		// A Hide still retracting must not disable or deactivate the trap shown again.
		CancelInvoke("HideCollider");
		CancelInvoke("HideComplete");
		CamerasManager.instance.Shake();
		this.gameObject.SetActive(true);
		// Random.Range with ints excludes the upper bound, giving 0, 90, 180 or 270 degrees.
		transform.localEulerAngles = new Vector3(0, Random.Range(0, 4) * 90, 0);
		tubeAnimator.SetBool("Show", true);
		tubeCollider.enabled = true;
		Invoke("ShowTube", 0.05f);
	}

	private void ShowTube()
	{
		tubeAnimator.SetBool("Show", true);
	}

	public override void Hide()
	{
		tubeAnimator.SetBool("Show", false);
		smokeEffect.Stop(true);
		Invoke("HideCollider", 0.5f);
		Invoke("HideComplete", 4);
	}

	private void HideCollider()
	{
		tubeCollider.enabled = false;
	}

	private void HideComplete()
	{
		this.gameObject.SetActive(false);
	}

	#endregion
}
