/*
 * Tests the store, ads, achievements and sign-in flows, and provides UiParts, which every test
 * uses to build windows and scene objects without real prefabs. UiParts.Fill walks a component's
 * public fields by reflection and gives each unset GameObject, Transform or listed UI-component
 * field its own child. Win registers a filled window as the asset a later show loads, and Open
 * fetches the newest opened instance of a type. Tests boot with FirstScene.Create, run the engine
 * with Run or Step, and then check Profile, AdsManager, WindowsManager and PlayGamesPlatform
 * state.
 */
using System;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Builds the pieces a prefab would hold: each unset UI field of a component gets its own child.
static class UiParts
{
    /// <summary>
    /// The component types Fill may create on a child. Fields of any other type are left untouched.
    /// </summary>
    static readonly Type[] kinds = { typeof(Text), typeof(Image), typeof(CanvasGroup), typeof(Slider), typeof(Animator) };

    /// <summary>
    /// For each public instance field that is unset and has a type Fill handles, creates a child
    /// named after the field with a RectTransform and parents it in local space. It then stores the
    /// child, its transform or a freshly added component of the field's type, and returns the same
    /// component.
    /// </summary>
    public static T Fill<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            // Already assigned fields are skipped, so a second Fill on the same component adds
            // nothing.
            if (f.GetValue(c) != null || !(t == typeof(GameObject) || t == typeof(Transform) || kinds.Contains(t))) continue;
            GameObject child = new GameObject(f.Name, typeof(RectTransform));
            child.transform.SetParent(c.transform, false);
            f.SetValue(c, t == typeof(GameObject) ? child : t == typeof(Transform) ? child.transform : (object)child.AddComponent(t));
        }
        return c;
    }

    /// <summary>
    /// Creates a window object named after its type, registers it as the asset at "UI/Windows/"
    /// plus the type name, then adds T and fills it. The returned object is the registered one, not
    /// the instance a later show opens.
    /// </summary>
    public static T Win<T>(WindowType type) where T : Window
    {
        GameObject prefab = new GameObject(type.ToString(), typeof(RectTransform));
        Engine.SetAsset("UI/Windows/" + type, prefab);
        return Fill(prefab.AddComponent<T>());
    }

    public static T Open<T>(WindowType type) where T : Component
    {
        // Last picks the most recently opened window of that type and throws
        // InvalidOperationException when none is open, so a failed open shows up at this call.
        return WindowsManager.GetOpenedWindows().Last(w => w.type == type).GetComponent<T>();
    }

    public static T Scene<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        // The object is created inactive, so Awake and OnEnable wait until the test has wired the
        // fields and calls SetActive(true).
        return go.AddComponent<T>();
    }
}

public class StoreTests : GameTest
{
    static Text Label(Component c, string path)
    {
        // Reads the Text on the child at a path below the component. A missing path makes Find
        // return null, and then this call throws.
        return c.transform.Find(path).GetComponent<Text>();
    }

