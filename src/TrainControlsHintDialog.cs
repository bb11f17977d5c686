/*
 * Shows a tutorial hint about train controls, with left and right texts and two animated click
 * hands, fading a background and a content CanvasGroup in and out together. Start records the hint
 * as shown and fills the texts from localized strings. The content fade's completion calls
 * ShowWindowComplete or HideWindowComplete, while the background fade only clears its own
 * reference.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrainControlsHintDialog : Window
{
	public CanvasGroup background;
	public CanvasGroup container;
	
	public Text leftMessage;
	public Text rightMessage;
	
	public ClickHand leftHand;
	public ClickHand rightHand;
	
	private Tweener backgroundTween;
	private Tweener containerTween;
	
	private bool showImmediate;
	
	protected override void Awake()
	    {
	        // Both groups begin fully transparent so the first show fades in from nothing.
	        background.alpha = 0;
	        container.alpha = 0;
	    }
	
	protected override void Start()
	{
		string hintId = "TrainControlsHintDialog";
		// Marked as shown in Profile as soon as the dialog starts, whether or not the player reads
		// it.
		Profile.SetHintShown(hintId);
		
		leftMessage.text = Strings.Get("Tutorial_TrainControls_Left");
		rightMessage.text = Strings.Get("Tutorial_TrainControls_Right");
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

		
		DeleteBackgroundTween();
		DeleteContainerTween();
		
		gameObject.SetActive(true);
		
		if (immediate)
		{
			background.alpha = 1;
			container.alpha = 1;
			
			ShowWindowComplete();
		}
		else
		{
			backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 1f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true)
				.OnComplete(BackgroundTweenComplete);
			
			containerTween = DOTween.To(() => container.alpha, x => container.alpha = x, 1f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true)
				.OnComplete(ShowWindowComplete);
		}

		// The hands are shown on both the immediate and animated paths, after the fades are set
		// up.
		leftHand.Show(0, false);
		rightHand.Show(0, false);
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
			container.alpha = 0;
			
			HideWindowComplete();
		}
		else
		{
			backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 0f, 0.4f).SetEase(Ease.InCubic).SetUpdate(true)
				.OnComplete(BackgroundTweenComplete);
			
			containerTween = DOTween.To(() => container.alpha, x => container.alpha = x, 0f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true)
				.OnComplete(HideWindowComplete);
		}

		// Likewise the hands are hidden on both paths, as soon as the hide begins rather than when
		// the fade ends.
		leftHand.Hide(false);
		rightHand.Hide(false);
	}
	
	protected override void HideWindowComplete()
	{
		DeleteContainerTween();
		
		base.HideWindowComplete();
	}
}
