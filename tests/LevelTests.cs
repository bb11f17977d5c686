/*
 * Plays levels through their main rules: the countdown and wagon matching, each bonus, battery
 * drain to the accident, gates into the next level, and where bonuses are dropped. Pick and Take
 * feed a wagon drop or a bonus drop into the locomotive through LevelScene.Hit. Texts gathers
 * every message label so a test can check the localized text a pickup shows. Engine.Run advances
 * game time between the steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Recolours the first active wagon drop to the wanted kind before the locomotive runs into it,
    /// so a test controls which wagons join the train; First throws if no drop is active.
    /// </summary>
    static void Pick(TrainKind kind)
    {
        TrainDrop drop = Field.instance.trainDrops.First(d => d.model.isActive);
        drop.model.kind = kind;
        LevelScene.Hit(LevelScene.Loco, drop.model);
    }

    /// <summary>
    /// Creates the bonus prefab indexed by the enum value, so bonusDropPrefabs must follow
    /// BonusKind's order. The drop goes under the drops container before the locomotive hits it.
    /// When a message key is given, the localized key_Message text must appear among the message
    /// labels.
    /// </summary>
    static void Take(LevelScene.Parts p, BonusKind kind, string message = null)
    {
        GameObject drop = Object.Instantiate(Field.instance.bonusDropPrefabs[(int)kind]);
        drop.transform.SetParent(Field.instance.dropsContainer.transform, false);
        LevelScene.Hit(drop.GetComponent<BonusDrop>(), LevelScene.Loco);
        if (message != null) Assert.Contains((string)Strings.Get(message + "_Message"), Texts(p.messages));
    }

    /// <summary>
    /// Joins every child Text with | so one Contains call can search all messages at once.
    /// </summary>
    static string Texts(Component c) { return string.Join("|", c.GetComponentsInChildren<Text>().Select(t => t.text)); }

    [Fact]
    public void CountdownStartsTheTrainThatPicksUpWagonsAndMatchesThreeForScoreWithTheCombo()
    {
        LevelScene.Parts p = LevelScene.Build();
        // The countdown shows 3 at first and the train waits at speed 0. After 3.2 s three wagon
        // drops are out, the go label shows and the train has the difficulty's start speed.
        Engine.Run(0.2f);
        Assert.Equal("3", p.countdown.numLabel.text);
        Assert.Equal(0f, Train.instance.speed);
        Engine.Run(3f);
        Assert.Equal(3, Field.instance.trainDrops.Count);
        Assert.Equal(Strings.Get("StartGame_Label"), p.countdown.goLabel.text);
        Assert.Equal(Profile.difficulty.startSpeed, Train.instance.speed);
        float z = Train.instance.firstItem.transform.localPosition.z;
        Engine.Run(1f);
        Assert.False(p.countdown.gameObject.activeSelf);
        // One second later the locomotive has moved forward along z by startSpeed units, within
        // one decimal place.
        Assert.Equal(z + Profile.difficulty.startSpeed, Train.instance.firstItem.transform.localPosition.z, 1);

        // Score 12 is three picks at 1 point each plus 9 for the match.
        for (int k = 0; k < 3; k++) { Pick(TrainKind.Wagon1); Engine.Run(0.4f); }
        Assert.Equal(3 + 9, Game.instance.score);
        Engine.Run(0.15f);
        // The second triple is picked on consecutive frames shortly after the first match. The
        // total 33 = 3 + 9 + 3 + 18 shows this match scoring twice the first. Both triples leave
        // the train, which ends with two items, and three drops are active again.
        for (int k = 0; k < 3; k++) { Pick(TrainKind.Wagon2); Engine.Step(); }
        Engine.Run(3f);
        Assert.Equal(2, Train.instance.items.Count);
        Assert.Equal(3 + 9 + 3 + 18, Game.instance.score);
        Assert.Equal(3, Field.instance.trainDrops.Count(d => d.model.isActive));
        Assert.Equal("33", p.scoreLabels.scoreLabel.text);
        Assert.Contains((string)Strings.Get("CurrentMatchScore2_Message"), Texts(p.messages));
    }

    [Fact]
    public void EachBonusTakenHasItsEffect()
    {
        LevelScene.Parts p = LevelScene.Build();
        Train train = Train.instance;
        // With the battery at 0.2, the single bonus on the field after 6 s must be a battery.
        train.battery = 0.2f;
        Engine.Run(6f);
        BonusDrop battery = Assert.Single(Field.instance.bonusDrops);
        Assert.Equal(BonusKind.Battery, battery.model.kind);
        float charge = train.battery;
        LevelScene.Hit(battery, LevelScene.Loco);
        // Taking it adds the difficulty's bonusBatteryInc and shows Battery +30%; the drop is gone
        // 3 s later.
        Assert.Equal(charge + Profile.difficulty.bonusBatteryInc, train.battery, 4);
        Assert.Contains("Battery +30%", Texts(p.messages));
        Engine.Run(3f);
        Assert.DoesNotContain(battery, Field.instance.bonusDrops);

        // Slowing down takes 1 off the speed: minSpeed + 3 becomes minSpeed + 2.
        train.speed = train.minSpeed + 3f;
        Take(p, BonusKind.SpeedDown, "SpeedDownBonus");
        Assert.Equal(train.minSpeed + 2f, train.speed, 3);

        // Refresh deactivates every current wagon drop, and within 0.6 s three new, different
        // drops are active.
        TrainDrop[] drops = Field.instance.trainDrops.ToArray();
        Take(p, BonusKind.Refresh, "RefreshBonus");
        Assert.All(drops, d => Assert.False(d.model.isActive));
        Engine.Run(0.6f);
        Assert.Equal(3, Field.instance.trainDrops.Count(d => d.model.isActive && !drops.Contains(d)));

        // With Wagon1 and Wagon2 picked, Wagon1Match removes the Wagon1 and leaves Wagon2 as the
        // only item after the first two, without scoring.
        Pick(TrainKind.Wagon1); Engine.Run(0.4f);
        Pick(TrainKind.Wagon2); Engine.Run(0.4f);
        int score = Game.instance.score;
        Take(p, BonusKind.Wagon1Match, "Wagon1MatchBonus");
        Engine.Run(1f);
        Assert.Equal(TrainKind.Wagon2, train.items.Skip(2).Single().model.kind);
        Assert.Equal(score, Game.instance.score);

        // Coin and candy add 1 point each.
        Take(p, BonusKind.Coin);
        Take(p, BonusKind.Candy);
        Assert.Equal(score + 2, Game.instance.score);

        // The easy puzzle bonus reveals one hidden piece of puzzle 1 and counts a puzzle in the
        // level statistics.
        PuzzleProfile puzzle = Profile.GetPuzzle(1, DifficultyType.Easy);
        int hidden = puzzle.hiddenItemsCount;
        Take(p, BonusKind.PuzzleEasy, "PuzzleBonus");
        Assert.Equal(hidden - 1, puzzle.hiddenItemsCount);
        Assert.Equal(1, Profile.currentLevel.statistics.puzzlesCount);

        Take(p, BonusKind.Key, "KeyBonus");
        Assert.True(p.model.isGatesOpened);
    }

    [Fact]
    public void BatteryDrainsToTheAccidentThatEndsTheRun_TheHudFollows()
    {
        // The score indicator lives outside the level and survives scene loads. It is wired while
        // inactive, starts at its hidden offset and shows the saved total 40.
        GameObject top = new GameObject("ScoreIndicator", typeof(RectTransform));
        top.SetActive(false);
        Object.DontDestroyOnLoad(top);
        ScoreIndicator indicator = top.AddComponent<ScoreIndicator>();
        indicator.panel = top.AddComponent<HideableSidePanel>();
        indicator.panel.hideDelta = new Vector3(0f, 200f, 0f);
        indicator.value = Add<Text>(top, "Value");
        indicator.storeIcon = Add<Image>(top, "Store");
        top.SetActive(true);
        Profile.score = 40;

        LevelScene.Parts p = LevelScene.Build();
        Assert.Equal("40", indicator.value.text);
        Assert.Equal(indicator.panel.hideDelta, top.transform.localPosition);
        // After the countdown there is one off-screen indicator per wagon drop.
        Engine.Run(3.5f);
        Assert.Equal(3, p.offscreen.GetComponentsInChildren<OffscreenIndicator>().Length);
        Pick(TrainKind.Wagon3); Engine.Run(0.4f);
        Pick(TrainKind.Wagon3); Engine.Run(0.4f);
        // Two Wagon3 picks count ×2 on its indicator and score 2 points.
        Assert.Equal("×2", p.trainParams.wagonIndicators[2].count.text);
        Engine.Run(2f);
        Assert.Equal("2", p.scoreLabels.scoreLabel.text);
        Train train = Train.instance;
        // The speed arrow's angle is 450 - 30 × speed wrapped into one turn: at speed 5 that is
        // 300 degrees.
        Assert.Equal((450f - 30f * train.speed) % 360f, p.trainParams.arrow.localEulerAngles.z, 0);
        // The slider eases after the draining battery, a little above it.
        Assert.InRange(p.trainParams.batterySlider.value - train.battery, 0f, 0.01f);

        bool won = false;
        Game.instance.OnWin += () => won = true;
        // Dropping the battery to 0.2 pulls the slider under 0.25 within 3 s, and the battery icon
        // must be hidden in at least one of the next 40 frames.
        train.battery = 0.2f;
        Engine.Run(3f);
        Assert.True(p.trainParams.batterySlider.value < 0.25f);
        Assert.Contains(false, Enumerable.Range(0, 40).Select(i => { Engine.Step(); return p.trainParams.batteryIcon.enabled; }));
        // Near zero the battery runs out within 0.5 s. OnWin fires, every item is in an accident,
        // the train stops and the drops deactivate. ShowWin is pending and bonus drops are no
        // longer scheduled.
        train.battery = 0.002f;
        Engine.Run(0.5f);
        Assert.True(won);
        Assert.All(train.items, item => Assert.True(item.isAccident));
        Assert.Equal(0f, train.speed);
        Assert.All(Field.instance.trainDrops, d => Assert.False(d.model.isActive));
        Assert.True(p.level.IsInvoking("ShowWin"));
        Assert.False(Field.instance.IsInvoking("DropBonus"));
        Assert.True(Profile.currentLevel.statistics.time > 9f);
        // Saving adds the run's 2 points to 40, and the indicator follows with 42.
        Game.instance.SaveResults();
        Assert.Equal("42", indicator.value.text);
    }

    [Fact]
    public void AKeyOpensTheGatesAndDrivingThroughOneCarriesTheRunToTheNextLevel()
    {
        // A 13 by 7 level. A key opens the first gate and shows its path, and the road sign gets
        // the target level's uppercase title, its size and a 20 s timer that counts down.
        LevelScene.Parts p = LevelScene.Build(13, 7);
        Engine.Run(3.5f);
        Pick(TrainKind.Wagon1); Engine.Run(0.4f);
        Pick(TrainKind.Wagon2); Engine.Run(0.4f);
        Take(p, BonusKind.Key, "KeyBonus");
        Gate gate = p.gates[0];
        Assert.True(gate.GetComponent<Animator>().GetBool("Open"));
        Assert.True(gate.pathes[0].GetComponent<Animator>().GetBool("Show"));
        int levelId = gate.gateExit.levelId;
        Assert.NotEqual(1, levelId);
        Assert.Equal(((string)Strings.Get("Level" + levelId + "_Title")).ToUpper() + " " + (string)Strings.Get("Level" + levelId + "_Size"), gate.roadSign.title.text);
        Assert.Equal("20", gate.roadSign.timerLabel.text);
        Engine.Run(1f);
        Assert.Equal("19", gate.roadSign.timerLabel.text);

        // Score, start time, battery, speed and the wagon chain must carry through the gate into
        // the next level.
        float startTime = Game.instance.startTime, battery = Train.instance.battery, speed = Train.instance.speed;
        LevelScene.Hit(LevelScene.Loco, gate.gateExit);
        Engine.Run(2f);
        p = LevelScene.Opened();
        Assert.Equal(levelId, Profile.currentLevelId);
        Assert.Equal(2, Game.instance.score);
        Assert.Equal(startTime, Game.instance.startTime);
        Assert.Equal(battery, Train.instance.battery);
        Assert.Equal(new[] { TrainKind.Train, TrainKind.Trailer, TrainKind.Wagon1, TrainKind.Wagon2 }, Train.instance.items.Select(i => i.model.kind));
        // The new level is entered through an open gate that leads back to level 1, with the
        // locomotive facing the gate's direction. Its path ends 2 units beyond half of 13, at |x|
        // = 8.5.
        GateEnter enter = p.model.GetGateEnter(Game.storedGateId);
        Assert.Equal(1, enter.gate.gateExit.levelId);
        Assert.Equal(enter.direction, Train.instance.firstItem.direction);
        Assert.True(enter.gate.isOpened);
        Assert.Equal(13 / 2f + 2, Mathf.Abs(Train.instance.path.points.Last().x));
        // Speed returns to its value before the gate after 3.5 s, and the entry gate closes within
        // 4 s more.
        Engine.Run(3.5f);
        Assert.Equal(speed, Train.instance.speed);
        Engine.Run(4f);
        Assert.False(enter.gate.isOpened);
    }

    [Theory]
    [InlineData(DifficultyType.Easy, BonusKind.PuzzleEasy)]
    [InlineData(DifficultyType.Kids, BonusKind.Refresh)]
    public void AnOwedPuzzleIsDroppedFirst_KidsModeTakesNone(DifficultyType difficulty, BonusKind expected)
    {
        Profile.difficultyType = difficulty;
        LevelScene.Build();
        Engine.Run(1f);
        // A score at dropPuzzleScore owes a puzzle: in Easy it is the next bonus dropped, while
        // kids mode drops a refresh instead.
        Game.instance.score = Settings.dropPuzzleScore;
        Field.instance.SendMessage("DropBonus");
        Assert.Equal(expected, Assert.Single(Field.instance.bonusDrops).model.kind);
    }

    [Fact]
    public void AFreeNodeIsSoughtUpToTenTimesPastOccupiedOnes()
    {
        // A fixed seed keeps the random node choice repeatable.
        Random.InitState(7);
        LevelScene.Build(15, 15, extra: root =>
        {
            FieldModel model = root.GetComponentsInChildren<FieldModel>(true)[0];
            model.items = Enumerable.Range(0, 60).Select(n =>
            {
                FieldItem item = Add<FieldItem>(model.gameObject, "House" + n);
                // The 60 houses fill the first four columns of the 15 by 15 grid, so n = 16 lands
                // at (-6, 0, -6). Each coin must still find a free node, so all ten drops appear.
                item.transform.localPosition = new Vector3(n / 15 - 7, 0, n % 15 - 7);
                return item;
            }).ToArray();
        });
        Engine.Run(1f);
        for (int k = 0; k < 10; k++) Field.instance.SendMessage("DropCoin");
        Assert.Equal(10, Field.instance.bonusDrops.Count);
    }

    [Fact]
    public void AKeyTakenWhileTheTrainStillPassesItsEntryGateOpensThatGateAndItsCloseShutsIt()
    {
        LevelScene.Parts p = LevelScene.Build();
        Engine.Run(3.5f);
        // The first key opens the exit the train drives through; in the next level the entry gate
        // is still in its Opened state as the train passes.
        Take(p, BonusKind.Key);
        LevelScene.Hit(LevelScene.Loco, p.gates[0].gateExit);
        Engine.Run(2f);
        p = LevelScene.Opened();
        Animator animator = p.model.GetGateEnter(Game.storedGateId).gate.GetComponent<Animator>();
        Assert.True(animator.GetBool("Opened"));
        // A key taken now sets Open on that same gate, and CloseGates clears it.
        Take(p, BonusKind.Key, "KeyBonus");
        Assert.True(animator.GetBool("Open"));
        p.model.CloseGates();
        Assert.False(animator.GetBool("Open"));
    }

    [Fact]
    public void GatesReopenedWithinASecondOfClosingStandOpenWithTheirSignCountingDown()
    {
        LevelScene.Parts p = LevelScene.Build();
        Engine.Run(3.5f);
        // The gate closes 1 s after opening and a second key comes 0.2 s later. After 1.5 s more
        // the gate is open, its sign plate shows at full height and the timer reads 19.
        Take(p, BonusKind.Key);
        Engine.Run(1f);
        p.model.CloseGates();
        Engine.Run(0.2f);
        Take(p, BonusKind.Key);
        Engine.Run(1.5f);
        RoadSign sign = p.gates[0].roadSign;
        Assert.True(p.gates[0].isOpened);
        Assert.True(sign.plate.gameObject.activeSelf);
        Assert.Equal(1f, sign.transform.localScale.y);
        Assert.Equal("19", sign.timerLabel.text);
    }
}
