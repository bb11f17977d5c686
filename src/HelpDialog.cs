/*
 * Shows help pages grouped into tabs, one page per entry of a fixed hint list. Tabs, the prev and
 * next buttons, and startup all go through ShowHint, which syncs the tab highlight and page
 * counter and calls LoadContent. LoadContent swaps pages in two phases. If a page is visible or
 * still animating, it stores the request and starts the hide animation. When the content fade-out
 * completes, it is called again to instantiate the stored page from Resources and animate the
 * cloud and content in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HelpDialog : Window
{
    private class HintDescription
    {
        public HintType hintType;
        public BonusKind bonusKind;
        public ControlType controlType;
    }

    private class TabDescription
    {
        public int beginHintIndex;
        public int endHintIndex;
    }

    public CanvasGroup background;
    public Transform cloud;
    public CanvasGroup contentContainer;
    [HideInInspector]
    public HintDialogContent content;
    public Animator characterAnimator;
    public HideableSidePanel tabsPanel;
    public TabButtons tabButtons;
    public Text[] tabLabels;
    public Text[] selectedTabLabels;
    public HideableSidePanel pagesPanel;
    public Text pageNumber;

    private Tweener backgroundTween;
    private Tweener cloudTween;
    private Tweener contentTween;
    private bool contentShown;
    private int hintIndex;
    private HintDescription hintToShow;

    /// <summary>
    /// Pages in display order. Bonus entries carry the bonus kind that each page describes.
    /// </summary>
    private HintDescription[] hints = new HintDescription[] {
        new HintDescription() {hintType = HintType.RulesHint},
        new HintDescription() {hintType = HintType.AchievementsHint},
        new HintDescription() {hintType = HintType.BonusHint, bonusKind = BonusKind.Refresh},
        new HintDescription() {hintType = HintType.BonusHint, bonusKind = BonusKind.Wagon1Match},
        new HintDescription() {hintType = HintType.BonusHint, bonusKind = BonusKind.Battery},
        new HintDescription() {hintType = HintType.BonusHint, bonusKind = BonusKind.SpeedDown},
        new HintDescription() {hintType = HintType.BonusHint, bonusKind = BonusKind.Key},
        new HintDescription() {hintType = HintType.BonusHint, bonusKind = BonusKind.PuzzleEasy},
    };

    /// <summary>
    /// Each tab owns an inclusive range of hint indexes: tab 0 covers hints 0 to 1, and tab 1
    /// covers 2 to 7. Every hint index must fall inside one of these ranges.
    /// </summary>
    private TabDescription[] tabs = new TabDescription[] {
        new TabDescription() {beginHintIndex = 0, endHintIndex = 1},
        new TabDescription() {beginHintIndex = 2, endHintIndex = 7},
    };
    
    protected override void Awake()
    {
        // Starts fully hidden so the first show animates in from nothing.
        background.alpha = 0;
        cloud.localScale = Vector3.zero;
        contentContainer.alpha = 0;
    }

    protected override void Start()
    {
        for (int i = 0; i < tabLabels.Length; i++) {
            tabLabels[i].text = Strings.Get("Help_Tab" + (i + 1) + "Label");
            selectedTabLabels[i].text = Strings.Get("Help_Tab" + (i + 1) + "Label");
        }

        tabButtons.OnSelect += OnTabButtonClick;

        ShowHint(0);
    }

    public void OnTabButtonClick(int index)
    {
        // A tab always opens at its first page.
        ShowHint(tabs[index].beginHintIndex);
    }

    public void OnPrevButtonClick()
    {
        // Prev and next walk across all hints and wrap around, so prev from hint 0 goes to hint 7
        // and also switches tabs.
        hintIndex--;
        if (hintIndex < 0) {
            hintIndex = hints.Length - 1;
        }

        ShowHint(hintIndex);
    }

    public void OnNextButtonClick()
    {
        hintIndex++;
        if (hintIndex == hints.Length) {
            hintIndex = 0;
        }

        ShowHint(hintIndex);
    }

    private void ShowHint(int index)
    {
        hintIndex = index;

        int tabIndex = 0;
        TabDescription tab = null;
        for (int i = 0; i < tabs.Length; i++) {
            if (index >= tabs[i].beginHintIndex && index <= tabs[i].endHintIndex) {
                tabIndex = i;
                tab = tabs[i];
                break;
            }
        }
        // The tab highlight is updated without firing the select event. Firing it would call
        // OnTabButtonClick and jump back to the tab's first page.
        tabButtons.SelectButton(tabIndex, false);
        // Page number within the tab: for example, hint 4 lies in tab 1 (hints 2 to 7), giving
        // 3/6.
        pageNumber.text = (hintIndex - tab.beginHintIndex + 1) + "/" + (tab.endHintIndex - tab.beginHintIndex + 1);

        LoadContent(hints[hintIndex]);
    }

    private void LoadContent(HintDescription description)
    {
        // While a page is visible, or a cloud or content tween is still running, the request is
        // parked in hintToShow and the content is hidden. HideContentComplete later calls back
        // here with it. A newer request overwrites a parked one, so only the latest is loaded.
        if (contentShown || cloudTween != null || contentTween != null) {
            hintToShow = description;
            HideContent();
            return;
        }

        // A null request, such as when nothing is parked, leaves the area empty.
        if (description == null) {
            return;
        }

        // Cleared so that a later hide, such as closing the window, reloads nothing.
        hintToShow = null;
        
        if (content != null) {
            Destroy(content.gameObject);
        }
        
        string contentName = description.hintType.ToString();
        // The prefab is looked up by the hint type's name, so each HintType needs a matching
        // prefab under UI/Windows/HintDialog.
        GameObject go = Instantiate(Resources.Load<GameObject>("UI/Windows/HintDialog/" + contentName));
        go.name = contentName;
        content = go.GetComponent<HintDialogContent>();
        content.type = description.hintType;
        content.transform.SetParent(contentContainer.transform, false);
        content.gameObject.SetActive(true);

        // Page-specific settings are assigned in the same frame as instantiation, so they are in
        // place before the content's Start reads them.
        if (description.hintType == HintType.ControlsHint) {
            ControlsHint controlsHint = (ControlsHint)content;
            controlsHint.controlType = description.controlType;
        } else if (description.hintType == HintType.BonusHint) {
            BonusHint bonusHint = (BonusHint)content;
            bonusHint.bonusKind = description.bonusKind;
        }

        ShowContent();
    }

    private void DeleteBackgroundTween()
    {
        if (backgroundTween != null) {
            backgroundTween.Kill();
            backgroundTween = null;
        }
    }

    protected override void ShowWindow(bool immediate = false)
    {
        DispatchOnShowStart();

        DeleteBackgroundTween();
        gameObject.SetActive(true);

        tabsPanel.Show(immediate);
        pagesPanel.Show(immediate);

        if (immediate) {
            background.alpha = 1;
            ShowWindowComplete();
        } else {
            // Unscaled update lets the fade play while the game is paused; ShowWindowComplete runs
            // when it ends.
            backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 1f, 0.4f)
                .SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(ShowWindowComplete);
        }
    }

    protected override void ShowWindowComplete()
    {
        DeleteBackgroundTween();

        base.ShowWindowComplete();
    }
    
    protected override void HideWindow(bool immediate = false)
    {
        // Cleared first, so the window stops reporting a finished show as soon as hiding begins.
        showComplete = false;

        DispatchOnHideStart();

        DeleteBackgroundTween();

        tabsPanel.Hide(immediate);
        pagesPanel.Hide(immediate);
        HideContent(immediate);

        if (immediate) {
            background.alpha = 0;
            HideWindowComplete();
        } else {
            characterAnimator.SetBool("Show", false);
            backgroundTween = DOTween.To(() => background.alpha, x => background.alpha = x, 0f, 0.4f)
                .SetEase(Ease.InCubic).SetUpdate(true).OnComplete(HideWindowComplete);
        }
    }

    protected override void HideWindowComplete()
    {
        DeleteBackgroundTween();

        base.HideWindowComplete();
    }

    private void DeleteCloudTween()
    {
        // Clearing the field after Kill matters, because LoadContent treats a non-null cloud or
        // content tween as an animation that is still running.
        if (cloudTween != null) {
            cloudTween.Kill();
            cloudTween = null;
        }
    }

    private void DeleteContentTween()
    {
        if (contentTween != null) {
            contentTween.Kill();
            contentTween = null;
        }
    }

    private void ShowContent(bool immediate = false)
    {
        if (contentShown) {
            return;
        }

        contentShown = true;

        DeleteCloudTween();
        DeleteContentTween();

        if (immediate) {
            cloud.localScale = Vector3.one;
            contentContainer.alpha = 1;
        } else {
            // The cloud grows to the scale the page asks for, or to 1 when there is no page, with
            // an overshoot. The content fades in 0.2 seconds later.
            cloudTween = cloud.DOScale((content == null) ? 1 : content.cloudScale, 0.4f)
                .SetEase(Ease.OutBack).SetUpdate(true).OnComplete(CloudTweenComplete);
            contentTween = DOTween.To(() => contentContainer.alpha, x => contentContainer.alpha = x, 1f, 0.4f).SetDelay(0.2f)
                .SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(ShowContentComplete);
        }
    }

    private void ShowContentComplete()
    {
        DeleteContentTween();
    }

    private void HideContent(bool immediate = false)
    {
        if (!contentShown) {
            return;
        }

        contentShown = false;

        DeleteCloudTween();
        DeleteContentTween();

        if (immediate) {
            cloud.localScale = Vector3.zero;
            contentContainer.alpha = 0;
        } else {
            // The cloud shrinks to nothing while the content fades out. The content fade's
            // completion then triggers loading of any parked page.
            cloudTween = cloud.DOScale(0, 0.4f)
                .SetEase(Ease.InBack).SetUpdate(true).OnComplete(CloudTweenComplete);
            contentTween = DOTween.To(() => contentContainer.alpha, x => contentContainer.alpha = x, 0f, 0.4f)
                .SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(HideContentComplete);
        }
    }

    private void CloudTweenComplete()
    {
        DeleteCloudTween();
    }

    private void HideContentComplete()
    {
        DeleteContentTween();

        // Second phase of a page swap: loads the request parked by LoadContent, or nothing if no
        // request is parked.
        LoadContent(hintToShow);
    }
}
