/*
 * Bootstraps the app once. The first instance survives scene loads, sets frame rate, input and
 * quality options, and initialises the static managers in a fixed order. It then opens the menu,
 * or the level scene while the tutorial is incomplete.
 */
using DG.Tweening;
using UnityEngine;

public class App : MonoBehaviour
{
    public static App instance;

    private void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A second copy destroys itself and returns early, so the settings and initialisation
            // below never run twice.
            DestroyImmediate(gameObject);
            return;
        }

        Application.targetFrameRate = 60;

        Input.multiTouchEnabled = false;

        QualitySettings.vSyncCount = 0;

        QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1, true);

        DOTween.Init();

        Settings.Init();
        Localizing.Init();
        Info.Init();
        Profile.Init();
        SocialManager.Init();
        SoundManager.Init();

        if (Profile.isTutorialComplete)
        {
            ScenesManager.ShowScene(SceneType.Menu);
        }
        else
        {
            ScenesManager.ShowScene(SceneType.Level);
        }
    }
}
