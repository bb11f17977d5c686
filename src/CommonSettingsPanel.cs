/*
 * Keeps the settings panel's sound, music and language icons in step with global state and handles
 * the buttons that change it. Start draws the current state and subscribes to
 * Localizing.OnLanguageChange, and OnDestroy unsubscribes, so a destroyed panel is not called
 * back.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;


public class CommonSettingsPanel : MonoBehaviour
{
    public GameObject soundOnIcon;
    public GameObject soundOffIcon;
    public GameObject musicOnIcon;
    public GameObject musicOffIcon;
    public Image languageIcon;


    // ----------------------------------------------------------------------
    // MonoBehaviour method
    // ----------------------------------------------------------------------

    private void Start()
    {
        this.UpdateComponents();

        // Called once directly because the event only fires on later changes.
        this.OnLanguageChange();

        Localizing.OnLanguageChange += this.OnLanguageChange;
    }

    private void OnDestroy()
    {
        Localizing.OnLanguageChange -= this.OnLanguageChange;
    }

    // ----------------------------------------------------------------------

    private void OnLanguageChange()
    {
        // The sprite path ends with the current language value, so each supported language needs a
        // matching sprite under Resources.
        Sprite languageIconSprite = Resources.Load<Sprite>("UI/Windows/SettingsWindow/icon_language_" + Localizing.currentLanguage);
        this.languageIcon.sprite = languageIconSprite;
        // Resizes the Image to the new sprite, since the language icons can differ in size.
        this.languageIcon.SetNativeSize();
    }

    private void UpdateComponents()
    {
        // Each on/off pair is driven from one flag, so exactly one icon of the pair is active.
        this.soundOnIcon.SetActive(SoundManager.soundEnabled);
        this.soundOffIcon.SetActive(!SoundManager.soundEnabled);

        this.musicOnIcon.SetActive(SoundManager.musicEnabled);
        this.musicOffIcon.SetActive(!SoundManager.musicEnabled);
    }


    // ----------------------------------------------------------------------
    //  Actions
    // ----------------------------------------------------------------------

    [UsedImplicitly]
    public void OnSoundButtonClick()
    {
        SoundManager.soundEnabled = !SoundManager.soundEnabled;
        this.UpdateComponents();

        // Here the tap sound plays after the toggle, whereas the music button plays it before
        // toggling.
        SoundManager.PlaySoundFX("button_tap");
    }

    [UsedImplicitly]
    public void OnMusicButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        SoundManager.musicEnabled = !SoundManager.musicEnabled;
        this.UpdateComponents();
    }

    [UsedImplicitly]
    public void OnLanguageButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        WindowsManager.ShowDialog(WindowType.LanguagePopup);
    }
}
