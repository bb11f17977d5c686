/*
 * Checks navigation across the app: the rate-us prompt counted over launches, the review dialog,
 * the About credits, the help dialog's tabs and pages, scene fades, the window stack and Escape
 * handling. Console output is redirected into a buffer for each test so assertions can find the
 * "OpenURL: " lines written when a URL opens; Dispose restores the console and echoes the buffer.
 * Launch resets the engine and creates the first scene again, and the tests rely on Profile values
 * carrying over from one launch to the next.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NavigationTests : GameTest
{
    /// <summary>
    /// Collects console output during the test; URL openings appear in it as "OpenURL: " lines the
    /// asserts search for.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    public NavigationTests()
    {
        Console.SetOut(log);
    }

    /// <summary>
    /// Restores the real console after base.Dispose and writes the captured text to it, so the
    /// test's output still shows.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        Console.SetOut(stdout);
        Console.Write(log);
    }

    /// <summary>
    /// Like ScreenTest.Window, with the path built under UI/Windows/.
    /// </summary>
    static T Asset<T>(string window) where T : Component
    {
        return Fill(Prefab("UI/Windows/" + window).AddComponent<T>());
    }

    // A new launch of the first scene with the tutorial done: it lands in the menu.
    static void Launch(Action prefabs)
    {
        // Reset clears the previous launch before prefabs() registers this launch's assets; the
        // rules hint is marked again on each launch.
        Engine.Reset();
        Profile.SetHintShown(HintType.RulesHint.ToString());
        prefabs();
        FirstScene.Create();
        Engine.Run(3f);
    }

    /// <summary>
    /// Holds Escape for a second, releases it, and steps once more so the release is seen.
    /// </summary>
    static void Escape()
    {
        Input.SetKey(KeyCode.Escape, true);
        Engine.Run(1f);
        Input.SetKey(KeyCode.Escape, false);
        Engine.Step();
    }

    [Fact]
    public void RateUsShowsAfterEnoughRunsAndNeverAgainOnceAnswered()
    {
        // The same prefabs are registered on every Launch, since each registration follows
        // Engine.Reset.
        Action prefabs = () =>
        {
            Asset<HintDialog>("HintDialog");
            Asset<RateUsHint>("HintDialog/RateUsHint");
            Prefab("UI/Menu/Menu").AddComponent<Menu>();
        };
        // The counter starts two below Settings.runsToReview: the first launch shows nothing, the
        // second shows the rate-us hint and leaves the counter at 0.
        Profile.runsToReview = Settings.runsToReview - 2;
        Launch(prefabs);
        Assert.Equal(0, WindowsManager.openedWindowsCount);

        Launch(prefabs);
        RateUsHint hint = (RateUsHint)((HintDialog)WindowsManager.GetOpenedWindows()[0]).content;
        Assert.Equal("Like the game?", hint.title.text);
        Assert.False(hint.exitButtons.activeSelf);
        Assert.Equal(0, Profile.runsToReview);
        // Five stars closes the hint and opens the store URL from Settings.
        hint.OnFiveStarsButtonClick();
        Engine.Run(1f);
        Assert.Equal(0, WindowsManager.openedWindowsCount);
        Assert.Contains("OpenURL: " + Settings.googlePlayUrl, log.ToString());

        // Even with reviewShown cleared and the counter full, an answered prompt does not return.
        Profile.reviewShown = false;
        Profile.runsToReview = Settings.runsToReview;
        Launch(prefabs);
        Assert.Equal(0, WindowsManager.openedWindowsCount);
    }

    [Fact]
    public void ReviewDialogYesOpensTheStoreOnceHidden()
    {
        FirstScene.Create();
        // The dialog is built inactive, filled, then activated, so its Awake runs with every field
        // already set.
        GameObject go = new GameObject("ReviewDialog", typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(WindowsManager.instance.dialogLayer, false);
        ReviewDialog dialog = Fill(go.AddComponent<ReviewDialog>());
        go.SetActive(true);
        dialog.Show(true);
        Engine.Step();
        Assert.Equal("Would you rate the game?", dialog.message.text);

        // Yes sets the never-show-again flag and opens the store URL.
        dialog.OnYesButtonClick();
        Assert.True(Profile.reviewNeverShowAgain);
        Assert.Contains("OpenURL: " + Settings.googlePlayUrl, log.ToString());
    }

    [Fact]
    public void AboutListsTheCreditsAndOpensTheStudioSite()
    {
        Launch(() =>
        {
            About about = Fill(Prefab("UI/About/About").AddComponent<About>());
            Fill(about.roleString.AddComponent<AboutString>());
            Fill(about.nameString.AddComponent<AboutString>());
            Fill(about.copyString.AddComponent<CopyString>());
        });
        ScenesManager.ShowScene(SceneType.About);
        Engine.Run(3f);

        Transform root = GameObject.Find("About").transform;
        Assert.Equal("Game design", root.Find("RoleString0").GetComponent<AboutString>().textComponent.text);
        Assert.Equal("Peter Whistle", root.Find("NameString7").GetComponent<AboutString>().textComponent.text);
        Assert.False(root.Find("roleString").gameObject.activeSelf);
        CopyString copy = root.GetChild(root.childCount - 1).GetComponent<CopyString>();
        Assert.StartsWith("© The studio", copy.textComponent.text);
        copy.OnButtonClick();
        Assert.Contains("OpenURL: https://studio.example/", log.ToString());
    }

    [Fact]
    public void HelpShowsTheTabsAndPagesOfRulesAndBonuses()
    {
        Launch(() =>
        {
            HelpDialog help = Prefab("UI/Windows/HelpDialog").AddComponent<HelpDialog>();
            // Four buttons, two per tab: index = i / 2 and isSelected for even i, so tab 0 has
            // buttons 0 (selected) and 1, tab 1 has buttons 2 (selected) and 3.
            help.tabButtons = Add<TabButtons>(help.gameObject, "Tabs");
            help.tabButtons.buttons = new TabButton[4];
            for (int i = 0; i < 4; i++)
            {
                TabButton b = help.tabButtons.buttons[i] = Fill(Add<TabButton>(help.tabButtons.gameObject, "Tab" + i));
                b.index = i / 2;
                b.isSelected = i % 2 == 0;
            }
            help.tabLabels = new[] { Add<Text>(help.gameObject, "Tab1"), Add<Text>(help.gameObject, "Tab2") };
            help.selectedTabLabels = new[] { Add<Text>(help.gameObject, "Sel1"), Add<Text>(help.gameObject, "Sel2") };
            Fill(help);
            Asset<RulesHint>("HintDialog/RulesHint");
            Asset<AchievementsHint>("HintDialog/AchievementsHint");
            Asset<BonusHint>("HintDialog/BonusHint");
        });
        // A HelpButton on a bare object opens the help dialog on the rules tab, page 1 of 2.
        new GameObject("Help").AddComponent<HelpButton>().OnButtonClick();
        Engine.Run(1f);
        HelpDialog dialog = (HelpDialog)WindowsManager.GetOpenedWindows()[0];
        Assert.Equal("Bonuses", dialog.tabLabels[1].text);
        Assert.Equal("1/2", dialog.pageNumber.text);
        Assert.Equal("Rules", ((RulesHint)dialog.content).title.text);

        TabButton[] tabs = dialog.tabButtons.buttons;
        // Clicking button 3, the unselected button of tab 1, opens the bonuses tab at page 1 of 6;
        // afterwards only tab 1's selected button and tab 0's unselected one are active.
        tabs[3].OnButtonClick();
        Engine.Run(1f);
        Assert.Equal("1/6", dialog.pageNumber.text);
        Assert.Equal("Refresh", ((BonusHint)dialog.content).title.text);
        Assert.True(tabs[2].gameObject.activeSelf && tabs[1].gameObject.activeSelf);
        Assert.False(tabs[0].gameObject.activeSelf || tabs[3].gameObject.activeSelf);

        // Going back from the first page wraps to the last; after the presses and a run, page 6/6
        // shows and the container holds a single content object.
        dialog.OnPrevButtonClick();
        dialog.OnPrevButtonClick();
        dialog.OnPrevButtonClick();
        Engine.Run(1f);
        Assert.Equal("6/6", dialog.pageNumber.text);
        Assert.Equal("Puzzle piece", ((BonusHint)dialog.content).title.text);
        Assert.Single(dialog.contentContainer.GetComponentsInChildren<HintDialogContent>());
    }

    [Fact]
    public void ScenesFadeWindowsStackAndEscapeGoesBackOrAsksToExit()
    {
        Launch(() =>
        {
            Asset<MessageDialog>("MessageDialog");
            Asset<ConfirmDialog>("ConfirmDialog");
        });
        // The back button object is built inactive, gets its panel, and is kept across scene loads
        // with DontDestroyOnLoad before it is activated.
        GameObject go = new GameObject("BackButton", typeof(RectTransform));
        go.SetActive(false);
        go.AddComponent<BackButton>().panel = go.AddComponent<HideableSidePanel>();
        UnityEngine.Object.DontDestroyOnLoad(go);
        go.SetActive(true);
        Image fade = ScenesManager.instance.fade.image;

        // The fade shows during the switch and is gone two seconds later.
        ScenesManager.ShowScene(SceneType.About);
        Engine.Step();
        Assert.True(ScenesManager.fadeShown && fade.gameObject.activeSelf);
        Engine.Run(2f);
        Assert.NotNull(GameObject.Find("About"));
        Assert.Null(GameObject.Find("Menu"));
        Assert.False(ScenesManager.fadeShown || fade.gameObject.activeSelf);

        // The dim background's alpha is read before any dialog opens and must match it while two
        // dialogs are stacked, confirm on top at sibling index 1; time stops while windows are
        // open.
        Image dim = WindowsManager.instance.background.image;
        float maxAlpha = dim.color.a;
        MessageDialog message = WindowsManager.ShowMessageDialog("Hello", "OK");
        Engine.Run(1f);
        ConfirmDialog confirm = WindowsManager.ShowConfirmDialog("Sure?", "Yes", "No");
        Engine.Run(1f);
        Assert.Equal(new Window[] { message, confirm }, WindowsManager.GetOpenedWindows());
        Assert.Equal(1, confirm.transform.GetSiblingIndex());
        Assert.True(dim.gameObject.activeSelf && maxAlpha > 0f);
        Assert.Equal(maxAlpha, dim.color.a);
        Assert.Equal(0f, Time.timeScale);

        // Escape closes only the top window; showing another message dialog while one is open
        // leaves the stack unchanged.
        Escape();
        Assert.Equal(new Window[] { message }, WindowsManager.GetOpenedWindows());
        WindowsManager.ShowMessageDialog("Again", "OK");
        Engine.Run(1f);
        Assert.Equal(new Window[] { message }, WindowsManager.GetOpenedWindows());
        // Closing the last window hides the dim background and restores time scale 1.
        Escape();
        Assert.Equal(0, WindowsManager.openedWindowsCount);
        Assert.False(WindowsManager.shown || dim.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(SceneType.About, ScenesManager.currentScene);

        // Escape with no window open in About goes back to the Menu scene.
        Escape();
        Engine.Run(2f);
        Assert.NotNull(GameObject.Find("Menu"));

        // In the menu Escape asks to exit; No closes the question, Yes quits.
        Escape();
        confirm = (ConfirmDialog)WindowsManager.GetOpenedWindows()[0];
        Assert.Equal("Exit the game?", confirm.message.text);
        confirm.OnNoButtonClick();
        Engine.Run(1f);
        Assert.Equal(0, WindowsManager.openedWindowsCount);
        Escape();
        ((ConfirmDialog)WindowsManager.GetOpenedWindows()[0]).OnYesButtonClick();
        Assert.True(Engine.quit);
    }
}
