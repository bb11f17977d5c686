/*
 * Slides two panels in from opposite vertical edges over a fading background, and back out again.
 * Awake parks everything in the hidden pose. ShowWindow and HideWindow either snap to the target
 * pose or start three unscaled-time tweens. The tween that ends last calls the matching completion
 * override, which clears the panel tween references before handing over to the base class.
 */
using UnityEngine;
using DG.Tweening;

public class TopBottomWindow : Window
{
	public CanvasGroup background;
	public Transform topContainer;
	public Transform bottomContainer;
	
	private Tweener backgroundTween;
	private Tweener topContainerTween;
	private Tweener bottomContainerTween;
	
	protected override void Awake()
	{
		background.alpha = 0f;
		// 1536 local units above and below centre is the off-screen resting place. The hide branch
		// and its tweens use the same figure, so change them all together.
		topContainer.localPosition = new Vector3(topContainer.localPosition.x, 1536f, topContainer.localPosition.z);
		bottomContainer.localPosition = new Vector3(bottomContainer.localPosition.x, -1536f, bottomContainer.localPosition.z);
	}
	
	private void DeleteBackgroundTween()
	{
		if (backgroundTween != null)
		{
			backgroundTween.Kill();
			backgroundTween = null;
		}
	}
	
	private void DeleteContainersTween()
	{
		if (topContainerTween != null)
		{
			topContainerTween.Kill();
			topContainerTween = null;
		}
		
		if (bottomContainerTween != null)
		{
			bottomContainerTween.Kill();
			bottomContainerTween = null;
		}
	}
	
	protected override void ShowWindow(bool immediate = false)
	{
		DispatchOnShowStart();
		
		// Killing running tweens first lets a show interrupt a half-finished hide, or the reverse,
		// without two tweens fighting over the same values.
		DeleteBackgroundTween();
		DeleteContainersTween();
		
		gameObject.SetActive(true);
		
		if (immediate)
		{
			background.alpha = 1f;
			topContainer.localPosition = new Vector3(topContainer.localPosition.x, 0f, topContainer.localPosition.z);
			bottomContainer.localPosition = new Vector3(bottomContainer.localPosition.x, 0f, bottomContainer.localPosition.z);
			
			ShowWindowComplete();
		}
		else
		{
			backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 1f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true)
				.OnComplete(BackgroundTweenComplete);
			
			topContainerTween = topContainer.DOLocalMoveY(0f, 0.4f).SetUpdate(true).SetEase(Ease.OutBack);
			// The bottom panel starts after 0.15 s and runs 0.25 s, so it ends at 0.4 s together
			// with the other two tweens, and its callback marks the whole show done.
			bottomContainerTween = bottomContainer.DOLocalMoveY(0f, 0.25f).SetDelay(0.15f).SetUpdate(true).SetEase(Ease.OutCubic)
				.OnComplete(ShowWindowComplete);
		}
	}
	
	private void BackgroundTweenComplete()
	{
		DeleteBackgroundTween();
	}
	
	protected override void ShowWindowComplete()
	{
		DeleteContainersTween();
		
		base.ShowWindowComplete();
	}
	
	protected override void HideWindow(bool immediate = false)
	{
		// Reset before the hide-start dispatch and before any tween starts.
		showComplete = false;
		
		DispatchOnHideStart();
		
		DeleteBackgroundTween();
		DeleteContainersTween();
		
		if (immediate)
		{
			background.alpha = 0f;
			topContainer.localPosition = new Vector3(topContainer.localPosition.x, 1536f, topContainer.localPosition.z);
			bottomContainer.localPosition = new Vector3(bottomContainer.localPosition.x, -1536f, bottomContainer.localPosition.z);
			
			HideWindowComplete();
		}
		else
		{
			backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 0f, 0.4f).SetEase(Ease.InCubic).SetUpdate(true)
				.OnComplete(BackgroundTweenComplete);
			
			// The top panel waits 0.07 s and moves for 0.33 s, ending at 0.4 s with the bottom
			// panel's tween that triggers HideWindowComplete.
			topContainerTween = topContainer.DOLocalMoveY(1536f, 0.33f).SetDelay(0.07f).SetUpdate(true).SetEase(Ease.InBack);
			bottomContainerTween = bottomContainer.DOLocalMoveY(-1536f, 0.4f).SetUpdate(true).SetEase(Ease.InCubic)
				.OnComplete(HideWindowComplete);
		}
	}
	
	protected override void HideWindowComplete()
	{
		DeleteContainersTween();
		
		base.HideWindowComplete();
	}
}
