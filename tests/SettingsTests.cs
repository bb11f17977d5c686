/*
 * Exercises the settings, pause and controls windows end to end. Each test boots the app with
 * FirstScene.Create, runs the engine for set spans of seconds, and presses buttons by calling
 * their click handlers directly. A window type must be registered through UiParts.Win before any
 * ShowWindow or ShowDialog for it, and the live instance is then fetched with UiParts.Open.
 * Outcomes are checked through state the game code shares: Profile, PlayerPrefs, WindowsManager,
 * ScenesManager and Engine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    /// <summary>
    /// Gives a GameObject what a hint hand needs: a CanvasGroup, a DemoHand whose null UI fields
    /// are filled with child objects, and a ClickHand. It returns the same object so callers can
    /// chain off it.
    /// </summary>
    static GameObject Hand(GameObject go)
    {
        go.AddComponent<CanvasGroup>();
        UiParts.Fill(go.AddComponent<DemoHand>());
        go.AddComponent<ClickHand>();
        return go;
    }

    /// <summary>
    /// Boots the app and registers every window the settings tests open. Passing false leaves
    /// Profile.isTutorialComplete as it was rather than clearing it.
    /// </summary>
    static void Begin(bool tutorialComplete)
    {
        if (tutorialComplete) Profile.isTutorialComplete = true;
        FirstScene.Create();
        Engine.Run(3f);
        SettingsWindow settings = UiParts.Win<SettingsWindow>(WindowType.SettingsWindow);
        // Three camera icons, parented to the registered window so every shown instance carries
        // them; the camera assertions read indexes 0 and 2.
        settings.cameraIcons = new[] { new GameObject("cam0"), new GameObject("cam1"), new GameObject("cam2") };
        foreach (GameObject icon in settings.cameraIcons) icon.transform.SetParent(settings.transform, false);
        // The child must be named "Common" because the first test looks the panel up by that name
        // on the opened settings window.
        UiParts.Fill(Add<CommonSettingsPanel>(settings.gameObject, "Common"));
        // Registers the hand that appears over settings when they are reached through the hint.
        Hand(Prefab("UI/Windows/SettingsHintDialog/SettingsHintHand"));
        UiParts.Win<ConfirmDialog>(WindowType.ConfirmDialog);
    }

    /// <summary>
    /// Shows settings and waits one second, then returns the newest opened instance rather than the
    /// registered object.
    /// </summary>
    static SettingsWindow OpenSettings()
    {
        WindowsManager.ShowWindow(WindowType.SettingsWindow);
        Engine.Run(1f);
        return UiParts.Open<SettingsWindow>(WindowType.SettingsWindow);
    }

    static void Confirm()
    {
        UiParts.Open<ConfirmDialog>(WindowType.ConfirmDialog).OnYesButtonClick();
    }

    /// <summary>
    /// Leaves a game with the given score for the restart and exit handlers to pick up. The
    /// component is disabled so it gets no updates that could change the score.
    /// </summary>
    static void Played(int score)
    {
        Game game = new GameObject("Game").AddComponent<Game>();
        game.enabled = false;
        game.score = score;
    }

    [Fact]
    public void FirstTimeHintOpensSettingsThatSwitchSoundMusicLanguageCameraAndQuit()
    {
        Begin(true);
        SettingsHintDialog hint = UiParts.Win<SettingsHintDialog>(WindowType.SettingsHintDialog);
        // The hand is wired onto the registered hint dialog before ShowDialog is called.
        hint.hand = Hand(Add<RectTransform>(hint.gameObject, "Hand").gameObject).GetComponent<ClickHand>();
        // A bare Window is enough for the language popup, because it is only checked for being
        // open and then hidden.
        Prefab("UI/Windows/LanguagePopup").AddComponent<Window>();
        WindowsManager.ShowDialog(WindowType.SettingsHintDialog, true);
        Engine.Run(1f);
        // Going through the hint must close the hint, mark it as shown in the profile and open
        // settings with a ClickHand child; the asserts below check each of these.
        UiParts.Open<SettingsHintDialog>(WindowType.SettingsHintDialog).OnSettingsButtonClick();
        Engine.Run(1f);
        SettingsWindow settings = UiParts.Open<SettingsWindow>(WindowType.SettingsWindow);
        Assert.False(WindowsManager.IsWindowOpened(WindowType.SettingsHintDialog));
        Assert.NotNull(settings.transform.Find("ClickHand"));
        Assert.True(Profile.IsHintShown("SettingsHintDialog"));
        // With the tutorial complete, the window appears in its plain settings form:
        // Settings_Title, quit and about visible, and the in-game buttons hidden.
        Assert.Equal(Strings.Get("Settings_Title"), settings.title.text);
        Assert.True(settings.quitButton.activeSelf && settings.aboutButton.activeSelf);
        Assert.False(settings.restartButton.activeSelf || settings.resetButton.activeSelf || settings.shuffleButton.activeSelf);

        CommonSettingsPanel panel = settings.transform.Find("Common").GetComponent<CommonSettingsPanel>();
        // Each click flips one setting from on to off; the panel writes "Off" to PlayerPrefs and
        // swaps the on and off icons.
        panel.OnSoundButtonClick();
        panel.OnMusicButtonClick();
        Assert.Equal("Off", PlayerPrefs.GetString("Sound"));
        Assert.Equal("Off", PlayerPrefs.GetString("Music"));
        Assert.True(panel.soundOffIcon.activeSelf && panel.musicOffIcon.activeSelf && !panel.soundOnIcon.activeSelf);
        // Switches sound and music back on in SoundManager so the rest of the test does not run
        // muted.
        SoundManager.soundEnabled = SoundManager.musicEnabled = true;
        panel.OnLanguageButtonClick();
        Assert.True(WindowsManager.IsWindowOpened(WindowType.LanguagePopup));
        WindowsManager.HideWindow(UiParts.Open<Window>(WindowType.LanguagePopup));

        // Camera clicks cycle through the modes. The first lands on Top, the second on
        // ThirdPerson, which shows icon 0, hides icon 2 and sets the matching description.
        settings.OnCameraButtonClick();
        Assert.Equal(CameraMode.Top, Profile.cameraMode);
        settings.OnCameraButtonClick();
        Assert.Equal(CameraMode.ThirdPerson, Profile.cameraMode);
        Assert.True(settings.cameraIcons[0].activeSelf && !settings.cameraIcons[2].activeSelf);
        Assert.Equal(Strings.Get("Camera_ThirdPerson_Description"), settings.cameraDescription.text);

        Profile.reviewNeverShowAgain = true;
        // Quitting asks for confirmation first. The one-second run lets the ConfirmDialog open
        // before its yes button is pressed, and only then is Engine.quit set.
        settings.OnQuitButtonClick();
        Engine.Run(1f);
        Confirm();
        Assert.True(Engine.quit);
        // Cleared so the quit request does not carry into the later steps.
        Engine.quit = false;
        settings.OnAboutButtonClick();
        Assert.Equal(SceneType.About, ScenesManager.currentScene);
    }

    [Fact]
    public void PauseRestartsAndExitsWithResultsSavedPuzzleShufflesAndDebugResetClearsProgress()
    {
        // Without the tutorial flag, the window opens in its pause form: Pause_Title with restart,
        // exit and reset (reset appears because isShowResetButton is set), and no quit, about or
        // hand.
        Begin(false);
        Settings.isShowResetButton = true;
        SettingsWindow settings = OpenSettings();
        Assert.Equal(Strings.Get("Pause_Title"), settings.title.text);
        Assert.True(settings.restartButton.activeSelf && settings.exitButton.activeSelf && settings.resetButton.activeSelf);
        Assert.False(settings.quitButton.activeSelf || settings.aboutButton.activeSelf);
        Assert.Null(settings.transform.Find("ClickHand"));
        Played(40);
        // Restart saves the running game: a score of 40 goes both into Profile.score and into the
        // Easy record, and then the level loads again.
        settings.OnRestartButtonClick();
        Engine.Run(3f);
        Assert.Equal(40, Profile.score);
        Assert.Equal(40, Profile.GetRecord(DifficultyType.Easy));
        Assert.Equal(SceneType.Level, ScenesManager.currentScene);
        Played(30);
        OpenSettings().OnExitButtonClick();
        Engine.Run(3f);
        // Exit adds the second game's 30 to the saved 40, giving 70, and returns to the menu.
        Assert.Equal(70, Profile.score);
        Assert.Equal(SceneType.Menu, ScenesManager.currentScene);

        ScenesManager.ShowScene(SceneType.Puzzle);
        Engine.Run(3f);
        // The puzzle scene gets an inactive PuzzleGame with an empty item list, so a shuffle has
        // nothing to move; with it set as the instance, settings show the shuffle button.
        PuzzleGame.instance = UiParts.Scene<PuzzleGame>("PuzzleGame");
        PuzzleGame.instance.items = new List<PuzzleGameItem>();
        settings = OpenSettings();
        Assert.True(settings.shuffleButton.activeSelf);
        settings.OnShuffleButtonClick();
        Engine.Run(1f);
        Confirm();
        // Confirming the shuffle closes both the dialog and settings, so no window is left open.
        Assert.Equal(0, WindowsManager.openedWindowsCount);

        // Once confirmed, the reset zeroes the score and the Easy record and starts a level again.
        OpenSettings().OnResetButtonClick();
        Engine.Run(1f);
        Confirm();
        Settings.isShowResetButton = false;
        Assert.Equal(0, Profile.score);
        Assert.Equal(0, Profile.GetRecord(DifficultyType.Easy));
        Assert.Equal(SceneType.Level, ScenesManager.currentScene);
    }

    [Fact]
    public void ControlsWindowPicksTheControlTypeAndItsDemoActsItOut()
    {
        Begin(true);
        // The controls window has no prefab, so its item prototype and demo are assembled here:
        // seven demo controls with a left and a right hand each, a 6 by 6 field and the train
        // pieces.
        ControlsWindow controls = UiParts.Win<ControlsWindow>(WindowType.ControlsWindow);
        UiParts.Fill(controls.sourceItemObject.AddComponent<ControlItem>());
        DemoControlsManager manager = controls.controlsManager = Add<DemoControlsManager>(controls.demo, "Controls");
        // Seven slots, one per listed control. Clicking Item0 yields ControlType.Buttons, so slot
        // 0 holds the buttons demo; item 4 is the one selected when the window opens.
        manager.controls = new DemoControl[7];
        for (int i = 0; i < 7; i++)
        {
            DemoControl c = manager.controls[i] = i == 0 ? Add<DemoButtonsControl>(manager.gameObject, "Buttons") : Add<DemoControl>(manager.gameObject, "Control" + i);
            c.leftHand = UiParts.Fill(Add<DemoHand>(c.gameObject, "Left"));
            c.rightHand = UiParts.Fill(Add<DemoHand>(c.gameObject, "Right"));
        }
        DemoButtonsControl buttons = (DemoButtonsControl)manager.controls[0];
        buttons.buttons = new Transform[4];
        for (int i = 0; i < 4; i++) buttons.buttons[i] = Add<Image>(buttons.gameObject, "Button" + i).transform;
        DemoField field = Add<DemoField>(controls.demo, "Field");
        field.model = Add<DemoFieldModel>(field.gameObject, "Model");
        field.model.width = field.model.height = 6;
        field.trainPosition = new GameObject("TrainPosition");
        field.trainPosition.transform.SetParent(field.transform, false);
        Add<DemoTrain>(controls.demo, "Train");
        foreach (string kind in new[] { "Train", "Trailer", "Wagon3" })
        {
            // Each train piece is registered as a prefab under Game/Demo, with a model whose
            // shadow follows the model's transform and carries a MeshRenderer.
            DemoTrainItem item = Prefab("Game/Demo/Demo" + kind).AddComponent<DemoTrainItem>();
            item.model = Add<DemoTrainModel>(item.gameObject, "Model");
            item.model.shadow = Add<TrainShadow>(item.model.gameObject, "Shadow");
            item.model.shadow.target = item.model.transform;
            item.model.shadow.gameObject.AddComponent<MeshRenderer>();
        }

        // Opening controls from settings hides settings until the controls window closes again.
        OpenSettings().OnControlButtonClick();
        Engine.Run(1f);
        Assert.False(WindowsManager.IsWindowOpened(WindowType.SettingsWindow));
        controls = UiParts.Open<ControlsWindow>(WindowType.ControlsWindow);
        Assert.True(controls.transform.Find("Item4/selection").gameObject.activeSelf);
        // Choosing item 0 stores Buttons in the profile, moves the selection marker from item 4 to
        // item 0, shows only demo control 0 and updates the description.
        controls.transform.Find("Item0").GetComponent<ControlItem>().OnButtonClick();
        Assert.Equal(ControlType.Buttons, Profile.controlType);
        Assert.False(controls.transform.Find("Item4/selection").gameObject.activeSelf);
        Assert.True(controls.transform.Find("Item0/selection").gameObject.activeSelf);
        Assert.Equal(Strings.Get("Control_Buttons_Description"), controls.description.text);
        manager = controls.controlsManager;
        Assert.True(manager.controls[0].gameObject.activeSelf && !manager.controls[4].gameObject.activeSelf);
        Engine.Run(3f);
        // After three seconds, the buttons demo has dimmed at least one button image to alpha 0.4.
        Assert.Contains(((DemoButtonsControl)manager.controls[0]).buttons, b => b.GetComponent<Image>().color.a == 0.4f);

        controls.OnCloseButtonClick();
        Engine.Run(1f);
        Assert.True(WindowsManager.IsWindowOpened(WindowType.SettingsWindow));
        // Unity's overloaded == treats a destroyed object as null, so this confirms that closing
        // the window destroyed its demo manager; Assert.Null would only see the live C# reference.
        Assert.True(manager == null);
    }
}
