/*
 * Removes its firework object 1.5 seconds after it starts, using a dummy tween as a timer.
 */
using UnityEngine;
using DG.Tweening;

public class Firework : MonoBehaviour
{
	private float delayFactor;

	void Start()
	{
		this.delayFactor = 0;

		// SetUpdate(true) makes the tween ignore Time.timeScale, so the firework still goes away
		// while the game is paused.
		DOTween.To(
			() => this.delayFactor,
			x => this.delayFactor = x,
			1,
			1.5f)
		.SetUpdate(true)
		.OnComplete(DelayComplete);
	}

	private void DelayComplete()
	{
		GameObject.Destroy(this.gameObject);
	}
}
