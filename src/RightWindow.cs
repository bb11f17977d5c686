/*
 * Window that slides in from the right. Its background and content container move along local X
 * between 1024 (off screen) and 0. Each show or hide kills both tweens, then either snaps the
 * positions or starts two staggered OutBack/InBack tweens on unscaled time. The tween that ends
 * last calls the base completion, and the other one only clears its own reference.
 */
using UnityEngine;
using DG.Tweening;


public class RightWindow : Window
{
    public Transform background;
    public Transform container;

    private Tweener backgroundTween;
    private Tweener containerTween;

    // ----------------------------------
    // MonoBehaviour
    // ----------------------------------

    protected override void Awake()
    {
        // Parks both parts off screen at x = 1024, so the first show has a distance to slide.
        this.background.localPosition = new Vector3(1024f, this.background.localPosition.y, this.background.localPosition.z);
        this.container.localPosition = new Vector3(1024f, this.container.localPosition.y, this.container.localPosition.z);
    }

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

    // ----------------------------------
    // Show / Hide Methods
    // ----------------------------------

    protected override void ShowWindow(bool immediate = false)
    {
        this.DispatchOnShowStart();

        // Killing running tweens first stops an interrupted hide from carrying on or firing its
        // completion during this show.
        this.DeleteBackgroundTween();
        this.DeleteContainerTween();

        this.gameObject.SetActive(true);

        if (immediate)
        {
            this.background.localPosition = new Vector3(0f, this.background.localPosition.y, this.background.localPosition.z);
            this.container.localPosition = new Vector3(0f, this.container.localPosition.y, this.container.localPosition.z);

            this.ShowWindowComplete();
        }
        else
        {
            this.backgroundTween = this.background.DOLocalMoveX(0f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(this.BackgroundTweenComplete);
            // The 0.1 s delay makes the container finish at 0.5 s, after the background at 0.4 s,
            // so its completion marks the whole show as done.
            this.containerTween = this.container.DOLocalMoveX(0f, 0.4f).SetDelay(0.1f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(this.ShowWindowComplete);
        }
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
        // Cleared before anything else, so the window no longer counts as fully shown once hiding
        // starts.
        this.showComplete = false;

        this.DispatchOnHideStart();

        this.DeleteBackgroundTween();
        this.DeleteContainerTween();

        if (immediate)
        {
            this.background.localPosition = new Vector3(1024f, this.background.localPosition.y, this.background.localPosition.z);
            this.container.localPosition = new Vector3(1024f, this.container.localPosition.y, this.container.localPosition.z);

            this.HideWindowComplete();
        }
        else
        {
            // On hide the order is reversed: the container leaves first, and the delayed
            // background, ending at 0.5 s, drives HideWindowComplete.
            this.backgroundTween = this.background.DOLocalMoveX(1024f, 0.4f).SetDelay(0.1f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(this.HideWindowComplete);
            this.containerTween = this.container.DOLocalMoveX(1024f, 0.4f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(this.ContainerTweenComplete);
        }
    }

    private void ContainerTweenComplete()
    {
        this.DeleteContainerTween();
    }

    protected override void HideWindowComplete()
    {
        // The background tween is the one just finished here, so only its reference needs clearing
        // before the base handling.
        this.DeleteBackgroundTween();

        base.HideWindowComplete();
    }
}
