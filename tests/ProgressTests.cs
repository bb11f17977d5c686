/*
 * Checks what survives a restart: the saved profile, the chosen language with its label
 * adjustments, first-time hints and new labels, and the sound switches. It also scans the sources
 * to check that every looked-up text key has English. A restart is modelled by Profile.Init,
 * Localizing.Init or Engine.Reset followed by rebuilding the scene objects. Fresh resets a private
 * static to the value a new launch starts with. Windows and Scene build objects inactive, wire
 * them and then activate them, so components start with their references already set.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    // A new launch starts a game static from its initial value.
    static void Fresh(Type type, string field, object value)
    {
        // GetField returns null for a wrong name, so a renamed field makes this call throw.
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    /// <summary>
    /// Builds a bare WindowsManager whose windows layer and dialog layer are both its own
    /// transform.
    /// </summary>
    static void Windows()
    {
        GameObject go = new GameObject("WindowsManager", typeof(RectTransform));
        go.SetActive(false);
        WindowsManager windows = go.AddComponent<WindowsManager>();
        windows.background = Add<WindowsBackground>(go, "Background");
        windows.background.image = Add<Image>(windows.background.gameObject, "Image");
        windows.windowsLayer = windows.dialogLayer = go.transform;
        go.SetActive(true);
    }

    /// <summary>
    /// Reuses a component already on the new object, so Scene&lt;RectTransform&gt; returns the one
    /// the constructor adds.
    /// </summary>
    static T Scene<T>(string name, Action<T> setup = null) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        T component = go.GetComponent<T>() ?? go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    [Fact]
    public void EveryPartOfTheProfileReadsBackAfterARestartAndResetClearsIt()
    {
        // Sets every saved part of the profile to a non-default value before reloading.
        CameraMode mode = Info.camera.cameraModes[0].mode;
        Profile.score = 1234;
        Profile.SetRecord(DifficultyType.Normal, 77);
        Profile.difficultyType = DifficultyType.Hard;
        Profile.cameraMode = mode;
        Profile.cameraZoom = 0.25f;
        Profile.controlType = ControlType.Joystick;
        Profile.SetHintShown("AchievementsHint");
        Profile.SetHintShown("StartPuzzle1");
        Profile.reviewNeverShowAgain = true;
        Profile.difficulties[1].state = DifficultyState.Unlocked;
        Profile.GetLevelById(2).state = LevelState.Unlocked;
        Profile.locomotives[1].state = LocomotiveState.Unlocked;
        Profile.selectedLocomotiveId = 2;
        AchievementType achievement = Profile.achievements[0].info.type;
        Profile.ProcessAchievementValue(achievement, Profile.achievements[0].steps[0].info.value);
        PuzzleItemProfile item = Profile.puzzles[0].items[1];
        item.state = PuzzleItemState.Shown;
        item.position = new Vector3(1.5f, 2f, 0f);
        // The side kinds are copied so the reloaded item can be compared with the values from
        // before the restart.
        PuzzleItemSideKind[] sides = (PuzzleItemSideKind[])item.sideKinds.Clone();

        Profile.Init();
        Assert.Equal(1234, Profile.score);
        Assert.Equal(77, Profile.GetRecord(DifficultyType.Normal));
        Assert.Equal(DifficultyType.Hard, Profile.difficultyType);
        Assert.Same(Info.difficulties[2], Profile.difficulty);
        Assert.Equal(mode, Profile.cameraMode);
        Assert.Equal(0.25f, Profile.cameraZoom);
        Assert.Equal(ControlType.Joystick, Profile.controlType);
        Assert.True(Profile.IsHintShown("AchievementsHint") && Profile.IsHintShown("StartPuzzle1"));
        Assert.True(Profile.reviewNeverShowAgain);
        // The reloaded runsToReview is expected as Settings.runsToReview capped at 2.
        Assert.Equal(Mathf.Min(2, Settings.runsToReview), Profile.runsToReview);
        Assert.Equal(DifficultyState.Unlocked, Profile.difficulties[1].state);
        Assert.Equal(LevelState.Unlocked, Profile.GetLevelById(2).state);
        Assert.Equal(LocomotiveState.Unlocked, Profile.locomotives[1].state);
        Assert.Equal(2, Profile.selectedLocomotive.info.id);
        Assert.Equal(AchievementState.Completed, Profile.GetAchievementByType(achievement).steps[0].state);
        item = Profile.puzzles[0].items[1];
        Assert.Equal(PuzzleItemState.Shown, item.state);
        Assert.Equal(new Vector3(1.5f, 2f, 0f), item.position);
        Assert.Equal(sides, item.sideKinds);
        // Showing a piece leaves its puzzle Unlocked after the reload.
        Assert.Equal(PuzzleState.Unlocked, Profile.puzzles[0].state);

        // Reset followed by Init gives defaults: score and records 0, Easy, the second camera mode
        // at maximum zoom, swipe control and locomotive 1. Everything else is locked, in progress
        // or hidden.
        Profile.Reset();
        Profile.Init();
        Assert.Equal(0, Profile.score);
        Assert.Equal(0, Profile.GetRecord(DifficultyType.Normal));
        Assert.Equal(DifficultyType.Easy, Profile.difficultyType);
        Assert.Equal(Info.camera.cameraModes[1].mode, Profile.cameraMode);
        Assert.Equal(Info.camera.maxZoom, Profile.cameraZoom);
        Assert.Equal(ControlType.Swipe, Profile.controlType);
        Assert.False(Profile.IsHintShown("AchievementsHint") || Profile.reviewNeverShowAgain);
        Assert.Equal(DifficultyState.Disabled, Profile.difficulties[1].state);
        Assert.Equal(LevelState.Disabled, Profile.GetLevelById(2).state);
        Assert.Equal(LocomotiveState.Disabled, Profile.locomotives[1].state);
        Assert.Equal(1, Profile.selectedLocomotiveId);
        Assert.Equal(AchievementState.InProgress, Profile.GetAchievementByType(achievement).steps[0].state);
        Assert.Equal(PuzzleItemState.Hidden, Profile.puzzles[0].items[1].state);
    }

    [Fact]
    public void FractionsSavedUnderADecimalCommaLocaleReadBack()
    {
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // German formatting uses a comma as decimal separator, so fractional values must be
        // written and parsed independently of the culture to read back equal.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            Profile.cameraZoom = 0.25f;
            Profile.controlType = ControlType.Joystick;
            Profile.puzzles[0].items[1].position = new Vector3(1.5f, 2.25f, 0f);
            Profile.ProcessAchievementValue(AchievementType.Locomotive1, 2.5f);

            Profile.Init();
            Assert.Equal(0.25f, Profile.cameraZoom);
            Assert.Equal(ControlType.Joystick, Profile.controlType);
            Assert.Equal(new Vector3(1.5f, 2.25f, 0f), Profile.puzzles[0].items[1].position);
            Assert.Equal(2.5f, Profile.GetAchievementByType(AchievementType.Locomotive1).steps[0].value);
        }
        finally
        {
            // Restores the culture so later tests format numbers as before.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void LanguageIsRestoredSwitchedFromThePopupAndEveryListenerFollows()
    {
        // A saved Hindi choice is picked up by Localizing.Init.
        PlayerPrefs.SetString("Language", "hi");
        Localizing.Init();
        Assert.Equal("hi", Localizing.currentLanguage);

        Windows();
        Scene<SoundManager>("SoundManager");
        LanguagePopup popup = Prefab("UI/Windows/LanguagePopup").AddComponent<LanguagePopup>();
        popup.background = Add<CanvasGroup>(popup.gameObject, "Background");
        popup.container = Add<RectTransform>(popup.gameObject, "Container");
        LanguagePopupItem source = Add<LanguagePopupItem>(popup.container.gameObject, "Item");
        source.icon = Add<Image>(source.gameObject, "Icon");
        source.title = Add<Text>(source.gameObject, "Title");
        popup.sourceItemObject = source.gameObject;
        // The loading label is set up with a plain font, size 20, best fit, and a left offset of 5
        // for normal text versus 9 for Hindi, so the switch there and back can be measured.
        HindiFontSwitcher.hindiFont = new Font();
        Font font = new Font();
        LoadingIndicator loading = Scene<LoadingIndicator>("Loading", l =>
        {
            l.label = Add<Text>(l.gameObject, "Label");
            l.label.font = font;
            l.label.fontSize = 20;
            l.label.resizeTextForBestFit = true;
            l.label.gameObject.AddComponent<HindiFontSwitcher>();
            HindiLineAdjuster adjuster = l.label.gameObject.AddComponent<HindiLineAdjuster>();
            adjuster.left = 5f;
            adjuster.hindiLeft = 9f;
        });
        CommonSettingsPanel panel = Scene<CommonSettingsPanel>("Settings", p =>
        {
            p.soundOnIcon = p.soundOffIcon = p.musicOnIcon = p.musicOffIcon = new GameObject("Icon");
            p.languageIcon = Add<Image>(p.gameObject, "Language");
        });
        Engine.Step();
        Text label = loading.label;
        // In Hindi the label gets the Hindi font, size 24, line spacing 1.23, best-fit maximum 48
        // and left offset 9.
        Assert.Equal(Strings.Get("LoadingIndicator_Label").values["hi"], label.text);
        Assert.Same(HindiFontSwitcher.hindiFont, label.font);
        Assert.Equal((24, 1.23f, 48), (label.fontSize, label.lineSpacing, label.resizeTextMaxSize));
        Assert.Equal(9f, label.GetComponent<RectTransform>().offsetMin.x);

        // The popup lists each language as Item_ plus its code; the Hindi title passes through
        // HindiCorrector and so differs from the raw text.
        panel.OnLanguageButtonClick();
        Engine.Run(1f);
        Text hindi = GameObject.Find("Item_HI").GetComponent<LanguagePopupItem>().title;
        Assert.Equal(HindiCorrector.Correct("हिन्दी"), hindi.text);
        Assert.NotEqual("हिन्दी", hindi.text);
        // Choosing English saves it and relocalizes the label with its original font and metrics.
        // It also swaps the settings icon and closes the popup.
        GameObject.Find("Item_EN").GetComponent<LanguagePopupItem>().OnButtonClick();
        Engine.Run(1f);
        Assert.Equal("en", PlayerPrefs.GetString("Language"));
        Assert.Equal("Loading...", label.text);
        Assert.Equal("icon_language_en", panel.languageIcon.sprite.name);
        Assert.Equal((font, 20, 1f, 40, 5f), (label.font, label.fontSize, label.lineSpacing, label.resizeTextMaxSize, label.GetComponent<RectTransform>().offsetMin.x));
        Assert.False(WindowsManager.IsWindowOpened(WindowType.LanguagePopup));

        // A string with only English text falls back to it while Hindi is current. Setting
        // currentLanguage also saves it: after the private field is reset as on a new launch, Init
        // reads hi back.
        Localizing.currentLanguage = "hi";
        Assert.Equal("Loading...", new LocalizedString(JSON.Parse("{\"key\":\"k\",\"en\":\"Loading...\"}")).ToString());
        Fresh(typeof(Localizing), "mCurrentLanguage", "en");
        Localizing.Init();
        Assert.Equal("hi", Localizing.currentLanguage);
    }

    /// <summary>
    /// CallerFilePath fills in this source file's compile-time path, so the scan finds src beside
    /// the tests folder.
    /// </summary>
    static string Here([CallerFilePath] string path = "") => path;

    [Fact]
    public void EveryKeyTheCodeAsksForHasAnEnglishText()
    {
        string src = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Here()), "..", "src");
        // The pattern matches only literal keys in Strings.Get calls; keys built at run time are
        // added below from the enums and Info tables they are composed from.
        var keys = Directory.GetFiles(src, "*.cs").SelectMany(f =>
            Regex.Matches(File.ReadAllText(f), @"Strings\.Get\s*\(\s*""([^""]+)""\s*\)").Select(m => m.Groups[1].Value)).ToList();
        keys.AddRange(Enum.GetNames(typeof(SceneType)).Select(n => n + "_Title"));
        foreach (string c in Enum.GetNames(typeof(ControlType)))
            keys.AddRange(new[] { "Control_" + c + "_Title", "Control_" + c + "_Description", "ControlsHint_" + c + "_Title", "ControlsHint_" + c + "_Message" });
        foreach (string d in Enum.GetNames(typeof(DifficultyType)))
            keys.AddRange(new[] { "Difficulty" + d + "_Title", "Difficulty" + d + "_Description" });
        keys.AddRange(Info.levels.SelectMany(l => new[] { "Level" + l.id + "_Title", "Level" + l.id + "_Size", "Episode" + l.episodeId + "_MenuTitle" }));
        keys.AddRange(Info.locomotives.SelectMany(l => new[] { "Locomotive" + l.id + "_Title", "Locomotive" + l.id + "_Description" }));
        keys.AddRange(Info.achievements.SelectMany(a => new[] { "Achievement_" + a.type + "_Description", "Achievement_" + a.type + "_Complete" }));
        keys.AddRange(Info.camera.cameraModes.Select(m => "Camera_" + m.mode + "_Description"));
        // The count guard fails if the scan found no source, and every key must have a non-empty
        // English value.
        Assert.True(keys.Count > 150);
        Assert.Empty(keys.Where(k => string.IsNullOrEmpty(Strings.Get(k).values.GetValueOrDefault("en"))));
    }

    [Fact]
    public void FirstTimeHintShowsOnceAndNewLabelsStayUsedAfterARestart()
    {
        Windows();
        HintDialog dialog = Prefab("UI/Windows/HintDialog").AddComponent<HintDialog>();
        dialog.background = Add<CanvasGroup>(dialog.gameObject, "Background");
        dialog.cloud = Add<RectTransform>(dialog.gameObject, "Cloud");
        dialog.contentContainer = Add<CanvasGroup>(dialog.gameObject, "Content");
        AchievementsHint hint = Prefab("UI/Windows/HintDialog/AchievementsHint").AddComponent<AchievementsHint>();
        hint.title = Add<Text>(hint.gameObject, "Title");
        hint.message = Add<Text>(hint.gameObject, "Message");
        Scene<NewLabelsManager>("NewLabels");
        // The kids label starts hidden while depot shows, and SetUsed hides depot.
        NewLabel seeded = Scene<NewLabel>("Kids", l => l.key = "kids");
        NewLabel depot = Scene<NewLabel>("Depot", l => l.key = "depot");

        // With checkFirstTime the hint is shown the first time and recorded.
        HintDialog shown = WindowsManager.ShowHintDialog(HintType.AchievementsHint, checkFirstTime: true);
        Engine.Run(1f);
        Assert.Equal(Strings.Get("AchievementsHint_Title"), ((AchievementsHint)shown.content).title.text);
        Assert.True(Profile.IsHintShown("AchievementsHint"));
        Assert.False(seeded.gameObject.activeSelf);
        Assert.True(depot.gameObject.activeSelf);
        depot.SetUsed();
        Assert.False(depot.gameObject.activeSelf);

        // After a reset and reload the hint is refused with null. The used depot label stays
        // hidden and the unseen other label shows.
        Engine.Reset();
        Profile.Init();
        Windows();
        Scene<NewLabelsManager>("NewLabels");
        depot = Scene<NewLabel>("Depot", l => l.key = "depot");
        NewLabel other = Scene<NewLabel>("Other", l => l.key = "other");
        Engine.Step();
        Assert.Null(WindowsManager.ShowHintDialog(HintType.AchievementsHint, checkFirstTime: true));
        Assert.False(depot.gameObject.activeSelf);
        Assert.True(other.gameObject.activeSelf);
    }

    [Fact]
    public void MusicAndEffectsPlayAndStopByNameAndTheSwitchesAreKept()
    {
        // Sound and music start enabled in the statics, as on a first launch.
        Fresh(typeof(SoundManager), "mMusicEnabled", true);
        Fresh(typeof(SoundManager), "mSoundEnabled", true);
        GameObject go = Scene<SoundManager>("SoundManager").gameObject;
        SoundManager.PlayMusic("menu");
        SoundManager.PlaySoundFX(SoundFX.ButtonTap);
        Engine.Run(0.2f);
        // Music plays on the first AudioSource with looping on and effects on the second, each
        // clip named after what was played. StopSoundFX stops the effect by name.
        AudioSource[] sources = go.GetComponents<AudioSource>();
        Assert.True(sources[0].isPlaying && sources[0].loop);
        Assert.Equal("menu", sources[0].clip.name);
        Assert.True(sources[1].isPlaying);
        Assert.Equal(SoundFX.ButtonTap, sources[1].clip.name);
        SoundManager.StopSoundFX(SoundFX.ButtonTap);
        Assert.False(sources[1].isPlaying);

        // Turning both off stops the music and makes no new source for the ignored effect. Off is
        // stored under Music and under Sound.
        SoundManager.musicEnabled = false;
        SoundManager.soundEnabled = false;
        SoundManager.PlaySoundFX(SoundFX.LockOpen);
        Engine.Run(0.5f);
        Assert.False(sources[0].isPlaying);
        Assert.Equal(2, go.GetComponents<AudioSource>().Length);
        Assert.Equal(("Off", "Off"), (PlayerPrefs.GetString("Music"), PlayerPrefs.GetString("Sound")));

        // A new launch with the statics reset to on still reads Off from PlayerPrefs.
        Engine.Reset();
        Fresh(typeof(SoundManager), "mMusicEnabled", true);
        Fresh(typeof(SoundManager), "mSoundEnabled", true);
        Scene<SoundManager>("SoundManager");
        Assert.False(SoundManager.musicEnabled || SoundManager.soundEnabled);
    }
}
