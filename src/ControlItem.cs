/*
 * One selectable entry for a control scheme. It loads its icon from Resources using the
 * lower-cased ControlType name, takes its title from Strings, and marks itself selected when
 * Profile.controlType matches. Clicking it only writes its type to Profile, and
 * Profile.OnControlTypeChange then refreshes each subscribed item. Handlers added in Start are
 * removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlItem : MonoBehaviour
{

    #region Variables

    public GameObject selection;
    public GameObject frame;
    public Image icon;
    public Text title;
    /// <summary>
    /// Must be set before Start runs, since Start builds the icon path and the title key from it.
    /// </summary>
    [HideInInspector]
    public ControlType controlType;

    #endregion

    #region Methods

    #region Initialization

    void Start()
    {
        Sprite sprite = Resources.Load<Sprite>("UI/Windows/SettingsWindow/icon_control_" + controlType.ToString().ToLower());
        icon.sprite = sprite;
        icon.SetNativeSize();
        OnLanguageChange();
        Localizing.OnLanguageChange += OnLanguageChange;
        UpdateComponents();
        Profile.OnControlTypeChange += OnControlTypeChange;
    }

    void OnDestroy()
    {
        Localizing.OnLanguageChange -= OnLanguageChange;
        Profile.OnControlTypeChange -= OnControlTypeChange;
    }

    #endregion

    #region Language data

    void OnLanguageChange()
    {
        title.text = Strings.Get("Control_" + controlType.ToString() + "_Title");
    }

    #endregion

    #region Controls data

    void OnControlTypeChange()
    {
        UpdateComponents();
    }

    void UpdateComponents()
    {
        bool isSelected = Profile.controlType == controlType;
        selection.SetActive(isSelected);
        frame.SetActive(isSelected);
    }

    #endregion

    #region Actions

    public void OnButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        Profile.controlType = controlType;
    }

    #endregion

    #endregion

}
