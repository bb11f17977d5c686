/*
 * Shows a badge counting locked locomotives that open by buying and whose price the current score
 * already covers. The count is redone at Start and on every score change.
 */
using UnityEngine;

public class DepotButton : MonoBehaviour
{
    public NewIndicator newIndicator;

    #region Monobehaviour
    
    private void Start()
    {
        Profile.OnScoreChange += OnScoreChange;
        OnScoreChange();
    }

    private void OnDestroy()
    {
        Profile.OnScoreChange -= OnScoreChange;
    }

    #endregion

    private void OnScoreChange()
    {
        int showCount = 0;

        for (int i = 0; i < Profile.locomotives.Count; i++)
        {
            LocomotiveProfile locomotive = Profile.locomotives[i];
            if (locomotive.state == LocomotiveState.Locked)
            {
                if (locomotive.info.openingCondition == LocomotiveOpeningCondition.Buying)
                {
                    // A price exactly equal to the score counts. When no locomotive matches, the
                    // indicator is hidden.
                    if (locomotive.info.openingValue <= Profile.score)
                    {
                        showCount++;
                    }
                }
            }
        }
        
        if (showCount > 0)
        {
            newIndicator.Show(showCount);
        }
        else
        {
            newIndicator.Hide();
        }
    }

    public void OnButtonClick()
    {
        ScenesManager.ShowScene(SceneType.Depot);
        SoundManager.PlaySoundFX("button_tap");
    }
}
