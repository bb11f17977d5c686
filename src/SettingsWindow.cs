/*
 * Serves as the settings panel and, inside a level, as the pause panel. Its buttons depend on the
 * current scene: the menu shows about and quit, a puzzle shows shuffle, and a level shows restart
 * and exit. Each confirm dialog is kept in a field, subscribed when opened and unsubscribed on its
 * first click. After the tutorial, a hint hand is created once and shown or hidden along with the
 * window. Labels, buttons and icons are refreshed on every show, and labels also refresh whenever
 * the language changes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingsWindow : RightWindow {
    public Text title;
    public GameObject aboutButton;
    public GameObject quitButton;
    public GameObject exitButton;
    public GameObject resetButton;
    public GameObject shuffleButton;
    public GameObject restartButton;
    public GameObject cameraButton;
    public GameObject controlButton;
    public Image controlIcon;
    public Text cameraTitle;
    public Text cameraDescription;
    public Text controlTitle;
    public Text controlDescription;
    public GameObject[] cameraIcons;

    ConfirmDialog           resetConfirm;
    ConfirmDialog           shuffleConfirm;
    Window                  controlsWindow;
    ConfirmDialog           exitConfirm;
    ClickHand               hand;

    protected override void Awake () {
        base.Awake();

        string hintKey = "SettingsHintDialog";

        // The hint is marked shown as soon as the hand is created, so only the first settings
        // window made after the tutorial gets one. OnControlButtonClick marks it too.
        if (Profile.isTutorialComplete && !Profile.IsHintShown(hintKey)) {
            Profile.SetHintShown(hintKey);
            GameObject handObject = Instantiate(Resources.Load<GameObject>("UI/Windows/SettingsHintDialog/SettingsHintHand"));
            handObject.name = "ClickHand";
            handObject.transform.SetParent(transform, false);
            hand = handObject.GetComponent<ClickHand>();
        }
	}

    protected override void Start () {
		base.Start();
        // Subscribed here and removed in OnDestroy, so the static event stops calling this window
        // once it is destroyed.
        Localizing.OnLanguageChange += OnLanguageChange;
    }

    void OnDestroy () {
        Localizing.OnLanguageChange -= OnLanguageChange;
    }

    protected override void ShowWindow (bool immediate = false) {
        base.ShowWindow(immediate);

        // Refreshed on every show, because the scene or profile values may have changed while the
        // window was hidden.
        OnLanguageChange();
        UpdateComponents();
        UpdateSettingsComponents();

        if (hand != null) {
            hand.Show(0.5f, false);
        }
    }

    protected override void HideWindow (bool immediate = false) {
        base.HideWindow(immediate);

        if (hand != null) {
            hand.Hide(false);
        }
    }

    void OnLanguageChange () {
        if (ScenesManager.currentScene == SceneType.Level) {
            title.text = Strings.Get("Pause_Title");
        }
        else {
            title.text = Strings.Get("Settings_Title");
        }
        
        cameraTitle.text = Strings.Get("Settings_Camera_Title");
        // The key is built from the enum name, so every camera mode and control type needs a
        // matching string entry.
        cameraDescription.text = Strings.Get("Camera_" + Profile.cameraMode.ToString() + "_Description");
        controlTitle.text = Strings.Get("Settings_Control_Title");
        controlDescription.text = Strings.Get("Control_" + Profile.controlType.ToString() + "_Title");
    }

    void UpdateComponents () {
        resetButton.SetActive(Settings.isShowResetButton);
        aboutButton.SetActive(ScenesManager.currentScene == SceneType.Menu);
        quitButton.SetActive(ScenesManager.currentScene == SceneType.Menu);
        shuffleButton.SetActive(ScenesManager.currentScene == SceneType.Puzzle);
        restartButton.SetActive(ScenesManager.currentScene == SceneType.Level);
        exitButton.SetActive(ScenesManager.currentScene == SceneType.Level);
    }

    public void OnExitButtonClick () {
        SoundManager.PlaySoundFX("button_tap");
        
        // From the menu nothing happens. From a level, results are saved before going to the menu;
        // any other scene goes straight to the menu.
        if (ScenesManager.currentScene == SceneType.Menu) {
            // nothing
        }
        else if (ScenesManager.currentScene == SceneType.Level) {
            Game.instance.SaveResults();
            ScenesManager.ShowScene(SceneType.Menu);
        }
        else {
            ScenesManager.ShowScene(SceneType.Menu);
        }
    }

    public void OnAboutButtonClick () {
        SoundManager.PlaySoundFX("button_tap");
        ScenesManager.ShowScene(SceneType.About);
    }

    public void OnResetButtonClick () {
        SoundManager.PlaySoundFX("button_tap");

        resetConfirm = WindowsManager.ShowConfirmDialog(Strings.Get("ResetProgressConfirm_Message"), Strings.Get("YesButtonLabel"), Strings.Get("NoButtonLabel"));
        resetConfirm.OnButtonClick += OnResetConfirmClick;
    }

    public void OnQuitButtonClick () {
        SoundManager.PlaySoundFX("button_tap");

        // Until the review prompt has been shown or declined for good, quitting goes through the
        // rate-us hint with exit buttons instead of the plain exit confirm.
        if (!Profile.reviewShown && Profile.reviewNeverShowAgain == false) {
            HintDialog hint = WindowsManager.ShowHintDialog(HintType.RateUsHint, false, false);
            ((RateUsHint)hint.content).withExitButtons = true;
        }
        else {
            exitConfirm = WindowsManager.ShowConfirmDialog(Strings.Get("ExitConfirm_Message"), Strings.Get("YesButtonLabel"), Strings.Get("NoButtonLabel"));
            exitConfirm.OnButtonClick += OnExitConfirmClick;
        }
    }

    void OnExitConfirmClick (Window window, WindowButtonType buttonType) {
        // The handler unsubscribes first so it runs only once per dialog. Yes quits the app; any
        // other button closes the dialog and clears the field.
        exitConfirm.OnButtonClick -= OnExitConfirmClick;

        if (buttonType == WindowButtonType.Yes) {
            Application.Quit();
        }
        else {
            exitConfirm.Close();
            exitConfirm = null;
        }
    }

    void OnResetConfirmClick (Window window, WindowButtonType buttonType) {
        resetConfirm.OnButtonClick -= OnResetConfirmClick;

        if (buttonType == WindowButtonType.Yes) {
            // After a reset, the level scene is loaded while the dialog is still open.
            Profile.Reset();
            ScenesManager.ShowScene(SceneType.Level);
        }
        else {
            resetConfirm.Close();
            resetConfirm = null;
        }
    }

    public void OnShuffleButtonClick () {
        SoundManager.PlaySoundFX("button_tap");

        shuffleConfirm = WindowsManager.ShowConfirmDialog(Strings.Get("ShufflePuzzleConfirm_Message"), Strings.Get("YesButtonLabel"), Strings.Get("NoButtonLabel"));
        shuffleConfirm.OnButtonClick += OnShuffleConfirmClick;
    }

    void OnShuffleConfirmClick (Window window, WindowButtonType buttonType) {
        shuffleConfirm.OnButtonClick -= OnShuffleConfirmClick;

        // Yes shuffles and closes the settings window. The confirm dialog itself is closed
        // whatever the answer.
        if (buttonType == WindowButtonType.Yes) {
            PuzzleGame.instance.Shuffle();
            Close();
        }

        shuffleConfirm.Close();
        shuffleConfirm = null;
    }

    void UpdateSettingsComponents () {
        // Icon i is matched against the integer value of a camera mode, so the array order must
        // follow the CameraMode values. With a camera manager present, the icon shows the game
        // camera's nextMode; otherwise it shows the saved profile mode.
        for (int i = 0; i < cameraIcons.Length; i++) {
            if (cameraIcons[i] != null) {
                if (CamerasManager.instance != null) {
                    cameraIcons[i].SetActive(i == (int)CamerasManager.instance.gameCamera.nextMode);
                }
                else {
                    cameraIcons[i].SetActive(i == (int)Profile.cameraMode);
                }
            }
        }
        
        // The sprite path uses the lower-cased control type name.
        Sprite controlSprite = Resources.Load<Sprite>("UI/Windows/SettingsWindow/icon_control_" + Profile.controlType.ToString().ToLower());
        controlIcon.sprite = controlSprite;
        controlIcon.SetNativeSize();

        // Labels are re-run here so the camera and control descriptions follow the new mode.
        OnLanguageChange();
    }

    public void OnCameraButtonClick () {
        SoundManager.PlaySoundFX("button_tap");
        // Steps to the entry after the current profile mode in cameraModes, wrapping at the end.
        // With 3 modes and the current one at index 2, index becomes 3 and wraps to 0. A mode
        // missing from the list gives IndexOf -1, which becomes 0.
        int index = Info.camera.cameraModes.IndexOf(Info.camera.GetModeInfo(Profile.cameraMode));
        index ++;
        if (index == Info.camera.cameraModes.Count) {
            index = 0;
        }

        CameraMode mode = Info.camera.cameraModes[index].mode;
        // When a camera manager exists, the mode goes through the game camera; otherwise it is
        // only saved to the profile.
        if (CamerasManager.instance != null) {
            CamerasManager.instance.gameCamera.SetMode(mode);
        }
        else {
            Profile.cameraMode = mode;
        }
        
        UpdateSettingsComponents();
    }

    public void OnControlButtonClick () {
        SoundManager.PlaySoundFX("button_tap");
        Profile.SetHintShown("SettingsHintDialog");

        // Settings closes while the controls window is open. When that window starts hiding,
        // settings is shown again.
        controlsWindow = WindowsManager.ShowWindow(WindowType.ControlsWindow, false);
        controlsWindow.OnHideStart += OnControlsWindowHideStart;
        Close();
    }

    void OnControlsWindowHideStart (Window window) {
        // The listener is removed before reopening settings, so it fires once per opening of the
        // controls window.
        controlsWindow.OnHideStart -= OnControlsWindowHideStart;
        controlsWindow = null;

        // Show settings window.
        WindowsManager.ShowWindow(WindowType.SettingsWindow, false);
    }

    public void OnRestartButtonClick () {
        SoundManager.PlaySoundFX("button_tap");
        // Results are saved before the level scene is reloaded.
        Game.instance.SaveResults();
        ScenesManager.ShowScene(SceneType.Level);
    }
}
