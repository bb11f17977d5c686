/*
 * Drives the menu screens end to end. Each test registers hand-built prefabs for the screens it
 * needs, launches the first scene through Start, then acts through taps, button handlers and mouse
 * input while stepping the engine, checking profile values, the window stack and the current
 * scene. ScreenTest marks the rules hint seen in its constructor, and prefabs must be registered
 * before Start, since Start creates the first scene that loads them.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Shared by MenuTests and DepotPuzzleTests: prefabs built the way the screens' prefabs hold their parts.
public abstract class ScreenTest : GameTest
{
    /// <summary>
    /// Adds a child named after the type unless name is given, so Part&lt;Carousel&gt;(menu) makes
    /// a child "Carousel", then Fill gives it its serialized parts.
    /// </summary>
    protected static T Part<T>(GameObject parent, string name = null) where T : Component
    {
        return Fill(Add<T>(parent, name ?? typeof(T).Name));
    }

    protected static T Window<T>(string path) where T : Component
    {
        return Fill(Prefab(path).AddComponent<T>());
    }

    /// <summary>
    /// A hint needs two prefabs: the HintDialog frame and its content, registered under
    /// UI/Windows/HintDialog/ plus the content type's name, such as
    /// UI/Windows/HintDialog/UnlockLevelHint.
    /// </summary>
    protected static T Hint<T>() where T : HintDialogContent
    {
        Window<HintDialog>("UI/Windows/HintDialog");
        return Window<T>("UI/Windows/HintDialog/" + typeof(T).Name);
    }

    /// <summary>
    /// Runs after GameTest's constructor, so the mark lands on the profile Profile.Init has just
    /// loaded.
    /// </summary>
    protected ScreenTest() { Profile.SetHintShown(HintType.RulesHint.ToString()); }

    /// <summary>
    /// Creates the first scene and lets three seconds of engine time pass.
    /// </summary>
    protected static void Start()
    {
        FirstScene.Create();
        Engine.Run(3f);
    }

    /// <summary>
    /// Returns the first opened window whose type matches, cast to T.
    /// </summary>
    protected static T Opened<T>(WindowType type) where T : Window
    {
        return (T)WindowsManager.GetOpenedWindows().Find(w => w.type == type);
    }

    /// <summary>
    /// Two episodes of four items; item ids are e * 4 + i + 1, so episode index 1, item 1 is id 6,
    /// the level whose title the first test checks.
    /// </summary>
    protected static Carousel BuildMenu()
    {
        GameObject menu = Prefab("UI/Menu/Menu");
        menu.AddComponent<EventSystem>();
        Menu m = Fill(menu.AddComponent<Menu>());
        // The hand's CanvasGroup is the one whose alpha the tests read.
        m.hand.gameObject.AddComponent<CanvasGroup>();
        Fill(m.hand.gameObject.AddComponent<DemoHand>());
        Carousel carousel = Part<Carousel>(menu);
        carousel.episodes = new CarouselEpisode[2];
        for (int e = 0; e < 2; e++)
        {
            CarouselEpisode ep = Add<CarouselEpisode>(carousel.episodesList.gameObject, "Episode" + (e + 1));
            ep.id = e + 1;
            ep.items = new CarouselItem[4];
            for (int i = 0; i < 4; i++)
            {
                CarouselItem item = Add<CarouselItem>(ep.gameObject, "Item" + i);
                item.id = e * 4 + i + 1;
                item.episode = ep;
                // Fill skips fields that are already set, so item.episode and ep.items keep the
                // values assigned here.
                ep.items[i] = Fill(item);
            }
            carousel.episodes[e] = Fill(ep);
        }
        return carousel;
    }

    protected static void Store()
    {
        Fill(Window<StoreDialog>("UI/Windows/StoreDialog").sourceItemObject.AddComponent<StoreDialogItem>());
    }

    /// <summary>
    /// A tap is a mouse down and up sent to the item's model, followed by one second of engine
    /// time.
    /// </summary>
    protected static void Tap(CarouselItem item)
    {
        item.model.SendMessage("OnMouseDown");
        item.model.SendMessage("OnMouseUp");
        Engine.Run(1f);
    }
}

public class MenuTests : ScreenTest
{
    [Fact]
    public void CarouselShowsTheLevelsALockedOneIsBoughtOrSendsToTheStoreAndTheIdleHandPoints()
    {
        // The menu, the hint and the store are all registered before Start creates the scene.
        BuildMenu();
        Hint<UnlockLevelHint>();
        Store();
        Start();

        Carousel carousel = Carousel.instance;
        Assert.Equal(SceneType.Menu, ScenesManager.currentScene);
        Assert.Equal(Strings.Get("Episode2_MenuTitle"), carousel.episodes[1].title.text);
        Assert.Equal(Strings.Get("Level6_Title"), carousel.episodes[1].items[1].title.text);
        Assert.Equal(1, carousel.currentEpisode.currentItem.profile.info.id);

        // The demo hand is hidden at first, shows after 11 seconds without input, and hides again
        // on a mouse press.
        CanvasGroup hand = GameObject.Find("Menu").GetComponent<Menu>().hand.GetComponent<CanvasGroup>();
        Assert.Equal(0f, hand.alpha);
        Engine.Run(11f);
        Assert.Equal(1f, hand.alpha);
        Input.SetMouse(0, true, Vector3.zero);
        Engine.Run(1f);
        Input.SetMouse(0, false, Vector3.zero);
        Assert.Equal(0f, hand.alpha);

        CarouselItem level2 = carousel.episodes[0].items[1];
        Tap(level2);
        UnlockLevelHint hint = Opened<HintDialog>(WindowType.HintDialog).content as UnlockLevelHint;
        Assert.Same(level2.profile, hint.level);
        // Level 2 starts locked and costs 1500.
        Assert.Equal("1500", hint.buyButtonCost.text);

        // With the score short of the cost, buying opens the store and leaves the level locked.
        hint.OnBuyButtonClick();
        Assert.True(WindowsManager.IsWindowOpened(WindowType.StoreDialog));
        Assert.Equal(LevelState.Locked, level2.profile.state);

        // With 2000 the level unlocks and 2000 - 1500 = 500 remains.
        Profile.score = 2000;
        hint.OnBuyButtonClick();
        Engine.Run(1f);
        Assert.Equal(LevelState.Unlocked, level2.profile.state);
        Assert.Equal(500, Profile.score);
        Assert.False(WindowsManager.IsWindowOpened(WindowType.HintDialog));

        // Tapping a level in the second episode moves the carousel to that episode; exactly one
        // window stays open.
        Tap(carousel.episodes[1].items[0]);
        Assert.Equal(1, carousel.currentEpisodeIndex);
        Assert.Equal(1, WindowsManager.openedWindowsCount);
    }

    [Fact]
    public void MenuReopensOnTheCurrentLevelInItsColour()
    {
        Carousel carousel = BuildMenu();
        // One background image, whose colour should become the current level's back colour.
        carousel.backImages = new[] { Add<Image>(carousel.gameObject, "Back") };
        Start();
        // Level 3 is unlocked with its unlock already shown and made current before the menu is
        // shown again.
        LevelProfile level3 = Profile.GetLevelById(3);
        level3.state = LevelState.Unlocked;
        level3.unlockShown = true;
        Profile.currentLevelId = 3;
        ScenesManager.ShowScene(SceneType.Menu);
        Engine.Run(3f);
        Assert.Same(level3, Carousel.instance.currentEpisode.currentItem.profile);
        Assert.True(level3.info.back == Carousel.instance.backImages[0].color);
    }

    [Fact]
    public void DifficultyWindowUnlocksFromRecordsShowsTheLockedHintAndStartsTheLevel()
    {
        // Hard is chosen in the profile though it is locked; the Easy record of 120 is what
        // unlocks Normal.
        Profile.difficultyType = DifficultyType.Hard;
        Profile.SetRecord(DifficultyType.Easy, 120);
        BuildMenu();
        DifficultyWindow prefab = Window<DifficultyWindow>("UI/Windows/DifficultyWindow");
        prefab.items = new DifficultyItem[3];
        // Items 0..2 get the first three DifficultyType values; the asserts treat them as Easy,
        // Normal and Hard.
        for (int t = 0; t < 3; t++)
        {
            prefab.items[t] = Part<DifficultyItem>(prefab.container.gameObject, "Item" + t);
            prefab.items[t].type = (DifficultyType)t;
        }
        Hint<UnlockDifficultyHint>();
        Start();
        Assert.Equal(DifficultyType.Hard, Profile.difficulty.type);

        Tap(Carousel.instance.episodes[0].items[0]);
        DifficultyItem[] items = Opened<DifficultyWindow>(WindowType.DifficultyWindow).items;
        Assert.Equal(1, Profile.currentLevelId);
        Assert.Equal(DifficultyState.Unlocked, Profile.GetDifficultyByType(DifficultyType.Normal).state);
        Assert.Equal(DifficultyState.Locked, items[2].profile.state);
        Assert.True(items[2].selection.activeSelf);
        Assert.Equal("120", items[0].recordValue.text);
        Assert.Equal(Strings.Get("DifficultyNormal_Title"), items[1].title.text);

        // Clicking locked Hard opens its unlock hint and stays in the menu; clicking unlocked
        // Normal selects it and starts the level.
        items[2].OnButtonClick();
        Engine.Run(1f);
        UnlockDifficultyHint hint = (UnlockDifficultyHint)Opened<HintDialog>(WindowType.HintDialog).content;
        Assert.Equal(Strings.Get("UnlockDifficultyHint_Hard_Message"), hint.message.text);
        Assert.Equal(SceneType.Menu, ScenesManager.currentScene);

        items[1].OnButtonClick();
        Assert.Equal(DifficultyType.Normal, Profile.difficultyType);
        Assert.Equal(SceneType.Level, ScenesManager.currentScene);
    }

    [Fact]
    public void KidsButtonOnAnUnlockedLevelOpensItsHintWhosePlayStartsKidsMode()
    {
        Carousel carousel = BuildMenu();
        // The kids button sits beside the carousel, under the carousel's parent.
        Part<KidsDifficultyButton>(carousel.transform.parent.gameObject);
        Hint<KidsDifficultyHint>();
        Start();
        KidsDifficultyButton button = Object.FindObjectOfType<KidsDifficultyButton>();

        // With episode index 1 selected the button opens nothing; with episode 0 selected it opens
        // the kids hint for level 1.
        Carousel.instance.SelectEpisode(1);
        button.OnButtonClick();
        Assert.Equal(0, WindowsManager.openedWindowsCount);

        Carousel.instance.SelectEpisode(0);
        button.OnButtonClick();
        Engine.Run(1f);
        KidsDifficultyHint hint = (KidsDifficultyHint)Opened<HintDialog>(WindowType.HintDialog).content;
        Assert.Equal(Strings.Get("KidsDifficultyHint_Title"), hint.title.text);
        hint.OnPlayButtonClick();
        Assert.Equal(DifficultyType.Kids, Profile.difficultyType);
        Assert.Equal(1, Profile.currentLevelId);
        Assert.Equal(SceneType.Level, ScenesManager.currentScene);
    }
}
