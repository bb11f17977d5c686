/*
 * Checks where a fresh start lands: the level while the rules hint is unshown, and the menu once
 * the profile marks it shown. It also checks that an App created after startup leaves the current
 * scene as it is.
 */
using UnityEngine;
using Xunit;

public class StartupTests : GameTest
{
    [Fact]
    public void NewPlayerStartsInTheLevelThenTheMenuOnceTheTutorialIsDone()
    {
        FirstScene.Create();
        Engine.Run(3f);
        Assert.Equal(SceneType.Level, ScenesManager.currentScene);
        Assert.NotNull(GameObject.Find("Level"));

        // Only the profile flag changes between the two starts, and Engine.Reset runs before the
        // first scene is built again.
        Profile.SetHintShown(HintType.RulesHint.ToString());
        Engine.Reset();
        FirstScene.Create();
        Engine.Run(3f);
        Assert.Equal(SceneType.Menu, ScenesManager.currentScene);
        Assert.NotNull(GameObject.Find("Menu"));

        // The first scene loaded again: its App copy goes and leaves the shown scene alone.
        ScenesManager.ShowScene(SceneType.About);
        Engine.Run(3f);
        new GameObject("App").AddComponent<App>();
        Engine.Run(3f);
        Assert.Equal(SceneType.About, ScenesManager.currentScene);
    }
}
