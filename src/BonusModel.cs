/*
 * Shows a spinning bonus mesh that drops from height 4 to 0.3 and then bobs between 0.6 and 0.4
 * through tweens chained in showTween. Hide kills that chain, stops any blinking and shrinks the
 * object to zero. When the shrink finishes, it raises OnHideComplete.
 */
using UnityEngine;
using DG.Tweening;

public class BonusModel : MonoBehaviour {

    public delegate void EventHandler(BonusModel model);
    public event EventHandler OnHideComplete;

    public BonusKind kind;
    [HideInInspector]
    public bool isActive = true;

    public TrainShadow shadow;

    Tweener showTween;
    float angle;

    MeshRenderer meshRenderer;
    bool blinkStarted;

    void Start() {
        // Kinds other than Coin and Candy are drawn 20% larger.
        if (kind != BonusKind.Coin && kind != BonusKind.Candy) {
            transform.localScale = Vector3.one * 1.2f;
        }
        transform.localPosition = new Vector3(0, 4.0f, 0);
        showTween = transform.DOLocalMove(new Vector3(0, 0.3f, 0), 0.5f).SetEase(Ease.OutCubic).OnComplete(MoveUp);
        meshRenderer = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update() {
        // Unscaled time keeps the spin going when Time.timeScale is slowed or zero, like the bob
        // tweens marked SetUpdate(true).
        angle += 180.0f * Time.unscaledDeltaTime;
        transform.localEulerAngles = new Vector3(0, angle, 0);
    }

    void MoveUp() {
        showTween = transform.DOLocalMove(new Vector3(0, 0.6f, 0), 1.0f).SetEase(Ease.InOutQuad).SetUpdate(true).OnComplete(MoveDown);
    }

    void MoveDown() {
        showTween = transform.DOLocalMove(new Vector3(0, 0.4f, 0), 1.0f).SetEase(Ease.InOutQuad).SetUpdate(true).OnComplete(MoveUp);
    }

    public void Hide() {
        isActive = false;
        if (showTween != null) {
            // Kill(false) stops the bob without firing OnComplete, so MoveUp and MoveDown stop
            // rescheduling each other.
            showTween.Kill(false);
        }
        StopBlink();
        transform.DOLocalMove(new Vector3(0, 0.5f, 0), 0.5f).SetEase(Ease.OutCubic);
        // The 0.5 s move and scale run together. Only the scale tween is kept, and its completion
        // raises the event.
        showTween = transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutCubic).OnComplete(HideComplete);
        shadow.Hide();
    }

    void HideComplete() {
        showTween = null;
        if (OnHideComplete != null) {
            OnHideComplete(this);
        }
    }

    public void StartBlink() {
        // BonusDrop calls this on every frame, and this guard keeps those calls from starting
        // parallel Invoke chains.
        if (blinkStarted) return;
        blinkStarted = true;
        if (meshRenderer != null) {
            HideRenderer();
        }
    }

    void HideRenderer() {
        meshRenderer.enabled = false;
        // Each cycle lasts 0.6 s: hidden for 0.2 s, then shown for 0.4 s.
        Invoke("ShowRenderer", 0.2f);
    }

    void ShowRenderer() {
        meshRenderer.enabled = true;
        Invoke("HideRenderer", 0.4f);
    }

    void StopBlink() {
        if (meshRenderer != null) {
            meshRenderer.enabled = true;
        }
        // Both are cancelled because one of them is always pending while blinking runs.
        CancelInvoke("HideRenderer");
        CancelInvoke("ShowRenderer");
    }
}
