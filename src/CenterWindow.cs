/*
 * Shows a popup by fading a background CanvasGroup to full alpha while scaling a container from
 * zero to full size, and reverses both on hide. Both tweens last 0.4 seconds and start together.
 * The container tween drives ShowWindowComplete and HideWindowComplete, while the background tween
 * only clears its own reference when done. Running tweens are killed before each new show or hide,
 * and SetUpdate(true) keeps them playing when time is scaled to zero.
 */
using DG.Tweening;
using UnityEngine;

public class CenterWindow : Window
{

    #region Variables

    public CanvasGroup background;
    public Transform container;

    Tweener backgroundTween;
    Tweener containerTween;

    #endregion

    #region Methods

    #region Initialization

    protected override void Awake()
    {
        // Starts fully hidden so the first show animates from nothing.
        background.alpha = 0;
        container.localScale = Vector3.zero;
    }

    #endregion

    #region Tween animation control

    void DeleteBackgroundTween()
    {
        if (backgroundTween != null)
        {
            backgroundTween.Kill();
            backgroundTween = null;
        }
    }

    void DeleteContainerTween()
    {
        if (containerTween != null)
        {
            containerTween.Kill();
            containerTween = null;
        }
    }

    #endregion

    #region Show mechanism

    protected override void ShowWindow(bool immediate = false)
    {
        DispatchOnShowStart();
        DeleteBackgroundTween();
        DeleteContainerTween();
        gameObject.SetActive(true);
        if (immediate == true)
        {
            background.alpha = 1;
            container.localScale = Vector3.one;
            ShowWindowComplete();
            return;
        }
        // DOTween.To drives the alpha through a getter and setter because the value is a
        // CanvasGroup property, not a transform.
        backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 1f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(BackgroundTweenComplete);
        containerTween = container.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(ShowWindowComplete);
    }

    void BackgroundTweenComplete()
    {
        DeleteBackgroundTween();
    }

    protected override void ShowWindowComplete()
    {
        DeleteContainerTween();
        base.ShowWindowComplete();
    }

    #endregion

    #region Hide mechanism

    protected override void HideWindow(bool immediate = false)
    {
        showComplete = false;
        DispatchOnHideStart();
        DeleteBackgroundTween();
        DeleteContainerTween();
        if (immediate == true)
        {
            background.alpha = 0;
            container.localScale = Vector3.zero;
            HideWindowComplete();
            return;
        }
        backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 0f, 0.4f).SetEase(Ease.InCubic).SetUpdate(true).OnComplete(BackgroundTweenComplete);
        // Ease.InBack first pulls the scale slightly up before shrinking it to zero.
        containerTween = container.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(HideWindowComplete);
    }

    protected override void HideWindowComplete()
    {
        DeleteContainerTween();
        base.HideWindowComplete();
    }

    #endregion

    #endregion

}
