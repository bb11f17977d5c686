/*
 * Shows one achievement as a UI row whose visuals follow the state of the achievement's current
 * step. Start caches that step and subscribes to its changes, to the achievement's step switch and
 * to language changes; OnDestroy removes all three. When the current step switches, the row
 * shrinks while a flash fades in. HideComplete then rebinds the row to the new step, grows it back
 * and starts the stars animation. The profile must be assigned before Start runs.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour {
	public Transform container;
	public Image back;
	public Image icon;
	public Image starsIcon;
	public Image starsFlash;
	public Animator starsAnimator;
	public Text description;
	public GameObject reward;
	public Text rewardValue;
	public Slider progress;
	public Text progressValue;
	public GameObject takeButton;
	public Text takeButtonLabel;
	public GameObject completedStar;
	public CanvasGroup flash;

	[HideInInspector]
	public AchievementProfile profile;

	/// <summary>
	/// The step the row is bound to; HideComplete moves the OnChange subscription to each new
	/// current step, so only the bound step's changes redraw the row.
	/// </summary>
	private AchievementStepProfile step;



	// Use this for initialization
	void Start () {
		this.step = this.profile.currentStep;
		this.step.OnChange += this.OnStepChange;
		
		this.OnStepChange();

		this.profile.OnCurrentStepChange += this.OnCurrentStepChange;

		// The icon path is built from the lower-cased achievement type; when no sprite loads, the
		// icon object is hidden rather than showing an empty image.
		Sprite sprite = Resources.Load<Sprite>("UI/Achievements/achievement_" + this.profile.info.type.ToString().ToLower() + "_icon");
		if(sprite != null) {
			this.icon.sprite = sprite;
			this.icon.gameObject.SetActive(true);
		} else {
			this.icon.gameObject.SetActive(false);
		}

		// The stars animation and both flashes start switched off; only a step switch turns them
		// on.
		this.starsAnimator.enabled = false;
		this.starsFlash.gameObject.SetActive(false);
		this.flash.alpha = 0.0f;
		this.flash.gameObject.SetActive(false);

		this.OnLanguageChange();
		
		Localizing.OnLanguageChange += this.OnLanguageChange;
	}
	
	
	
	void OnDestroy() {
		if(this.step != null) {
			this.step.OnChange -= this.OnStepChange;
			this.step = null;
		}

		if(this.profile != null) {
			this.profile.OnCurrentStepChange -= this.OnCurrentStepChange;
			this.profile = null;
		}

		Localizing.OnLanguageChange -= this.OnLanguageChange;
	}

	
	
	void OnLanguageChange() {
		this.description.text = string.Format(Strings.Get("Achievement_" + this.profile.info.type + "_Description"), this.step.info.value);

		this.takeButtonLabel.text = Strings.Get("Achievements_TakeButtonLabel");
	}
	
	
	
	void OnStepChange(AchievementStepProfile achievementStep = null) {
		Color c = Color.white;
		// Back alpha is 0.2 while in progress and 0.6 in any other state.
		c.a = this.step.state == AchievementState.InProgress ? 0.2f : 0.6f;
		this.back.color = c;

		// Step indices start at zero, so index 0 loads achievement_stars_1.
		this.starsIcon.sprite = Resources.Load<Sprite>("UI/Achievements/achievement_stars_" + (this.step.index + 1));
		this.starsFlash.sprite = Resources.Load<Sprite>("UI/Achievements/achievement_stars_" + (this.step.index + 1));
		
		this.reward.SetActive(this.step.state != AchievementState.Taken);
		this.progress.gameObject.SetActive(this.step.state == AchievementState.InProgress);
		this.progressValue.gameObject.SetActive(this.step.state == AchievementState.InProgress);
		this.takeButton.SetActive(this.step.state == AchievementState.Completed);
		this.takeButtonLabel.gameObject.SetActive(this.step.state == AchievementState.Completed);

		this.completedStar.SetActive(this.step.state == AchievementState.Taken);

		this.rewardValue.text = this.step.info.score.ToString();

		this.progress.value = this.step.value / this.step.info.value;

		// For Add achievements progress reads as current over target, for example 3/10; otherwise
		// only the target is shown.
		if(this.profile.info.valueOperation == AchievementValueOperation.Add) {
			this.progressValue.text = this.step.value + "/" + this.step.info.value;
		} else {
			this.progressValue.text = this.step.info.value.ToString();
		}
	}
	
	
	
	void OnCurrentStepChange(AchievementProfile achievement = null) {
		this.Hide();
	}
	
	
	
	public void OnTakeButtonClick() {
		SoundManager.PlaySoundFX("coins_take");
		
		this.profile.Take();
	}

	public void OnAddButtonClick() {
	}

	
	
	private void Hide() {
		// The shrink and the flash fade-in run together for 0.3 s and ignore time scale; the
		// rebind waits for the shrink to finish, so the content swaps while the row is collapsed.
		this.container.DOScaleY(0.0f, 0.3f).SetEase(Ease.InQuad).SetUpdate(true).OnComplete(this.HideComplete);

		this.flash.gameObject.SetActive(true);
		DOTween.To(() => { return this.flash.alpha; }, x => this.flash.alpha = x, 1.0f, 0.3f).SetEase(Ease.InQuad).SetUpdate(true);
	}
	
	
	
	private void HideComplete() {
		if(this.step != null) {
			this.step.OnChange -= this.OnStepChange;
		}
		
		// The old step's handler is removed first, so the previous step can no longer redraw this
		// row.
		this.step = this.profile.currentStep;
		this.step.OnChange += this.OnStepChange;
		
		this.OnStepChange();
		this.OnLanguageChange();
		
		this.container.DOScaleY(1.0f, 0.3f).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(this.ShowComplete);

		DOTween.To(() => { return this.flash.alpha; }, x => this.flash.alpha = x, 0.0f, 0.3f).SetEase(Ease.OutQuad).SetUpdate(true);


		this.starsFlash.gameObject.SetActive(true);
		this.starsAnimator.enabled = true;
	}
	
	
	
	private void ShowComplete() {
		this.flash.alpha = 0.0f;
		this.flash.gameObject.SetActive(false);
	}
}
