/*
 * Full-screen Image that covers scene changes. Show fades its alpha in. On arrival in the Level
 * scene from any other scene, it then raises the RGB factor to 1. Hide does the reverse: it
 * darkens RGB to 0 if it is above zero, then fades the alpha out and deactivates the image. Both
 * fades share showTween, and each step writes both factors to the image colour through
 * TweenUpdate. Events fire at the start and end of each direction.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class ScenesFade : MonoBehaviour
{
    public delegate void EventHandler();


    public event EventHandler OnShowStart;
    public event EventHandler OnShowComplete;
    public event EventHandler OnHideStart;
    public event EventHandler OnHideComplete;


    public Image image;

    /// <summary>
    /// Both factors start at 1, but after the first Hide both sit at 0, so later Shows begin from a
    /// transparent black image.
    /// </summary>
    private float alphaFactor = 1f;
    private float colorFactor = 1f;


    private bool mShown;
    public bool shown
    {
        get { return this.mShown; }
    }

    /// <summary>
    /// Updated when each show ends, so the RGB step runs only on a move into Level from a different
    /// scene.
    /// </summary>
    private SceneType lastScene;
    

    private Tweener showTween;


    // ----------------------------------
    // MonoBehaviour
    // ----------------------------------

    private void Awake()
    {
        this.image.gameObject.SetActive(false);
    }

    // ----------------------------------
    // Show / Hide Methods
    // ----------------------------------

    public void Show()
    {
        if (this.mShown) return;

        this.mShown = true;

        // ========

        if (this.showTween != null)
        {
            this.showTween.Kill();
        }

        this.image.gameObject.SetActive(true);

        // Applies the current factors at once so the image does not flash its editor colour for
        // one frame.
        this.TweenUpdate();

        if (this.OnShowStart != null) this.OnShowStart();

        this.showTween = DOTween.To(() => this.alphaFactor, x => this.alphaFactor = x, 1f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true).OnUpdate(this.TweenUpdate).OnComplete(this.ShowComplete);
    }

    private void ShowComplete()
    {
        // For example, coming from a menu into Level: alpha 0→1 over 0.4 s, then RGB 0→1 over
        // another 0.4 s, and only then OnShowComplete.
        if (this.lastScene != SceneType.Level && ScenesManager.currentScene == SceneType.Level)
        {
            this.lastScene = SceneType.Level;

            this.showTween = DOTween.To(() => this.colorFactor, x => this.colorFactor = x, 1f, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true).OnUpdate(this.TweenUpdate).OnComplete(this.ShowImageComplete);
        }
        else
        {
            this.lastScene = ScenesManager.currentScene;

            this.ShowImageComplete();
        }
    }

    private void ShowImageComplete()
    {
        this.showTween = null;

        if (this.OnShowComplete != null) this.OnShowComplete();
    }

    private void TweenUpdate()
    {
        Color color = this.image.color;
        color.a = this.alphaFactor;
        color.r = this.colorFactor;
        color.g = this.colorFactor;
        color.b = this.colorFactor;
        this.image.color = color;
    }

    public void Hide()
    {
        if (!this.mShown) return;

        this.mShown = false;
        
        if (this.showTween != null)
        {
            this.showTween.Kill();
        }

        if (this.OnHideStart != null) this.OnHideStart();

        // Skips the darkening step when RGB is already 0, going straight to the alpha fade.
        if (this.colorFactor > 0f)
        {
            this.showTween = DOTween.To(() => this.colorFactor, x => this.colorFactor = x, 0f, 0.4f).SetEase(Ease.InCubic).SetUpdate(true).OnUpdate(this.TweenUpdate).OnComplete(this.HideImageComplete);
        }
        else
        {
            this.HideImageComplete();
        }
    }

    private void HideImageComplete()
    {
        this.showTween = DOTween.To(() => this.alphaFactor, x => this.alphaFactor = x, 0f, 0.4f).SetEase(Ease.InCubic).SetUpdate(true).OnUpdate(this.TweenUpdate).OnComplete(this.HideComplete);
    }

    private void HideComplete()
    {
        this.showTween = null;

        // Deactivated only after alpha reaches 0, and Show reactivates it before fading in.
        this.image.gameObject.SetActive(false);

        if (this.OnHideComplete != null) this.OnHideComplete();
    }
}
