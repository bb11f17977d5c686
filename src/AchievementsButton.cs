/*
 * Shows how many achievements are completed on a badge next to the achievements button, and opens
 * the achievements scene on tap. On the first start with at least one completed achievement and no
 * window open, the one-time achievements hint is shown instead, and the badge stays hidden until
 * that hint begins to close.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsButton : MonoBehaviour
{
    public NewIndicator newIndicator;

    private int count;

    private HintDialog hintDialog;

    void Start()
    {
        count = 0;

        foreach(AchievementProfile profile in Profile.achievements)
        {
            if(profile.currentStep.state == AchievementState.Completed)
            {
                count++;
            }
        }

        if (count > 0)
        {
            string hintName = HintType.AchievementsHint.ToString();

            // The hint is marked as shown before the dialog opens, so it appears only once.
            if(!Profile.IsHintShown(hintName) && WindowsManager.openedWindowsCount == 0)
            {
                newIndicator.Hide();
                Profile.SetHintShown(hintName);

                hintDialog = WindowsManager.ShowHintDialog(HintType.AchievementsHint, false, false);
                hintDialog.OnHideStart += OnHintHideStart;
            }
            else
            {
                newIndicator.Show(count);
            }
        }
        else
        {
            newIndicator.Hide();
        }
    }

    private void OnHintHideStart(Window window)
    {
        hintDialog.OnHideStart -= OnHintHideStart;
        hintDialog = null;

        newIndicator.Show(count);
    }

    public void OnButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        ScenesManager.ShowScene(SceneType.Achievements);
    }
}
