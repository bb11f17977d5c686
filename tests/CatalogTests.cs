/*
 * Tests the catalog screens against a local catalog server that is down when each test begins.
 * Each test opens a list, waits for its error state, restarts the server on the same port,
 * retries, and checks the loaded items, their picture sizes and the URL each item opens. Each test
 * then reruns the loader with a stored count in PlayerPrefs, to check when the button's new
 * indicator lights and that clicking the button clears it. The constructor points Settings at the
 * server before the first scene is built. Static helpers build the list and button objects, poll
 * the engine until a condition holds, and capture console output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CatalogTests : GameTest
{
    readonly string server;

    public CatalogTests()
    {
        // Starting the server and stopping it at once gives a base URL whose port the tests later
        // read back to restart it there, and every request made before that restart fails.
        server = CatalogServer.Start(0);
        CatalogServer.Stop();
        // These are set before the first scene is built and run, so anything that scene starts
        // loading already goes to the local server.
        Settings.brilaTorUrl = server + "/catalog/catalog.json";
        Settings.papercraftUrl = server + "/papercraft/bravetrain/papercraft.json";
        Profile.SetHintShown(HintType.RulesHint.ToString());
        FirstScene.Create();
        Engine.Run(3f);
    }

    /// <summary>
    /// Stops the server that a test may have restarted, then runs the base class teardown.
    /// </summary>
    public override void Dispose()
    {
        CatalogServer.Stop();
        base.Dispose();
    }

    [Fact]
    public void MoreGamesShowsTheErrorThenTheOtherGamesOnceTheServerIsBack()
    {
        // ListScene returns the item template as dynamic, so the fields this item type has beyond
        // the shared ones are set here; a misspelt field fails only at run time, with a binder
        // exception.
        dynamic template = ListScene<BrilaTorList, AWGameItem>("BrilaTor");
        template.iconLoadingIndicator = Add<LoadingIndicator>(template.gameObject, "IconLoading");
        template.icon = Add<Image>(template.gameObject, "Icon");
        template.description = Add<Text>(template.gameObject, "Description");
        Button<BrilaTorButton>().OnButtonClick();
        BrilaTorList list = null;
        // The lambda assigns list as a side effect, so once Until returns it holds the found list;
        // the condition waits for the error panel to show and the spinner to hide, because the
        // first request fails while the server is down.
        Until(() => (list = UnityEngine.Object.FindObjectOfType<BrilaTorList>()) != null && list.loadingError.activeSelf && !list.loadingIndicator.activeSelf);
        Assert.Equal(Strings.Get("BrilaTor_TryAgainButtonLabel"), list.tryAgainButtonLabel.text);

        // Restarts on the port taken from the first base URL, so the URLs already stored in
        // Settings reach it.
        CatalogServer.Start(new Uri(server).Port);
        list.OnTryAgainButtonClick();
        // Checked right after the click with no engine step, so the retry must hide the error
        // panel synchronously.
        Assert.False(list.loadingError.activeSelf);
        // Items fetch their pictures separately, so the wait covers each item's image spinner and
        // icon spinner as well as the list itself.
        Until(() => list.items != null && list.items.All(i => !i.imageLoadingIndicator.gameObject.activeSelf && !i.iconLoadingIndicator.gameObject.activeSelf));
        Assert.Equal(new[] { "Sample Puzzle", "Sample Racer" }, list.items.Select(i => i.title.text));
        Assert.Equal("Race around the track.", list.items[1].description.text);
        // The sprite rects give the pixel sizes of the pictures the server returns: 48 by 27 for
        // the first item's image and 16 by 16 for its icon.
        Assert.Equal(new Rect(0, 0, 48, 27), list.items[0].image.sprite.rect);
        Assert.Equal(new Rect(0, 0, 16, 16), list.items[0].icon.sprite.rect);
        Assert.False(list.loadingIndicator.activeSelf);
        // Printed captures what the click writes to the console, which must contain the OpenURL
        // line for the second game's page under the server URL.
        Assert.Contains("OpenURL: " + server + "/games/sample-racer", Printed(list.items[1].OnButtonClick));

        // Each pass stores a count, adds a fresh BrilaTor loader and waits for it to replace the
        // description list. A stored 3 leaves isNew false and a stored 2 sets it, so with this
        // catalog only a count other than 3 marks new games.
        foreach (int saved in new[] { 3, 2 })
        {
            PlayerPrefs.SetInt("BrilaTor", saved);
            List<BrilaTor.GameDescription> old = BrilaTor.descriptions;
            GameObject.Find("App").AddComponent<BrilaTor>().gameId = "traingame";
            // This compares references, so it waits for a new list object to be assigned, not for
            // the contents to change.
            Until(() => BrilaTor.descriptions != old);
            Assert.Equal(saved != 3, BrilaTor.isNew);
        }
        BrilaTorButton button = Button<BrilaTorButton>();
        // One step lets the button pick up isNew before its indicator is checked.
        Engine.Step();
        Assert.True(button.newIndicator.activeSelf);
        button.OnButtonClick();
        Assert.False(BrilaTor.isNew);
        // Clicking clears isNew and stores 3 back under the BrilaTor key, the value the first pass
        // showed as not new.
        Assert.Equal(3, PlayerPrefs.GetInt("BrilaTor"));
    }

    [Fact]
    public void PapercraftShowsTheErrorThenTheModelsOnceTheServerIsBack()
    {
        ListScene<PapercraftModelsList, PapercraftModelsItem>("Papercraft");
        Engine.Step();
        Button<PapercraftButton>().OnButtonClick();
        PapercraftModelsList list = null;
        Until(() => (list = UnityEngine.Object.FindObjectOfType<PapercraftModelsList>()) != null && list.loadingError.activeSelf && !list.loadingIndicator.activeSelf);
        // The papercraft list shows its loading-error message under the BrilaTor string key.
        Assert.Equal(Strings.Get("BrilaTor_LoadingErrorMessage"), list.loadingErrorMessage.text);

        CatalogServer.Start(new Uri(server).Port);
        list.OnTryAgainButtonClick();
        Until(() => list.items != null && list.items.All(i => !i.imageLoadingIndicator.gameObject.activeSelf));
        Assert.Equal(new[] { "Locomotive", "Wagon", "Station" }, list.items.Select(i => i.title.text));
        Assert.Equal(new Rect(0, 0, 54, 40), list.items[2].image.sprite.rect);
        Assert.False(list.loadingError.activeSelf || list.loadingIndicator.activeSelf);
        Assert.Contains("OpenURL: " + server + "/papercraft/bravetrain/wagon", Printed(list.items[1].OnButtonClick));

        // This is the same check as for games, but here a stored 2 is not new and a stored 1 is,
        // so any value other than 2 marks models as new.
        foreach (int saved in new[] { 2, 1 })
        {
            PlayerPrefs.SetInt("Papercraft", saved);
            List<Papercraft.ModelDescription> old = Papercraft.descriptions;
            GameObject.Find("App").AddComponent<Papercraft>();
            Until(() => Papercraft.descriptions != old);
            Assert.Equal(saved != 2, Papercraft.isNew);
        }
        PapercraftButton button = Button<PapercraftButton>();
        Engine.Step();
        Assert.True(button.newIndicator.activeSelf);
        button.OnButtonClick();
        Assert.False(Papercraft.isNew);
        // Besides clearing isNew, this click switches the current scene to Papercraft.
        Assert.Equal(SceneType.Papercraft, ScenesManager.currentScene);
    }

    /// <summary>
    /// Builds a list screen from the prefab at UI/&lt;scene&gt;/&lt;scene&gt;. The list component
    /// gets placeholder objects for its spinner, error panel, message, retry label and scroll view,
    /// and an item template under the scroll view is wired with a spinner, image, title and button
    /// label. Fields are set through dynamic because TList and TItem are known only as Component
    /// here. The template is returned so callers can add fields specific to their item type.
    /// </summary>
    static dynamic ListScene<TList, TItem>(string scene) where TList : Component where TItem : Component
    {
        GameObject root = Prefab("UI/" + scene + "/" + scene);
        dynamic list = root.AddComponent<TList>();
        list.loadingIndicator = Add<RectTransform>(root, "Loading").gameObject;
        list.loadingError = Add<RectTransform>(root, "Error").gameObject;
        list.loadingErrorMessage = Add<Text>(root, "Message");
        list.tryAgainButtonLabel = Add<Text>(root, "TryAgain");
        ScrollRect scroll = Add<ScrollRect>(root, "Scroll");
        list.scrollView = scroll;
        TItem template = Add<TItem>(scroll.gameObject, "Item");
        list.itemSource = template.gameObject;
        dynamic item = template;
        item.imageLoadingIndicator = Add<LoadingIndicator>(template.gameObject, "Loading");
        item.image = Add<Image>(template.gameObject, "Image");
        item.title = Add<Text>(template.gameObject, "Title");
        item.buttonLabel = Add<Text>(template.gameObject, "More");
        return item;
    }

    /// <summary>
    /// Creates a bare button object with a RectTransform, plus a child that serves as its new
    /// indicator, outside any scene prefab.
    /// </summary>
    static T Button<T>() where T : Component
    {
        GameObject go = new GameObject("Button", typeof(RectTransform));
        dynamic button = go.AddComponent<T>();
        button.newIndicator = Add<RectTransform>(go, "New").gameObject;
        return (T)button;
    }

    /// <summary>
    /// Polls up to 3000 times, stepping the engine and sleeping 1 ms each time so that downloads on
    /// background threads can finish; a full run takes at least about three seconds of wall time.
    /// The condition is checked once more after the loop, so a success that arrives late still
    /// passes.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Engine.Step();
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter around the action, restores the previous writer
    /// afterwards, and returns everything written in between.
    /// </summary>
    static string Printed(Action action)
    {
        TextWriter stdout = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        action();
        Console.SetOut(stdout);
        return printed.ToString();
    }
}
