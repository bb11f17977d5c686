/*
 * Marks the achievements hint as shown in the profile, then fills the dialog's title and message
 * with localized text on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsHint : HintDialogContent
{
    public Text title;

    private void Start()
    {
        string hintName = "AchievementsHint";
        Profile.SetHintShown(hintName);

        title.text = Strings.Get("AchievementsHint_Title");
        message.text = Strings.Get("AchievementsHint_Message");
    }
}
