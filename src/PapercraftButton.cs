/*
 * Shows a "new" marker on the papercraft button when Papercraft reports fresh content. If loading
 * is still under way, it waits for either outcome before checking; it never starts a load itself.
 * A click marks the content as shown, then opens the papercraft scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PapercraftButton : MonoBehaviour
{
    public GameObject newIndicator;

    private void Start()
    {
        newIndicator.SetActive(false);

        if (Papercraft.isLoaded)
        {
            UpdateView();
        }
        else
        {
            Papercraft.OnLoadComplete += OnLoadResult;
            Papercraft.OnLoadError += OnLoadResult;
        }
    }

    private void OnDestroy()
    {
        Papercraft.OnLoadComplete -= OnLoadResult;
        Papercraft.OnLoadError -= OnLoadResult;
    }

    private void OnLoadResult()
    {
        UpdateView();
    }

    private void UpdateView()
    {
        newIndicator.SetActive(Papercraft.isNew);
    }

    public void OnButtonClick()
    {
        Papercraft.SetShown();
        ScenesManager.ShowScene(SceneType.Papercraft);
        SoundManager.PlaySoundFX("button_tap");
    }
}
