/*
 * Sets up one bonus hint page when the content starts. It reduces the bonus kind to a shared hint
 * name and records that hint as shown in the profile. It then loads the localized title and
 * message, plus an optional icon, using keys and paths built from that name. The bonus kind must
 * be assigned before Start runs, which the help dialog does right after it instantiates the page.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class BonusHint : HintDialogContent
{
    public Text title;
    public Image icon;

    [HideInInspector]
    public BonusKind bonusKind;
    
	protected override void Start()
    {
        string bonusType = bonusKind.ToString();
        // The three puzzle kinds and the four wagon-match kinds each share one hint, so each group
        // collapses to a single name. For example, Wagon3Match becomes WagonMatch, giving the icon
        // path bonus_wagonmatch_icon and string keys ending in _WagonMatch_Title and
        // _WagonMatch_Message.
        if (bonusKind == BonusKind.PuzzleEasy || bonusKind == BonusKind.PuzzleNormal || bonusKind == BonusKind.PuzzleHard) {
            bonusType = "Puzzle";
        }
        if (bonusKind == BonusKind.Wagon1Match || bonusKind == BonusKind.Wagon2Match || bonusKind == BonusKind.Wagon3Match || bonusKind == BonusKind.Wagon4Match) {
            bonusType = "WagonMatch";
        }
        Profile.SetHintShown(bonusType);
        
        title.text = Strings.Get(type.ToString() + "_" + bonusType + "_Title");
        message.text = Strings.Get(type.ToString() + "_" + bonusType + "_Message");

        if (icon != null) {
            icon.sprite = Resources.Load<Sprite>("UI/Windows/HintDialog/bonus_" + bonusType.ToLower() + "_icon");
            icon.SetNativeSize();
        }
    }
}
