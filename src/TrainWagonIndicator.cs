/*
 * Slides a wagon badge between x 0 and x -240 while keeping its own y and z; Show and Hide are
 * ignored when the badge is already in that state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TrainWagonIndicator : MonoBehaviour
{
    public Text count;

    private Vector3 shownPosition;
    private Vector3 hiddenPosition;

    private bool shown;
    private Tweener showTween;


    private void Start()
    {
        shownPosition = new Vector3(0f, transform.localPosition.y, transform.localPosition.z);
        hiddenPosition = new Vector3(-240f, transform.localPosition.y, transform.localPosition.z);
        transform.localPosition = hiddenPosition;
    }

    public void Show()
    {
        if (shown) return;
        shown = true;

        // Killing the running tween lets a reversal start from the current position;
        // SetAsLastSibling draws this badge above its siblings.
        if (showTween != null) showTween.Kill();
        transform.SetAsLastSibling();
        // SetUpdate(true) makes the slide run independently of time scale.
        showTween = transform.DOLocalMove(shownPosition, 0.5f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(ShowTweenComplete);
    }

    public void Hide()
    {
        if (!shown) return;
        shown = false;

        if (showTween != null) showTween.Kill();
        showTween = transform.DOLocalMove(hiddenPosition, 0.4f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(ShowTweenComplete);
    }

    private void ShowTweenComplete()
    {
        showTween = null;
    }
}
