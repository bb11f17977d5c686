/*
 * Window that fades in a background while sliding two containers in from opposite sides, and
 * reverses this on hide. In local units, the left container moves between -2048 and -1024 and the
 * right one between 1024 and 0. Every show or hide first kills running tweens, so reversing midway
 * starts from the current positions and alpha. Completion is driven by the right container's
 * tween; the left one has the same 0.4 s duration.
 */
using UnityEngine;
using DG.Tweening;

public class SidesWindow : Window {
    public CanvasGroup background;
    public Transform leftContainer;
    public Transform rightContainer;

    float leftHideX = -2048f;
    float leftShowX = -1024f;
    float rightShowX = 0f;
    float rightHideX = 1024f;

    Tweener backgroundTween;
    Tweener leftContainerTween;
    Tweener rightContainerTween;

    protected override void Awake () {
        // Without calling base.Awake, this puts the background and both containers into their
        // hidden state.
        background.alpha = 0f;
        leftContainer.localPosition = new Vector3(leftHideX, leftContainer.localPosition.y, leftContainer.localPosition.z);
        rightContainer.localPosition = new Vector3(rightHideX, rightContainer.localPosition.y, rightContainer.localPosition.z);
    }

    void DeleteBackgroundTween () {
        if (backgroundTween != null) {
            backgroundTween.Kill();
            backgroundTween = null;
        }
    }

    void DeleteContainerTweens () {
        if (leftContainerTween != null) {
            leftContainerTween.Kill();
            leftContainerTween = null;
        }

        if (rightContainerTween != null) {
            rightContainerTween.Kill();
            rightContainerTween = null;
        }
    }

    protected override void ShowWindow (bool immediate = false) {
        // The show-start event fires before any tween is killed or anything moves.
        DispatchOnShowStart();

        DeleteBackgroundTween();
        DeleteContainerTweens();

        gameObject.SetActive(true);

        if (immediate) {
            background.alpha = 1f;
            leftContainer.localPosition = new Vector3(leftShowX, leftContainer.localPosition.y, leftContainer.localPosition.z);
            rightContainer.localPosition = new Vector3(rightShowX, rightContainer.localPosition.y, rightContainer.localPosition.z);
            // With no tweens running, completion is called directly.
            ShowWindowComplete();
        }
        else {
            backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 1f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(BackgroundTweenComplete);
            // This tween has no callback; the right tween, with the same duration, ends the show.
            leftContainerTween = leftContainer.DOLocalMoveX(leftShowX, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
            rightContainerTween = rightContainer.DOLocalMoveX(rightShowX, 0.4f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(ShowWindowComplete);
        }
    }

    void BackgroundTweenComplete () {
        DeleteBackgroundTween();
    }

    protected override void ShowWindowComplete () {
        // Container tween references are dropped before the base completion runs, on both the
        // tweened and the immediate path.
        DeleteContainerTweens();
        base.ShowWindowComplete();
    }

    protected override void HideWindow (bool immediate = false) {
        // showComplete is cleared before the hide-start event is dispatched.
        showComplete = false;
        DispatchOnHideStart();

        DeleteBackgroundTween();
        DeleteContainerTweens();

        if (immediate) {
            background.alpha = 0f;
            leftContainer.localPosition = new Vector3(leftHideX, leftContainer.localPosition.y, leftContainer.localPosition.z);
            rightContainer.localPosition = new Vector3(rightHideX, rightContainer.localPosition.y, rightContainer.localPosition.z);
            HideWindowComplete();
        }
        else {
            backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 0f, 0.4f).SetEase(Ease.InCubic).SetUpdate(true).OnComplete(BackgroundTweenComplete);
            leftContainerTween = leftContainer.DOLocalMoveX(leftHideX, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
            // HideWindowComplete fires when the right container reaches its hidden position.
            rightContainerTween = rightContainer.DOLocalMoveX(rightHideX, 0.4f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(HideWindowComplete);
        }
    }

    protected override void HideWindowComplete () {
        DeleteContainerTweens();
        base.HideWindowComplete();
    }
}
