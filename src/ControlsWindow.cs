/*
 * Lists the control schemes in a top window and shows a demo of them. Start clones a hidden
 * template item once for each ControlType value from 0 to 6, removes the template, shrinks the
 * demo to zero, and fills the description for the current scheme. When the show finishes, the
 * controls manager is moved to the dialog layer and the demo grows back. On hide, both steps are
 * undone before the base hide runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ControlsWindow : TopWindow
{

    #region Variables

    public Text title;
    public Text description;
    public GameObject sourceItemObject;
    public DemoControlsManager controlsManager;
    public GameObject demo;
    public GameObject menuLight;
    public GameObject levelLight;
    private Vector3 demoScale;
    private Transform controlsManagerParent;

    #endregion

    #region Methods

    protected override void Start()
    {
        base.Start();
        string hint = "ControlsWindow";
        Profile.SetHintShown(hint);
        title.text = Strings.Get("ControlsWindow_Title");
        menuLight.SetActive(ScenesManager.currentScene != SceneType.Level);
        levelLight.SetActive(ScenesManager.currentScene == SceneType.Level);
        sourceItemObject.SetActive(false);
        // Each clone's controlType is assigned here, before the clone's own Start reads it to load
        // its icon and title.
        for (int i = 0; i < 7; i++)
        {
            GameObject itemObject = Instantiate(sourceItemObject);
            itemObject.name = "Item" + i;
            itemObject.transform.SetParent(sourceItemObject.transform.parent, false);
            itemObject.SetActive(true);
            ControlItem item = itemObject.GetComponent<ControlItem>();
            item.controlType = (ControlType)i;
        }
        Destroy(sourceItemObject);
        // The demo's set-up scale is saved so that ShowWindowComplete can grow it back from zero.
        demoScale = demo.transform.localScale;
        demo.transform.localScale = Vector3.zero;
        // Saved so that HideWindow can return the controls manager to its place under this window.
        controlsManagerParent = controlsManager.transform.parent;
        OnControlTypeChange();
        Profile.OnControlTypeChange += OnControlTypeChange;
    }

    void OnDestroy()
    {
        Profile.OnControlTypeChange -= OnControlTypeChange;
        // The controls manager may sit under the dialog layer rather than this window, so it is
        // destroyed explicitly.
        Destroy(controlsManager.gameObject);
        controlsManager = null;
    }

    protected override void ShowWindowComplete()
    {
        base.ShowWindowComplete();
        // With worldPositionStays set to true, the manager keeps its place on screen while it
        // changes parent.
        controlsManager.transform.SetParent(WindowsManager.instance.dialogLayer, true);
        demo.transform.DOScale(demoScale, 0.5f).SetEase(Ease.OutCubic).SetUpdate(true);
    }

    protected override void HideWindow(bool immediate = false)
    {
        controlsManager.transform.SetParent(controlsManagerParent, true);
        demo.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutCubic).SetUpdate(true);
        base.HideWindow(immediate);
    }

    #region Language data

    void OnControlTypeChange()
    {
        description.text = Strings.Get("Control_" + Profile.controlType.ToString() + "_Description");
    }

    #endregion

    void Update()
    {
        // Escape acts only when shown is true and no scene fade is on screen.
        if (Input.GetKeyDown(KeyCode.Escape) == true && ScenesManager.fadeShown == false && shown == true)
        {
            SoundManager.PlaySoundFX("button_tap");
            Close();
        }
    }

    #region Actions

    public void OnCloseButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        Close();
    }

    #endregion

    #endregion

}
