/*
 * Updates the title panel on every scene load. The panel is hidden in the menu and level scenes
 * and shown elsewhere, and its text is looked up as the scene name plus "_Title". The text is
 * first set on a scene load and is reset on each language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneTitle : MonoBehaviour
{
    public HideableSidePanel panel;
    public Text title;

    bool shown;

    private void Start()
    {
        ScenesManager.OnLoadComplete += OnLoadSceneComplete;
        Localizing.OnLanguageChange += OnLanguageChange;
    }
    private void OnDestroy()
    {
        ScenesManager.OnLoadComplete -= OnLoadSceneComplete;
        Localizing.OnLanguageChange -= OnLanguageChange;
    }

    private void OnLanguageChange()
    {
        title.text = Strings.Get(ScenesManager.currentScene.ToString() + "_Title");
    }

    private void OnLoadSceneComplete()
    {
        if (ScenesManager.currentScene == SceneType.Menu || ScenesManager.currentScene == SceneType.Level)
        {
            panel.hideWhenWindowsShow = false;
            panel.Hide(true);
        }
        else
        {
            panel.hideWhenWindowsShow = true;
            panel.Show(true);
        }

        OnLanguageChange();
    }
}
