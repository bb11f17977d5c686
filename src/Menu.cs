/*
 * Sets up the menu scene: field camera view and menu music. When no window is open, the rate-us
 * hint has been neither shown nor declined, and enough runs have passed, the hint opens without
 * exit buttons. Update shows a pointing hand after 10 seconds without a press while the front
 * level is unlocked; any press hides the hand and restarts the timer.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public ClickHand hand;
    
    private float startTime;

    #region Monobehaviour

    private void Start()
    {
        if (WindowsManager.openedWindowsCount == 0)
        {
            if (Profile.reviewShown == false)
            {
                if (Profile.reviewNeverShowAgain == false)
                {
                    if (Profile.runsToReview >= Settings.runsToReview)
                    {
                        // The run counter resets and the shown flag is set before the dialog
                        // opens, so later menu loads skip it while the flag stays set.
                        Profile.runsToReview = 0;
                        Profile.reviewShown = true;
                        
                        HintDialog dialog = WindowsManager.ShowHintDialog(HintType.RateUsHint, false, false);
                        RateUsHint hint = (RateUsHint)dialog.content;
                        hint.withExitButtons = false;
                    }
                }
            }
        }
        
        startTime = Time.time;
        
        CamerasManager.cameraView = CameraView.Field;
        SoundManager.PlayMusic("music_menu");
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startTime = Time.time;
            hand.Hide(false);
        }

        // Once 10 seconds have passed, this check repeats every frame until the next press resets
        // startTime.
        if (Time.time - startTime > 10f)
        {
            CarouselItem item = Carousel.instance.currentEpisode.currentItem;
            if (item.profile.state == LevelState.Unlocked)
            {
                hand.Show(0f, false);
            }
        }
    }

    #endregion
}
