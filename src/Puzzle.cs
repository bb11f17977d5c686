/*
 * Drives the puzzle screen's overlay panels and its buy button for the current puzzle. The
 * hideable canvas groups are hidden once the puzzle is completed: immediately if it already was at
 * start, or with a fade when a change completes it. A change that makes it incomplete shows them
 * again. Completing a puzzle can also unlock the award locomotive and show a hint, once per puzzle
 * id. Buying reveals one random hidden item for the puzzle's cost.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Puzzle : MonoBehaviour
{
    public CanvasGroup[] hideableCanvases;
    public GameObject touchMask;
    public Text buyButtonLabel;
    public Text buyButtonCost;
    public HideableSidePanel buyButtonPanel;

    private Tweener canvasesTween;
    /// <summary>
    /// Tracks the requested state, so repeated Show or Hide calls do nothing; canvasesAlpha is the
    /// value the tween animates and copies to every group.
    /// </summary>
    private bool canvasesShown = true;
    private float canvasesAlpha = 1f;

    private ConfirmDialog buyConfirm;

    private void Start()
    {
        if (Profile.currentPuzzle.isCompleted)
            HideCanvases(true);

        //hide buy button if no items left
        if (Profile.currentPuzzle.hiddenItemsCount == 0)
            buyButtonPanel.gameObject.SetActive(false);

        //touch mask
        touchMask.SetActive(false);

        //subscribe
        Profile.currentPuzzle.OnChange += OnPuzzleChange;

        // Keyed by "StartPuzzle" plus the puzzle id, so the intro hint check is made per puzzle.
        if (!Profile.IsHintShown("StartPuzzle" + Profile.currentPuzzle.info.id))
        {
            switch (Profile.currentPuzzle.info.awardType)
            {
                case PuzzleAwardType.Locomotive:
                    {
                        HintDialog dialog = WindowsManager.ShowHintDialog(HintType.LocomotiveByPuzzleHint);
                        var hint = (LocomotiveByPuzzleHint)dialog.content;
                        hint.puzzleId = Profile.currentPuzzle.info.id;
                    }
                    break;
            }
        }

        OnLanguageChange();
        Localizing.OnLanguageChange += OnLanguageChange;
    }

    private void OnDestroy()
    {
        Profile.currentPuzzle.OnChange -= OnPuzzleChange;
        Localizing.OnLanguageChange -= OnLanguageChange;
    }

    private void OnLanguageChange()
    {
        buyButtonLabel.text = Strings.Get("Puzzle_BuyButtonLabel");
        buyButtonCost.text = Profile.currentPuzzle.info.cost.ToString();
    }

    private void OnPuzzleChange(PuzzleProfile puzzle)
    {
        if (Profile.currentPuzzle.isCompleted)
        {
            HideCanvases();

            // The locomotive unlock sits inside this hint check, so it happens only while the
            // "CompletePuzzle" hint for this id is still unshown.
            if (!Profile.IsHintShown("CompletePuzzle" + Profile.currentPuzzle.info.id))
            {
                switch (Profile.currentPuzzle.info.awardType)
                {
                    case PuzzleAwardType.Locomotive:
                        {
                            var loco = Profile.GetLocomotiveById(Profile.currentPuzzle.info.awardValue);
                            loco.state = LocomotiveState.Unlocked;
                            SoundManager.PlaySoundFX("achievement_take");
                            HintDialog dialog = WindowsManager.ShowHintDialog(HintType.LocomotiveOpenedHint);
                            var hint = (LocomotiveOpenedHint)dialog.content;
                            hint.puzzleId = Profile.currentPuzzle.info.id;
                        }
                        break;
                }
            }
        }
        else
        {
            ShowCanvases();
        }
    }

    private void DeleteCanvasesTween()
    {
        if (canvasesTween != null)
        {
            // Kill with no argument stops the tween without running OnComplete, so the completion
            // handlers are not re-entered here.
            canvasesTween.Kill();
            canvasesTween = null;
        }
    }

    private void ShowCanvases(bool immediate = false)
    {
        if (canvasesShown)
            return;
        canvasesShown = true;

        // Killing a running fade first keeps two tweens from writing canvasesAlpha. The new fade
        // starts from the current alpha, so a hide interrupted at 0.4 fades back from 0.4 to 1.
        DeleteCanvasesTween();

        // Interaction is restored at once, before the fade finishes.
        foreach (CanvasGroup c in hideableCanvases)
        {
            c.interactable = true;
            c.blocksRaycasts = true;
        }

        if (immediate)
        {
            canvasesAlpha = 1f;
            CanvasesTweenUpdate();
            ShowCanvasesComplete();
        }
        else
        {
            // SetUpdate(true) runs the 0.3 second fade on unscaled time, so it ignores
            // Time.timeScale.
            canvasesTween = DOTween.To(() => canvasesAlpha, x => canvasesAlpha = x, 1f, 0.3f)
                .SetEase(Ease.InCubic)
                .SetUpdate(true)
                .OnUpdate(CanvasesTweenUpdate)
                .OnComplete(ShowCanvasesComplete);
        }
    }

    private void CanvasesTweenUpdate()
    {
        foreach (CanvasGroup c in hideableCanvases)
            c.alpha = canvasesAlpha;
    }

    private void ShowCanvasesComplete()
    {
        DeleteCanvasesTween();
    }

    private void HideCanvases(bool immediate = false)
    {
        if (!canvasesShown)
            return;
        canvasesShown = false;

        DeleteCanvasesTween();

        // Input is blocked immediately, while the alpha fades out over 0.6 seconds.
        foreach (CanvasGroup c in hideableCanvases)
        {
            c.interactable = false;
            c.blocksRaycasts = false;
        }

        if (immediate)
        {
            canvasesAlpha = 0f;
            CanvasesTweenUpdate();
            HideCanvasesComplete();
        }
        else
        {
            canvasesTween = DOTween.To(() => canvasesAlpha, x => canvasesAlpha = x, 0f, 0.6f)
                .SetEase(Ease.InCubic)
                .SetUpdate(true)
                .OnUpdate(CanvasesTweenUpdate)
                .OnComplete(HideCanvasesComplete);
        }
    }

    private void HideCanvasesComplete()
    {
        DeleteCanvasesTween();
    }

    public void OnBuyButtonClick()
    {
        var item = Profile.currentPuzzle.GetRandomHiddenItem();
        // The item is checked first, so no score is spent when nothing is left to reveal;
        // SpendScore's result decides whether the item is revealed.
        if (item != null && Profile.SpendScore(Profile.currentPuzzle.info.cost))
        {
            item.state = PuzzleItemState.Shown;
            item.alreadyDisplayed = true;

            // Only the purchase of the last hidden item hides the panel here; at start it is
            // simply deactivated when none are hidden.
            if (Profile.currentPuzzle.hiddenItemsCount == 0)
            {
                buyButtonPanel.hideWhenWindowsShow = false;
                buyButtonPanel.Hide();
            }
        }
    }

    private void OnBuyConfirmClick(Window window, WindowButtonType buttonType)
    {
        buyConfirm.OnButtonClick -= OnBuyConfirmClick;

        if (buttonType == WindowButtonType.Yes)
        {
            var item = Profile.currentPuzzle.GetRandomHiddenItem();
            if (item != null && Profile.SpendScore(Profile.currentPuzzle.info.cost))
            {
                item.state = PuzzleItemState.Shown;
                item.alreadyDisplayed = true;

                if (Profile.currentPuzzle.hiddenItemsCount == 0)
                {
                    buyButtonPanel.hideWhenWindowsShow = false;
                    buyButtonPanel.Hide();
                }
            }
        }

        buyConfirm.Close();
        buyConfirm = null;
    }

    public void OnTouchMaskClick()
    {
        WindowsManager.ShowWindow(WindowType.SettingsWindow);
        SoundManager.PlaySoundFX("button_tap");
    }
}
