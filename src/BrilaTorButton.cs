/*
 * Toggles a "new" marker on the button from BrilaTor.isNew, waiting for BrilaTor to finish loading
 * if it has not yet, and marks it seen on tap before switching scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BrilaTorButton : MonoBehaviour
{
    public GameObject newIndicator;

    private void Start()
    {
        newIndicator.SetActive(false);

        if(BrilaTor.isLoaded)
        {
            UpdateView();            
        }
        else
        {
            // Success and error both lead to the same refresh, so the marker is updated whatever
            // the load result.
            BrilaTor.OnLoadComplete += OnLoadResult;
            BrilaTor.OnLoadError += OnLoadResult;
        }
    }

    private void OnDestroy()
    {
        BrilaTor.OnLoadComplete -= OnLoadResult;
        BrilaTor.OnLoadError -= OnLoadResult;
    }

    private void OnLoadResult()
    {
        UpdateView();
    }

    private void UpdateView()
    {
        newIndicator.SetActive(BrilaTor.isNew);
    }

    public void OnButtonClick()
    {
        BrilaTor.SetShown();
        ScenesManager.ShowScene(SceneType.BrilaTor);
        SoundManager.PlaySoundFX("button_tap");
    }
}
