/*
 * Drives the field camera as a three-level rig. This transform is the pivot that follows the
 * train, targetTransform holds the mode's offset and angles, and cameraTransform sits at zoom
 * distance and carries the shake. Init derives a zoom range and mode parameters from the level
 * size. SetMode tweens from one mode's parameters to another's and queues a newer request in
 * nextMode until the running tween ends. Update eases zoom and train position each frame, then
 * places the pivot, clip planes and field of view.
 */
using UnityEngine;
using DG.Tweening;

public class GameCamera : FieldCamera {
    // Базовый размер поля
    private static int baseSize = 12;

    [HideInInspector]
    public CameraMode nextMode;

    private int levelSize; // размер уровня в клетках
    private int sizeDelta; // разница между базовым и уровневым размером
    private CameraParams cameraParams; // параметры, подобранные из верхнего состояния и состояния выбранного режима
    private CameraParams fromParams;
    private CameraParams toParams;

    private Tweener paramsTween;
    private float paramsFactor;
    private float zoomFactor; // значение зума, подобранное по пользовательским настройкам
    private float minZoom; // минимальное значение зума, подобранное для соответствия горизонтального зума вертикальному
    private float destZoom; // конечное значение зума
    private float zoom; // текущее значение зума
    private Vector3 trainPos;

    private bool isZooming;
    private float zoomDistance;

    private float shake;

    #region Init
    public override void Init() {
        base.Init();

        nextMode = Profile.cameraMode;

        ChangeParent();

        CameraModeInfo modeInfo = Info.camera.GetModeInfo(Profile.cameraMode);

        // Uses the longer side of the field, so a 10×20 level counts as 20.
        levelSize = Mathf.Max(Field.instance.model.width, Field.instance.model.height);
        sizeDelta = levelSize - baseSize;

        // Подбор параметров из верхнего состояния и состояния выбранного режима
        cameraParams = modeInfo.GetParams(sizeDelta);
        // ThirdPerson always uses factor 1, which gives maxZoom; other modes use the saved user
        // zoom.
        zoomFactor = Profile.cameraMode == CameraMode.ThirdPerson ? 1 : Profile.cameraZoom;
        // Reduces to minZoom × baseSize / levelSize; e.g. a minZoom of 0.5 on a 24-cell level
        // gives 1 / (2 × 24/12) = 0.25.
        minZoom = 1f / (1f / Info.camera.minZoom * levelSize / baseSize);
        // zoomFactor 0 gives minZoom and 1 gives maxZoom, with a linear blend between them.
        destZoom = minZoom + (Info.camera.maxZoom - minZoom) * zoomFactor;
        // Starting at the target means the first frames do not ease in from zero.
        zoom = destZoom;

        // Seeds the smoothed train position so the pivot does not glide in from the origin.
        trainPos = Train.instance.firstItem.transform.localPosition;

        // Move view
        targetTransform.localPosition = cameraParams.targetOffset;
        targetTransform.localEulerAngles = cameraParams.targetAngles;

        initialized = true;
    }

    private void ChangeParent() {
        if (Game.instance != null) {
            if (Profile.cameraMode == CameraMode.ThirdPerson) {
                // worldPositionStays keeps the target's world pose at reparenting; the offsets
                // applied afterwards become relative to the train model.
                targetTransform.SetParent(Train.instance.firstItem.model.transform, true);
            } else {
                targetTransform.SetParent(transform, true);
            }
        }
    }
    #endregion

