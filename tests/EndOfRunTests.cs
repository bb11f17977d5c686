/*
 * Drives runs to their end and checks what the player sees afterwards: the win window after a
 * crash, the puzzle prize window, the field, train and zoom cameras, and the tutorial. Each test
 * first registers the prefabs it needs through AssetTest.Asset. It then builds a level with
 * LevelScene.Build and advances game time with Engine.Run. Finally it inspects windows, components
 * and the saved Profile. Helpers such as Crash, Tap and Swipe hide the timing a scenario needs, so
 * each test reads as player actions followed by assertions.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public abstract class AssetTest : GameTest
{
    /// <summary>
    /// Loads the prefab at path, adds a new T to it and returns what Fill gives back for that
    /// component.
    /// </summary>
    protected static T Asset<T>(string path) where T : Component { return Fill(Prefab(path).AddComponent<T>()); }
}

public class EndOfRunTests : AssetTest
{
    /// <summary>
    /// Prepares the win window and everything it instantiates: a ResultItem template for the result
    /// rows, the icon arrays, and a WinPrize with a WinCup for every difficulty.
    /// </summary>
    static void WinPrefabs()
    {
        WinWindow w = Asset<WinWindow>("UI/Windows/WinWindow");
        Fill(w.resultItem.AddComponent<ResultItem>());
        // Only the first slot has a sprite, so only the first result row shows an icon container;
        // the accident test checks that row 0's container is active and row 1's is not.
        w.resultIcons = new[] { Resources.Load<Sprite>("time"), null, null, null, null };
        // Kids runs read this parallel array instead, which is why the kids test finds the
        // kidsTime sprite on the row template.
        w.kidsResultIcons = new[] { Resources.Load<Sprite>("kidsTime"), null, null, null, null };
        // One prize prefab per DifficultyType, named Prize plus the enum name, each with a WinCup
        // under its cupPivot; the kids test expects the window's prize child to be PrizeKids.
        foreach (DifficultyType d in Enum.GetValues(typeof(DifficultyType)))
            Add<WinCup>(Asset<WinPrize>("UI/Windows/WinWindow/Prize" + d).cupPivot.gameObject, "Cup");
    }

    /// <summary>
    /// Ends the run by emptying the battery at the given score. The window must still be closed
    /// after 1.9 s and open after 4.4 s in total. The first opened window is cast to WinWindow, so
    /// the cast throws if another window opened first.
    /// </summary>
    static WinWindow Crash(int score)
    {
        Game.instance.score = score;
        Train.instance.battery = 0;
        Engine.Run(1.9f);
        Assert.False(WindowsManager.IsWindowOpened(WindowType.WinWindow));
        Engine.Run(2.5f);
        return (WinWindow)WindowsManager.GetOpenedWindows()[0];
    }

    [Fact]
    public void AccidentShowsResultsRecordAndPrizeThenSavesOnceAndExits()
    {
        WinPrefabs();
        LevelScene.Build();
        // An older Easy record of 100 lets the score 120 beat it, which drives the new-record
        // branch.
        Profile.SetRecord(DifficultyType.Easy, 100);
        int total = Profile.score;
        WinWindow w = Crash(120);
        Assert.Equal("120", w.scoreValue.text);
        // When the record is beaten, the record value shows the previous 100 under the title Was,
        // and both the new-record badge and the record block are active.
        Assert.Equal("100", w.recordValue.text);
        Assert.Equal("Was", w.recordTitle.text);
        Assert.True(w.newRecord.activeSelf && w.record.activeSelf);
        ResultItem[] rows = w.resultItem.transform.parent.GetComponentsInChildren<ResultItem>();
        Assert.Equal(new[] { "Time", "Top speed", "Train length", "Wagons", "Best combo" }, Array.ConvertAll(rows, r => r.nameLabel.text));
        Assert.Equal(new[] { true, false }, new[] { rows[0].iconContainer.activeSelf, rows[1].iconContainer.activeSelf });
        // The run's 120 is added to the lifetime total, and the Easy record becomes 120.
        Assert.Equal(total + 120, Profile.score);
        Assert.Equal(120, Profile.GetRecord(DifficultyType.Easy));
        WinPrize prize = w.prize.GetComponentsInChildren<WinPrize>()[0];
        // A new record lights the record shine and not the plain one; by the time the window is
        // open the cup has reached scale 1 and turned past 230 degrees around y.
        Assert.True(prize.recordShineEffect.activeSelf && !prize.shineEffect.activeSelf);
        Assert.True(prize.cupPivot.localScale == Vector3.one && prize.GetComponentsInChildren<WinCup>()[0].transform.localEulerAngles.y > 230);

        // Sending OnApplicationQuit after the results were saved must not add the 120 a second
        // time.
        Game.instance.SendMessage("OnApplicationQuit");
        Assert.Equal(total + 120, Profile.score);
        // Leaving to the menu destroys the level's Game, so Game.instance is null once the Menu
        // object exists.
        w.OnExitButtonClick();
        Engine.Run(3f);
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(Game.instance);
    }

    [Fact]
    public void KidsRunKeepsItsRecordAndCandyIconsButAddsNoScore()
    {
        WinPrefabs();
        // Kids difficulty is chosen before the level is built so the run uses it.
        Profile.difficultyType = DifficultyType.Kids;
        LevelScene.Build();
        int total = Profile.score;
        WinWindow w = Crash(7);
        // A kids run leaves the lifetime total unchanged, stores 7 under the Kids record only, and
        // swaps in the kids icons and the PrizeKids prize.
        Assert.Equal(total, Profile.score);
        Assert.Equal(7, Profile.GetRecord(DifficultyType.Kids));
        Assert.Equal(0, Profile.GetRecord(DifficultyType.Easy));
        Assert.Equal("kidsTime", w.resultItem.GetComponent<ResultItem>().icon.sprite.name);
        Assert.Equal("candy_icon", w.recordIcon.sprite.name);
        Assert.Equal("PrizeKids", w.prize.GetChild(0).name);
    }

    [Fact]
    public void ZeroScoreFadesInTheNoPrizeSignAndRestartOpensAFreshLevel()
    {
        WinPrefabs();
        LevelScene.Build();
        // Keeps the running Game so the restart can be shown to create a different instance.
        Game old = Game.instance;
        WinWindow w = Crash(0);
        // With score 0 there is no record block, the title stays Record, the no-prize sign has
        // faded in to full alpha and neither prize shine is lit.
        Assert.False(w.record.activeSelf);
        Assert.Equal("Record", w.recordTitle.text);
        Assert.Equal(1f, w.noPrizeSign.color.a);
        WinPrize prize = w.prize.GetComponentsInChildren<WinPrize>()[0];
        Assert.False(prize.shineEffect.activeSelf || prize.recordShineEffect.activeSelf);

        // Restarting must leave no window open and undo any pause, so time runs at scale 1 in the
        // new level.
        w.OnRestartButtonClick();
        Engine.Run(4f);
        Assert.NotNull(Game.instance);
        Assert.NotSame(old, Game.instance);
        Assert.Equal(0, WindowsManager.openedWindowsCount);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TakePuzzleWindowShowsTheWonPieceAndShrinksItAway()
    {
        FirstScene.Create();
        UnityEngine.Object.DestroyImmediate(GameObject.Find("App"));
        // The first puzzle's last item serves as the won piece.
        PuzzleItemProfile item = Profile.puzzles[0].items[Profile.puzzles[0].items.Length - 1];
        // The window is built inactive and its references are wired before Show is called.
        GameObject go = new GameObject("TakePuzzleWindow", typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(WindowsManager.instance.windowsLayer, false);
        TakePuzzleWindow w = go.AddComponent<TakePuzzleWindow>();
        w.puzzlePrize = Fill(Add<PuzzlePrize>(go, "Puzzle"));
        w.puzzle = w.puzzlePrize.transform;
        // Two materials are given; the test reads the second one back to find the piece's image.
        w.puzzlePrize.puzzleRenderer.materials = new[] { new Material(Shader.Find("A")), new Material(Shader.Find("B")) };
        Fill(w).puzzleItem = item;
        w.Show();
        Engine.Run(2.5f);
        Material m = w.puzzlePrize.puzzleRenderer.materials[1];
        PuzzleInfo info = item.puzzle.info;
        // Show detaches the puzzle from the window, leaving it at scene root.
        Assert.Null(w.puzzle.parent);
        // The second material shows only this piece's cell of the image: the scale is one cell and
        // the offset is the cell's column and row as fractions. For a 4-column, 3-row puzzle and
        // the piece at column 3, row 2, that is scale (0.25, 0.333) and offset (0.75, 0.667).
        Assert.Equal(info.imageName, m.mainTexture.name);
        Assert.Equal(new Vector2(1f / info.cols, 1f / info.rows), m.mainTextureScale);
        Assert.Equal(new Vector2((float)item.col / info.cols, (float)item.row / info.rows), m.mainTextureOffset);
        Assert.True(w.puzzlePrize.shineEffect.activeSelf);
        Assert.Equal(Vector3.one, w.puzzlePrize.puzzlePivot.localScale);

        PuzzlePrize prize = w.puzzlePrize;
        w.Close();
        Engine.Run(1f);
        // Close destroys both objects within a second, and Unity's overloaded == reports destroyed
        // objects as null.
        Assert.True(prize == null && w == null);
    }
}

public class CamerasTests : AssetTest
{
    [Fact]
    public void SwitchCameraViewTogglesFieldAndTrainCamerasAndShowsTheControlsHintOnce()
    {
        // The controls hint prefab must exist because the first switch to the train view opens it.
        Asset<TrainControlsHintDialog>("UI/Windows/TrainControlsHintDialog");
        LevelScene.Build();
        CamerasManager cams = CamerasManager.instance;
        Assert.Same(cams.gameCamera, cams.currentCamera);
        // The first switch to the train view enables the train camera and its audio listener,
        // disables the game camera and opens the controls hint. Both the view hint and the
        // controls hint are then recorded as shown.
        cams.SwitchCameraView();
        Assert.Equal(CameraView.Train, CamerasManager.cameraView);
        Assert.Same(cams.trainCamera, cams.currentCamera);
        Assert.True(cams.trainCamera.isEnabled && !cams.gameCamera.isEnabled);
        Assert.True(cams.trainCamera.cameraTransform.GetComponent<AudioListener>().enabled);
        Assert.True(WindowsManager.IsWindowOpened(WindowType.TrainControlsHintDialog));
        Assert.True(Profile.IsHintShown("TrainViewHintDialog") && Profile.IsHintShown("TrainControlsHintDialog"));

        // With windows hidden and the train stopped, after 2 s the train camera must sit on the
        // locomotive within 0.05 units. It must also face the same way, compared by each
        // rotation's right vector within 0.02.
        WindowsManager.HideAllWindows(true);
        Train.instance.StopMove();
        Engine.Run(2f);
        Transform loco = Train.instance.firstItem.transform;
        Assert.True(Vector3.Distance(loco.localPosition, cams.trainCamera.transform.localPosition) < 0.05f);
        Assert.True(Vector3.Distance(loco.localRotation * Vector3.right, cams.trainCamera.transform.localRotation * Vector3.right) < 0.02f);
        // An empty battery starts the accident; 0.05 s later the camera's inner transform is
        // shaken off centre, nonzero on x and under 0.15 on both axes.
        Train.instance.battery = 0;
        Engine.Run(0.05f);
        Vector3 shake = cams.trainCamera.cameraTransform.localPosition;
        Assert.True(shake.x != 0 && Mathf.Abs(shake.x) < 0.15f && Mathf.Abs(shake.y) < 0.15f);

        // Switching back re-enables the field camera and leaves no window open.
        cams.SwitchCameraView();
        Assert.Equal(CameraView.Field, CamerasManager.cameraView);
        Assert.True(cams.gameCamera.isEnabled && !cams.trainCamera.isEnabled);
        Assert.Equal(0, WindowsManager.openedWindowsCount);
    }

    [Fact]
    public void GameCameraTakesModeAndZoomFromProfileAndReplaysTheLastQueuedMode()
    {
        // Mode and zoom are set in the profile before the level is built, so the game camera
        // starts from them.
        Profile.cameraMode = CameraMode.Top;
        Profile.cameraZoom = 0.5f;
        LevelScene.Build();
        GameCamera gc = CamerasManager.instance.gameCamera;
        Engine.Run(1f);
        // 9-cell level: minZoom 2/3, zoom 5/6; Top cameraZ -22 - 2 * (9 - 12).
        Assert.Equal(80f, gc.targetTransform.localEulerAngles.x, 2);
        Assert.Equal(-16f * 5 / 6, gc.cameraTransform.localPosition.z, 2);
        // Third person parents the camera target to the locomotive's model.
        gc.SetMode(CameraMode.ThirdPerson);
        Assert.Same(Train.instance.firstItem.model.transform, gc.targetTransform.parent);
        // This second request arrives while the first change is still running, so the profile
        // keeps ThirdPerson until the queued Perspective is applied during the next 2 s. After
        // that the target is back under the game camera itself.
        gc.SetMode(CameraMode.Perspective);
        Assert.Equal(CameraMode.ThirdPerson, Profile.cameraMode);
        Engine.Run(2f);
        Assert.Equal(CameraMode.Perspective, Profile.cameraMode);
        Assert.Same(gc.transform, gc.targetTransform.parent);
        Assert.Equal(55f, gc.targetTransform.localEulerAngles.x, 2);
        // Perspective uses a 55 degree pitch and a base distance of -18, which the same 5/6 zoom
        // scales to -15.
        Assert.Equal(-18f * 5 / 6, gc.cameraTransform.localPosition.z, 2);
    }

    [Fact]
    public void FirstTrainViewHintSwitchesTheViewFromItsButton()
    {
        // Both hint prefabs are needed: the view hint opens at level start and its button leads to
        // the controls hint.
        Asset<TrainViewHintDialog>("UI/Windows/TrainViewHintDialog");
        Asset<TrainControlsHintDialog>("UI/Windows/TrainControlsHintDialog");
        LevelScene.Build(unseenHint: "TrainViewHintDialog");
        TrainViewHintDialog d = (TrainViewHintDialog)WindowsManager.GetOpenedWindows()[0];
        Engine.Run(1f);
        Assert.Equal("Tap to change the view.", d.message.text);
        Assert.True(Profile.IsHintShown("TrainViewHintDialog"));
        // The button switches the view at once and hides itself; a second later the dialog is
        // destroyed and the controls hint is open.
        d.OnCameraViewButtonClick();
        Assert.Equal(CameraView.Train, CamerasManager.cameraView);
        Assert.False(d.cameraViewButton.activeSelf);
        Engine.Run(1f);
        Assert.True(d == null);
        Assert.True(WindowsManager.IsWindowOpened(WindowType.TrainControlsHintDialog));
    }

    [Fact]
    public void ZoomCameraFliesToTheCloseUpAndBackToTheViewCamera()
    {
        LevelScene.Build();
        Engine.Run(1f);
        CamerasManager cams = CamerasManager.instance;
        ZoomCamera z = cams.zoomCamera;
        // The game camera's position and field of view are recorded so the close-up can be shown
        // to return to them.
        Vector3 root = cams.gameCamera.transform.localPosition;
        float fov = cams.gameCamera.cam.fieldOfView;
        bool done = false;
        z.OnHideComplete += () => done = true;
        // Showing the close-up hands rendering from the game camera to the zoom camera at once;
        // after 2.1 s it has reached the point with a 50 degree field of view.
        z.Show(new Vector3(2, 0, 3), ZoomCameraMode.Bonus);
        Assert.True(z.shown && z.isEnabled && !cams.gameCamera.isEnabled);
        Engine.Run(2.1f);
        Assert.Equal(new Vector3(2, 0, 3), z.transform.localPosition);
        Assert.Equal(50f, z.cam.fieldOfView);
        Assert.Equal(337.5f, z.targetTransform.localEulerAngles.y, 2);
        // Hiding flies back over 2.1 s, raises OnHideComplete and re-enables the game camera, with
        // the recorded position and field of view restored.
        z.Hide();
        Engine.Run(2.1f);
        Assert.True(done && !z.shown && !z.isEnabled && cams.gameCamera.isEnabled);
        Assert.Equal(root, z.transform.localPosition);
        Assert.Equal(fov, z.cam.fieldOfView);
    }
}

public class TutorialTests : AssetTest
{
    /// <summary>
    /// Simulates a tap by holding Escape for one second of game time and then releasing it.
    /// </summary>
    static void Tap()
    {
        Input.SetKey(KeyCode.Escape, true);
        Engine.Run(1f);
        Input.SetKey(KeyCode.Escape, false);
    }

    /// <summary>
    /// Reads the text of the current bottom hint; the casts throw if the first opened window is not
    /// a BottomHintDialog with MessageHint content.
    /// </summary>
    static string Hint()
    {
        return ((MessageHint)((BottomHintDialog)WindowsManager.GetOpenedWindows()[0]).content).message.text;
    }

    /// <summary>
    /// Presses at the screen point (640, 360) and releases at an offset of (x, y), so (200, 0) is a
    /// rightward swipe and (0, 200) an upward one.
    /// </summary>
    static void Swipe(TutorialSwipeControl c, float x, float y)
    {
        c.OnPointerDown(new PointerEventData(null) { position = new Vector2(640, 360) });
        c.OnPointerUp(new PointerEventData(null) { position = new Vector2(640 + x, 360 + y) });
    }

    [Fact]
    public void TutorialWalksThroughHintsCloseUpsAndPointsThenSavesItselfDone()
    {
        Asset<HintDialog>("UI/Windows/HintDialog");
        Asset<WelcomeHint>("UI/Windows/HintDialog/WelcomeHint");
        Asset<BottomHintDialog>("UI/Windows/BottomHintDialog");
        Asset<MessageHint>("UI/Windows/BottomHintDialog/MessageHint");
        // An 11 by 11 level with controls and a tutorial added. Four markers serve as both down
        // and up markers, and three points in the order Swipe, Match, Finish each expect an
        // eastward swipe.
        LevelScene.Build(11, 11, false, root =>
        {
            Fill(Add<ControlsManager>(root, "Controls"));
            Tutorial tut = Add<Tutorial>(root, "Tutorial");
            tut.swipeControl = Fill(Add<TutorialSwipeControl>(tut.gameObject, "Swipe"));
            tut.swipeControl.downMarkers = tut.swipeControl.upMarkers = Array.ConvertAll(new int[4], i => Add<Transform>(root, "Marker"));
            tut.gameTutorial = Add<Transform>(root, "GameTutorial").gameObject;
            tut.points = Array.ConvertAll(new[] { TutorialPointKind.Swipe, TutorialPointKind.Match, TutorialPointKind.Finish }, k =>
            {
                TutorialPoint point = Add<TutorialPoint>(tut.gameTutorial, k.ToString());
                point.kind = k;
                point.swipeDirection = Direction.East;
                return point;
            });
        });
        Tutorial t = Tutorial.instance;
        ZoomCamera zoom = CamerasManager.instance.zoomCamera;
        // The tutorial opens with the welcome dialog. Each tap then moves the zoom camera to the
        // next subject, first the locomotive and then the first wagon drop, while the train waits
        // at speed 0.
        Engine.Run(2.5f);
        Assert.Equal("Welcome!", ((WelcomeHint)((HintDialog)WindowsManager.GetOpenedWindows()[0]).content).title.text);
        Tap();
        Engine.Run(2f);
        Assert.Equal("This is your train.", Hint());
        Assert.Equal(Train.instance.firstItem.transform.localPosition, zoom.transform.localPosition);
        Tap();
        Engine.Run(3f);
        Assert.Equal("Pick up wagons like this one.", Hint());
        Assert.Equal(Field.instance.trainDrops[0].transform.localPosition, zoom.transform.localPosition);
        Assert.Equal(0f, Train.instance.speed);
        // The last intro tap releases the train and ends the close-up.
        Tap();
        Engine.Run(5f);
        Assert.True(Train.instance.speed > 0 && !zoom.shown);

        // Reaching the swipe point shows its hint and the hand.
        LevelScene.Hit(t.points[0], LevelScene.Loco);
        Engine.Run(2f);
        Assert.Equal("Swipe to turn.", Hint());
        Assert.True(t.swipeControl.hand.gameObject.activeSelf);
        Tap();
        // A swipe in the wrong direction keeps the game paused at time scale 0 with the hint still
        // open. Only the eastward swipe resumes time and turns the locomotive east.
        Swipe(t.swipeControl, 0, 200);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, WindowsManager.openedWindowsCount);
        Swipe(t.swipeControl, 200, 0);
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(2f);
        Assert.Equal(Direction.East, Train.instance.firstItem.direction);
        Assert.False(t.swipeControl.hand.gameObject.activeSelf);
        // Each point fires once: hitting the swipe point again opens no window.
        LevelScene.Hit(t.points[0], LevelScene.Loco);
        Assert.Equal(0, WindowsManager.openedWindowsCount);

        LevelScene.Hit(t.points[1], LevelScene.Loco);
        Engine.Run(0.5f);
        Assert.Equal("Three of a colour give coins.", Hint());
        Tap();
        // Completion is saved only when the Finish point is reached. That point also enables the
        // normal swipe control and stops the train for the closing hint and close-up.
        Assert.False(Profile.isTutorialComplete);
        LevelScene.Hit(t.points[2], LevelScene.Loco);
        Assert.True(Profile.isTutorialComplete);
        Assert.True(ControlsManager.instance.swipeControl.activeSelf);
        Assert.Equal(0f, Train.instance.speed);
        Engine.Run(2.5f);
        Assert.Equal("Well done! Now play.", Hint());
        Assert.True(zoom.shown);
        // After the last tap the tutorial and its GameTutorial object are destroyed and the train
        // moves on. Reloading the profile shows the rules hint was recorded as shown.
        Tap();
        Engine.Run(6f);
        Assert.True(t == null && Tutorial.instance == null && GameObject.Find("GameTutorial") == null);
        Assert.True(Train.instance.speed > 0);
        Profile.Init();
        Assert.True(Profile.IsHintShown("RulesHint"));
    }
}