    [Fact]
    public void StoreOpenedBeforeProductsAreReadyListsThemAndPaysOnlyPaidPurchasesAndAds()
    {
        Profile.isTutorialComplete = true;
        FirstScene.Create();
        Engine.Run(3f);
        // Products not ready yet: the billing stand-in answers at once, so forget its answer.
        typeof(PurchaseManager).GetField("mStoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        StoreDialog store = UiParts.Win<StoreDialog>(WindowType.StoreDialog);
        // The prototype row goes into container, which is where the test later finds the row named
        // Item1.
        store.sourceItemObject.transform.SetParent(store.container, false);
        UiParts.Fill(store.sourceItemObject.AddComponent<StoreDialogItem>());
        // The ad row sits in the container as "Ad" and is pointed back at the store dialog.
        StoreDialogAdItem adItem = UiParts.Fill(Add<StoreDialogAdItem>(store.container.gameObject, "Ad"));
        adItem.storeDialog = store;
        UiParts.Win<StoreProductDialog>(WindowType.StoreProductDialog);
        UiParts.Win<StoreAdProductDialog>(WindowType.StoreAdProductDialog);

        // Spending 100 from a zero score fails and opens the store. Once products are ready, the
        // store hides its loading indicator and shows Item1 worth 25000 with a +25% offer.
        Assert.False(Profile.SpendScore(100));
        Engine.Run(1f);
        store = UiParts.Open<StoreDialog>(WindowType.StoreDialog);
        Assert.False(store.loadingIndicator.activeSelf);
        Assert.Equal("25000", Label(store.container, "Item1/score").text);
        Assert.Equal("+25%", Label(store.container, "Item1/offerValue").text);

        // With no success queued, the purchase pays nothing: the score stays 0, yet the store
        // still closes.
        store.container.Find("Item1").GetComponent<StoreDialogItem>().OnBuyButtonClick();
        Engine.Run(1f);
        Assert.Equal(0, Profile.score);
        Assert.False(WindowsManager.IsWindowOpened(WindowType.StoreDialog));

        store = (StoreDialog)WindowsManager.ShowDialog(WindowType.StoreDialog);
        Engine.Run(1f);
        // Queues a success so the next purchase completes; Item1 then adds 25000 and the product
        // dialog shows that amount.
        UnityPurchasing.SucceedNextPurchase();
        store.container.Find("Item1").GetComponent<StoreDialogItem>().OnBuyButtonClick();
        Engine.Run(1f);
        Assert.Equal(25000, Profile.score);
        Assert.Equal("25000", UiParts.Open<StoreProductDialog>(WindowType.StoreProductDialog).score.text);

        store = (StoreDialog)WindowsManager.ShowDialog(WindowType.StoreDialog);
        Engine.Run(1f);
        store.container.Find("Ad").GetComponent<StoreDialogAdItem>().OnBuyButtonClick();
        Engine.Run(1f);
        // The ad row pays 500 on top: 25000 + 500 = 25500. It also replaces the store with the ad
        // product dialog.
        Assert.Equal(25500, Profile.score);
        Assert.True(WindowsManager.IsWindowOpened(WindowType.StoreAdProductDialog));
        Assert.False(WindowsManager.IsWindowOpened(WindowType.StoreDialog));
    }

    [Fact]
    public void BannerFollowsScenesAndWindowsAndInterstitialsStopAfterAPurchase()
    {
        Profile.isTutorialComplete = true;
        int ads = 0;
        // Counts interstitials through the callback, which is cleared at the end so the counter
        // does not outlive the test.
        AdsManager.OnInterstitialShow = () => ads++;
        FirstScene.Create();
        Engine.Run(3f);
        Assert.True(AdsManager.isBannerShown);

        ScenesManager.ShowScene(SceneType.Level);
        Engine.Run(3f);
        // Entering a level shows one interstitial and hides the banner. Opening the help dialog
        // brings the banner back, and closing it hides the banner again.
        Assert.Equal(1, ads);
        Assert.NotNull(GameObject.Find("Level"));
        Assert.False(AdsManager.isBannerShown);
        Prefab("UI/Windows/HelpDialog").AddComponent<Window>();
        Window help = WindowsManager.ShowWindow(WindowType.HelpDialog);
        Engine.Run(1f);
        Assert.True(AdsManager.isBannerShown);
        help.Close();
        Engine.Run(1f);
        Assert.False(AdsManager.isBannerShown);

        // A completed purchase survives Engine.Reset. Afterwards the banner stays hidden, entering
        // a level adds no interstitial (the count stays 1) and no fade is shown.
        UnityPurchasing.SucceedNextPurchase();
        PurchaseManager.BuyProduct("bravetrain_score1");
        Engine.Reset();
        FirstScene.Create();
        Engine.Run(3f);
        Assert.False(AdsManager.isBannerShown);
        ScenesManager.ShowScene(SceneType.Level);
        Engine.Run(3f);
        AdsManager.OnInterstitialShow = null;
        Assert.Equal(1, ads);
        Assert.NotNull(GameObject.Find("Level"));
        Assert.False(ScenesManager.fadeShown);
    }

    [Fact]
    public void PlayCompletesAchievementsWithPopUpsBadgeAndTakenReward()
    {
        Profile.isTutorialComplete = true;
        FirstScene.Create();
        Engine.Run(3f);
        // The notification manager is built inactive and given one notification on a side panel.
        // It is then activated and stepped one frame, so it is running before any achievement
        // fires.
        AchievementNotificationsManager manager = UiParts.Scene<AchievementNotificationsManager>("Notifications");
        AchievementNotification note = manager.notification = UiParts.Fill(Add<AchievementNotification>(manager.gameObject, "Note"));
        note.panel = Add<HideableSidePanel>(note.gameObject, "Panel");
        manager.gameObject.SetActive(true);
        Engine.Step();

        // A PlayingTime report on Kids and a report of 2 on Easy bring up no notification.
        Profile.difficultyType = DifficultyType.Kids;
        Profile.ProcessAchievementValue(AchievementType.PlayingTime, 3);
        Profile.difficultyType = DifficultyType.Easy;
        Profile.ProcessAchievementValue(AchievementType.PlayingTime, 2);
        Assert.False(note.shown);
        // Fifty YellowWagon steps complete that achievement, and a PlayingTime report of 3
        // completes another. The YellowWagon notice shows first, and the PlayingTime one replaces
        // it within six seconds.
        for (int i = 0; i < 50; i++) Profile.ProcessAchievementValue(AchievementType.YellowWagon, 1);
        Profile.ProcessAchievementValue(AchievementType.PlayingTime, 3);
        Assert.Equal(string.Format(Strings.Get("Achievement_YellowWagon_Complete"), 50), note.description.text);
        Engine.Run(6f);
        Assert.Equal(string.Format(Strings.Get("Achievement_PlayingTime_Complete"), 3), note.description.text);

        // The hint dialog and its achievements content are registered before the button is
        // activated, and the asserts below find that hint open after one second.
        UiParts.Win<HintDialog>(WindowType.HintDialog);
        UiParts.Fill(Prefab("UI/Windows/HintDialog/AchievementsHint").AddComponent<AchievementsHint>());
        AchievementsButton button = UiParts.Scene<AchievementsButton>("AchievementsButton");
        button.newIndicator = UiParts.Fill(Add<NewIndicator>(button.gameObject, "New"));
        button.gameObject.SetActive(true);
        Engine.Run(1f);
        // While the hint is open, the new indicator stays hidden; after the hint closes, the
        // indicator shows "2", one for each completed achievement.
        Assert.False(button.newIndicator.gameObject.activeSelf);
        Assert.Equal(Strings.Get("AchievementsHint_Title"), UiParts.Open<HintDialog>(WindowType.HintDialog).content.GetComponent<AchievementsHint>().title.text);
        UiParts.Open<HintDialog>(WindowType.HintDialog).Close();
        Engine.Run(1f);
        Assert.Equal("2", button.newIndicator.value.text);

        // The achievements screen is registered as a prefab with one filled item as its prototype.
        // The button opens it, and Item0 offers a reward to take.
        Achievements screen = Prefab("UI/Achievements/Achievements").AddComponent<Achievements>();
        screen.sourceItemObject = UiParts.Fill(Add<AchievementItem>(screen.gameObject, "Item")).gameObject;
        button.OnButtonClick();
        Engine.Run(3f);
        AchievementItem item = GameObject.Find("Achievements").transform.Find("Item0").GetComponent<AchievementItem>();
        Assert.True(item.takeButton.activeSelf);
        // Taking the reward adds 100 to the score, advances PlayingTime to step index 1, shows the
        // next reward of 200 and hides the take button.
        item.OnTakeButtonClick();
        Engine.Run(1f);
        Assert.Equal(100, Profile.score);
        Assert.Equal(1, Profile.GetAchievementByType(AchievementType.PlayingTime).currentStepIndex);
        Assert.Equal("200", item.rewardValue.text);
        Assert.False(item.takeButton.activeSelf);
    }

    [Fact]
    public void SignInReportsRecordsAndAchievementsAndEnablesTheLeaderboardButton()
    {
        // The static report stores are cleared so that only this test's reports are counted.
        PlayGamesPlatform.reportedScores.Clear();
        PlayGamesPlatform.reportedProgress.Clear();
        // A Normal record of 700 is set before sign-in, which gives Init a stored record to
        // report.
        Profile.SetRecord(DifficultyType.Normal, 700);
        FirstScene.Create();
        UnityEngine.Object.DestroyImmediate(GameObject.Find("App"));
        UiParts.Win<MessageDialog>(WindowType.MessageDialog);
        GPGButton gpg = UiParts.Scene<GPGButton>("GPGButton");
        gpg.icon = Add<Image>(gpg.gameObject, "Icon");
        gpg.gameObject.SetActive(true);
        Engine.Step();
        // Before sign-in, the button shows the EnterGPG_Message dialog, and its icon sits at alpha
        // 0.375.
        gpg.OnButtonClick();
        Engine.Run(1f);
        Assert.Equal(Strings.Get("EnterGPG_Message"), UiParts.Open<MessageDialog>(WindowType.MessageDialog).message.text);
        Assert.Equal(0.375f, gpg.icon.color.a);
        WindowsManager.HideAllWindows();

        SocialManager.Init();
        Engine.Run(1f);
        // After Init the icon is fully opaque (compared to three decimals), and the stored record
        // is reported under the difficulty's Play Games id. Init also sends 21 achievement
        // progress values.
        Assert.Equal(1f, gpg.icon.color.a, 3);
        Assert.Equal(700, PlayGamesPlatform.reportedScores[Info.GetDifficultyByType(DifficultyType.Normal).googlePlayGamesId]);
        Assert.Equal(21, PlayGamesPlatform.reportedProgress.Count);
        // Once signed in, a new Hard record and new achievement progress are reported immediately,
        // with PlayingTime's progress stored under "ach_1".
        Profile.SetRecord(DifficultyType.Hard, 300);
        Profile.ProcessAchievementValue(AchievementType.PlayingTime, 3);
        Assert.Equal(300, PlayGamesPlatform.reportedScores[Info.GetDifficultyByType(DifficultyType.Hard).googlePlayGamesId]);
        Assert.Equal(1, PlayGamesPlatform.reportedProgress["ach_1"]);
        // A click while signed in opens no window.
        gpg.OnButtonClick();
        Assert.Equal(0, WindowsManager.openedWindowsCount);
    }
}
