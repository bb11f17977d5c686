/*
 * Shows the scored amount as text that rises from the screen position of a scored world object,
 * then keeps rising while it shrinks to nothing. When it is done it raises OnMoveComplete, so the
 * owner can destroy it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreLabel : MonoBehaviour
{
    public Text value;

    public delegate void EventHandler(ScoreLabel label);
    public event EventHandler OnMoveComplete;

    [HideInInspector]
    public int score;
    [HideInInspector]
    public Transform target;

    private float scale;


    private void Start()
    {
        value.text = score.ToString();

        RectTransform panelRect = (RectTransform)transform.parent;
        float width = panelRect.rect.width;
        float height = panelRect.rect.height;
        // Placement matches ScoreCoin: the centered viewport point is scaled by panel size, or,
        // when the target is behind the camera, placed one panel width out in the opposite
        // direction.
        Vector3 labelPosition = CamerasManager.instance.currentCamera.cam.WorldToViewportPoint(target.position);
        labelPosition += new Vector3(-0.5f, -0.5f, 0f);

        if (labelPosition.z >= 0f)
        {
            labelPosition = new Vector3(labelPosition.x * width, labelPosition.y * height, 0f);
        }
        else
        {
            float angle = Mathf.Atan2(labelPosition.y, labelPosition.x);
            labelPosition = new Vector3(-width * Mathf.Cos(angle), -width * Mathf.Sin(angle), 0f);
        }

        if (CamerasManager.cameraView == CameraView.Train)
        {
            scale = 1.75f;
        }
        else
        {
            scale = Mathf.Lerp(1.5f, 0.75f, Profile.cameraZoom);
        }

        transform.localScale = Vector3.zero;
        transform.localPosition = new Vector3(labelPosition.x, labelPosition.y, 0f);
        transform.DOScale(Vector3.one * scale, 0.4f).SetDelay(0.05f).SetEase(Ease.OutCubic);
        // Starts 0.05 s after the matching coin and rises 300 × scale against the coin's 200, so
        // the label ends above the coin.
        transform.DOLocalMove(transform.localPosition + new Vector3(0f, 300f * scale, 0f), 0.4f).SetDelay(0.05f).SetEase(Ease.OutCubic).OnComplete(ShowTweenComplete);
    }

    private void ShowTweenComplete()
    {
        transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InCubic);
        // The second leg starts from wherever the first one ended; with scale 1.75 that is 525
        // units above the start, followed by 350 more.
        transform.DOLocalMove(transform.localPosition + new Vector3(0f, 200f * scale, 0f), 0.4f).SetEase(Ease.InCubic).OnComplete(MoveTweenComplete);
    }

    private void MoveTweenComplete()
    {
        if (OnMoveComplete != null)
        {
            OnMoveComplete.Invoke(this);
        }
    }
}
