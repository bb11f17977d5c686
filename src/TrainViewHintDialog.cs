/*
 * Shows a tutorial hint that points the player at the camera-view button, fading a background and
 * content CanvasGroup and showing one animated hand. Pressing the dialog's button switches the
 * camera view, hides that button and closes the dialog. Clicking outside instead reveals the side
 * panel found at a fixed scene path before the base outside-click handling runs. Show and hide
 * kill old tweens and start new ones, with the content fade driving completion.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrainViewHintDialog : Window
{
	public CanvasGroup background;
	public CanvasGroup container;
	
	public Text message;
	public ClickHand hand;

	public GameObject cameraViewButton;
	
	private Tweener backgroundTween;
	private Tweener containerTween;
	
	private bool showImmediate;
	
	protected override void Awake()
	    {
	        background.alpha = 0;
	        container.alpha = 0;
	    }
	
	protected override void Start()
	{
		string hintId = "TrainViewHintDialog";
		// The hint is recorded as shown on start, so it counts as seen even if the player
		// dismisses it by clicking outside.
		Profile.SetHintShown(hintId);
		
		message.text = Strings.Get("Tutorial_TrainView");
	}

	public void OnCameraViewButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");
		CamerasManager.instance.SwitchCameraView();
		// The dialog's own camera-view button is deactivated before Close starts the hide.
		cameraViewButton.SetActive(false);
		Close();
	}

	public override void OnOutsideClick()
	{
		// The lookup is by full hierarchy path, so renaming or moving any object along it makes
		// Find return null and the panel is simply not shown.
		GameObject go = GameObject.Find("/Level/UI/Canvas/CameraView/CameraViewButton");

		if (go != null)
		{
			go.GetComponent<HideableSidePanel>().Show(true);
		}
		
		base.OnOutsideClick();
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

		hand.Show(0, false);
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

		hand.Hide(false);
	}
	
	protected override void HideWindowComplete()
	{
		DeleteContainerTween();
		
		base.HideWindowComplete();
	}
}