    #region Mode
    public void SetMode(CameraMode newMode) {
        // While a mode tween runs, only the latest request is kept; ParamsTweenComplete replays it
        // afterwards.
        if (paramsTween != null) {
            nextMode = newMode;
            return;
        }
        if (Profile.cameraMode != newMode) {
            CameraMode oldMode = Profile.cameraMode;
            Profile.cameraMode = newMode;
            nextMode = Profile.cameraMode;
            ChangeParent();
            // Подбор конечных параметров из верхнего состояния и состояния выбранного режима
            CameraModeInfo info = Info.camera.GetModeInfo(Profile.cameraMode);
            toParams = info.GetParams(sizeDelta);

            var moveEase = Ease.InOutQuad;

            // Entering ThirdPerson tweens zoom to full; leaving it tweens back to the saved zoom.
            // A change between two other modes leaves zoom as it is.
            if (Profile.cameraMode == CameraMode.ThirdPerson) {
                paramsTween = DOTween.To(() => {
                    return zoomFactor;
                }, (x) => {
                    zoomFactor = x;
                }, 1f, Info.camera.tweenDuration).SetEase(moveEase).SetUpdate(true);
            } else if (oldMode == CameraMode.ThirdPerson) {
                paramsTween = DOTween.To(() => {
                    return zoomFactor;
                }, (x) => {
                    zoomFactor = x;
                }, Profile.cameraZoom, Info.camera.tweenDuration).SetEase(moveEase).SetUpdate(true);
            }

            fromParams = cameraParams;
            paramsFactor = 0;

            // SetUpdate(true) runs on unscaled time, so the transition still plays when
            // Time.timeScale is zero. This tween is what the queue check above tests.
            paramsTween = DOTween.To(() => {
                return paramsFactor;
            }, (x) => {
                paramsFactor = x;
            }, 1f, Info.camera.tweenDuration).SetEase(moveEase).SetUpdate(true).OnUpdate(ParamsTweenUpdate).OnComplete(ParamsTweenComplete);
            // Анимация позиции и поворота мирового центра
            targetTransform.DOLocalMove(toParams.targetOffset, Info.camera.tweenDuration).SetEase(moveEase).SetUpdate(true);
            targetTransform.DOLocalRotate(toParams.targetAngles, Info.camera.tweenDuration).SetEase(moveEase).SetUpdate(true);
        }
    }

    private void ParamsTweenUpdate() {
        // Linear blend; with paramsFactor 0.25 the result is 75% fromParams and 25% toParams.
        cameraParams = fromParams + (toParams - fromParams) * paramsFactor;
    }

    private void ParamsTweenComplete() {
        paramsTween = null;
        if (nextMode != Profile.cameraMode) {
            SetMode(nextMode);
        }
    }
    #endregion

    #region Update

    private void Update() {
        if (!initialized) {
            return;
        }

        // Подбор параметров камеры

        // Плавное изменение желаемого зума
        destZoom = minZoom + (Info.camera.maxZoom - minZoom) * zoomFactor;
        // Плавное изменение текущего зума
        zoom += (destZoom - zoom) / Info.camera.zoomInertia;

        // Плавное перемещение пути поезда
        trainPos = trainPos + (Train.instance.firstItem.transform.localPosition - trainPos) / Info.camera.moveInertia;

        // Параметры точки вращения камеры
        float zoomEffect = 1f - (((zoom - minZoom) / (Info.camera.maxZoom - minZoom)) * Info.camera.zoomFollowEffect + (1f - Info.camera.zoomFollowEffect));
        float rootPosX = (trainPos.x + cameraParams.zoomOffset.x) * zoomEffect + cameraParams.rootOffset.x;
        float rootPosZ = (trainPos.z + cameraParams.zoomOffset.z) * zoomEffect + cameraParams.rootOffset.z;
        transform.localPosition = new Vector3(rootPosX, 0f, rootPosZ);

        // Дистанция камеры до точки вращения
        float dist = cameraParams.cameraZ * zoom;

        // Дистанции отрисовки для перекрытия размера поля
        cam.nearClipPlane = Mathf.Max(-dist - levelSize, 0.01f);
        cam.farClipPlane = -dist + levelSize * 2;

        // Угол обзора камеры
        float fovFactor = (1920f / 1080f) / ((float)cam.pixelWidth / cam.pixelHeight);
        fovFactor -= 1;
        fovFactor *= cameraParams.cameraFovRatio;
        fovFactor += 1;
        cam.fieldOfView = cameraParams.cameraFov * fovFactor;

        // Тряска
        shake = Mathf.Lerp(shake, 0, Time.unscaledDeltaTime * 2f);
        // Применение итоговых трансформаций
        cameraTransform.localPosition = new Vector3(Random.Range(-shake, shake), Random.Range(-shake, shake), dist);
    }
    #endregion

    #region Shake
    public override void Shake() {
        // Starts a shake of 0.1 units, which Update then decays.
        shake = 0.1f;
    }
    #endregion
}
