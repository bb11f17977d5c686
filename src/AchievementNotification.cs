/*
 * Shows one achievement step in a sliding side panel. Show stores the achievement and step, loads
 * the icon and star sprites, fills the localized text and slides the panel in. When the panel's
 * hide animation ends, the stored pair is cleared, shown is reset and OnHideComplete is raised to
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementNotification : MonoBehaviour
{
	public delegate void EventHandler();
	public event EventHandler OnHideComplete;

	public HideableSidePanel panel;
	public Image icon;
	public Image starsIcon;
	public Text description;

	[HideInInspector]
	public bool shown;

	AchievementProfile achievement;
	AchievementStepProfile step;

	void Start()
	{
		panel.OnHideComplete += OnPanelHideComplete;
		Localizing.OnLanguageChange += OnLanguageChange;
	}

	void OnDestroy()
	{
		achievement = null;
		step = null;
		Localizing.OnLanguageChange -= OnLanguageChange;
	}

	void OnLanguageChange()
	{
		if (achievement != null)
		{
			// Runs only while an achievement is held, so a language change after hiding does
			// nothing; the step's value fills the placeholder in the localized completion string.
			description.text = string.Format(Strings.Get("Achievement_" + achievement.info.type.ToString() + "_Complete"), step.info.value);
		}
	}

	public void Show(AchievementProfile achievement, AchievementStepProfile step)
	{
		this.achievement = achievement;
		this.step = step;

		var sprite = Resources.Load<Sprite>("UI/Achievements/achievement_" + achievement.info.type.ToString().ToLower() + "_icon");
		if (sprite != null)
		{
			icon.sprite = sprite;
			// The icon object is hidden when no sprite exists for this achievement type.
			icon.gameObject.SetActive(true);
		}
		else
			icon.gameObject.SetActive(false);
		
		// Star sprites are numbered from one, so step index 0 loads achievement_stars_1.
		starsIcon.sprite = Resources.Load<Sprite>("UI/Achievements/achievement_stars_" + (step.index + 1));

		OnLanguageChange();
		shown = true;
		panel.Show();
	}

	public void Hide()
	{
		panel.Hide();
	}

	void OnPanelHideComplete()
	{
		achievement = null;
		step = null;
		shown = false;
		if (OnHideComplete != null)
		{
			OnHideComplete();
		}
	}
}
