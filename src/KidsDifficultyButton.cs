/*
 * Shows the kids-difficulty side panel only while the carousel's current episode is available and
 * its current item's level is unlocked. The condition is rechecked on every episode or item change
 * Carousel raises. The panel starts shown, without animation.
 */
using UnityEngine;

public class KidsDifficultyButton : MonoBehaviour
{
    public HideableSidePanel sidePanel;
    
    private bool buttonEnabled;

    #region Monobehaviour

    private void Start()
    {
        SetEnabled(true, true);
        
        // Carousel.instance is set in Awake, so it is already assigned when this Start runs.
        Carousel.instance.OnEpisodeChange += OnCarouselEpisodeChange;
        Carousel.instance.OnItemChange += OnCarouselItemChange;
    }

    private void OnDestroy()
    {
        // If the carousel was destroyed first, instance is null and there is nothing to
        // unsubscribe from.
        if (Carousel.instance != null)
        {
            Carousel.instance.OnEpisodeChange -= OnCarouselEpisodeChange;
            Carousel.instance.OnItemChange -= OnCarouselItemChange;
        }
    }

    #endregion
    
    private void OnCarouselEpisodeChange(CarouselEpisode episode)
    {
        UpdateEnabled();
    }

    private void OnCarouselItemChange(CarouselEpisode episode, CarouselItem item)
    {
        UpdateEnabled();
    }

    private void UpdateEnabled()
    {
        // Both conditions are read from the carousel's current state, so either event type
        // refreshes the panel the same way.
        SetEnabled(!Carousel.instance.currentEpisode.isComingSoon && Carousel.instance.currentEpisode.currentItem.profile.state == LevelState.Unlocked);
    }

    private void SetEnabled(bool state, bool first = false)
    {
        buttonEnabled = state;

        if (buttonEnabled)
        {
            sidePanel.Show(first);
        }
        else
        {
            sidePanel.Hide(first);
        }
    }

    public void OnButtonClick()
    {
        if (buttonEnabled)
        {
            SoundManager.PlaySoundFX("button_tap");
            WindowsManager.ShowHintDialog(HintType.KidsDifficultyHint, false, false);
        }
    }
}
