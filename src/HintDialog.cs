using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The dialog is used to show a hint.
/// </summary>

public class HintDialog : Window
{
	/// <summary>
	/// Raised from SetContent after the content is parented and active, before the show animation
	/// starts.
	/// </summary>
	public delegate void EventHandler(HintDialog dialog);
	public event EventHandler OnContentSet;

	public CanvasGroup background;
	public Transform cloud;
	public CanvasGroup contentContainer;
	public Animator characterAnimator;

	[HideInInspector]
	public HintDialogContent content;

	Tweener backgroundTween;
	Tweener cloudTween;
	Tweener contentTween;

	/// <summary>
	/// Set by ShowWindow and read later by SetContent, so ShowWindow must run before SetContent.
	/// </summary>
	bool showImmediate;

	// Use this for initialization
	protected override void Awake()
	{
		// Don't show elements immediately.
		background.alpha = 0f;
		// Start hidden so nothing appears before SetContent starts the show animation.
		cloud.localScale = Vector3.zero;
		contentContainer.alpha = 0f;
	}

	// Common steps to all hint dialogs after the instantiation of HintDialog.
	// After this call, HintDialog can show the content.
	public void SetContent(HintDialogContent content)
	{
		// Content is parented with worldPositionStays false so it keeps its own local layout
		// inside the container.
		this.content = content;

		content.transform.SetParent(contentContainer.transform, false);
		content.gameObject.SetActive(true);

		// Notify all observers that the content was set.
		if (OnContentSet != null)
		{
			// Observers run before ShowContent, so they can still fill in content fields before
			// the animation begins.
			OnContentSet(this);
		}

		// Show a content.
		ShowContent(showImmediate);
	}

	// Delete a background tween and a callback.
	void DeleteBackgroundTween()
	{
		if (backgroundTween != null)
		{
			backgroundTween.Kill(false);
			backgroundTween = null;
		}
	}

	// Delete a cloud tween and a callback.
	void DeleteCloudTween()
	{
		if (cloudTween != null)
		{
			cloudTween.Kill(false);
			cloudTween = null;
		}
	}

	// Delete a content tween and a callback.
	void DeleteContentTween()
	{
		if (contentTween != null)
		{
			contentTween.Kill(false);
			contentTween = null;
		}
	}

	// Override the base method to prevent a showing of HintDialog.
	protected override void ShowWindow(bool immediate = false)
	{
		// Save a flag to use it in SetContent.
		showImmediate = immediate;
	}

	// The base method can't be used because the dialog contains a cloud.
	void ShowContent(bool immediate = false)
	{
		DispatchOnShowStart();

		// Kill any running show or hide tweens first, so an old completion callback cannot fire on
		// the new state.
		DeleteBackgroundTween();
		DeleteCloudTween();
		DeleteContentTween();

		// Show an object only when show animation starts.
		// To avoid flicking on background and cloud.
		gameObject.SetActive(true);

		// The immediate path skips every tween and reports completion at once.
		if (immediate)
		{
			// Fill alpha and scale.
			background.alpha = 1f;
			cloud.localScale = Vector3.one;
			contentContainer.alpha = 1f;

			ShowWindowComplete();
		}
		else
		{
			// At first show the background dialog.
			backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 1f, 0.4f)
				.SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(BackgroundTweenComplete);

			// Then show a cloud with scaling animation.
			cloudTween = cloud.DOScale(content != null ? content.cloudScale : 1f, 0.4f)
				.SetEase(Ease.OutBack).SetUpdate(true).OnComplete(CloudTweenComplete);

			// Then show a content.
			contentTween = DOTween.To(() => contentContainer.alpha, x => contentContainer.alpha = x, 1f, 0.4f)
				.SetEase(Ease.OutCubic).SetUpdate(true).SetDelay(0.2f).OnComplete(ShowWindowComplete);
		}
	}

	/// <summary>
	/// Completion is driven by the content tween, which has a 0.2 second delay and 0.4 second
	/// length, so the show ends about 0.6 seconds in.
	/// </summary>
	protected override void ShowWindowComplete()
	{
		// Delete callbacks.
		DeleteContentTween();

		base.ShowWindowComplete();
	}

	// The base method can't be used because the dialog contains a cloud.
	protected override void HideWindow(bool immediate = false)
	{
		// Cleared first so the window is not treated as fully shown while it hides.
		showComplete = false;

		DispatchOnHideStart();

		DeleteBackgroundTween();
		DeleteCloudTween();
		DeleteContentTween();

		// Hide hint dialog  immediately.
		if (immediate)
		{
			// Fill alpha and scale.
			background.alpha = 0f;
			cloud.localScale = Vector3.zero;
			contentContainer.alpha = 0f;

			HideWindowComplete();
		}
		else
		{
			// Set hide state to smoothly hide the character image.
			characterAnimator.SetBool("Show", false);

			// Hide the background dialog.
			backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 0f, 0.4f)
				.SetEase(Ease.InCubic).SetUpdate(true).OnComplete(BackgroundTweenComplete);

			// Hide a cloud with scaling animation.
			cloudTween = cloud.DOScale(0f, 0.4f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(HideWindowComplete);

			// Hide a content.
			contentTween = DOTween.To(() => contentContainer.alpha, x => contentContainer.alpha = x, 0f, 0.4f)
				.SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(ContentTweenComplete);
		}
	}

	/// <summary>
	/// Completion is driven by the cloud tween, so the hide finishes when the cloud has scaled to
	/// zero.
	/// </summary>
	protected override void HideWindowComplete()
	{
		// Delete callbacks.
		DeleteCloudTween();

		base.HideWindowComplete();
	}

	/// <summary>
	/// Each completion handler drops its own tween reference so a later Delete call does not kill a
	/// finished tween.
	/// </summary>
	void BackgroundTweenComplete()
	{
		DeleteBackgroundTween();
	}

	void CloudTweenComplete()
	{
		DeleteCloudTween();
	}

	void ContentTweenComplete()
	{
		DeleteContentTween();
	}
}
