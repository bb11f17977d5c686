/*
 * A yes/no dialog whose buttons play the tap sound and report WindowButtonType.Yes or
 * WindowButtonType.No through DispatchOnButtonClick; the message and label texts are fields for
 * other code to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmDialog : TopWindow
{

    #region Variables

    public Text message;
    public Text yesLabel;
    public Text noLabel;

    #endregion

    #region Methods

    protected override void Start()
    {
        base.Start();
    }

    #region Actions

    public void OnNoButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        DispatchOnButtonClick(WindowButtonType.No);
    }

    public void OnYesButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        DispatchOnButtonClick(WindowButtonType.Yes);
    }

    #endregion

    #endregion

}
