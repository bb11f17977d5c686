using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// This script is attached to the element of BottomWindow.
/// </summary>

public class PuzzlesWindow : BottomWindow
{
	public Text title;
	public GameObject episodeItem;
	public GameObject puzzleItem;
	public ScrollRect puzzlesScroll;
	public Transform scrollContent;
	public CarouselScrollButton leftButton;
	public CarouselScrollButton rightButton;

	[HideInInspector]
	public int currentEpisodeIndex; // The index if current element.

	float scrollFactor; // The current scroll value.
	Tweener scrollTween; // Tweening for scrolling the list.

	List<PuzzlesEpisodeItem> episodes = new List<PuzzlesEpisodeItem>();
	List<PuzzleItem> items = new List<PuzzleItem>();

	protected override void Start()
	{
		base.Start();
		
		title.text = Strings.Get("PuzzlesWindow_Title");
		episodeItem.SetActive(false);
		puzzleItem.SetActive(false);

		// Computed as the highest episodeId but not used below; exactly two episode items are
		// created.
		int episodesCount = 0;
		foreach (var pi in Info.puzzles)
		{
			episodesCount = Mathf.Max(episodesCount, pi.episodeId);
		}

		// Create all episode items.
		for (int i = 0; i < 2; i++)
		{
			// Create an item.
			GameObject itemObject = Instantiate(episodeItem);
			itemObject.name = "Episode" + (i + 1).ToString();
			itemObject.transform.SetParent(scrollContent, false);
			itemObject.SetActive(true);

			// Set the item properties.
			PuzzlesEpisodeItem item = itemObject.GetComponent<PuzzlesEpisodeItem>();
			item.id = i + 1;

			episodes.Add(item);
		}

		// Create all puzzle items.
		for (int i = 0; i < Profile.puzzles.Count; i++)
		{
			// Puzzles whose episode is beyond the created items get no entry; an episodeId of 0 or
			// less would make a negative index here.
			if (Profile.puzzles[i].info.episodeId - 1 < episodes.Count)
			{
				// Create an item.
				GameObject itemObject = Instantiate(puzzleItem);
				itemObject.name = "Puzzle" + Profile.puzzles[i].info.id;
				itemObject.transform.SetParent(episodes[Profile.puzzles[i].info.episodeId - 1].content, false);
				itemObject.SetActive(true);

				// Set the item properties.
				PuzzleItem item = itemObject.GetComponent<PuzzleItem>();
				item.profile = Profile.puzzles[i];
				item.OnSelect += OnPuzzleSelect;

				items.Add(item);
			}
		}

		// Matches the carousel's current episode without animating; that index must be 0 or 1.
		SelectEpisode(Carousel.instance.currentEpisodeIndex, true);
	}

	// The callback that is called when the position of ScrollView changes.
	public void OnPuzzlesScrollChange(Vector2 pos)
	{
	}

	// Handel a selection of a puzzle.
	void OnPuzzleSelect(PuzzleItem item)
	{
		// Show the puzzle is puzzle window.
		Profile.currentPuzzleId = item.profile.info.id;
		ScenesManager.ShowScene(SceneType.Puzzle);
	}

	// Select a puzzle episode by index (starts from 0).
	public void SelectEpisode(int idx, bool immediate = false)
	{
		currentEpisodeIndex = idx;

		// Calculate a scroll factor.
		float factor = currentEpisodeIndex / (episodes.Count - 1f);

		if (immediate)
		{
			scrollFactor = factor;
			ScrollTweenUpdate();
		}
		else
		{
			// Switch an episode in Carousel.
			Carousel.instance.SelectEpisode(idx);

			// Move a scroll to an episode item.
			scrollTween = DOTween.To(() => scrollFactor, x => scrollFactor = x, factor, 0.5f)
				.SetEase(Ease.InOutQuad).SetUpdate(true).OnUpdate(ScrollTweenUpdate).OnComplete(ScrollTweenComplete);
		}

		// Change visibility of arrow buttons.
		leftButton.isActive = (currentEpisodeIndex > 0);
		rightButton.isActive = (currentEpisodeIndex < episodes.Count - 1);
	}

	// Update ScrollView position during tweening.
	void ScrollTweenUpdate()
	{
		puzzlesScroll.horizontalNormalizedPosition = scrollFactor;
	}

	// Clear tween data after its completion.
	void ScrollTweenComplete()
	{
		scrollTween = null;
	}

	// Select an previous puzzle episode.
	public void SelectPrevEpisode()
	{
		// Decrease the current index.
		int episodeIndex = Mathf.Clamp(currentEpisodeIndex - 1, 0, episodes.Count - 1);

		// Show a new current item.
		SelectEpisode(episodeIndex);
	}

	// Select an next puzzle episode.
	public void SelectNextEpisode()
	{
		// Increase the current index.
		int episodeIndex = Mathf.Clamp(currentEpisodeIndex + 1, 0, episodes.Count - 1);

		// Show a new current item.
		SelectEpisode(episodeIndex);
	}

	// The click handler for the left arrow.
	public void OnPrevButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		// Select a previous episode.
		SelectPrevEpisode();
	}

	// The click handler for the right arrow.
	public void OnNextButtonClick()
	{
		SoundManager.PlaySoundFX("button_tap");

		// Select an next episode.
		SelectNextEpisode();
	}
}
