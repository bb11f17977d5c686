/*
 * Shows one puzzle piece as a prize. It textures the second material with the piece's slice of the
 * puzzle image, grows the piece from zero to its authored scale, and turns on a shine after half a
 * second. Awake hides the piece and records its scale, and puzzleItem must be assigned before
 * Start reads it. Hide cancels any running tweens, shrinks the piece to zero and then destroys the
 * object.
 */
using UnityEngine;
using DG.Tweening;

public class PuzzlePrize : MonoBehaviour {
    public GameObject       shineEffect;
    public Transform        puzzlePivot;
    public MeshRenderer     puzzleRenderer;

    [HideInInspector]
    public PuzzleItemProfile puzzleItem;

    float                   delayFactor;
    Vector3                 initScale;
    Tweener                 delayTween;
    Tweener                 showTween;

    void Awake () {
        shineEffect.SetActive(false);
        // Record the authored scale before zeroing it, so the show tween can grow the piece back
        // to this size.
        initScale = puzzlePivot.localScale;
        puzzlePivot.localScale = Vector3.zero;
    }

    void Start () {
        int cols = puzzleItem.puzzle.info.cols;
        int rows = puzzleItem.puzzle.info.rows;
        int col = puzzleItem.col;
        int row = puzzleItem.row;

        // Each piece covers 1/cols by 1/rows of the image. For example, cols 4, rows 3, col 2, row
        // 1 gives scale (0.25, 0.333) and offset (0.5, 0.333).
        puzzleRenderer.materials[1].mainTexture = Resources.Load<Texture>("Game/Puzzle/" + puzzleItem.puzzle.info.imageName);
        puzzleRenderer.materials[1].mainTextureScale = new Vector2(1.0f / cols, 1.0f / rows);
        puzzleRenderer.materials[1].mainTextureOffset = new Vector2(1.0f / cols * col, 1.0f / rows * row);
        
        // Tweening an unused float from 0 to 1 over 0.5 s acts as a timer for turning the shine
        // on. SetUpdate(true) runs it on unscaled time, so it still advances while time scale is
        // zero.
        delayTween = DOTween.To(() => delayFactor, x => delayFactor = x, 1, 0.5f).SetUpdate(true).OnComplete(DelayTweenComplete);
        // The scale-in waits 1 s, so the shine is already on when the piece starts to grow.
        showTween = puzzlePivot.DOScale(initScale, 1).SetDelay(1).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(ShowTweenComplete); 
    }

    void OnDestroy () {
        puzzleItem = null;

        // Killing the tweens here keeps their callbacks from touching this object after it is
        // destroyed.
        if (delayTween != null) {
            delayTween.Kill();
            delayTween = null;
        }
        if (showTween != null) {
            showTween.Kill();
            showTween = null;
        }
    }

    void DelayTweenComplete () {
        delayTween = null;
        shineEffect.SetActive(true);
    }

    void ShowTweenComplete () {
        showTween = null;
    }

    public void Hide () {
        // If Hide comes before the 0.5 s timer ends, killing it keeps the shine off. The show
        // tween is then replaced by the shrink.
        if (delayTween != null) {
            delayTween.Kill();
            delayTween = null;
        }
        if (showTween != null) {
            showTween.Kill();
            showTween = null;
        }

        showTween = puzzlePivot.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InCubic).SetUpdate(true).OnComplete(HideTweenComplete);
    }

    void HideTweenComplete () {
        Destroy(gameObject);
    }
}
