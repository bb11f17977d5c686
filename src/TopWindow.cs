/*
 * Drops a single panel in from 1536 units above centre while a CanvasGroup background fades in,
 * and reverses both to hide. Both animations last 0.4 s on unscaled time. The panel tween's
 * completion drives ShowWindowComplete or HideWindowComplete, while the background tween only
 * clears its own reference.
 */
using UnityEngine;
using DG.Tweening;

public class TopWindow : Window
{
	public CanvasGroup background;
	public Transform container;
	
	private Tweener backgroundTween;
	private Tweener containerTween;
	
	protected override void Awake()
	{
		background.alpha = 0;
		container.localPosition = new Vector3(container.localPosition.x, 1536, container.localPosition.z);
	}
	
	private void DeleteBackgroundTween()
	{
		if (backgroundTween != null)
		{
			backgroundTween.Kill();
			backgroundTween = null;
		}
	}
	
	private void DeleteContainerTween()
	{
		if (containerTween != null)
		{
			containerTween.Kill();
			containerTween = null;
		}
	}
	
	protected override void ShowWindow(bool immediate = false)
	{
		DispatchOnShowStart();
		
		// Any tween left from an interrupted show or hide is killed before new values are set, so
		// the new motion starts from the current pose.
		DeleteBackgroundTween();
		DeleteContainerTween();

		gameObject.SetActive(true);
		
		if (immediate)
		{
			background.alpha = 1;
			container.localPosition = new Vector3(container.localPosition.x, 0, container.localPosition.z);
			
			ShowWindowComplete();
		}
		else
		{
			backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 1f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true)
				.OnComplete(BackgroundTweenComplete);
			
			// OutBack overshoots slightly past y = 0 before settling, so the panel bounces on
			// arrival; InBack on hide first dips the panel slightly before it flies up.
			containerTween = container.DOLocalMoveY(0f, 0.4f).SetUpdate(true).SetEase(Ease.OutBack)
				.OnComplete(ShowWindowComplete);
		}
	}
	
	private void BackgroundTweenComplete()
	{
		DeleteBackgroundTween();
	}
	
	protected override void ShowWindowComplete()
	{
		DeleteContainerTween();
		
		base.ShowWindowComplete();
	}
	
	protected override void HideWindow(bool immediate = false)
	{
		showComplete = false;

		DispatchOnHideStart();
		
		DeleteBackgroundTween();
		DeleteContainerTween();
		
		if (immediate)
		{
			background.alpha = 0;
			container.localPosition = new Vector3(container.localPosition.x, 1536, container.localPosition.z);
			
			HideWindowComplete();
		}
		else
		{
			backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 0f, 0.4f).SetEase(Ease.InCubic).SetUpdate(true)
				.OnComplete(BackgroundTweenComplete);
			
			containerTween = container.DOLocalMoveY(1536, 0.4f).SetUpdate(true).SetEase(Ease.InBack)
				.OnComplete(HideWindowComplete);
		}
	}
	
	protected override void HideWindowComplete()
	{
		DeleteContainerTween();
		
		base.HideWindowComplete();
	}
}
