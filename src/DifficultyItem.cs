/*
 * Drives one entry of the difficulty chooser. On start it syncs its selection highlight with the
 * profile and resolves the difficulty profile for its type. It may play a one-time unlock
 * animation, then fills in localized text, the puzzle progress for the current level's episode,
 * and the record. A click forwards the item through OnSelect when it is unlocked, and otherwise
 * opens the unlock hint. The static difficulty-change event keeps the highlight in step for as
 * long as the item exists.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DifficultyItem : MonoBehaviour
{
    public GameObject selection;
    public GameObject frame;
    public Text title;
    public Text description;
    public CanvasGroup puzzleIndicator;
    public GameObject puzzlePartsContainer;
    public Text puzzleAvailableLabel;
    public Text puzzleCountLabel;
    public Text puzzleAllLabel;
    public GameObject record;
    public Text recordLabel;
    public Text recordValue;
    public DifficultyType type;
    public Animator itemAnimator;
    [HideInInspector]
    public DifficultyProfile profile;
    
    public delegate void EventHandler(DifficultyItem item);
    public event EventHandler OnSelect;

	void Start()
    {
        Profile.OnDifficultyChange += OnDifficultyChange;
        // Called once directly so the highlight matches the current difficulty before any change
        // event fires.
        OnDifficultyChange();

        profile = Profile.GetDifficultyByType(type);

        // The puzzle indicator starts invisible for a locked difficulty, or for one whose unlock
        // has not been shown yet. ShowPuzzle fades it in later when the unlock animation plays.
        if (profile.state == DifficultyState.Locked || !profile.unlockShown) {
            puzzleIndicator.alpha = 0;
        }

        // CheckState can change the state, so it runs before the animation and colours are chosen.
        profile.CheckState();
        OnDifficultyStateChange(profile);

        title.text = Strings.Get("Difficulty" + type.ToString() + "_Title");
        description.text = Strings.Get("Difficulty" + type.ToString() + "_Description");

        PuzzleProfile puzzleProfile = Profile.GetPuzzle(Profile.currentLevel.info.episodeId, type);
        int curItemsCount = puzzleProfile.availableItemsCount;
        // With fewer available parts than the total, the labels show both numbers, for example 3
        // and 8. Once all parts are available, the counts are hidden and the all-puzzles text is
        // shown instead.
        if (curItemsCount < puzzleProfile.itemsCount) {
            puzzlePartsContainer.SetActive(true);
            puzzleAvailableLabel.text = curItemsCount + string.Empty;
            puzzleCountLabel.text = puzzleProfile.itemsCount + string.Empty;
            puzzleAllLabel.text = string.Empty;
        } else {
            puzzlePartsContainer.SetActive(false);
            puzzleAllLabel.text = Strings.Get("DifficultyWindow_AllPuzzles");
        }

        int recordValue = Profile.GetRecord(type);
        // A record of zero or less hides the record block.
        record.SetActive(recordValue > 0);
        this.recordLabel.text = Strings.Get("DifficultyWindow_Record");
        this.recordValue.text = recordValue + string.Empty;
    }

    void OnDestroy()
    {
        // The event is static on Profile. Without this line the destroyed item would stay
        // subscribed, and its handler would touch destroyed objects.
        Profile.OnDifficultyChange -= OnDifficultyChange;
        profile = null;
    }
    
    void OnDifficultyChange()
    {
        selection.SetActive(Profile.difficultyType == type);
        frame.SetActive(selection.activeSelf);
    }
    
    void OnDifficultyStateChange(DifficultyProfile difficulty)
    {
        if (itemAnimator != null) {
            // This only happens when there is an animator. An unlock that was already shown sets
            // the Unlocked parameter. A first unlock sets the profile flag, so the Unlock
            // animation and the puzzle fade play only once.
            if (profile.state == DifficultyState.Unlocked) {
                if (profile.unlockShown) {
                    itemAnimator.SetBool("Unlocked", true);
                } else {
                    profile.unlockShown = true;
                    itemAnimator.SetBool("Unlock", true);

                    ShowPuzzle();
                }
            }
        }

        title.color = (profile.state == DifficultyState.Locked) ? Utils.HexToColor("52a1c1") : Color.white;
        description.color = (profile.state == DifficultyState.Locked) ? Utils.HexToColor("52a1c1") : Color.white;
    }

    void ShowPuzzle()
    {
        // Waits 1.7 seconds, then fades over one second on unscaled time.
        puzzleIndicator.DOFade(1f, 1f).SetDelay(1.7f).SetEase(Ease.OutCubic).SetUpdate(true);
    }
    
    public void OnButtonClick()
    {
        if (profile.state == DifficultyState.Unlocked) {
            if (OnSelect != null) {
                OnSelect(this);
            }
        } else {
            // A locked item instead opens the unlock hint and hands it this difficulty's profile.
            HintDialog hintDlg = WindowsManager.ShowHintDialog(HintType.UnlockDifficultyHint, false, false);
            UnlockDifficultyHint hint = (UnlockDifficultyHint)hintDlg.content;
            hint.difficulty = profile;

            SoundManager.PlaySoundFX("button_tap");
        }
    }
}
