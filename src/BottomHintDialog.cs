/*
 * Slides a hint cloud up from the bottom of the screen to show a HintDialogContent, and slides it
 * back down on hide. Showing happens in two steps. The ShowWindow override only stores the
 * immediate flag, and the slide starts when SetContent attaches the content, so SetContent must
 * come after ShowWindow. The static duration and canCloseByClickOutside are shared by every
 * instance: a caller sets them before showing, and HideWindow puts both back to their defaults.
 * Tweens use SetUpdate(true), so they still play while Time.timeScale is 0.
 */
using DG.Tweening;
using UnityEngine;

public class BottomHintDialog : Window
{

    #region Variables

    public GameObject touchMask;
    public Transform cloudContainer;
    public Transform cloud;
    public Transform contentContainer;
    public Animator characterAnimator;
    [HideInInspector]
    public HintDialogContent content;
    /// <summary>
    /// Total time from the start of the show until the cloud arrives. The slide itself is fixed at
    /// 0.4 seconds, and the rest is spent as a delay.
    /// </summary>
    private static float _duration = 0.4f;
    public static float duration
    {
        get
        {
            return _duration;
        }
        set
        {
            // The clamp keeps the delay of duration - 0.4 in ShowContent from going negative; for
            // example, setting 0.1 stores 0.4.
            _duration = Mathf.Clamp(value, 0.4f, float.MaxValue);
        }
    }
    public static bool canCloseByClickOutside = true;

    private Tweener moveTween;
    private Vector3 shownPos;
    private Vector3 hiddenPos;
    /// <summary>
    /// Keeps the flag given to ShowWindow until SetContent calls ShowContent.
    /// </summary>
    private bool showImmediate;

    public event EventHandler OnContentSet;
    public new delegate void EventHandler(BottomHintDialog dialog);

    #endregion

    #region Methods

    #region Initialization

    protected override void Awake()
    {
        cloudContainer.gameObject.SetActive(false);
    }

    #endregion

    #region Content control

    public void SetContent(HintDialogContent content)
    {
        this.content = content;
        content.transform.SetParent(contentContainer.transform, false);
        content.gameObject.SetActive(true);
        cloud.localScale = Vector3.one * content.cloudScale;
        // The character stays hidden until the slide starts in ShowContentStart, or appears at
        // once on an immediate show.
        characterAnimator.gameObject.SetActive(false);
        if (OnContentSet != null)
        {
            OnContentSet(this);
        }
        ShowContent(showImmediate);
    }

    void DeleteContentTween()
    {
        if (moveTween != null)
        {
            moveTween.Kill();
            moveTween = null;
        }
    }

    #endregion

    #region Show mechanism

    protected override void ShowWindow(bool immediate = false)
    {
        showImmediate = immediate;
    }

    void ShowContent(bool immediate = false)
    {
        DispatchOnShowStart();
        DeleteContentTween();
        gameObject.SetActive(true);
        // The resting position is read from the container on every show, and the hidden position
        // is 500 units below it.
        shownPos = cloudContainer.localPosition;
        hiddenPos = shownPos + new Vector3(0, -500, 0);
        cloudContainer.localPosition = hiddenPos;
        cloudContainer.gameObject.SetActive(true);
        if (immediate == true)
        {
            characterAnimator.gameObject.SetActive(true);
            cloudContainer.localPosition = shownPos;
            ShowWindowComplete();
            return;
        }
        // With duration 2, the cloud waits 1.6 seconds and then moves for 0.4 seconds, arriving 2
        // seconds after the show began.
        moveTween = cloudContainer.DOLocalMove(shownPos, 0.4f).SetDelay(duration - 0.4f).SetEase(Ease.OutBack).SetUpdate(true).OnStart(ShowContentStart).OnComplete(ShowWindowComplete);
    }

    void ShowContentStart()
    {
        characterAnimator.gameObject.SetActive(true);
    }

    protected override void ShowWindowComplete()
    {
        DeleteContentTween();
        base.ShowWindowComplete();
    }

    #endregion

    #region Hide mechanism

    protected override void HideWindow(bool immediate = false)
    {
        showComplete = false;
        DispatchOnHideStart();
        DeleteContentTween();
        if (immediate == true)
        {
            cloudContainer.localPosition = hiddenPos;
            HideWindowComplete();
        }
        else
        {
            moveTween = cloudContainer.DOLocalMove(hiddenPos, 0.4f).SetEase(Ease.InBack).SetUpdate(true).OnStart(ContentTweenStart).OnComplete(HideWindowComplete);
        }
        // Resets the shared settings so that a longer duration or a disabled outside click set for
        // one hint does not carry over to the next.
        duration = 0.4f;
        canCloseByClickOutside = true;
    }

    void ContentTweenStart()
    {
        characterAnimator.SetBool("Show", false);
    }

    protected override void HideWindowComplete()
    {
        DeleteContentTween();
        base.HideWindowComplete();
    }

    #endregion

    public override void OnOutsideClick()
    {
        if (canCloseByClickOutside == false)
        {
            return;
        }
        base.OnOutsideClick();
    }

    public override void Close()
    {
        WindowsManager.HideWindow(this, false, duration);
    }

    #endregion

}
