/*
 * Keeps the info button active only in the puzzle scene and, for puzzles that award a locomotive,
 * opens a hint dialog about that award.
 */
using UnityEngine;

public class InfoButton : MonoBehaviour
{
	void Start()
	{
		ScenesManager.OnLoadComplete += OnLoadSceneComplete;
		// Called once at once so the button matches the scene already loaded.
		OnLoadSceneComplete();
	}

	void OnDestroy()
	{
		ScenesManager.OnLoadComplete -= OnLoadSceneComplete;
	}

	void OnLoadSceneComplete()
	{
		if (ScenesManager.currentScene == SceneType.Puzzle)
		{
			gameObject.SetActive(true);
		}
		else
			gameObject.SetActive(false);
	}

	public void OnButtonClick()
	{
		if (ScenesManager.currentScene == SceneType.Puzzle)
		{
			var awardType = Profile.currentPuzzle.info.awardType;
			if (awardType == PuzzleAwardType.Locomotive)
			{
				SoundManager.PlaySoundFX("button_tap");
				
				// The hint flag is keyed per puzzle id: the by-puzzle hint is shown until that
				// flag is set, and the opened hint after it.
				var flagKey = "CompletePuzzle" + Profile.currentPuzzle.info.id;
				if (!Profile.IsHintShown(flagKey))
				{
					var hintDialog = WindowsManager.ShowHintDialog(HintType.LocomotiveByPuzzleHint);
					(hintDialog.content as LocomotiveByPuzzleHint).puzzleId = Profile.currentPuzzle.info.id;
				}
				else
				{
					var hintDialog = WindowsManager.ShowHintDialog(HintType.LocomotiveOpenedHint);
					(hintDialog.content as LocomotiveOpenedHint).puzzleId = Profile.currentPuzzle.info.id;
				}
			}
		}
	}
}
