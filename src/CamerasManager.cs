/*
 * Keeps one camera view, stored in a static field, and makes the matching field or train camera
 * the only one that renders and hears audio. Setting cameraView raises OnCameraViewChange and,
 * once an instance has run Awake, reselects currentCamera. Init must run after the train's lead
 * item exists, because it subscribes to that item's accident event, which shakes whichever camera
 * is current.
 */
using UnityEngine;

public class CamerasManager : MonoBehaviour {
    public static System.Action OnCameraViewChange;
    public static CamerasManager instance = null;

    public GameCamera gameCamera;
    public FieldCamera trainCamera;
    public ZoomCamera zoomCamera;

    /// <summary>
    /// Static, so it outlives this manager and can be set while no instance exists; Init later
    /// applies it through UpdateCurrentCamera.
    /// </summary>
    private static CameraView _cameraView;

    public FieldCamera currentCamera {
        get;
        private set;
    }

    public static CameraView cameraView {
        get {
            return _cameraView;
        }
        set {
            // Assigning the view it already holds does nothing: no event and no camera update.
            if (_cameraView != value) {
                _cameraView = value;
                if (OnCameraViewChange != null) {
                    OnCameraViewChange();
                }
                if (instance != null) {
                    instance.UpdateCurrentCamera();
                }
            }
        }
    }

    private void Awake() {
        instance = this;
    }

    private void OnDestroy() {
        // Both train objects are null-checked because they may already be gone when this manager
        // is destroyed.
        if (Train.instance != null && Train.instance.firstItem != null) {
            Train.instance.firstItem.OnAccident -= OnTrainAccident;
        }
        instance = null;
    }

    public void Init() {
        Train.instance.firstItem.OnAccident += OnTrainAccident;
        gameCamera.Init();
        trainCamera.Init();
        zoomCamera.Init();
        UpdateCurrentCamera();
    }

    public void SwitchCameraView() {
        var hintId = HintsManager.Id.TrainViewHintDialog;
        // The train-view hint is marked as shown on every press, whichever way the view switches.
        Profile.SetHintShown(hintId);

        if (cameraView == CameraView.Field) {
            // Активирование фокуса камеры на поезде
            cameraView = CameraView.Train;

            // Если кнопка вида из поезда не нажималась ранее, отображение окна с инструкцией
            hintId = HintsManager.Id.TrainControlsHintDialog;
            if (!Profile.IsHintShown(hintId)) {
                Profile.SetHintShown(hintId);
                WindowsManager.ShowDialog(WindowType.TrainControlsHintDialog, false);
            }
        } else {
            // Активирование фокуса камеры на поле
            cameraView = CameraView.Field;
        }
    }

    private void UpdateCurrentCamera() {
        gameCamera.SetEnabled(cameraView == CameraView.Field);
        trainCamera.SetEnabled(cameraView == CameraView.Train);
        // Only Field and Train change currentCamera; any other CameraView value disables both
        // cameras above and keeps the previous currentCamera.
        switch (cameraView) {
            case CameraView.Field:
                currentCamera = gameCamera;
                break;
            case CameraView.Train:
                currentCamera = trainCamera;
                break;
        }
    }

    #region Shake
    private void OnTrainAccident(TrainItem item) {
        Shake();
    }

    public void Shake() {
        // currentCamera stays null until UpdateCurrentCamera has run with a Field or Train view.
        currentCamera.Shake();
    }
    #endregion
}
