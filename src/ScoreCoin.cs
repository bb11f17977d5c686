/*
 * Animates a coin that pops up at the screen position of a scored world object and then flies to a
 * given world point. On arrival it raises OnMoveComplete, so its owner can count the score and
 * destroy it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreCoin : MonoBehaviour
{
    public delegate void EventHandler(ScoreCoin coin);
    public event EventHandler OnMoveComplete;

    [HideInInspector]
    public int score;
    [HideInInspector]
    public Transform target;
    [HideInInspector]
    public Vector3 moveTarget;

    private float scale;


    private void Start()
    {
        RectTransform panelRect = (RectTransform)transform.parent;
        float width = panelRect.rect.width;
        float height = panelRect.rect.height;
        Vector3 coinPosition = CamerasManager.instance.currentCamera.cam.WorldToViewportPoint(target.position);
        // Subtracting 0.5 centers the viewport point, so a point at viewport (0.75, 0.5) lands
        // 0.25 × panel width to the right of center.
        coinPosition += new Vector3(-0.5f, -0.5f, 0f);

        if (coinPosition.z >= 0f)
        {
            coinPosition = new Vector3(coinPosition.x * width, coinPosition.y * height, 0f);
        }
        else
        {
            // A negative z means the target is behind the camera; the coin is then placed one
            // panel width from center, in the direction opposite to the projected point.
            float angle = Mathf.Atan2(coinPosition.y, coinPosition.x);
            coinPosition = new Vector3(-width * Mathf.Cos(angle), -width * Mathf.Sin(angle), 0f);
        }

        if (CamerasManager.cameraView == CameraView.Train)
        {
            scale = 1.75f;
        }
        else
        {
            // Mathf.Lerp clamps zoom to 0..1, so scale runs from 1.5 down to 0.75; a zoom of 0.5
            // gives 1.125.
            scale = Mathf.Lerp(1.5f, 0.75f, Profile.cameraZoom);
        }

        transform.localScale = Vector3.zero;
        transform.localPosition = new Vector3(coinPosition.x, coinPosition.y, 0f);
        transform.DOScale(Vector3.one * scale, 0.4f).SetEase(Ease.OutCubic);
        transform.DOLocalMove(transform.localPosition + new Vector3(0f, 200f * scale, 0f), 0.4f).SetEase(Ease.OutCubic).OnComplete(ShowTweenComplete);
    }

    private void ShowTweenComplete()
    {
        transform.DOScale(Vector3.one, 0.6f).SetEase(Ease.InOutCubic);
        transform.DOMove(moveTarget, 0.6f).SetEase(Ease.InOutCubic).OnComplete(MoveTweenComplete);
    }

    private void MoveTweenComplete()
    {
        if (OnMoveComplete != null)
        {
            OnMoveComplete.Invoke(this);
        }
    }
}
