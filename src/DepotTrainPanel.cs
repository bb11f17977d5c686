/*
 * Switches the depot's side panels for the current locomotive between buy, unlock-by-puzzle,
 * select and already-selected. Setting profile to a different locomotive refreshes the panels, and
 * the buy and select handlers change the saved state and then refresh again. The localized labels
 * are rebuilt on each language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class DepotTrainPanel : MonoBehaviour
{
	public HideableSidePanel buyButtonSidePanel;
	public Text buyButtonLabel;
	public Text buyButtonCost;
	public HideableSidePanel byPuzzleSidePanel;
	public Text byPuzzleDescription;
	public HideableSidePanel selectButtonSidePanel;
	public Text selectButtonLabel;
	public HideableSidePanel selectedLabelSidePanel;
	public Text selectedLabel;

	LocomotiveProfile mProfile;
	/// <summary>
	/// The setter refreshes only when the reference changes, so assigning the same profile again
	/// after a state change updates nothing.
	/// </summary>
	public LocomotiveProfile profile { get { return mProfile; } set { if (mProfile != value) { mProfile = value; UpdateButtons(); } } }

	void Start()
	{
		OnLanguageChange();
		Localizing.OnLanguageChange += OnLanguageChange;
	}

	void OnDestroy()
	{
		mProfile = null;
		Localizing.OnLanguageChange -= OnLanguageChange;
	}

	void OnLanguageChange()
	{
		buyButtonLabel.text = Strings.Get("Depot_BuyButtonLabel");
		selectButtonLabel.text = Strings.Get("Depot_SelectButtonLabel");
		selectedLabel.text = Strings.Get("Depot_SelectedLabel");
		UpdateByPuzzleDescription();
	}

	void UpdateByPuzzleDescription()
	{
		// Language changes can arrive before any profile is set.
		if (profile == null) return;

		if (profile.info.openingCondition == LocomotiveOpeningCondition.ByPuzzle)
		{
			// The opening value here is a puzzle id; the text names that puzzle's difficulty and
			// episode.
			var puzzle = Profile.GetPuzzleById(profile.info.openingValue);
			var episodeTitle = Strings.Get("Episode" + puzzle.info.episodeId + "_Title");
			var difficultyTitle = Strings.Get("Difficulty" + puzzle.info.difficulty.ToString() + "_Title");
			byPuzzleDescription.text = string.Format(Strings.Get("Depot_ByPuzzleDescription"), difficultyTitle, episodeTitle);
		}
		else
			byPuzzleDescription.text = string.Empty;
	}

	void UpdateButtons()
	{
		// A locked locomotive shows its buy panel or its puzzle panel; any other opening condition
		// leaves both panels as they were.
		if (profile.state == LocomotiveState.Locked)
		{
			switch (profile.info.openingCondition)
			{
				case LocomotiveOpeningCondition.Buying:
					buyButtonCost.text = profile.info.openingValue.ToString();
					buyButtonSidePanel.Show();
					byPuzzleSidePanel.Hide();
					break;
				
				case LocomotiveOpeningCondition.ByPuzzle:
					UpdateByPuzzleDescription();
					buyButtonSidePanel.Hide();
					byPuzzleSidePanel.Show();
					break;
			}
			selectButtonSidePanel.Hide();
			selectedLabelSidePanel.Hide();
		}
		else
		{
			// An unlocked locomotive shows either the select button or the selected label,
			// depending on whether it is the chosen one.
			if (Profile.selectedLocomotiveId != profile.info.id)
			{
				buyButtonSidePanel.Hide();
				byPuzzleSidePanel.Hide();
				selectButtonSidePanel.Show();
				selectedLabelSidePanel.Hide();
			}
			else
			{
				buyButtonSidePanel.Hide();
				byPuzzleSidePanel.Hide();
				selectButtonSidePanel.Hide();
				selectedLabelSidePanel.Show();
			}
		}
	}

	public void OnBuyButtonClick()
	{
		if (profile.info.openingCondition != LocomotiveOpeningCondition.Buying)
			return;

		// Both sounds play even when the purchase then fails.
		SoundManager.PlaySoundFX("button_tap");
		SoundManager.PlaySoundFX("train" + profile.info.id + "_horn");

		// The unlock only happens while still locked and when SpendScore returns true, so a failed
		// spend changes nothing.
		if (profile.state == LocomotiveState.Locked && Profile.SpendScore(profile.info.openingValue))
		{
			profile.state = LocomotiveState.Unlocked;
			UpdateButtons();
		}
	}

	public void OnSelectButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		Profile.selectedLocomotiveId = profile.info.id;
		UpdateButtons();
	}
}
