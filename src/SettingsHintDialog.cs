/*
 * Tutorial hint window pointing at the settings button. It fades a background and a container
 * CanvasGroup and shows a ClickHand alongside. It overrides the Window show and hide steps the
 * same way RightWindow does, but with alpha tweens in place of slides. Both tweens last 0.4 s, and
 * the container tween calls the base completion. The only exit is the settings button, which
 * closes this hint and opens SettingsWindow.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class SettingsHintDialog : Window
{
    public CanvasGroup background;
    public CanvasGroup container;

    public Text message;
    public ClickHand hand;

    private Tweener backgroundTween;
    private Tweener containerTween;

    private bool showImmediate = false;

    // ----------------------------------
    // MonoBehaviour 
    // ----------------------------------

    protected override void Awake()
    {
        // Both groups start transparent, so the first show fades in from nothing.
        this.background.alpha = 0f;
        this.container.alpha = 0f;
    }

    protected override void Start()
    {
        this.message.text = Strings.Get("Tutorial_Settings");
    }

    // ----------------------------------
    // Events Handler
    // ----------------------------------

    public void OnSettingsButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");

        this.Close();
        WindowsManager.ShowWindow(WindowType.SettingsWindow);
    }

    /// <summary>
    /// Left empty so a tap outside the dialog leaves the hint open.
    /// </summary>
    public override void OnOutsideClick() {}

    // ----------------------------------
    // Show / Hide Methods
    // ----------------------------------

    private void DeleteBackgroundTween()
    {
        if (this.backgroundTween != null)
        {
            this.backgroundTween.Kill();

            this.backgroundTween = null;
        }
    }

    private void DeleteContainerTween()
    {
        if (this.containerTween != null)
        {
            this.containerTween.Kill();

            this.containerTween = null;
        }
    }

    protected override void ShowWindow(bool immediate = false)
    {
        this.DispatchOnShowStart();

        // Clearing both tweens first keeps a show that interrupts a hide from receiving that
        // hide's completion.
        this.DeleteBackgroundTween();
        this.DeleteContainerTween();

        this.gameObject.SetActive(true);

        if (immediate)
        {
            this.background.alpha = 1f;
            this.container.alpha = 1f;

            this.ShowWindowComplete();
        }
        else
        {
            this.backgroundTween = DOTween.To(() => this.background.alpha, x => this.background.alpha = x, 1f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(this.BackgroundTweenComplete);
            // This tween has the same 0.4 s length as the background tween, and its completion,
            // not the background's, reports the show as finished.
            this.containerTween = DOTween.To(() => this.container.alpha, x => this.container.alpha = x, 1f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(this.ShowWindowComplete);
        }

        // The hand fades in with its own 0.4 s tween. A second show is ignored by ClickHand's
        // shown flag.
        this.hand.Show();
    }

    private void BackgroundTweenComplete()
    {
        this.DeleteBackgroundTween();
    }

    protected override void ShowWindowComplete()
    {
        this.DeleteContainerTween();

        base.ShowWindowComplete();
    }

    protected override void HideWindow(bool immediate = false)
    {
        // Marks the window as not fully shown before any hide events or animation start.
        this.showComplete = false;

        this.DispatchOnHideStart();

        this.DeleteBackgroundTween();
        this.DeleteContainerTween();

        if (immediate)
        {
            this.background.alpha = 0f;
            this.container.alpha = 0f;

            this.HideWindowComplete();
        }
        else
        {
            this.backgroundTween = DOTween.To(() => this.background.alpha, x => this.background.alpha = x, 0f, 0.4f).SetEase(Ease.InCubic).SetUpdate(true).OnComplete(this.BackgroundTweenComplete);
            // Only the container's completion reaches HideWindowComplete. The background tween
            // only clears its own reference when it ends.
            this.containerTween = DOTween.To(() => this.container.alpha, x => this.container.alpha = x, 0f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(this.HideWindowComplete);
        }

        // Called without immediate, so the hand fades out over its own 0.4 s even when the window
        // was hidden at once.
        this.hand.Hide();
    }

    protected override void HideWindowComplete()
    {
        // Clears the container tween that just completed before the base completion runs.
        this.DeleteContainerTween();

        base.HideWindowComplete();
    }
}
