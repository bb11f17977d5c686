using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// This script is attached to the element of PuzzlesWindow.
/// </summary>

public class PuzzleItem : MonoBehaviour
{
	public delegate void EventHandler(PuzzleItem item);
	public event EventHandler OnSelect;

	public Image image;
	public Text countLabel;
	public GameObject newIndicator;
	public Text newLabel;
	public Text difficultyLabel;
	public Animator itemAnimator;

	public GameObject lockObject;

	[HideInInspector]
	public PuzzleProfile profile; // PuzzleProfile object that created this item in the list.

	// Use this for initialization
	void Start()
	{
		// Run once to draw the current state, then follow later changes.
		OnPuzzleStateChange(profile);
		profile.OnStateChange += OnPuzzleStateChange;

		// For kids disable unlock animation and pressing action.
		if (profile.info.episodeId > 1)
		{
			itemAnimator.enabled = false;
			lockObject.SetActive(false);

			ButtonScaler scaler = GetComponent<ButtonScaler>();
			scaler.enabled = false;

		}
	}

	void OnDestroy()
	{
		// Unsubscribe so a profile that lives longer than this item stops calling a destroyed
		// object.
		if (profile != null)
		{
			profile.OnStateChange -= OnPuzzleStateChange;
			profile = null;
		}
	}

	// Update a visual state corresponding to the puzzle state.
	void OnPuzzleStateChange(PuzzleProfile puzzle)
	{
		// Update a count of available items.
		int placedItemsCount = profile.placedItemsCount;
		int availableItemsCount = profile.availableItemsCount;
		// Shows "available/total", such as "3/10", until every item is placed; then the label is
		// empty.
		countLabel.text = placedItemsCount < profile.itemsCount ? availableItemsCount + "/" + profile.itemsCount : string.Empty;

		// Animate the unlocking.
		if (itemAnimator != null && profile.state == PuzzleState.Unlocked)
		{
			// The full unlock animation plays only once per profile; later updates jump to the
			// unlocked state.
			if (profile.unlockShown)
			{
				itemAnimator.SetBool("Unlocked", true);
			}
			else
			{
				profile.unlockShown =  true;
				itemAnimator.SetBool("Unlock", true);
			}
		}

		// Update an image.
		if (placedItemsCount < profile.itemsCount)
		{
			// Show an unsolved puzzle image.
			image.sprite = Resources.Load<Sprite>("UI/Windows/PuzzlesWindow/puzzle_preview_" + profile.info.difficulty.ToString().ToLower());
		}
		else
		{
			// Show a solved puzzle image.
			image.sprite = Resources.Load<Sprite>("Game/Puzzle/" + profile.info.previewName);
		}

		// Update a new item status if needed.
		int newItemsCount = profile.newItemsCount;
		newIndicator.SetActive(newItemsCount > 0);
		// Shows the count, such as "2", only when positive.
		newLabel.text = newItemsCount > 0 ? string.Empty + newItemsCount : string.Empty;

		// Update color of difficulty text.
		difficultyLabel.color = (profile.state == PuzzleState.Locked) ? Utils.HexToColor("52a1c1") : Color.white;
		
		// Update a text of difficulty.
		if (profile.info.episodeId > 1)
		{
			difficultyLabel.text = string.Empty;
		}
		else
		{
			difficultyLabel.text = Strings.Get("Difficulty" + profile.info.difficulty.ToString() + "_Title");
		}
	}

	// Handle a selection of current element.
	public void OnButtonClick()
	{
		// Buttons are disabled for kids.
		if (profile.info.episodeId > 1)
			return;

		SoundManager.PlaySoundFX("button_tap");

		// It is able to play the puzzle if it is unlocked.
		if (profile.state == PuzzleState.Unlocked)
		{
			// Notify an observer.
			if (OnSelect != null)
			{
				OnSelect(this);
			}
		}
		else // Otherwise show the hint.
		{
			HintDialog hint = WindowsManager.ShowHintDialog(HintType.UnlockPuzzleHint, false, false);
			// The cast assumes the dialog content for UnlockPuzzleHint is an UnlockPuzzleHint.
			UnlockPuzzleHint content = (UnlockPuzzleHint)hint.content;
			// Assigned right after ShowHintDialog returns; the content's Start reads puzzle, so it
			// must run later than this line.
			content.puzzle = profile;
		}
	}
}
