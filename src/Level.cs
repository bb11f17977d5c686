/*
 * Drives a level's start and end. At start, it shows at most one hint dialog and starts the city
 * music. On the game's win event, it opens the win window two seconds later.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
	public Game game;
	private bool gameEnded;

	void Awake()
	{
		this.game.OnWin += OnGameWin;

		this.OnLanguageChange();
		Localizing.OnLanguageChange += OnLanguageChange;
	}

	void Start()
	{
		// Hints appear only once the tutorial is complete and the camera is in normal view. The
		// train-view hint waits until the settings hint has been shown.
		if(Profile.isTutorialComplete && (CamerasManager.cameraView == CameraView.Normal))
		{
			string dialogName = "SettingsHintDialog";
			bool isHintShown = Profile.IsHintShown(dialogName);
			if(!isHintShown)
			{
				WindowsManager.ShowDialog(WindowType.SettingsHintDialog, true);
			}
			else
			{
				dialogName = "TrainViewHintDialog";
				isHintShown = Profile.IsHintShown(dialogName);
				if(!isHintShown)
				{
					WindowsManager.ShowDialog(WindowType.TrainViewHintDialog, true);
				}
			}
		}

		SoundManager.PlayMusic("music_city");
	}

	void OnDestroy()
	{
		Localizing.OnLanguageChange -= OnLanguageChange;
	}

	private void OnLanguageChange()
	{
	}

	private void OnGameWin()
	{
		// The flag makes sure that repeated win events schedule only one win window.
		if(this.gameEnded) { return; }
		this.gameEnded = true;

		this.Invoke("ShowWin", 2f);
	}

	private void ShowWin()
	{
		WindowsManager.ShowWindow(WindowType.WinWindow, false);
	}
}
