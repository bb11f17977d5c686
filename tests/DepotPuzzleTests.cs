/*
 * Drives three player flows through built prefabs and the game engine. The first is the depot
 * carousel that lists, sells and selects locomotives. The second is the effect of the selected
 * locomotive's skills on a running level. The third runs from unlocking a puzzle to dragging its
 * pieces into place and earning its locomotive. Each test wires its prefabs before calling Start,
 * then calls click handlers directly and runs the engine for set times. Level rebuilds a level for
 * a given locomotive, Pick feeds chosen wagon kinds to the train, and Drag performs one mouse drag
 * on a puzzle piece.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class DepotPuzzleTests : ScreenTest
{
    [Fact]
    public void DepotListsTheLocomotivesSellsOneForScoreAndSelectsIt()
    {
        GameObject depot = Prefab("UI/Depot/Depot");
        depot.AddComponent<EventSystem>();
        DepotCarousel prefab = Part<DepotCarousel>(depot);
        DepotCarouselItem source = Fill(prefab.sourceItemObject.AddComponent<DepotCarouselItem>());
        Fill(source.skills.sourceItemObject.AddComponent<DepotCarouselSkill>());
        Store();
        Start();
        ScenesManager.ShowScene(SceneType.Depot);
        Engine.Run(3f);

        DepotCarousel carousel = DepotCarousel.instance;
        // There are seven locomotives. The card at index 3 is locomotive 4, with a match-coin
        // bonus of 5 and a speed factor of 1.2, the values the skills test later checks in play.
        Assert.Equal(7, carousel.items.Count);
        Assert.Equal(Strings.Get("Locomotive4_Title"), carousel.items[3].title.text);
        Assert.Equal(new[] { string.Format(Strings.Get("LocomotiveSkill_MatchCoins"), 5f), string.Format(Strings.Get("LocomotiveSkill_Speed"), 1.2f) },
            carousel.items[3].skills.items.Select(s => s.value.text));
        Assert.Equal(LocomotiveState.Unlocked, carousel.items[0].profile.state);
        DepotTrainPanel panel = carousel.trainPanel;

        // For the card at index 4 the panel shows the by-puzzle text naming the easy difficulty
        // and episode 1, and buying it leaves it locked even with 6000 points.
        carousel.SelectItem(4);
        Assert.Equal(string.Format(Strings.Get("Depot_ByPuzzleDescription"), Strings.Get("DifficultyEasy_Title"), Strings.Get("Episode1_Title")), panel.byPuzzleDescription.text);
        Profile.score = 6000;
        panel.OnBuyButtonClick();
        Assert.Equal(LocomotiveState.Locked, panel.profile.state);

        // The card at index 1 costs 5000. Buying it from 6000 leaves 1000, unlocks it and shows
        // its buying effect, and selecting it makes locomotive 2 the selected one.
        carousel.SelectItem(1);
        Assert.Equal("5000", panel.buyButtonCost.text);
        panel.OnBuyButtonClick();
        Assert.Equal(LocomotiveState.Unlocked, panel.profile.state);
        Assert.Equal(1000, Profile.score);
        Assert.True(carousel.items[1].buyingEffect.activeSelf);
        panel.OnSelectButtonClick();
        Assert.Equal(2, Profile.selectedLocomotiveId);

        // With 1000 points left, buying the card at index 2 opens the store dialog and the
        // locomotive stays locked.
        carousel.SelectItem(2);
        panel.OnBuyButtonClick();
        Assert.True(WindowsManager.IsWindowOpened(WindowType.StoreDialog));
        Assert.Equal(LocomotiveState.Locked, panel.profile.state);
    }

    /// <summary>
    /// Starts from a reset engine, selects the locomotive, then builds the level and runs it for
    /// 3.5 seconds before returning its train.
    /// </summary>
    static Train Level(int locomotiveId)
    {
        Engine.Reset();
        Profile.selectedLocomotiveId = locomotiveId;
        LevelScene.Build();
        Engine.Run(3.5f);
        return Train.instance;
    }

    /// <summary>
    /// Each pick takes the first active drop on the field, forces its kind and reports a locomotive
    /// hit on it, then runs the engine for gap seconds; a gap of 0 lets no engine time pass between
    /// hits.
    /// </summary>
    static void Pick(float gap, params TrainKind[] kinds)
    {
        foreach (TrainKind kind in kinds)
        {
            TrainDrop drop = Field.instance.trainDrops.First(d => d.model.isActive);
            drop.model.kind = kind;
            LevelScene.Hit(LevelScene.Loco, drop.model);
            Engine.Run(gap);
        }
    }

    [Fact]
    public void SelectedLocomotiveSkillsChangeTheTrain()
    {
        // The start speed is read before any level is built, as the base for the speed factors
        // asserted below.
        float start = Profile.difficulty.startSpeed;
        const TrainKind W1 = TrainKind.Wagon1, W2 = TrainKind.Wagon2;
        // Locomotive 3 is the baseline: one Wagon1 pick scores 2.
        Level(3);
        Pick(0.4f, W1);
        Assert.Equal(2, Game.instance.score);

        // Locomotive 4 runs at 1.2 times the start speed, and three picks must give 3 + 3 * 5 =
        // 18.
        Assert.Equal(start * 1.2f, Level(4).minSpeed, 4);
        Pick(0.4f, W1, W1, W1);
        Assert.Equal(3 + 3 * 5, Game.instance.score);

        // Locomotive 6 runs at 1.1 times the start speed, and two picks must give 2 + 2 * 3 = 8.
        Assert.Equal(start * 1.1f, Level(6).minSpeed, 4);
        Pick(0.4f, W1, W1);
        Assert.Equal(2 + 2 * 3, Game.instance.score);

        Train train = Level(7);
        float battery = train.battery;
        Engine.Run(1f);
        // Over one second the battery of locomotive 7 must fall by batteryDec * speed / 1.25,
        // which is 20 percent less than batteryDec * speed. The private keysDelay field on Field,
        // read through reflection, must be 30.
        Assert.Equal(Profile.difficulty.batteryDec * train.speed / 1.25f, battery - train.battery, 4);
        Assert.Equal(30f, typeof(Field).GetField("keysDelay", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Field.instance));

        // For locomotive 5, seven alternating Wagon1 and Wagon2 picks 0.4 s apart, then two with
        // no time between, then 1.5 s of play must leave 2 wagons on the train and a score of 9 +
        // 9 = 18.
        train = Level(5);
        Pick(0.4f, W1, W2, W1, W2, W1, W2, W1);
        Pick(0f, W2, W1);
        Engine.Run(1.5f);
        Assert.Equal(2, train.items.Count);
        Assert.Equal(9 + 9, Game.instance.score);
    }

    /// <summary>
    /// Points the mouse at the piece's local position projected through the puzzle camera and sends
    /// OnMouseDown. It then moves the mouse to the target, lets one engine step pass so the piece
    /// can follow, and drops the piece with OnMouseUp.
    /// </summary>
    static void Drag(PuzzleGameItem piece, Vector3 to)
    {
        Camera cam = PuzzleGame.instance.puzzleCamera;
        Input.mousePosition = cam.WorldToScreenPoint(piece.transform.localPosition);
        piece.SendMessage("OnMouseDown");
        Input.mousePosition = cam.WorldToScreenPoint(to);
        Engine.Step();
        piece.SendMessage("OnMouseUp");
    }

    [Fact]
    public void PuzzlePiecesAreBoughtDraggedIntoPlaceAndTheCompletedPuzzleAwardsItsLocomotive()
    {
        BuildMenu();
        PuzzlesWindow window = Window<PuzzlesWindow>("UI/Windows/PuzzlesWindow");
        Fill(window.episodeItem.AddComponent<PuzzlesEpisodeItem>());
        Fill(window.puzzleItem.AddComponent<PuzzleItem>()).gameObject.AddComponent<ButtonScaler>();
        Hint<UnlockPuzzleHint>();
        Hint<LocomotiveByPuzzleHint>();
        Hint<LocomotiveOpenedHint>();
        GameObject scene = Prefab("UI/Puzzle/Puzzle");
        scene.AddComponent<EventSystem>();
        Fill(scene.AddComponent<Puzzle>());
        PuzzleGame game = Part<PuzzleGame>(scene);
        game.puzzleCamera.orthographic = true;
        PuzzleGameItem piece = Fill(game.itemObject.AddComponent<PuzzleGameItem>());
        piece.gameObject.AddComponent<BoxCollider2D>();
        piece.image.AddComponent<MeshRenderer>();
        piece.image.AddComponent<MeshFilter>();
        piece.shadow.AddComponent<MeshFilter>();
        piece.frameParts = Enumerable.Range(0, 4).Select(k => Add<SpriteRenderer>(piece.frame, "Part" + k)).ToArray();
        piece.frameSprites = new Sprite[3];
        Start();

        WindowsManager.ShowWindow(WindowType.PuzzlesWindow);
        Engine.Run(1f);
        PuzzleItem[] items = Opened<PuzzlesWindow>(WindowType.PuzzlesWindow).GetComponentsInChildren<PuzzleItem>();
        // The window lists one item per profile puzzle, in the same order, and the first item
        // starts at 0 of 12 pieces.
        Assert.Equal(Profile.puzzles.Select(pz => pz.info.id), items.Select(it => it.profile.info.id));
        Assert.Equal("0/12", items[0].countLabel.text);
        Assert.Equal(Strings.Get("DifficultyEasy_Title"), items[0].difficultyLabel.text);

        // Clicking a locked puzzle opens the unlock hint, whose message names the easy tier and
        // Settings.dropPuzzleScore.
        items[0].OnButtonClick();
        Engine.Run(1f);
        UnlockPuzzleHint unlock = (UnlockPuzzleHint)Opened<HintDialog>(WindowType.HintDialog).content;
        Assert.Equal(string.Format(Strings.Get("UnlockPuzzleHint_Message"), Strings.Get("UnlockPuzzleHint_Easy"), Settings.dropPuzzleScore), unlock.message.text);
        // Unlocking from 3600 leaves 3300, so the unlock costs 300; it reveals the first piece
        // (1/12) and closes the hint dialog.
        Profile.score = 3600;
        unlock.OnBuyButtonClick();
        Engine.Run(1f);
        Assert.Equal(3300, Profile.score);
        Assert.Equal(PuzzleState.Unlocked, items[0].profile.state);
        Assert.Equal("1/12", items[0].countLabel.text);
        Assert.False(WindowsManager.IsWindowOpened(WindowType.HintDialog));

        // Clicking the now unlocked puzzle switches to the puzzle scene, and after 3 s the start
        // hint names locomotive 5.
        items[0].OnButtonClick();
        Assert.Equal(SceneType.Puzzle, ScenesManager.currentScene);
        Engine.Run(3f);
        LocomotiveByPuzzleHint start = (LocomotiveByPuzzleHint)Opened<HintDialog>(WindowType.HintDialog).content;
        Assert.Equal(string.Format(Strings.Get("LocomotiveByPuzzleHint_Title"), Strings.Get("Locomotive5_Title")), start.title.text);
        start.dialog.Close();
        Puzzle puzzle = Object.FindObjectOfType<Puzzle>();
        // Eleven piece purchases take the score from 3300 to 0, which brings the shown pieces to 1
        // + 11 = 12.
        for (int k = 0; k < 11; k++) puzzle.OnBuyButtonClick();
        Assert.Equal(0, Profile.score);
        Engine.Run(1f);

        // A piece dropped away from its cell stays loose and on top of the others.
        PuzzleGameItem loose = PuzzleGame.instance.items[0];
        Drag(loose, loose.placedPosition + new Vector3(3f, 0f, 0f));
        Assert.All(PuzzleGame.instance.items, o => Assert.True(o == loose || o.transform.localPosition.z > loose.transform.localPosition.z));
        // Dropping each piece on its placed position completes the puzzle and unlocks locomotive 5
        // with no engine time passing. After 2 s the camera size must be 5.4 and the opened hint
        // must name the locomotive.
        foreach (PuzzleGameItem p in PuzzleGame.instance.items) Drag(p, p.placedPosition);
        Assert.True(Profile.currentPuzzle.isCompleted);
        Assert.Equal(LocomotiveState.Unlocked, Profile.GetLocomotiveById(5).state);
        Engine.Run(2f);
        Assert.Equal(5.4f, PuzzleGame.instance.puzzleCamera.orthographicSize, 3);
        LocomotiveOpenedHint opened = (LocomotiveOpenedHint)Opened<HintDialog>(WindowType.HintDialog).content;
        Assert.Equal(string.Format(Strings.Get("LocomotiveOpenedHint_Title"), Strings.Get("Locomotive5_Title")), opened.title.text);

        // Shuffling after completion keeps all 12 pieces shown, and the hint's show button sets
        // the depot's start locomotive to 5 and switches to the depot.
        PuzzleGame.instance.Shuffle();
        Assert.Equal(12, Profile.currentPuzzle.shownItemsCount);
        opened.OnShowButtonClick();
        Assert.Equal(5, DepotCarousel.startLocomotiveId);
        Assert.Equal(SceneType.Depot, ScenesManager.currentScene);
    }
}
