/*
 * Drives the player's train as a chain of items that follow one shared polyline path over the
 * field grid. Init builds the path, the locomotive and the trailer, and wagons occupy items from
 * index 2 onward. Each frame Update drains the battery, turns the path's far end at the head's
 * next node, moves every item by the same distance and trims points the tail has passed. Picked-up
 * wagons go through AddItem, and their show, hide and catch-up events feed MatchItems, which hides
 * runs of one kind and pays for them through AddScore. Static stored fields carry battery, speed,
 * distance and wagon kinds through a gate into the next level's Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class Train : MonoBehaviour
{
    /// <summary>
    /// The single live train, set in Awake and cleared in OnDestroy; TrainItem reads path and speed
    /// through it.
    /// </summary>
    public static Train instance;

    /// <summary>
    /// Static, so these values outlive this instance: StoreParams fills them and the next Init
    /// reads them back when Game.nextLevel is set.
    /// </summary>
    public static float storedBattery;
    public static float storedSpeed;
    public static float storedWay;
    /// <summary>
    /// Only the wagon kinds, taken from items index 2 onward; Init rebuilds the locomotive and
    /// trailer itself.
    /// </summary>
    public static TrainKind[] storedItems;

    [HideInInspector]
    public List<TrainItem> items = new List<TrainItem>();

    [HideInInspector]
    public Path path;

    [HideInInspector]
    public float way;

    private float mSpeed;
    /// <summary>
    /// Assignments through this property are raised to minSpeed, so pickups, removals and the
    /// SpeedDown bonus never take the train below its floor; StopMove, Init and accidents write
    /// mSpeed directly to reach zero.
    /// </summary>
    public float speed {
        get { return mSpeed; }
        set {
            mSpeed = value;
            if (mSpeed < minSpeed) {
                mSpeed = minSpeed;
            }
        }
    }
    /// <summary>
    /// Start speed of the current difficulty scaled by the locomotive's speed skill; set in Init
    /// and OnDifficultyChange.
    /// </summary>
    public float minSpeed { private set; get; }

    [HideInInspector]
    public TrainItem firstItem;

    [HideInInspector]
    public int currentMatchScore;

    private float mBattery = 1.0f;
    /// <summary>
    /// Clamped to 0..1, which is why Update can test for exactly 0 to end the run.
    /// </summary>
    public float battery {
        get { return mBattery; }
        set { 
            mBattery = value;
            mBattery = Mathf.Clamp01(mBattery);
        }
    }

    private float speedFactor;
    private float batteryFactor;
    private int coinsFactor;
    /// <summary>
    /// A value of int.MaxValue means no wagon cap, and MatchItems skips the cap check in that case.
    /// </summary>
    private int maxWagonsCount;
    private int matchCount;
    private int matchCoins;

    /// <summary>
    /// Update skips all movement until Init has set this.
    /// </summary>
    private bool initialized;
    private float startSpeed;

    /// <summary>
    /// Turn requested by RotateTo or Rotate, applied and cleared by the next Update.
    /// </summary>
    private Direction newDirection;

    /// <summary>
    /// Loaded prefabs keyed by kind name, so each kind is loaded from Resources once per train.
    /// </summary>
    private Dictionary <string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public delegate void ScoreEventHandler(Transform target, int value);
    public event ScoreEventHandler OnScoreAdd;

    public delegate void BonusEventHandler(BonusKind kind);
    public event BonusEventHandler OnBonusTaken;

    //-------------------------------------------------------------------------

    private int scoreFactor = 1;

    //-------------------------------------------------------------------------

    void Awake() 
    {
        instance = this;

        // Defaults hold when the selected locomotive has no skill of that kind; each skill found
        // overrides one of them, a later entry of the same kind winning.
        speedFactor = 1.0f;
        batteryFactor = 1.0f;
        coinsFactor = 1;
        maxWagonsCount = int.MaxValue;
        matchCount = 3;
        matchCoins = 3;
        LocomotiveProfile locomotive = Profile.selectedLocomotive;
        for (int k = 0; k < locomotive.info.skills.Count; k++) {
            LocomotiveInfo.SkillInfo skill = locomotive.info.skills[k];
            switch (skill.kind) {
                case LocomotiveSkillKind.Battery:
                    batteryFactor = skill.value;
                    break;
                case LocomotiveSkillKind.Speed:
                    speedFactor = skill.value;
                    break;
                case LocomotiveSkillKind.Coins:
                    // Coins, wagon cap and match values are whole numbers, so the float skill
                    // value is truncated.
                    coinsFactor = (int)skill.value;
                    break;
                case LocomotiveSkillKind.Wagons:
                    maxWagonsCount = (int)skill.value;
                    break;
                case LocomotiveSkillKind.MatchCount:
                    matchCount = (int)skill.value;
                    break;
                case LocomotiveSkillKind.MatchCoins:
                    matchCoins = (int)skill.value;
                    break;
            }
        }

        // Keeps minSpeed in step with difficulty changes; OnDestroy unsubscribes so the event no
        // longer calls into this train once it is destroyed.
        Profile.OnDifficultyChange += OnDifficultyChange;
    }

    //-------------------------------------------------------------------------

    void OnDestroy() 
    {
        Profile.OnDifficultyChange -= OnDifficultyChange;
        instance = null;
    }

    //-------------------------------------------------------------------------

    private void OnDifficultyChange()
    {
        // Only the floor and the start speed change; the current speed is left alone until it next
        // passes through the speed setter.
        minSpeed = Profile.difficulty.startSpeed * speedFactor;
        startSpeed = minSpeed;
    }

    //-------------------------------------------------------------------------

    public void Init()
    {
        // A fresh run starts with a full battery on a straight south-to-north path reaching 2
        // units beyond both field edges; a run entering through a gate rebuilds the train from the
        // stored values.
        if (!Game.nextLevel)
        {
            mBattery = 1.0f;
            // Speed stays at zero until StartMove applies startSpeed.
            mSpeed = 0.0f;
            minSpeed = Profile.difficulty.startSpeed * speedFactor;
            startSpeed = minSpeed;
            way = 0.0f;
            path = new Path();
            path.AddPoint(new Vector2(0, -Field.instance.model.height / 2.0f - 2));
            path.AddPoint(new Vector2(0, Field.instance.model.height / 2.0f + 2));

            // The locomotive becomes items[0] and the trailer items[1], which is why wagon loops
            // elsewhere start at index 2; both are unmanaged, so they add no speed, score or
            // statistics.
            firstItem = AddItem(TrainKind.Train, new Vector2(0, 0), TrainModelShowMode.Normal, false);
            firstItem.isFirstItem = true;
            // Only the locomotive reports accidents to the train, since an accident on it spreads
            // down the chain.
            firstItem.OnAccident += OnFirstItemAccident;

            AddItem(TrainKind.Trailer, new Vector2(0, 0), TrainModelShowMode.Normal, false);                      // Прицеп для конфет
        }
        else
        {
            mBattery = storedBattery;
            mSpeed = 0.0f;
            minSpeed = Profile.difficulty.startSpeed * speedFactor;
            // The stored speed becomes what StartMove resumes with, while minSpeed comes fresh
            // from the difficulty.
            startSpeed = storedSpeed;
            way = storedWay;

            GateEnter gateInfo = Field.instance.model.GetGateEnter(Game.storedGateId);
            // Points this level's exit of the entered gate back to the level and gate the train
            // came from, as recorded by the gate collision in TrainItem.
            gateInfo.gate.gateExit.levelId = Game.storedOldLevelId;
            gateInfo.gate.gateExit.gateEnterId = Game.storedOldGateId;

            gateInfo.PassTrain();
            Vector2 entryPosition = Field.instance.Field2MapPosition(gateInfo.transform.localPosition);
            path = new Path();
            // The path starts behind the gate with room for the whole stored train plus margin.
            // For example, 3 stored wagons give tailOffset = 7, so the tail starts 7 units outside
            // the edge.
            int tailOffset = storedItems.Length + 4;
            // Each direction lays one straight line through the gate, from tailOffset units
            // outside the edge behind the train to 2 units beyond the edge ahead.
            switch (gateInfo.direction) {
                case Direction.North:
                    path.AddPoint(new Vector2(entryPosition.x, -Field.instance.model.height / 2.0f - tailOffset));
                    path.AddPoint(new Vector2(entryPosition.x, Field.instance.model.height / 2.0f + 2));
                    break;
                case Direction.East:
                    path.AddPoint(new Vector2(-Field.instance.model.width / 2.0f - tailOffset, entryPosition.y));
                    path.AddPoint(new Vector2(Field.instance.model.width / 2.0f + 2, entryPosition.y));
                    break;
                case Direction.South:
                    path.AddPoint(new Vector2(entryPosition.x, Field.instance.model.height / 2.0f + tailOffset));
                    path.AddPoint(new Vector2(entryPosition.x, -Field.instance.model.height / 2.0f - 2));
                    break;
                case Direction.West:
                    path.AddPoint(new Vector2(Field.instance.model.width / 2.0f + tailOffset, entryPosition.y));
                    path.AddPoint(new Vector2(-Field.instance.model.width / 2.0f - 2, entryPosition.y));
                    break;
                default:
                    break;
            }

            firstItem = AddItem(TrainKind.Train, entryPosition, TrainModelShowMode.Normal, false);
            firstItem.isFirstItem = true;
            firstItem.OnAccident += OnFirstItemAccident;
            // The head faces the gate direction explicitly; later items take theirs from their
            // path segment in TrainItem.Start.
            firstItem.SetDirection(gateInfo.direction);

            AddItem(TrainKind.Trailer, new Vector2(0, 0), TrainModelShowMode.Normal, false);

            // Stored wagons return in their old order behind the trailer, unmanaged so they
            // neither score nor raise the speed again.
            for (int k = 0; k < storedItems.Length; k++)
            {
                AddItem(storedItems[k], new Vector2(0, 0), TrainModelShowMode.Normal, false);
            }
        }
        initialized = true;
    }

    //-------------------------------------------------------------------------

    public void StoreParams()
    {
        // Snapshot read back by Init when Game.nextLevel is set; items.Count minus 2 leaves out
        // the locomotive and trailer, so the train must hold at least those two.
        storedBattery = Train.instance.battery;
        storedSpeed = Train.instance.speed;
        storedWay = Train.instance.way;
        storedItems = new TrainKind[items.Count - 2];
        for (int k = 2; k < items.Count; k++)
        {
            storedItems[k - 2] = items[k].model.kind;
        }
    }

    //-------------------------------------------------------------------------

    void OnFirstItemAccident(TrainItem item)
    {
        // The level's play time is taken at the moment the head crashes, measured from the game's
        // start time.
        Profile.currentLevel.statistics.time = Time.time - Game.instance.startTime;
    }

    //-------------------------------------------------------------------------

    public void StartMove()
    {
        // Resumes from startSpeed, not from the current speed, and plays a horn sound named after
        // the selected locomotive id.
        mSpeed = startSpeed;
        SoundManager.PlaySoundFX("train" + Profile.selectedLocomotiveId + "_horn");
    }

    //-------------------------------------------------------------------------

    public void StopMove()
    {
        mSpeed = 0.0f;
    }

    //-------------------------------------------------------------------------

    public void RotateTo(Direction newDir)
    {
        // Only records the request; Update applies it at the head's next node and drops it if it
        // is not a right-angle turn.
        newDirection = newDir;
    }

    //-------------------------------------------------------------------------

    public void Rotate(RotateDirection dir)
    {
        // Turns relative to the head's current direction; a step down to 0 wraps to West and a
        // step up to 5 wraps to North.
        int k = (int)firstItem.direction;
        if (dir == RotateDirection.Left) { 
            k--; 
            if (k == 0)
            {
                k = (int)Direction.West;
            }
        } else {
            k++;
            if (k == 5)
            {
                k = (int)Direction.North;
            }
        }
        newDirection = (Direction)k;
    }

    //-------------------------------------------------------------------------

    void Update() 
    {
        // Draws the path lines, shifted 40 units along x and lifted slightly, which shows only in
        // the editor's views.
        for (int k = 1; k < path.points.Count; k++)
        {
            Vector3 p1 = Field.instance.Map2FieldPosition(path.points[k - 1]);
            Vector3 p2 = Field.instance.Map2FieldPosition(path.points[k]);
            p1 += new Vector3(40, 0.02f, 0);
            p2 += new Vector3(40, 0.02f, 0);
            Debug.DrawLine(p1, p2);
        }
        if (!initialized)
        {
            return;
        }
        // In Kids mode a blocked node ahead makes the head's current node the last path point, so
        // the path ends where the head stands.
        if (Profile.difficultyType == DifficultyType.Kids && !Field.instance.CanMoveToNode(firstItem.forwardMapNode))
        {
            path.points[path.points.Count - 1] = firstItem.mapNode;
        }
        // After a crash the train stops and nothing else is updated this frame.
        if (firstItem.isAccident)
        {
            mSpeed = 0.0f;
            return;

        }
        // The drain grows with speed and shrinks with the battery skill: with batteryDec 0.01,
        // speed 2 and batteryFactor 2, each second removes 0.01 of the charge.
        battery -= Profile.difficulty.batteryDec * speed * Time.deltaTime / batteryFactor;
        // The battery setter clamps at 0, so an empty battery compares equal to exactly 0 and
        // crashes the train.
        if (battery == 0.0f)
        {
            firstItem.DoAccident();
            return;
        }
        // A turn requested while the train stands is discarded rather than held until it moves.
        if (mSpeed == 0)
        {
            newDirection = Direction.None;
        }

        // Only right-angle turns are taken, and the corner is placed at the node the head is
        // entering, not at its current position.
        if (firstItem.IsDirectionPerpendicular(newDirection))
        {
            Vector2 node = firstItem.forwardMapNode;
            bool canRotate = true;
            // Kids mode refuses a turn whose first node after the corner cannot be entered.
            if (Profile.difficultyType == DifficultyType.Kids)
            {
                Vector2 testNode = Vector2.zero;
                switch (newDirection)
                {
                    case Direction.North:
                        testNode = new Vector2(node.x, node.y + 1);
                        break;
                    case Direction.East:
                        testNode = new Vector2(node.x + 1, node.y);
                        break;
                    case Direction.South:
                        testNode = new Vector2(node.x, node.y - 1);
                        break;
                    case Direction.West:
                        testNode = new Vector2(node.x - 1, node.y);
                        break;
                }
                if (!Field.instance.CanMoveToNode(testNode))
                {
                    canRotate = false;
                }
            }
            // If the second-to-last point is already this node, the turn was placed here before
            // and is not added twice; otherwise the old far end is replaced by the corner plus a
            // new far end 2 units past the field edge in the new direction.
            if (canRotate && path.points[path.points.Count - 2] != node)
            {
                path.RemovePointAt(path.points.Count - 1);
                path.AddPoint(node);

                switch (newDirection)
                {
                    case Direction.North:
                        path.AddPoint(new Vector2(node.x, Field.instance.model.height / 2.0f + 2));
                        break;
                    case Direction.East:
                        path.AddPoint(new Vector2(Field.instance.model.width / 2.0f + 2, node.y));
                        break;
                    case Direction.South:
                        path.AddPoint(new Vector2(node.x, -Field.instance.model.height / 2.0f - 2));
                        break;
                    case Direction.West:
                        path.AddPoint(new Vector2(-Field.instance.model.width / 2.0f - 2, node.y));
                        break;
                }
            }
        }
        newDirection = Direction.None;

        // All items get the same base distance; each TrainItem scales it by its own catch-up
        // factor.
        float delta = speed * Time.smoothDeltaTime;

        way += delta;

        foreach (TrainItem item in items)
        {
            item.Move(delta);
        }

        TrainItem lastItem = items[items.Count - 1];
        if (lastItem.pointDescription.prevPointIndex > 2)
        {
            // Создаем запас длины пути для дополнительных элементов поезда (фейерверк)
            // Отсекаем пройденную часть пути
            int toRemoveCount = lastItem.pointDescription.prevPointIndex - 2;
            // For example, a tail at prevPointIndex 5 removes the first 3 points, and every item's
            // index drops by 3 so each still refers to the same segment.
            for (int k = 0; k < toRemoveCount; k++)
            {
                path.RemovePointAt(0);
            }
            foreach (TrainItem item in items)
            {
                item.pointDescription.prevPointIndex -= toRemoveCount;
            }
        }
    }

    //-------------------------------------------------------------------------

    private void AddScore(Transform source, int value, bool incSumm = true)
    {
        // value - Сколько очков добавить
        // incSumm - нужно ли добавлять к сумме для фейерверков

        // Нельзя просто имзенить счет, обязательно вызвать AddScore, так как это событие влияет на все остальные события и ачивки
        Game.instance.score += value;
        if (incSumm)
        {
            currentMatchScore += value;
        }
        // maxScore tracks the largest combo sum reached, not the total score.
        Profile.currentLevel.statistics.maxScore = Mathf.Max(Profile.currentLevel.statistics.maxScore, currentMatchScore);
        // Difficulty achievements get the running total and Kids mode has none; locomotive
        // achievements, for ids 1 to 7, get only the points just added.
        switch (Profile.difficultyType)
        {
            case DifficultyType.Easy:
                Profile.ProcessAchievementValue(AchievementType.EasyScore, Game.instance.score);
                break;
            case DifficultyType.Normal:
                Profile.ProcessAchievementValue(AchievementType.NormalScore, Game.instance.score);
                break;
            case DifficultyType.Hard:
                Profile.ProcessAchievementValue(AchievementType.HardScore, Game.instance.score);
                break;
        }
        switch (Profile.selectedLocomotiveId)
        {
            case 1:
                Profile.ProcessAchievementValue(AchievementType.Locomotive1, value);
                break;
            case 2:
                Profile.ProcessAchievementValue(AchievementType.Locomotive2, value);
                break;
            case 3:
                Profile.ProcessAchievementValue(AchievementType.Locomotive3, value);
                break;
            case 4:
                Profile.ProcessAchievementValue(AchievementType.Locomotive4, value);
                break;
            case 5:
                Profile.ProcessAchievementValue(AchievementType.Locomotive5, value);
                break;
            case 6:
                Profile.ProcessAchievementValue(AchievementType.Locomotive6, value);
                break;
            case 7:
                Profile.ProcessAchievementValue(AchievementType.Locomotive7, value);
                break;
        }

        if (OnScoreAdd != null)
        {
            OnScoreAdd(source, value);
        }
    }

    //-------------------------------------------------------------------------

    public TrainItem AddItem(TrainModel model)
    {
        // A picked-up drop pays coinsFactor points at its own position, then joins the tail as a
        // managed wagon with the Add show mode.
        AddScore(model.transform, coinsFactor);
        return AddItem(model.kind, new Vector2(0, 0), TrainModelShowMode.Add, true);
    }

    //-------------------------------------------------------------------------

    private TrainItem AddItem(TrainKind kind, Vector2 mapPos, TrainModelShowMode showMode, bool managed)
    {
        // Locomotive and trailer prefabs depend on the selected locomotive id; every other kind is
        // loaded by its kind name under Game/Train.
        string kindName = kind.ToString();
        GameObject itemPrefab = null;
        if (prefabs.ContainsKey(kindName))
        {
            itemPrefab = prefabs[kindName];
        }
        else
        {
            int locomotiveId = Profile.selectedLocomotiveId;
            if (kind == TrainKind.Train)
            {
                itemPrefab = Resources.Load<GameObject>("Game/Train/Train" + locomotiveId);
            }
            else if (kind == TrainKind.Trailer)
            {
                itemPrefab = Resources.Load<GameObject>("Game/Train/Train" + locomotiveId + "Trailer");
            }
            else
            {
                itemPrefab = Resources.Load<GameObject>("Game/Train/" + kindName);
            }
            prefabs.Add(kindName, itemPrefab);
        }

        GameObject itemObject = Instantiate(itemPrefab);
        itemObject.name = kindName;
        // worldPositionStays false keeps the prefab's local transform under the train, so
        // localPosition is set in field space below.
        itemObject.transform.SetParent(transform, false);

        TrainItem item = itemObject.GetComponent<TrainItem>();

        // The first item sits at mapPos on the first path segment; later items ignore mapPos,
        // start 1 unit behind the current tail along the path and are linked into the
        // prevItem/nextItem chain.
        if (items.Count == 0)
        {
            item.transform.localPosition = Field.instance.Map2FieldPosition(mapPos);
            item.pointDescription = new PathPointDescription(mapPos, 0, path.points[0], path.points[1]);
        }
        else
        {
            TrainItem lastItem = items[items.Count - 1];
            lastItem.nextItem = item;
            item.prevItem = lastItem;
            item.model.showMode = showMode;
            item.pointDescription = path.GetOffsetPointDescription(lastItem.pointDescription, -1.0f);
            item.transform.localPosition = Field.instance.Map2FieldPosition(item.pointDescription.point);
        }

        // Show completion runs matching, hide completion removes the item, and catch-up completion
        // runs matching again.
        item.OnShowComplete += ItemShowComplete;
        item.OnHideComplete += ItemHideComplete;
        item.OnAccelerateComplete += ItemAccelerateComplete;

        items.Add(item);

        // Managed adds are pickups during play: each raises speed by speedInc and updates
        // statistics and achievements.
        if (managed)
        {
            speed += Profile.difficulty.speedInc;
            Profile.currentLevel.statistics.maxSpeed = Mathf.Max(Profile.currentLevel.statistics.maxSpeed, speed);
            Profile.currentLevel.statistics.wagonsCount += 1;
            // trainLength counts the locomotive and trailer too.
            Profile.currentLevel.statistics.trainLength = Mathf.Max(Profile.currentLevel.statistics.trainLength, items.Count);
            switch (kind)
            {
                case TrainKind.Wagon1:
                    Profile.ProcessAchievementValue(AchievementType.YellowWagon, 1);
                    break;
                case TrainKind.Wagon2:
                    Profile.ProcessAchievementValue(AchievementType.RedWagon, 1);
                    break;
                case TrainKind.Wagon3:
                    Profile.ProcessAchievementValue(AchievementType.GreenWagon, 1);
                    break;
                case TrainKind.Wagon4:
                    Profile.ProcessAchievementValue(AchievementType.BlueWagon, 1);
                    break;
            }
            Profile.ProcessAchievementValue(AchievementType.TrainLength, items.Count);
            Profile.ProcessAchievementValue(AchievementType.TrainSpeed, (int)speed);

            // The new wagon is already in the list; if no wagon is hidden or catching up, the
            // previous combo is over and scoreFactor and currentMatchScore restart.
            bool hasShown = true;
            for (int k = 2; k < items.Count; k++)
            {
                TrainItem wagon = items[k];
                if (wagon.isAccelerate || !wagon.isShown)
                {
                    hasShown = false;
                    break;
                }
            }
            if (hasShown)
            {
                scoreFactor = 1;
                currentMatchScore = 0;
            }
        }

        return item;
    }

    //-------------------------------------------------------------------------

    public void RemoveItem(TrainItem item)
    {
        // Speed drops by speedDec per removed item, held at minSpeed by the setter; handlers are
        // detached before the object is destroyed.
        speed -= Profile.difficulty.speedDec;
        item.OnShowComplete -= ItemShowComplete;
        item.OnHideComplete -= ItemHideComplete;
        item.OnAccelerateComplete -= ItemAccelerateComplete;
        items.Remove(item);
        Destroy(item.gameObject);
    }

    //-------------------------------------------------------------------------

    private void ItemShowComplete(TrainItem item)
    {
        // A wagon finished appearing, so matching runs with afterAddItem true and plays the
        // first-match sound.
        MatchItems(true);
    }

    //-------------------------------------------------------------------------

    private void ItemHideComplete(TrainItem item)
    {
        RemoveItem(item);
    }

    //-------------------------------------------------------------------------

    private void ItemAccelerateComplete(TrainItem item)
    {
        // A wagon closed its gap, which may complete a run that was waiting on it.
        MatchItems();
    }

    //-------------------------------------------------------------------------

    public void MatchItems(bool afterAddItem = false)
    {
        // Если все погашено, то можем ковыряться в блоке

        bool hasShown = items.Count > 2;
        // Matching needs at least one wagon and waits while any wagon is hidden or catching up, so
        // runs are judged only on a settled train.
        if (hasShown)
        {
            TrainItem item;
            for (int k = 2; k < items.Count; k++)
            {
                item = items[k];
                if (item.isAccelerate || !item.isShown)
                {
                    hasShown = false;
                    break;
                }
            }
            if (hasShown)
            {
                // Набираем блок одного цвета
                TrainKind lastKind = TrainKind.Train;
                // lastKind starts as Train so the first wagon opens a run of its own. With
                // matchCount 3 and wagons A, A, B, B, B the count reaches 3 at the fifth wagon and
                // every B wagon is hidden; only the first completed run is acted on per call.
                int countSameKind = 1;
                for (int k = 2; k < items.Count; k++)
                {
                    item = items[k];
                    if (item.model.kind == lastKind)
                    {
                        countSameKind++;
                    }
                    else
                    {
                        lastKind = item.model.kind;
                        countSameKind = 1;
                    }
                    if (countSameKind == matchCount)
                    {
                        HideItems(lastKind, true);
                        // The first-match sound marks a match set off by a wagon finishing its
                        // show, the plain one a match set off by a catch-up.
                        if (afterAddItem)
                        {
                            SoundManager.PlaySoundFX("train_wagon_match_first");
                        }
                        else
                        {
                            SoundManager.PlaySoundFX("train_wagon_match");
                        }
                        break;
                    }
                }
                if (maxWagonsCount < int.MaxValue)
                {
                    // Проверяем на достижение предела длины поезда (например для Леди)                
                    countSameKind = 0;
                    for (int k = 2; k < items.Count; k++)
                    {
                        item = items[k];
                        // Counts wagons whose model reports active, whatever their kind;
                        // countSameKind is reused here for that total.
                        if (item.model.isActive)
                        {
                            countSameKind++;
                        }
                    }
                    // The cap fires once the active count reaches maxWagonsCount (or has passed it
                    // through pick-ups between checks), and each cleared wagon scores 1.
                    if (countSameKind >= maxWagonsCount)
                    {
                        // Максимальное количество вагонов набралось
                        // Скрывем все
                        for (int k = 2; k < items.Count; k++)
                        {
                            item = items[k];
                            if (item.model.isActive)
                            {
                                item.Hide();
                                AddScore(item.transform, 1);
                            }
                        }
                        SoundManager.PlaySoundFX("bonus_wagon_match_take");
                    }
                }
            }
        }
    }

    //-------------------------------------------------------------------------

    public int GetLastWagonsCount()
    {
        // Набираем блок одного цвета
        TrainKind lastKind = TrainKind.Trailer;
        // Walks from the tail toward the head, stops at the trailer and skips hidden wagons;
        // lastKind equal to Trailer marks that no shown wagon was seen yet. For trailer, A, B,
        // hidden C, B it returns 2.
        int countSameKind = 0;
        for (int k = items.Count - 1; k >= 0; k--)
        {
            if (items[k].model.kind == TrainKind.Trailer)
            {
                break;
            }
            if (items[k].isShown)
            {
                if (lastKind == TrainKind.Trailer)
                {
                    lastKind = items[k].model.kind;
                }
                if (lastKind != items[k].model.kind)
                {
                    break;
                }
                countSameKind++;
            }
        }

        return countSameKind;
    }

    //-------------------------------------------------------------------------

    public void HideItems(TrainKind kind, bool byMatch = true)
    {
        TrainItem item;
        // Every wagon of the kind from index 2 on is hidden and scored, not only the run that
        // matched. With matchCoins 3, the first match pays 3 per wagon at scoreFactor 1 and the
        // next one before the combo resets pays 6 per wagon.
        for (int k = 2; k < items.Count; k++)
        {
            item = items[k];
            if (item.model.kind == kind)
            {
                item.Hide();
                AddScore(item.transform, byMatch ? matchCoins * scoreFactor : 0);
            }
        }
        // Bonus hides pay nothing and end the combo.
        if (byMatch)
        {
            scoreFactor++;
        }
        else
        {
            scoreFactor = 1;
        }
    }

    //-------------------------------------------------------------------------
    
    public void TakeBonus(BonusKind kind)
    {
        switch (kind)
        { 
            case BonusKind.Battery:
                // The added charge is clamped to 1 by the battery setter.
                battery += Profile.difficulty.bonusBatteryInc;
                Profile.ProcessAchievementValue(AchievementType.BatteryBonus, 1);
                SoundManager.PlaySoundFX("bonus_battery_take");
                break;
            case BonusKind.SpeedDown:
                // The speed setter keeps the result at or above minSpeed.
                speed -= Profile.difficulty.bonusSpeedDec;
                Profile.ProcessAchievementValue(AchievementType.SpeedDownBonus, 1);
                SoundManager.PlaySoundFX("bonus_speed_down_take");
                break;
            case BonusKind.Refresh:
                foreach (TrainDrop drop in Field.instance.trainDrops)
                {
                    drop.model.Hide();
                }
                Profile.ProcessAchievementValue(AchievementType.RefreshBonus, 1);
                SoundManager.PlaySoundFX("bonus_refresh_take");
                break;
            case BonusKind.Wagon1Match:
                // Wagon match bonuses clear one kind with byMatch false: no points, and
                // scoreFactor goes back to 1.
                HideItems(TrainKind.Wagon1, false);
                SoundManager.PlaySoundFX("bonus_wagon_match_take");
                break;
            case BonusKind.Wagon2Match:
                HideItems(TrainKind.Wagon2, false);
                SoundManager.PlaySoundFX("bonus_wagon_match_take");
                break;
            case BonusKind.Wagon3Match:
                HideItems(TrainKind.Wagon3, false);
                SoundManager.PlaySoundFX("bonus_wagon_match_take");
                break;
            case BonusKind.Wagon4Match:
                HideItems(TrainKind.Wagon4, false);
                SoundManager.PlaySoundFX("bonus_wagon_match_take");
                break;
            case BonusKind.PuzzleEasy:
            case BonusKind.PuzzleNormal:
            case BonusKind.PuzzleHard:
                Profile.currentLevel.statistics.puzzlesCount += 1;
                // Reveals one random hidden piece of this episode's puzzle for the current
                // difficulty if any remains; the count rises even when none is left.
                PuzzleProfile puzzle = Profile.GetPuzzle(Profile.currentLevel.info.episodeId, Profile.difficultyType);
                PuzzleItemProfile item = puzzle.GetRandomHiddenItem();
                if (item != null)
                {
                    item.state = PuzzleItemState.Shown;
                }
                SoundManager.PlaySoundFX("bonus_puzzle_take");
            break;
            case BonusKind.Key:
                Field.instance.model.OpenGates();
                Profile.ProcessAchievementValue(AchievementType.KeyBonus, 1);
                SoundManager.PlaySoundFX("bonus_key_take");
                break;
            case BonusKind.Coin:
            case BonusKind.Candy:
                SoundManager.PlaySoundFX("bonus_coin_take");
                // Coins and candy pay 1 point at the head without adding to currentMatchScore.
                AddScore(firstItem.transform, 1, false);
                break;
        }
        // Raised for every bonus kind, after its effect.
        if (OnBonusTaken != null)
        {
            OnBonusTaken(kind);
        }
    }
}
