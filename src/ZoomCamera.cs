/*
 * A temporary close-up camera. Show copies the current camera's rig pose and field of view, moves
 * rendering over to itself and tweens to one of three fixed framings around a given position. Hide
 * tweens back to the copied pose. When Hide completes, it returns rendering to the current camera,
 * restores the coin labels and raises OnHideComplete. Show must come before Hide, since Hide goes
 * back to the pose Show stored.
 */
using UnityEngine;
using DG.Tweening;

public class ZoomCamera : FieldCamera {
    public delegate void EventHandler();
    public event EventHandler OnHideComplete;

    public bool shown {
        get;
        private set;
    }

    private Vector3 rootPos;
    private Vector3 rootAng;
    private Vector3 targetPos;
    private Vector3 targetAng;
    private Vector3 camPos;
    private Vector3 camAng;
    private float camFov;

    protected override void Awake() {
        base.Awake();

        // Starts hidden, so it neither renders nor listens until Show.
        SetEnabled(false);
        shown = false;
    }

    /// <summary>
    /// Empty override: the base Init is skipped, so the background colour is not set from the level
    /// and initialized stays false.
    /// </summary>
    public override void Init() {
        
    }

    public void Show(Vector3 pos, ZoomCameraMode mode) {
        shown = true;

        // All three rig levels and the FOV are copied so that the first frame after the swap
        // matches the previous view.
        rootPos = CamerasManager.instance.currentCamera.transform.localPosition;
        rootAng = CamerasManager.instance.currentCamera.transform.localEulerAngles;
        targetPos = CamerasManager.instance.currentCamera.targetTransform.localPosition;
        targetAng = CamerasManager.instance.currentCamera.targetTransform.localEulerAngles;
        camPos = CamerasManager.instance.currentCamera.cameraTransform.localPosition;
        camAng = CamerasManager.instance.currentCamera.cameraTransform.localEulerAngles;
        camFov = CamerasManager.instance.currentCamera.cam.fieldOfView;

        transform.localPosition = rootPos;
        transform.localEulerAngles = rootAng;
        targetTransform.localPosition = targetPos;
        targetTransform.localEulerAngles = targetAng;
        cameraTransform.localPosition = camPos;
        cameraTransform.localEulerAngles = camAng;
        cam.fieldOfView = camFov;

        CamerasManager.instance.currentCamera.SetEnabled(false);
        SetEnabled(true);

        ScoreLabelsManager.instance.HideCoins();

        // Every mode moves the pivot to pos with no rotation, pitches the target 50°, sets the
        // camera 5.5 back and uses a 50° FOV. Only the target's yaw and height differ between
        // modes.
        switch (mode) {
            case ZoomCameraMode.Train:
                MoveCamera(pos, Vector3.zero, new Vector3(0f, -0.5f, 0f), new Vector3(50f, -112.5f, 0f), new Vector3(0f, 0f, -5.5f), Vector3.zero, 50f);
                break;
            case ZoomCameraMode.Wagon:
                MoveCamera(pos, Vector3.zero, new Vector3(0f, -0.5f, 0f), new Vector3(50f, 45f, 0f), new Vector3(0f, 0f, -5.5f), Vector3.zero, 50f);
                break;
            case ZoomCameraMode.Bonus:
                MoveCamera(pos, Vector3.zero, new Vector3(0f, -0.4f, 0f), new Vector3(50f, -22.5f, 0f), new Vector3(0f, 0f, -5.5f), Vector3.zero, 50f);
                break;
        }
    }

    /// <summary>
    /// Seven tweens share one duration and easing on unscaled time, so the rig arrives as one piece
    /// after 2 s even while paused.
    /// </summary>
    private void MoveCamera(Vector3 pos, Vector3 angles, Vector3 targetPos, Vector3 targetAngles, Vector3 cameraPos, Vector3 cameraAngles, float fov) {
        const float duration = 2f;
        const Ease ease = Ease.InOutCubic;

        transform.DOLocalMove(pos, duration).SetEase(ease).SetUpdate(true);
        transform.DOLocalRotate(angles, duration).SetEase(ease).SetUpdate(true);
        targetTransform.DOLocalMove(targetPos, duration).SetEase(ease).SetUpdate(true);
        targetTransform.DOLocalRotate(targetAngles, duration).SetEase(ease).SetUpdate(true);
        cameraTransform.DOLocalMove(cameraPos, duration).SetEase(ease).SetUpdate(true);
        cameraTransform.DOLocalRotate(cameraAngles, duration).SetEase(ease).SetUpdate(true);
        cam.DOFieldOfView(fov, duration).SetEase(ease).SetUpdate(true);
    }

    /// <summary>
    /// Only the FOV tween has a completion callback. Because every tween shares the same duration
    /// and easing, they all end together.
    /// </summary>
    public void Hide() {
        const float duration = 2f;
        const Ease ease = Ease.InOutCubic;

        transform.DOLocalMove(rootPos, duration).SetEase(ease).SetUpdate(true);
        transform.DOLocalRotate(rootAng, duration).SetEase(ease).SetUpdate(true);
        targetTransform.DOLocalMove(targetPos, duration).SetEase(ease).SetUpdate(true);
        targetTransform.DOLocalRotate(targetAng, duration).SetEase(ease).SetUpdate(true);
        cameraTransform.DOLocalMove(camPos, duration).SetEase(ease).SetUpdate(true);
        cameraTransform.DOLocalRotate(camAng, duration).SetEase(ease).SetUpdate(true);
        cam.DOFieldOfView(camFov, duration).SetEase(ease).SetUpdate(true).OnComplete(HideComplete);
    }

    private void HideComplete() {
        ScoreLabelsManager.instance.ShowCoins();

        // Rendering goes back to whichever camera the manager holds as current at this moment.
        CamerasManager.instance.currentCamera.SetEnabled(true);
        SetEnabled(false);
        shown = false;

        if (OnHideComplete != null) {
            OnHideComplete();
        }
    }
}
