/*
 * Animates a floating text message and then reports that it is finished. It grows in from below,
 * drifts upward, then fades out while flying off the top. The final move's completion raises
 * OnHideComplete with itself, so the owner can unsubscribe it and destroy it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Message : MonoBehaviour
{
	public delegate void EventHandler(Message message);
	public event EventHandler OnHideComplete;

	public Text label;

	private float alpha = 1f; 

	// Use this for initialization
	void Start()
	{
		this.transform.localScale = Vector3.zero;
		// The positions are local to the parent. Each phase's completion callback starts the next
		// phase.
		this.transform.localPosition = new Vector3(0, -200, 0);

		this.transform.DOScale(Vector3.one, 0.4f)
			.SetEase(Ease.OutQuad);

		this.transform.DOLocalMove(new Vector3(0, 0, 0), 0.4f)
			.SetEase(Ease.OutQuad)
			.OnComplete(ShowTweenComplete);
	}

	private void ShowTweenComplete()
	{
		this.transform.DOLocalMove(new Vector3(0, 150, 0), 1f)
			.SetEase(Ease.Linear)
			.OnComplete(MoveTweenComplete);
	}

	private void MoveTweenComplete()
	{
		// The fade has no completion handler. The move of the same length that runs beside it is
		// what signals the end.
		DOTween.To(
			() => this.alpha,
			x => this.alpha = x,
			0,
			0.4f)
		.SetEase(Ease.OutQuad)
		.OnUpdate(AlphaTweenUpdate);

		this.transform.DOLocalMove(new Vector3(0, 500, 0), 0.4f)
			.SetEase(Ease.OutQuad)
			.OnComplete(HideTweenComplete);
	}

	private void AlphaTweenUpdate()
	{
		// Only the label's alpha is changed, and its RGB stays as it was.
		Color color = this.label.color;
		color.a = this.alpha;
		this.label.color = color;
	}

	private void HideTweenComplete()
	{
		if(this.OnHideComplete != null) { this.OnHideComplete(this); }
	}
}
