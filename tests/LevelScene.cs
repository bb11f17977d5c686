// The Level scene, shared by the level tests: the managers of the first scene, the "UI/Level/Level" prefab (level
// content, Game, Field, Train, day and night, cameras, HUD) and the prefabs the code loads, opened through ScenesManager.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Assembles the whole Level scene out of plain GameObjects, registers its root and each train,
/// wagon and bonus prefab with Engine as assets, then switches scenes and steps frames until the
/// level has started. Build works in a fixed order: profile hints, then prefabs, then the caller's
/// extra hook, then the scene switch, so every asset is registered before ScenesManager opens the
/// scene. Opened, also usable after an in-game level change, finds the running scene through
/// Game.instance and gathers the parts tests drive into a Parts object. Hit and Loco let tests fake
/// trigger contacts with the locomotive.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Handles to the parts of the running scene; Opened fills every field by searching under the
    /// running Game's parent.
    /// </summary>
    public class Parts
    {
        public GameObject root;
        public Level level;
        public FieldModel model;
        public Gate[] gates;
        public TrainParamsIndicator trainParams;
        public ScoreLabelsManager scoreLabels;
        public MessagesManager messages;
        public OffscreenIndicatorsManager offscreen;
        public StartCountdown countdown;

        /// <summary>
        /// Searches root and all its descendants, inactive ones included, and returns the first
        /// match in hierarchy order; with no match the [0] index throws IndexOutOfRangeException.
        /// </summary>
        public T Get<T>() where T : Component { return root.GetComponentsInChildren<T>(true)[0]; }
    }

    /// <summary>Builds and opens the Level scene. Field nodes run -(size-1)/2..(size-1)/2 (use odd sizes); gates 1
    /// and 3 sit off the west edge (entry East, rows 0 and 1), gate 2 off the east edge (entry West). `extra` may add
    /// to the prefab root (Tutorial, ControlsManager, traps on the FieldModel...) before it is opened. Returns after Game.Start (train, field and
    /// cameras initialised); first-time level dialogs are marked seen (but unseenHint), the tutorial too unless tutorialDone is false.</summary>
    public static Parts Build(int width = 9, int height = 9, bool tutorialDone = true, Action<GameObject> extra = null, string unseenHint = null)
    {
        // Marks each level dialog as already seen so none opens during the start; passing, say,
        // unseenHint "Key" leaves only that one unmarked.
        foreach (string hint in new[] { "SettingsHintDialog", "TrainViewHintDialog", "Battery", "SpeedDown", "Refresh", "Key", "Puzzle", "WagonMatch" })
            if (hint != unseenHint) Profile.SetHintShown(hint);
        if (tutorialDone) Profile.SetHintShown(HintType.RulesHint.ToString());

        // One locomotive and one trailer prefab, built once under Level/Train and Level/Trailer,
        // serve all seven train ids: the loop maps Game/Train/Train1..Train7 and their Trailer
        // paths to these same two objects.
        GameObject loco = Item(TrainKind.Train, "Train", false), trailer = Item(TrainKind.Trailer, "Trailer", false);
        for (int id = 1; id <= 7; id++)
        {
            Engine.SetAsset("Game/Train/Train" + id, loco);
            Engine.SetAsset("Game/Train/Train" + id + "Trailer", trailer);
        }
        // Wagon kinds are reached as TrainKind.Wagon1 + k, so k = 0..3 gives Wagon1..Wagon4
        // provided those enum members are consecutive; each gets a Game/Train/<kind> wagon prefab
        // and a separate Level/<kind>Drop prefab, stored in wagonDrops at the same index.
        GameObject[] wagonDrops = new GameObject[4];
        for (int k = 0; k < 4; k++)
        {
            TrainKind kind = TrainKind.Wagon1 + k;
            Engine.SetAsset("Game/Train/" + kind, Item(kind, "Wagon", false));
            wagonDrops[k] = Item(kind, "TrainDrop", true);
        }
        // BonusKind values 0..12 are cast in order, so bonusDrops[k] is the drop for (BonusKind)k;
        // the count of 13 matches offscreen.bonusIcons below.
        GameObject[] bonusDrops = new GameObject[13];
        for (int k = 0; k < 13; k++) bonusDrops[k] = BonusPrefab((BonusKind)k);

        GameObject root = Asset("UI/Level/Level");
        Level level = root.AddComponent<Level>();
        FieldModel model = Obj(root, "Scene").AddComponent<FieldModel>();
        model.width = width;
        model.height = height;
        model.items = new FieldItem[0];
        model.trapPrefabs = new GameObject[0];
        // off is zero on an axis of odd size, since (size + 1) % 2 is 0, and -0.5 on an even one.
        // For width 9: -(9 - 1) / 2 - 1 = -5 for the west gates and (9 - 1) / 2 + 1 = 5 for the
        // east one, one step outside nodes -4..4; gate 3 shares gate 1's x but sits on row z = 1.
        Vector3 off = new Vector3(-((width + 1) % 2) * 0.5f, 0f, -((height + 1) % 2) * 0.5f);
        model.gates = new[]
        {
            MakeGate(model.gameObject, 1, Direction.East, new Vector3(-(width - 1) / 2 - 1, 0, 0) + off),
            MakeGate(model.gameObject, 2, Direction.West, new Vector3((width - 1) / 2 + 1, 0, 0) + off),
            MakeGate(model.gameObject, 3, Direction.East, new Vector3(-(width - 1) / 2 - 1, 0, 1) + off)
        };
        // Game, Field and Train are direct children of the root; Opened relies on this, taking
        // Game's parent as the scene root.
        Game game = Add<Game>(root, "Game");
        game.field = Add<Field>(root, "Field");
        game.field.dropsContainer = Obj(game.field.gameObject, "Drops");
        game.field.trainPosition = Obj(game.field.gameObject, "TrainPosition");
        game.field.trainPosition.SetActive(false);
        game.field.trainDropPrefabs = wagonDrops;
        game.field.bonusDropPrefabs = bonusDrops;
        game.train = Add<Train>(root, "Train");
        level.game = game;
        // The day and night controller gets its own Light child as the sun.
        Add<DayNightController>(root, "DayNight").sunLight = Add<Light>(root, "Sun");
        CamerasManager cams = Add<CamerasManager>(root, "Cameras");
        cams.gameCamera = Cam<GameCamera>(cams.gameObject, "GameCamera");
        cams.trainCamera = Cam<TrainCamera>(cams.gameObject, "TrainCamera");
        cams.zoomCamera = Cam<ZoomCamera>(cams.gameObject, "ZoomCamera");

        GameObject hud = Obj(root, "HUD");
        StartCountdown countdown = Add<StartCountdown>(hud, "Countdown");
        countdown.numLabel = Add<Text>(countdown.gameObject, "Num");
        countdown.goLabel = Add<Text>(countdown.gameObject, "Go");
        // The train parameters panel: an arrow ranging from minAngle 90 to maxAngle -90, a battery
        // slider with fill and icon, and one indicator with a Count label per wagon kind.
        TrainParamsIndicator pars = Add<TrainParamsIndicator>(hud, "TrainParams");
        pars.arrow = Obj(pars.gameObject, "Arrow").transform;
        pars.minAngle = 90f;
        pars.maxAngle = -90f;
        pars.batterySlider = Add<Slider>(pars.gameObject, "Battery");
        pars.batterySliderFill = Add<Image>(pars.gameObject, "Fill");
        pars.batteryIcon = Add<Image>(pars.gameObject, "Icon");
        pars.wagonIndicators = new TrainWagonIndicator[4];
        for (int k = 0; k < 4; k++)
        {
            pars.wagonIndicators[k] = Add<TrainWagonIndicator>(pars.gameObject, "Wagon" + (k + 1));
            pars.wagonIndicators[k].count = Add<Text>(pars.wagonIndicators[k].gameObject, "Count");
        }
        ScoreLabelsManager labels = Add<ScoreLabelsManager>(hud, "ScoreLabels");
        labels.scoreIcon = Add<Image>(labels.gameObject, "ScoreIcon");
        labels.scoreLabel = Add<Text>(labels.gameObject, "ScoreLabel");
        // Templates are created inactive and handed to the managers through their *Object fields;
        // while inactive, their components get no Awake or Start in place.
        labels.coinObject = Template<ScoreCoin>(labels.gameObject, "Coin").gameObject;
        labels.coinObject.AddComponent<Image>();
        ScoreLabel label = Template<ScoreLabel>(labels.gameObject, "Label");
        label.value = Add<Text>(label.gameObject, "Value");
        labels.labelObject = label.gameObject;
        MessagesManager messages = Add<MessagesManager>(hud, "Messages");
        messages.bonusMessageObject = MessageTemplate(messages.gameObject, "BonusMessage");
        messages.scoreMessageObject = MessageTemplate(messages.gameObject, "ScoreMessage");
        messages.fireworkObjects = new GameObject[3];
        for (int k = 0; k < 3; k++) messages.fireworkObjects[k] = Template<Firework>(messages.gameObject, "Firework" + k).gameObject;
        OffscreenIndicatorsManager offscreen = Add<OffscreenIndicatorsManager>(hud, "Offscreen");
        // The offscreen indicator template carries an arrow and an icon, with the Image on the
        // icon object.
        OffscreenIndicator indicator = Template<OffscreenIndicator>(offscreen.gameObject, "Indicator");
        indicator.arrow = Obj(indicator.gameObject, "Arrow").transform;
        indicator.icon = Obj(indicator.gameObject, "Icon").transform;
        indicator.iconImage = indicator.icon.gameObject.AddComponent<Image>();
        offscreen.indicatorObject = indicator.gameObject;
        // Icon arrays are sized to the four wagon kinds and the 13 bonus kinds; their entries stay
        // null.
        offscreen.trainIcons = new Sprite[4];
        offscreen.bonusIcons = new Sprite[13];

        // extra runs after every part exists and before the scene switch, so whatever it adds or
        // changes is in place when the level's components start.
        extra?.Invoke(root);

        // Managers are created only on the first Build in a test; later calls reuse them. The App
        // object from FirstScene.Create is removed with DestroyImmediate, so it is gone at once
        // rather than at the end of the frame.
        if (ScenesManager.instance == null)
        {
            FirstScene.Create();
            UnityEngine.Object.DestroyImmediate(GameObject.Find("App"));
        }
        // ShowScene only begins the switch; Opened steps frames until the level is running.
        ScenesManager.ShowScene(SceneType.Level);
        return Opened();
    }

    /// <summary>Runs frames until a Level scene (the one Build or Game.GoToLevel opened) has started.</summary>
    public static Parts Opened()
    {
        // Steps at most 1200 frames, ending early as soon as Game, Train and the train's first
        // item all exist.
        for (int i = 0; i < 1200 && (Game.instance == null || Train.instance == null || Train.instance.firstItem == null); i++)
            Engine.Step();
        // Throws when the frame limit ran out without a started level, rather than returning
        // half-filled parts.
        if (Game.instance == null || Train.instance.firstItem == null) throw new InvalidOperationException("Level scene did not open");
        // The root is Game's parent, matching the layout Build creates; every other part is found
        // by searching under it.
        Parts p = new Parts { root = Game.instance.transform.parent.gameObject };
        p.level = p.Get<Level>();
        p.model = p.Get<FieldModel>();
        p.gates = p.model.gates;
        p.trainParams = p.Get<TrainParamsIndicator>();
        p.scoreLabels = p.Get<ScoreLabelsManager>();
        p.messages = p.Get<MessagesManager>();
        p.offscreen = p.Get<OffscreenIndicatorsManager>();
        p.countdown = p.Get<StartCountdown>();
        return p;
    }

    /// <summary>A trigger as physics would deliver it: `other`'s collider enters `receiver`.</summary>
    public static void Hit(Component receiver, Component other)
    {
        // SendMessage calls OnTriggerEnter on every script on the receiver's object, passing the
        // Collider found on other.
        receiver.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    /// <summary>The locomotive's model (tag Train), the object that meets drops, walls and gate exits.</summary>
    public static TrainModel Loco { get { return Train.instance.firstItem.model; } }

    /// <summary>
    /// Names the object after the last path segment, so "UI/Level/Level" gives "Level", and
    /// registers it with Engine under the full path.
    /// </summary>
    private static GameObject Asset(string path)
    {
        GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(RectTransform));
        Engine.SetAsset(path, go);
        return go;
    }

    /// <summary>
    /// Every helper object carries a RectTransform; SetParent with false keeps local values, so
    /// later localPosition assignments are relative to the parent.
    /// </summary>
    private static GameObject Obj(GameObject parent, string name, string tag = null)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        return go;
    }

    private static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Obj(parent, name).AddComponent<T>();
    }

    private static T Template<T>(GameObject parent, string name) where T : Component
    {
        T t = Add<T>(parent, name);
        t.gameObject.SetActive(false);
        return t;
    }

    private static GameObject MessageTemplate(GameObject parent, string name)
    {
        Message msg = Template<Message>(parent, name);
        msg.label = Add<Text>(msg.gameObject, "Label");
        return msg.gameObject;
    }

    /// <summary>
    /// The shadow is a sibling of the model, not its child, and is given the model's transform as
    /// target.
    /// </summary>
    private static TrainShadow Shadow(GameObject parent, Transform target)
    {
        TrainShadow shadow = Add<TrainShadow>(parent, "Shadow");
        shadow.gameObject.AddComponent<MeshRenderer>();
        shadow.target = target;
        return shadow;
    }

    /// <summary>
    /// Builds one train piece: a root registered at Level/&lt;kind&gt;, with Drop appended when
    /// drop is true (Wagon2 as a drop gives Level/Wagon2Drop), a tagged Model child holding
    /// TrainModel, and a shadow. Only the non-drop locomotive gets a headlight, at intensity 2.
    /// </summary>
    private static GameObject Item(TrainKind kind, string tag, bool drop)
    {
        GameObject root = Asset("Level/" + kind + (drop ? "Drop" : ""));
        GameObject body = Obj(root, "Model", tag);
        TrainModel model = body.AddComponent<TrainModel>();
        model.kind = kind;
        model.lights = kind == TrainKind.Train && !drop ? new[] { Add<Light>(body, "Headlight") } : new Light[0];
        if (model.lights.Length > 0) model.lights[0].intensity = 2f;
        // The trigger collider and kinematic Rigidbody sit on the Model object, the object Loco
        // returns.
        body.AddComponent<Collider>().isTrigger = true;
        body.AddComponent<Rigidbody>().isKinematic = true;
        model.shadow = Shadow(root, body.transform);
        // A drop gets TrainDrop; a piece of the train gets TrainItem with a MatchEffect child.
        if (drop)
        {
            root.AddComponent<TrainDrop>().model = model;
        }
        else
        {
            TrainItem item = root.AddComponent<TrainItem>();
            item.model = model;
            item.matchEffect = Obj(root, "MatchEffect");
        }
        return root;
    }

    /// <summary>
    /// Unlike Item, a bonus drop carries its trigger collider on the root, next to BonusDrop, not
    /// on the model, and gets no Rigidbody.
    /// </summary>
    private static GameObject BonusPrefab(BonusKind kind)
    {
        GameObject root = Asset("Level/" + kind + "Drop");
        GameObject body = Obj(root, "Model");
        BonusModel model = body.AddComponent<BonusModel>();
        model.kind = kind;
        body.AddComponent<MeshRenderer>();
        model.shadow = Shadow(root, body.transform);
        root.AddComponent<Collider>().isTrigger = true;
        BonusDrop drop = root.AddComponent<BonusDrop>();
        drop.model = model;
        drop.takeEffect = Obj(root, "TakeEffect");
        return root;
    }

    /// <summary>
    /// Hierarchy is holder, then Target, then Camera; the FieldCamera component on the holder is
    /// given Target and Camera as its targetTransform and cameraTransform.
    /// </summary>
    private static T Cam<T>(GameObject parent, string name) where T : FieldCamera
    {
        GameObject go = Obj(parent, name);
        GameObject target = Obj(go, "Target");
        GameObject cam = Obj(target, "Camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        T c = go.AddComponent<T>();
        c.targetTransform = target.transform;
        c.cameraTransform = cam.transform;
        return c;
    }

    /// <summary>
    /// A gate: Enter carries the id, entry direction and position from Build; Exit is tagged
    /// GateExit with a trigger collider; one GatePath with its own Animator; and a road sign with
    /// plate, stand and three labels.
    /// </summary>
    private static Gate MakeGate(GameObject parent, int id, Direction direction, Vector3 enterPosition)
    {
        GameObject go = Obj(parent, "Gate" + id);
        go.AddComponent<Animator>();
        Gate gate = go.AddComponent<Gate>();
        gate.gateEnter = Add<GateEnter>(go, "Enter");
        gate.gateEnter.id = id;
        gate.gateEnter.direction = direction;
        gate.gateEnter.transform.localPosition = enterPosition;
        GameObject exit = Obj(go, "Exit", "GateExit");
        exit.AddComponent<Collider>().isTrigger = true;
        gate.gateExit = exit.AddComponent<GateExit>();
        GameObject path = Obj(go, "Path");
        path.AddComponent<Animator>();
        gate.pathes = new[] { path.AddComponent<GatePath>() };
        RoadSign sign = gate.roadSign = Add<RoadSign>(go, "RoadSign");
        sign.plate = Obj(sign.gameObject, "Plate").transform;
        sign.stand = Obj(sign.gameObject, "Stand");
        sign.title = Add<Text>(sign.gameObject, "Title");
        sign.openLabel = Add<Text>(sign.gameObject, "Open");
        sign.timerLabel = Add<Text>(sign.gameObject, "Timer");
        return gate;
    }
}
