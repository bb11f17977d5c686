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

        Profile.SetHintShown(HintType.RulesHint.ToString());
        Engine.Reset();
        FirstScene.Create();
        Engine.Run(3f);
        Assert.Equal(SceneType.Menu, ScenesManager.currentScene);
        Assert.NotNull(GameObject.Find("Menu"));
    }
}
