/*
 * Plays a looping tap animation on a DemoHand and fades the object's CanvasGroup in and out. Awake
 * caches both components and hides the group, and Start shows the hand and starts a coroutine that
 * calls Click on a fixed real-time rhythm. Show and Hide change only the alpha, so the click loop
 * runs whether or not the hand is visible. They share the shown flag and the single alphaTween,
 * and each call kills any fade still running.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;


public class ClickHand : MonoBehaviour
{
    /// <summary>
    /// Seconds added to the fixed 1-second wait before the first click; with 0.5 the clicks fall at
    /// 1.5 s, 3.5 s, 5.5 s and so on.
    /// </summary>
    public float startDelay = 0f;

    [HideInInspector] public CanvasGroup canvasGroup;
    [HideInInspector] public DemoHand hand;

    private bool shown;

    private Tweener alphaTween;


    // ----------------------------------
    // MonoBehaviour 
    // ----------------------------------

    private void Awake()
    {
        this.canvasGroup = this.GetComponent<CanvasGroup>();
        // Starts transparent to match shown being false, so the first Show has something to fade
        // in.
        this.canvasGroup.alpha = 0f;

        this.hand = this.GetComponent<DemoHand>();
    }

    private void Start()
    {
        this.hand.Show();

        this.StartCoroutine(this.HandClick());
    }

    private void OnDestroy()
    {
        this.StopCoroutine(this.HandClick());
    }

    private IEnumerator HandClick()
    {
        // Real-time waits keep the clicks going while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1f + this.startDelay);

        while (true)
        {
            this.hand.Click();

            yield return new WaitForSecondsRealtime(2f);
        }
    }

    // ----------------------------------
    //  Show / Hide Methods
    // ----------------------------------

    private void DeleteAlphaTween()
    {
        if (this.alphaTween != null)
        {
            this.alphaTween.Kill();

            this.alphaTween = null;
        }
    }

    public void Show(float delay = 0f, bool immediate = false)
    {
        // Repeat calls return here, so a second Show neither restarts the fade nor applies its
        // delay.
        if (this.shown) return;

        this.shown = true;

        this.DeleteAlphaTween();

        if (immediate)
        {
            this.canvasGroup.alpha = 1f;

            this.ShowComplete();
        }
        else
        {
            this.alphaTween = DOTween.To(() => this.canvasGroup.alpha, x => this.canvasGroup.alpha = x, 1f, 0.4f).SetDelay(delay).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(this.ShowComplete);
        }
    }

    private void ShowComplete()
    {
        this.DeleteAlphaTween();
    }

    public void Hide(bool immediate = false)
    {
        if (!this.shown) return;

        this.shown = false;

        this.DeleteAlphaTween();

        if (immediate)
        {
            this.canvasGroup.alpha = 0f;

            this.HideComplete();
        }
        else
        {
            this.alphaTween = DOTween.To(() => this.canvasGroup.alpha, x => this.canvasGroup.alpha = x, 0f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(this.HideComplete);
        }
    }

    private void HideComplete()
    {
        this.DeleteAlphaTween();
    }
}
