/*
 * Shows a pause icon in level scenes and a settings icon elsewhere, refreshed on each scene load
 * and once at start. In a level, pressing Escape, losing focus or being paused opens the settings
 * window through the same click handler. This happens only when no fade is showing, no window is
 * open and the tutorial is complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButton : MonoBehaviour
{
    public GameObject settingsIcon;
    public GameObject pauseIcon;

    private void Start()
    {
        ScenesManager.OnLoadComplete += OnLoadSceneComplete;
        OnLoadSceneComplete();
    }

    private void OnDestroy()
    {
        ScenesManager.OnLoadComplete -= OnLoadSceneComplete;
    }

    private void OnLoadSceneComplete()
    {
        if (ScenesManager.currentScene == SceneType.Level)
        {
            settingsIcon.SetActive(false);
            pauseIcon.SetActive(true);
        }
        else
        {
            settingsIcon.SetActive(true);
            pauseIcon.SetActive(false);
        }
    }

    public void OnButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        WindowsManager.ShowWindow(WindowType.SettingsWindow);
    }

    private void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding Escape opens the
        // window once; the Android back button also reports as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ScenesManager.currentScene == SceneType.Level
                && !ScenesManager.fadeShown
                && !WindowsManager.shown
                && Profile.isTutorialComplete)
            {
                OnButtonClick();
            }
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus
            && ScenesManager.currentScene == SceneType.Level
            && !ScenesManager.fadeShown
            && !WindowsManager.shown
            && Profile.isTutorialComplete)
        {
            OnButtonClick();
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause
            && ScenesManager.currentScene == SceneType.Level
            && !ScenesManager.fadeShown
            && !WindowsManager.shown
            && Profile.isTutorialComplete)
        {
            OnButtonClick();
        }
    }
}
