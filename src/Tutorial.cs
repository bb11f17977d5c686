/*
 * Runs the first-play tutorial as a chain of hints, each started from the previous step's hide or
 * camera-zoom event. A welcome hint leads to a train hint and then a wagon hint, each zooming the
 * camera on its subject, and then to the start countdown. After that, TutorialPoint triggers on
 * the track start the swipe, match and finish hints. Each handler unsubscribes itself before
 * starting the next step, so each one runs once. When the profile already marks the tutorial
 * complete, Start destroys this object and gameTutorial, and instance is never set.
 */
using System;
using UnityEngine;

public class Tutorial : MonoBehaviour
{

    #region Variables

    public static Tutorial instance;
    public TutorialSwipeControl swipeControl;
    public GameObject gameTutorial;
    public TutorialPoint[] points;

    private BottomHintDialog swipeHintDialog;
    /// <summary>
    /// Numbers the swipe hint texts: the first swipe hint shows Tutorial_Swipe1, the next
    /// Tutorial_Swipe2, and so on.
    /// </summary>
    private int swipeCount = 1;

    public event EventHandler OnComplete;
    public delegate void EventHandler();

    #endregion

    #region Methods

    #region Initialization

    void Awake()
    {
        if (Profile.isTutorialComplete == true)
        {
            return;
        }
        instance = this;
    }

    void Start()
    {
        if (Profile.isTutorialComplete == true)
        {
            Destroy();
            return;
        }
        swipeControl.OnSwipe += OnSwipe;
        foreach (TutorialPoint point in points)
        {
            point.OnCollision += OnPointCollision;
        }
        Invoke("ShowWelcomeHint", 1.7f);
    }

    void OnDestroy()
    {
        // Drops the references this object holds and clears the static instance so it no longer
        // points at this destroyed component.
        points = new TutorialPoint[] { };
        gameTutorial = null;
        instance = null;
    }

    #endregion

    #region Destroyer

    /// <summary>
    /// This parameterless Destroy is the class's own method; the calls inside pass an object and so
    /// reach Object.Destroy.
    /// </summary>
    void Destroy()
    {
        Destroy(gameTutorial);
        Destroy(gameObject);
    }

    #endregion

    #region Tutorial hints

    void ShowWelcomeHint()
    {
        HintDialog dialog = WindowsManager.ShowHintDialog(HintType.WelcomeHint);
        dialog.OnHideComplete += OnWelcomeHintHideComplete;
    }

    void OnWelcomeHintHideComplete(Window window)
    {
        window.OnHideComplete -= OnWelcomeHintHideComplete;
        ShowTrainHint();
    }

    void ShowTrainHint()
    {
        // Makes the bottom hint wait 1.6 seconds before sliding in. It affects this dialog only,
        // because its hide resets duration to 0.4.
        BottomHintDialog.duration = 2;
        BottomHintDialog dialog = WindowsManager.ShowBottomMessageHintDialog(Strings.Get("Tutorial_Train"));
        dialog.OnHideStart += OnTrainHintHideStart;
        CamerasManager.instance.zoomCamera.Show(Train.instance.firstItem.transform.localPosition, ZoomCameraMode.Train);
    }

    void OnTrainHintHideStart(Window window)
    {
        window.OnHideStart -= OnTrainHintHideStart;
        CamerasManager.instance.zoomCamera.Hide();
        // The next hint waits for the zoom camera to finish hiding, not for the dialog, so the
        // next zoom starts only after this one is gone.
        CamerasManager.instance.zoomCamera.OnHideComplete += OnTrainHintHideComplete;
    }

    void OnTrainHintHideComplete()
    {
        CamerasManager.instance.zoomCamera.OnHideComplete -= OnTrainHintHideComplete;
        ShowWagonHint();
    }

