/*
 * Shows the player's score on a side panel and keeps it visible while a store dialog or an unlock
 * hint is open. Two flags record which of these is open, and closing one releases the panel only
 * if the other is not open. On scene load the panel is hidden in levels and shown elsewhere. The
 * store icon fades to low alpha while the store is open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreIndicator : MonoBehaviour
{
    public HideableSidePanel panel;
    public Text value;
    public Image storeIcon;

    private bool hasHintDialog;
    private bool storeShown;
    private Tweener colorTween;
    private Color currentColor = Color.white;
    private Color newColor = Color.white;
    private float colorFactor = 1;

    private void Start()
    {
        Profile.OnScoreChange += OnScoreChange;
        Profile.OnReset += OnProfileReset;

        WindowsManager.OnWindowShow += OnWindowShow;
        WindowsManager.OnWindowHide += OnWindowHide;

        ScenesManager.OnLoadComplete += OnLoadSceneComplete;

        UpdateValue();
    }

    private void OnDestroy()
    {
        Profile.OnScoreChange -= OnScoreChange;
        Profile.OnReset -= OnProfileReset;

        WindowsManager.OnWindowShow -= OnWindowShow;
        WindowsManager.OnWindowHide -= OnWindowHide;

        ScenesManager.OnLoadComplete -= OnLoadSceneComplete;
    }

    private void OnScoreChange()
    {
        UpdateValue();
    }

    private void OnProfileReset()
    {
        UpdateValue();
    }

    private void OnWindowShow(Window window, bool immediate)
    {
        // A hint dialog's content is set after the dialog shows, so the check waits for
        // OnContentSet and unsubscribes after the first call.
        if (window.name == "HintDialog")
        {
            ((HintDialog)window).OnContentSet += OnHintDialogContentSet;
        }
        else if (window.name == "StoreDialog" || window.name == "StoreProductDialog")
        {
            storeShown = true;
            UpdateStoreIcon();

            panel.hideWhenWindowsShow = false;
            panel.Show(false);
        }
    }

    private void OnHintDialogContentSet(HintDialog dialog)
    {
        dialog.OnContentSet -= OnHintDialogContentSet;

        if (dialog.content.name == "UnlockLevelHint" || dialog.content.name == "UnlockPuzzleHint")
        {
            hasHintDialog = true;

            panel.hideWhenWindowsShow = false;
            panel.Show(false);
        }
    }

    private void OnWindowHide(Window window, bool immediate)
    {
        if (window.name == "HintDialog")
        {
            HintDialog dialog = (HintDialog)window;

            if (dialog.content.name == "UnlockLevelHint" || dialog.content.name == "UnlockPuzzleHint")
            {
                hasHintDialog = false;

                // An open store keeps the counter pinned even after the hint closes.
                if (!storeShown)
                {
                    panel.hideWhenWindowsShow = true;
                    // The panel is hidden now only while at least one window is still counted as
                    // open.
                    if (WindowsManager.openedWindowsCount > 0)
                        panel.Hide(false);
                }
            }
        }
        else if (window.name == "StoreDialog" || window.name == "StoreProductDialog")
        {
            storeShown = false;
            UpdateStoreIcon();

            if (!hasHintDialog)
            {
                panel.hideWhenWindowsShow = true;
                if (WindowsManager.openedWindowsCount > 0)
                    panel.Hide(false);
            }
        }
    }

    private void OnLoadSceneComplete()
    {
        // Level scenes keep the panel hidden even when windows show; other scenes show it and let
        // windows hide it.
        if (ScenesManager.currentScene == SceneType.Level)
        {
            panel.hideWhenWindowsShow = false;
            panel.Hide(true);
        }
        else
        {
            panel.hideWhenWindowsShow = true;
            panel.Show(true);
        }

        UpdateValue();
    }

    private void UpdateValue()
    {
        value.text = Profile.score.ToString();
    }

    private void UpdateStoreIcon()
    {
        Color c = Color.white;
        // The icon dims to 15% alpha while a store dialog is open and returns to full alpha when
        // it closes.
        c.a = storeShown ? 0.15f : 1f;
        ChangeIconColor(c);
    }

    private void ChangeIconColor(Color color)
    {
        // Interrupting a fade keeps the colour shown so far as the new start. For example, at
        // colorFactor 0.5 between alpha 1 and 0.15, the start becomes 0.575, so the icon does not
        // jump.
        if (colorTween != null)
        {
            colorTween.Kill();
            currentColor = Color.Lerp(currentColor, newColor, colorFactor);
        }

        newColor = color;
        colorFactor = 0f;

        // colorFactor runs from 0 to 1 in 0.3 seconds on unscaled time; each update blends
        // currentColor toward newColor.
        colorTween = DOTween.To(()=> colorFactor, x=> colorFactor = x, 1f, 0.3f)
            .SetEase(Ease.OutQuad)
            .SetUpdate(true)
            .OnUpdate(ColorTweenUpdate)
            .OnComplete(ColorTweenComplete);
    }

    private void ColorTweenUpdate()
    {
        Color c = Color.Lerp(currentColor, newColor, colorFactor);
        storeIcon.color = c;
    }

    private void ColorTweenComplete()
    {
        colorTween = null;
        currentColor = newColor;
    }

    public void OnButtonClick()
    {
        // Clicks are ignored while a store dialog is already open.
        if (!storeShown)
        {
            SoundManager.PlaySoundFX("button_tap");
            WindowsManager.ShowDialog(WindowType.StoreDialog);
        }
    }
}
