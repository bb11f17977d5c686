/*
 * Review prompt with three answers. "No" and "Yes" both set Profile.reviewNeverShowAgain, while
 * "Later" only closes and leaves it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;


public class ReviewDialog : TopWindow
{
    public Text message;
    public Text yesLabel;
    public Text lateLabel;
    public Text noLabel;


    protected override void Start()
    {
        base.Start();

        this.message.text = Strings.Get("ReviewDialog_Message");
        this.yesLabel.text = Strings.Get("ReviewDialog_YesLabel");
        this.lateLabel.text = Strings.Get("ReviewDialog_LaterLabel");
        this.noLabel.text = Strings.Get("ReviewDialog_NoLabel");
    }


    public void OnNoButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        Profile.reviewNeverShowAgain = true;
        this.Close();
    }


    public void OnLaterButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        this.Close();
    }


    public void OnYesButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        
        // Opening the store is deferred until the hide animation ends, through this one-off
        // handler.
        this.OnHideComplete += OnSuccessHideComplete;
        WindowsManager.HideWindow(this, true, 0.4f);
    }

    private void OnSuccessHideComplete(Window window)
    {
        // Unsubscribes first so the handler runs only once per Yes click.
        this.OnHideComplete -= OnSuccessHideComplete;

        Profile.reviewNeverShowAgain = true;
        Application.OpenURL(Settings.googlePlayUrl);
    }
}
