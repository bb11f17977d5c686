/*
 * A chase camera for the lead train item. Each frame the rig eases its position toward the train,
 * and its rotation too unless a turn tween is running. It then jitters the lens by a decaying
 * shake amount. When the train model starts a turn, Rotate replaces any running tween with a
 * delayed, eased rotation whose timing scales inversely with train speed.
 */
using UnityEngine;
using DG.Tweening;

public class TrainCamera : FieldCamera {
    private Vector3 trainPos;
    private float shake;
    private float camZ;
    private Vector3 currAngles;

    private Tweener rotateTween;

    #region Init
    protected override void Awake() {
        base.Awake();

        // The lens distance comes from the scene setup; Update keeps this z while x and y carry
        // the shake.
        camZ = cameraTransform.localPosition.z;
    }

    private void Start() {
        currAngles = transform.localEulerAngles;
        // Requires Train.instance and its lead item's model to exist by Start.
        Train.instance.firstItem.model.OnRotateStart += OnTrainRotateStart;
    }

    private void OnDestroy() {
        if (Train.instance != null) {
            Train.instance.firstItem.model.OnRotateStart -= OnTrainRotateStart;
        }
    }

    private void OnTrainRotateStart(TrainModel model) {
        Rotate();
    }

    private void Rotate() {
        // Killing the previous tween keeps two rotations from competing; a killed tween does not
        // call RotateComplete.
        if (rotateTween != null) {
            rotateTween.Kill();
        }

        Vector3 targetAngles = Train.instance.firstItem.transform.localEulerAngles;

        // At speed 2 the turn lasts 1.5 s after a 0.5 s delay; doubling the speed halves both.
        float rotateDuration = 2f / Train.instance.speed * 1.5f;
        float rotateDelay = 2f / Train.instance.speed * 0.5f;

        rotateTween = transform.DOLocalRotate(targetAngles, rotateDuration).SetDelay(rotateDelay).SetEase(Ease.InOutQuad).OnComplete(RotateComplete);
    }

    private void Update() {
        // Each frame closes deltaTime × 3 of the gap, about 5% at 60 fps.
        transform.localPosition = Vector3.Lerp(transform.localPosition, Train.instance.firstItem.transform.localPosition, Time.deltaTime * 3f);
        // The rotation easing pauses while the turn tween drives the rotation; RotateComplete
        // clears the tween so the easing resumes.
        if (rotateTween == null) {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Train.instance.firstItem.transform.localRotation, Time.deltaTime * 3f);
        }

        // Тряска
        shake = Mathf.Lerp(shake, 0, Time.unscaledDeltaTime * 2f);
        // Применение итоговых трансформаций
        cameraTransform.localPosition = new Vector3(Random.Range(-shake, shake), Random.Range(-shake, shake), camZ);
    }

    private void RotateComplete() {
        rotateTween = null;
    }
    #endregion

    #region Shake
    public override void Shake() {
        // A stronger shake than the field camera's 0.1.
        shake = 0.15f;
    }
    #endregion
}
