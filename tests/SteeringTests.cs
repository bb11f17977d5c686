/*
 * Drives the game through Engine steps and checks steering and world behaviour. It covers every
 * control type turning the train, night tube traps, house lights, a tram turn and stop, and a
 * swipe interrupted by a window. Helpers feed input through the simulated mouse or keys, step the
 * engine, and read the train's heading from its path. Each test builds its scene with
 * LevelScene.Build or bare GameObjects, advances time with Engine.Run, and asserts state at chosen
 * moments.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SteeringTests : GameTest
{
    // The way the train's path now runs past its last corner.
    static Direction Heading()
    {
        // Only the last two points count, and y is tested before x. For example, (2,5) then (3,5)
        // gives d=(1,0), so East; a zero difference falls through to West.
        var pts = Train.instance.path.points;
        Vector2 d = pts[pts.Count - 1] - pts[pts.Count - 2];
        return d.y > 0 ? Direction.North : d.x > 0 ? Direction.East : d.y < 0 ? Direction.South : Direction.West;
    }

    /// <summary>
    /// Two steps pass before the path's heading is asserted. The loop then waits up to 300 steps
    /// for the locomotive itself to face d, without failing if it does not. The extra 0.2 s
    /// separates this turn from the next.
    /// </summary>
    static void Turn(Direction d, Action input)
    {
        input();
        Engine.Step();
        Engine.Step();
        Assert.Equal(d, Heading());
        for (int i = 0; i < 300 && Train.instance.firstItem.direction != d; i++) Engine.Step();
        Engine.Run(0.2f);
    }

    // A touch as the mouse simulation of TouchManager reports it, handed on as the event system would.
    static PointerEventData Touch(bool down, Vector3 screen)
    {
        // The step lets TouchManager register the mouse state, and the event position is read back
        // from touches[0] rather than taken from the raw screen point.
        Input.SetMouse(0, down, screen);
        Engine.Step();
        return new PointerEventData(EventSystem.current) { position = TouchManager.touches[0].position };
    }

    // The screen point showing the ground at this offset from the locomotive.
    static Vector3 Near(Vector3 offset)
    {
        // Projects a world point through the current camera, so screen touches stay relative to
        // the locomotive wherever it has moved.
        return CamerasManager.instance.currentCamera.cam.WorldToScreenPoint(Train.instance.firstItem.transform.position + offset);
    }

    static Action Key(KeyCode k)
    {
        // The key is held for exactly one step, then released.
        return () => { Input.SetKey(k, true); Engine.Step(); Input.SetKey(k, false); };
    }

    [Fact]
    public void EachControlTypeIsShownFromTheProfileAndTurnsTheTrain()
    {
        // The control type is set before the level is built, so the buttons control must already
        // be the visible one at shown(0).
        Profile.controlType = ControlType.Buttons;
        LevelScene.Parts p = LevelScene.Build(extra: root =>
        {
            ControlsManager cm = Add<ControlsManager>(root, "Controls");
            cm.buttonsControl = Add<ButtonsControl>(cm.gameObject, "Buttons").gameObject;
            ControlButton east = Add<ControlButton>(cm.buttonsControl, "East");
            east.targetGraphic = east.gameObject.AddComponent<Image>();
            east.pressedColor = Color.black;
            cm.dualsidedButtonsControl = Add<ButtonsControl>(cm.gameObject, "Dual").gameObject;
            JoystickControls j = Add<JoystickControls>(cm.gameObject, "Joystick");
            j.targetGraphic = j.gameObject.AddComponent<Image>();
            j.handle = Add<RectTransform>(j.gameObject, "Handle");
            cm.joystickControl = j.gameObject;
            cm.clickControl = Add<ClickControl>(cm.gameObject, "Click").gameObject;
            cm.swipeControl = Add<SwipeControl>(cm.gameObject, "Swipe").gameObject;
            cm.turnButtonsControl = Add<TurnButtonsControl>(cm.gameObject, "TurnButtons").gameObject;
            cm.turnClickControl = Add<TurnClickControl>(cm.gameObject, "TurnClick").gameObject;
        });
        ControlsManager m = p.Get<ControlsManager>();
        // The order follows ControlType's numeric values, because use passes (int)t as the index
        // of the single active object: Buttons is 0 and TurnClick is 6.
        GameObject[] all = { m.buttonsControl, m.dualsidedButtonsControl, m.joystickControl, m.clickControl, m.swipeControl, m.turnButtonsControl, m.turnClickControl };
        Action<int> shown = k => { for (int i = 0; i < all.Length; i++) Assert.Equal(i == k, all[i].activeSelf); };
        // The visibility check runs before any step, so the matching control must switch as soon
        // as the profile value is set.
        Action<ControlType> use = t => { Profile.controlType = t; shown((int)t); Engine.Step(); };
        shown(0);
        // Turns are only tried once the train moves, with up to 600 steps allowed for it to start.
        for (int i = 0; i < 600 && Train.instance.speed == 0; i++) Engine.Step();

        ControlButton button = p.Get<ControlButton>();
        // The press event is wired by hand to the east handler; the graphic must be black while
        // held and white after release.
        button.OnDown = new UnityEvent();
        button.OnDown.AddListener(m.buttonsControl.GetComponent<ButtonsControl>().OnEastButtonDown);
        Turn(Direction.East, () => { button.OnPointerDown(); Assert.Equal(Color.black, button.targetGraphic.color); button.OnPointerUp(); });
        Assert.Equal(Color.white, button.targetGraphic.color);

        use(ControlType.DualsidedButtons);
        Turn(Direction.North, m.dualsidedButtonsControl.GetComponent<ButtonsControl>().OnNorthButtonDown);

        use(ControlType.Joystick);
        JoystickControls joy = p.Get<JoystickControls>();
        Turn(Direction.West, () =>
        {
            // The drag of (-200, 10) exceeds the joystick radius, so the handle is clamped to x =
            // -radius, and the mostly-left push gives West.
            joy.OnPointerDown(null);
            joy.OnDrag(new PointerEventData(null) { delta = new Vector2(-200f, 10f) });
            Assert.Equal(-joy.radius, joy.handle.localPosition.x, 0);
            joy.OnPointerUp(null);
        });

        use(ControlType.Click);
        // A touch 3 units behind the locomotive turns it South; the following release frees the
        // simulated mouse for the next control.
        Turn(Direction.South, () => p.Get<ClickControl>().OnPointerDown(Touch(true, Near(new Vector3(0, 0, -3)))));
        Touch(false, Vector3.zero);

        use(ControlType.Swipe);
        SwipeControl swipe = p.Get<SwipeControl>();
        // The swipe goes from the locomotive to 3 right and 0.5 ahead; since x dominates, the
        // result is East.
        Turn(Direction.East, () => { swipe.OnPointerDown(Touch(true, Near(Vector3.zero))); swipe.OnPointerUp(Touch(false, Near(new Vector3(3, 0, 0.5f)))); });

        use(ControlType.TurnButtons);
        // Turn buttons are relative: left from East gives North.
        Turn(Direction.North, p.Get<TurnButtonsControl>().OnLeftButtonDown);

        use(ControlType.TurnClick);
        // From North, this touch at screen (100, 300) must produce West.
        Turn(Direction.West, () => p.Get<TurnClickControl>().OnPointerDown(Touch(true, new Vector3(100, 300))));
        Touch(false, Vector3.zero);

        use(ControlType.Buttons);
        // Arrow keys work under the buttons type: DownArrow gives South from West. Under turn
        // buttons, D is a right turn, so South becomes West.
        Turn(Direction.South, Key(KeyCode.DownArrow));
        use(ControlType.TurnButtons);
        Turn(Direction.West, Key(KeyCode.D));
        // In the train camera view, the turn-click control is the one shown even though the type
        // is TurnButtons, and RightArrow turns right from West to North.
        CamerasManager.cameraView = CameraView.Train;
        shown(6);
        Turn(Direction.North, Key(KeyCode.RightArrow));
    }

    [Fact]
    public void NightRaisesTubeTrapsOnFreeNodesAndDayTakesThemDown()
    {
        Profile.difficultyType = DifficultyType.Normal;
        GameObject pre = Prefab("Level/TubeTrap");
        TubeTrap trap = pre.AddComponent<TubeTrap>();
        trap.tubeAnimator = pre.AddComponent<Animator>();
        trap.tubeCollider = pre.AddComponent<Collider>();
        trap.smokeEffect = pre.AddComponent<ParticleSystem>();
        LevelScene.Build(extra: root =>
        {
            // The field gets the one trap prefab and asks for two traps each night.
            FieldModel model = root.GetComponentsInChildren<FieldModel>(true)[0];
            model.trapPrefabs = new[] { pre };
            model.nightTrapsCount = 2;
        });
        int alarms = 0;
        DayNightController.instance.OnNightAlarm += () => alarms++;
        // A short day and night (the alarm comes 3 s before nightfall), ended before the battery runs out.
        Profile.difficulty.dayDuration = 6f;
        Profile.difficulty.nightDuration = 4f;
        // The checks fall at cumulative times of 3.2, 4.2, 6.7, 7.7, 10.7 and 14.9 s. The two
        // traps already exist but stay hidden until the night alarm has fired.
        Engine.Run(3.2f);
        Assert.Equal(0, alarms);
        Assert.Equal(2, Field.instance.traps.Count);
        Assert.All(Field.instance.traps, t => Assert.False(t.gameObject.activeSelf));
        Engine.Run(1f);
        Assert.Equal(1, alarms);
        Engine.Run(2.5f);
        foreach (TubeTrap t in Field.instance.traps)
        {
            Assert.True(t.gameObject.activeSelf && t.tubeCollider.enabled && t.tubeAnimator.GetBool("Show"));
            // A raised trap sits on a node off the train's path, and the field refuses moves onto
            // it.
            Assert.Null(Train.instance.path.GetPointDescription(t.mapNode));
            Assert.False(Field.instance.CanMoveToNode(t.mapNode));
        }
        Assert.NotEqual(Field.instance.traps[0].mapNode, Field.instance.traps[1].mapNode);
        Engine.Run(1f);
        Light sun = DayNightController.instance.sunLight, headlight = Train.instance.firstItem.model.lights[0];
        Assert.True(sun.intensity == 0f && headlight.gameObject.activeSelf && headlight.intensity == 2f);
        Engine.Run(3f);
        // At daybreak the tube is lowered first, while its object is still active. By 14.9 s it is
        // hidden with its collider off, and the second day's alarm has fired.
        Assert.All(Field.instance.traps, t => Assert.False(((TubeTrap)t).tubeAnimator.GetBool("Show")));
        Engine.Run(4.2f);
        Assert.All(Field.instance.traps, t => Assert.False(t.gameObject.activeSelf || ((TubeTrap)t).tubeCollider.enabled));
        Assert.True(sun.intensity == 1f && headlight.intensity == 0f && !headlight.gameObject.activeSelf);
        Assert.Equal(2, alarms);
    }

    [Fact]
    public void HouseLightsTakeTurnsUnlessStatic()
    {
        Func<HouseLightState, HouseLight> house = s =>
        {
            GameObject go = new GameObject("House");
            // The object is inactive while fields are set, so the component's Awake waits until
            // activation sees them.
            go.SetActive(false);
            HouseLight h = go.AddComponent<HouseLight>();
            h.shadeObjects = new[] { Add<Transform>(go, "Shade").gameObject };
            h.lightObjects = new[] { Add<Transform>(go, "Light").gameObject };
            h.initState = s;
            // Fixed periods of 2 s on and 3 s off make the timings exact: at 2.1 s the cycling
            // house is dark, and by 5.1 s it is lit again. The StaticOn house stays lit
            // throughout.
            h.minOnPeriod = h.maxOnPeriod = 2f;
            h.minOffPeriod = h.maxOffPeriod = 3f;
            go.SetActive(true);
            return h;
        };
        HouseLight on = house(HouseLightState.On), still = house(HouseLightState.StaticOn);
        Func<HouseLight, bool> lit = h => h.lightObjects[0].activeSelf && !h.shadeObjects[0].activeSelf;
        Engine.Step();
        Assert.True(lit(on) && lit(still));
        Engine.Run(2.1f);
        Assert.True(!lit(on) && on.shadeObjects[0].activeSelf && lit(still));
        Engine.Run(3f);
        Assert.True(lit(on) && lit(still));
    }

    [Fact]
    public void TramFollowsATurnAndWaitsAtAStop()
    {
        Tramway tram = new GameObject("Tram").AddComponent<Tramway>();
        tram.direction = Direction.North;
        tram.transform.position = new Vector3(-2f, 0f, -3f);
        TramwayTurn turn = new GameObject("Turn").AddComponent<TramwayTurn>();
        turn.direction = RotateDirection.Right;
        TramwayStop stop = new GameObject("Stop").AddComponent<TramwayStop>();
        stop.time = 2f;
        foreach (Component c in new Component[] { turn, stop })
        {
            // Each trigger gets its component type name as tag and a trigger collider.
            c.tag = c.GetType().Name;
            c.gameObject.AddComponent<Collider>().isTrigger = true;
        }
        Engine.Step();
        // The trigger is sent directly. A right turn from North must leave the tram heading East
        // on z = 2, yawed 90 degrees, and past x = 1 within 4 s.
        tram.SendMessage("OnTriggerEnter", turn.GetComponent<Collider>());
        Engine.Run(4f);
        Vector3 pos = tram.transform.position;
        Assert.Equal(Direction.East, tram.direction);
        Assert.Equal(2f, pos.z, 3);
        Assert.True(pos.x > 1f);
        Assert.Equal(90f, tram.transform.eulerAngles.y, 2);
        tram.SendMessage("OnTriggerEnter", stop.GetComponent<Collider>());
        // The stop lasts 2 s. The tram is still at 1.3 s and 1.8 s after entering, and has moved
        // on by 2.3 s.
        Engine.Run(1.3f);
        pos = tram.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(pos, tram.transform.position);
        Engine.Run(0.5f);
        Assert.True(tram.transform.position.x > pos.x);
    }

    [Fact]
    public void ASwipeReleasedUnderAWindowLeavesTheNextSwipeItsOwnPress()
    {
        Profile.controlType = ControlType.Swipe;
        LevelScene.Parts p = LevelScene.Build(extra: root =>
        {
            ControlsManager cm = Add<ControlsManager>(root, "Controls");
            cm.swipeControl = Add<SwipeControl>(cm.gameObject, "Swipe").gameObject;
        });
        for (int i = 0; i < 600 && Train.instance.speed == 0; i++) Engine.Step();
        SwipeControl swipe = p.Get<SwipeControl>();
        // The press lands 8 units behind the locomotive, and the release comes while the help
        // dialog is shown.
        swipe.OnPointerDown(Touch(true, Near(new Vector3(0, 0, -8))));
        Prefab("UI/Windows/HelpDialog").AddComponent<Window>();
        Window help = WindowsManager.ShowWindow(WindowType.HelpDialog, true);
        swipe.OnPointerUp(Touch(false, Near(Vector3.zero)));
        help.Close();
        Engine.Run(1f);
        Assert.False(WindowsManager.shown);
        // The second swipe goes left from the locomotive, and West means the turn came from this
        // new press.
        Turn(Direction.West, () => { swipe.OnPointerDown(Touch(true, Near(Vector3.zero))); swipe.OnPointerUp(Touch(false, Near(new Vector3(-3, 0, 0.5f)))); });
    }
}
