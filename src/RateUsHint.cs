/*
 * Fills a rating prompt shown inside a hint dialog with localized text, shows the exit buttons
 * only when withExitButtons is set, and rebuilds the layout after the frame renders. The one-star
 * and five-star handlers set the never-show-again flag, subscribe to the dialog's hide-complete
 * event and then close it, so each link opens only after the hide ends. Cancel only closes; exit
 * quits.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RateUsHint : HintDialogContent
{
	public Text title;
	public Text oneStarButtonLabel;
	public Text fiveStarsButtonLabel;
	public Text cancelButtonLabel;
	public Text exitButtonLabel;
	public GameObject exitButtons;
	public RectTransform content;

	[HideInInspector]
	public bool withExitButtons;

	protected override void Start()
	{
		base.Start();

		title.text = Strings.Get("RateUsHint_Title");
		message.text = Strings.Get("RateUsHint_Message");
		oneStarButtonLabel.text = Strings.Get("RateUsHint_OneStarButtonLabel");
		fiveStarsButtonLabel.text = Strings.Get("RateUsHint_FiveStarsButtonLabel");
		cancelButtonLabel.text = Strings.Get("RateUsHint_CancelButtonLabel");
		exitButtonLabel.text = Strings.Get("RateUsHint_ExitButtonLabel");

		// withExitButtons is read only here, so the caller must set it before Start runs.
		exitButtons.SetActive(withExitButtons);

		StartCoroutine(UpdateLayout());
	}

	// Update the layout to fit the height of message.
	IEnumerator UpdateLayout()
	{
		// Wait until the rendering of Message.
		yield return new WaitForEndOfFrame();

		LayoutRebuilder.ForceRebuildLayoutImmediate(content);
	}

	public void OnOneStarButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		Profile.reviewNeverShowAgain = true;

		// Subscribing before Close means a hide that completes at once is still observed.
		dialog.OnHideComplete += OnOneStarDialogHideComplete;
		dialog.Close();
	}

	void OnOneStarDialogHideComplete(Window window)
	{
		// Unsubscribing keeps later hides from opening the link again.
		dialog.OnHideComplete -= OnOneStarDialogHideComplete;

		Application.OpenURL(Settings.formUrl);
	}

	public void OnFiveStarsButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		Profile.reviewNeverShowAgain = true;

		dialog.OnHideComplete += OnFiveStarsDialogHideComplete;
		dialog.Close();
	}

	void OnFiveStarsDialogHideComplete(Window window)
	{
		dialog.OnHideComplete -= OnFiveStarsDialogHideComplete;

		Application.OpenURL(Settings.googlePlayUrl);
	}

	public void OnCancelButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		dialog.Close();
	}

	public void OnExitButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		Application.Quit();
	}
}
