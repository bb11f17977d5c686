/*
 * Slides a background and a content container up from below the screen to y = 0 on show, and back
 * down on hide. Awake parks both at -windowHeight, and each show or hide first kills any running
 * tweens so an old tween cannot keep moving a part. The two tweens are staggered by 0.1 seconds,
 * and the window's completion step is hooked to the one that ends last: the container on show, the
 * background on hide. SetUpdate(true) keeps them running when time is scaled to zero.
 */
using DG.Tweening;
using UnityEngine;

public class BottomWindow : Window
{

    #region Variables

    public Transform background;
    public Transform container;
    public Transform components;

    /// <summary>
    /// Distance below y = 0 where both parts wait while hidden.
    /// </summary>
    float windowHeight;

    Tweener backgroundTween;
    Tweener containerTween;

    #endregion

    #region Methods

    #region Initialization

    protected override void Awake()
    {
        float aspect = ((float)Screen.width) / ((float)Screen.height);
        // Half of 2048 divided by the aspect ratio, offset by the components' y. For a screen
        // twice as wide as tall and a components y of 100, this gives 2048 / 2 / 2 + 100 = 612.
        windowHeight = (2048 / aspect) / 2 + components.localPosition.y;
        background.localPosition = new Vector3(background.localPosition.x, -windowHeight, background.localPosition.z);
        container.localPosition = new Vector3(container.localPosition.x, -windowHeight, container.localPosition.z);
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
            background.localPosition = new Vector3(background.localPosition.x, 0, background.localPosition.z);
            container.localPosition = new Vector3(container.localPosition.x, 0, container.localPosition.z);
            ShowWindowComplete();
            return;
        }
        backgroundTween = background.DOLocalMoveY(0, 0.4f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(BackgroundTweenComplete);
        // The container trails the background by 0.1 seconds, so it finishes last, at 0.5 seconds,
        // and its completion ends the show.
        containerTween = container.DOLocalMoveY(0, 0.4f).SetDelay(0.1f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(ShowWindowComplete);
    }

    /// <summary>
    /// Only clears the background reference; the show does not end here.
    /// </summary>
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
            background.localPosition = new Vector3(background.localPosition.x, -windowHeight, background.localPosition.z);
            container.localPosition = new Vector3(container.localPosition.x, -windowHeight, container.localPosition.z);
            HideWindowComplete();
            return;
        }
        // On hide the order is reversed: the container leaves first, and the background, delayed
        // 0.1 seconds, ends the hide.
        backgroundTween = background.DOLocalMoveY(-windowHeight, 0.4f).SetDelay(0.1f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(HideWindowComplete);
        containerTween = container.DOLocalMoveY(-windowHeight, 0.4f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(ContainerTweenComplete);
    }

    void ContainerTweenComplete()
    {
        DeleteContainerTween();
    }

    protected override void HideWindowComplete()
    {
        DeleteBackgroundTween();
        base.HideWindowComplete();
    }

    #endregion

    #endregion

}