    void ShowWagonHint()
    {
        BottomHintDialog.duration = 2;
        BottomHintDialog dialog = WindowsManager.ShowBottomMessageHintDialog(Strings.Get("Tutorial_Wagon"));
        dialog.OnHideStart += OnWagonHintHideStart;
        CamerasManager.instance.zoomCamera.Show(Field.instance.trainDrops[0].transform.localPosition, ZoomCameraMode.Wagon);
    }

    void OnWagonHintHideStart(Window window)
    {
        window.OnHideStart -= OnWagonHintHideStart;
        CamerasManager.instance.zoomCamera.Hide();
        CamerasManager.instance.zoomCamera.OnHideComplete += OnWagonHintHideComplete;
    }

    void OnWagonHintHideComplete()
    {
        CamerasManager.instance.zoomCamera.OnHideComplete -= OnWagonHintHideComplete;
        // Starts the countdown once the camera is back; the swipe, match and finish hints come
        // later, from track points.
        StartCountdown.instance.Countdown();
    }

    void ShowSwipeHint()
    {
        // The swipe hint cannot be closed by clicking outside it; it closes only in HideSwipeHint,
        // after a matching swipe.
        BottomHintDialog.canCloseByClickOutside = false;
        swipeHintDialog = WindowsManager.ShowBottomMessageHintDialog(Strings.Get("Tutorial_Swipe" + swipeCount.ToString()));
        swipeCount++;
        swipeHintDialog.touchMask.SetActive(false);
    }

    void HideSwipeHint()
    {
        swipeHintDialog.Close();
        swipeHintDialog = null;
    }

    void OnSwipe()
    {
        // Restores normal time, which OnPointCollision set to zero while the swipe hint waited.
        Time.timeScale = 1;
        HideSwipeHint();
    }

    void ShowMatchHint()
    {
        WindowsManager.ShowBottomMessageHintDialog(Strings.Get("Tutorial_Match"));
    }

    void ShowFinishHint()
    {
        BottomHintDialog.duration = 2;
        BottomHintDialog dialog = WindowsManager.ShowBottomMessageHintDialog(Strings.Get("Tutorial_Finish"));
        dialog.OnHideStart += OnFinishHintHideStart;
        Train.instance.StopMove();
        CamerasManager.instance.zoomCamera.Show(Train.instance.firstItem.transform.localPosition, ZoomCameraMode.Wagon);
    }

    void OnFinishHintHideStart(Window window)
    {
        window.OnHideStart -= OnFinishHintHideStart;
        CamerasManager.instance.zoomCamera.Hide();
        CamerasManager.instance.zoomCamera.OnHideComplete += OnFinishHintHideComplete;
    }

    void OnFinishHintHideComplete()
    {
        CamerasManager.instance.zoomCamera.OnHideComplete -= OnFinishHintHideComplete;
        // After the finish zoom, restarts the countdown, raises OnComplete, and then removes the
        // tutorial objects.
        StartCountdown.instance.Countdown();
        if (OnComplete != null)
        {
            OnComplete();
        }
        Destroy();
    }

    #endregion

    #region Tutorial points

    void OnPointCollision(TutorialPoint point, Collider collider)
    {
        switch (point.kind)
        {
            case TutorialPointKind.Swipe:
                // Deactivated so that the train passing this point again raises no second
                // collision.
                point.isActive = false;
                // Pauses the game until the player swipes; the bottom hint's tweens use
                // SetUpdate(true) and still move.
                Time.timeScale = 0;
                swipeControl.SetSwipeDirection(point.swipeDirection);
                ShowSwipeHint();
                break;
            case TutorialPointKind.Match:
                ShowMatchHint();
                break;
            case TutorialPointKind.Finish:
                // Saved before the finish hint is shown, and ControlsManager is asked to update
                // its controls now that the flag has changed.
                Profile.isTutorialComplete = true;
                ControlsManager.instance.UpdateControls();
                ShowFinishHint();
                break;
        }
    }

    #endregion

    #endregion

}
