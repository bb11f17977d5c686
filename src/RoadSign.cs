/*
 * Animates a road sign for a gate. The sign is collapsed and hidden at start, scaled open by Show
 * or snapped open by SetShown, and collapsed by Hide. Show starts a countdown from the
 * difficulty's open-gates duration, ticking once a second through Invoke. The timer label blinks
 * from three seconds left. Labels come from localized strings for the gate's exit level and are
 * refreshed on language change, and optional back labels mirror the front ones.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RoadSign : MonoBehaviour
{
	// components ------------------------
	public Transform plate;
	public GameObject stand;
	public Text title;
	public Text openLabel;
	public Text timerLabel;
	public Text backTitle;
	public Text backOpenLabel;
	public Text backTimerLabel;
	// variables -------------------------
	[HideInInspector]
	public Gate gate;
	private int timer;

	#region MonoBehaviour ===================================================

	private void Start()
	{
		transform.localScale = new Vector3(1, 0, 1);
		plate.localScale = new Vector3(0, 1, 1);
		this.plate.gameObject.SetActive(false);
		this.stand.SetActive(false);
		Localizing.OnLanguageChange += OnLanguageChange;
	}

	private void OnDestroy()
	{
		Localizing.OnLanguageChange -= OnLanguageChange;
		gate = null;
	}

	#endregion

	private void OnLanguageChange()
	{
		UpdateLabels();
	}

	private void UpdateLabels()
	{
		// Reads gate.gateExit, so gate must be set before Show, SetShown or a language change
		// calls this. Level 2 uses the keys Level2_Title and Level2_Size.
		title.text = Strings.Get("Level" + gate.gateExit.levelId + "_Title").ToString().ToUpper() + " " + Strings.Get("Level" + gate.gateExit.levelId + "_Size");
		openLabel.text = Strings.Get("RoadSign_OpenLabel").ToString().ToUpper();
		if (backTitle != null) backTitle.text = title.text;
		if (backOpenLabel != null) backOpenLabel.text = openLabel.text;
	}

	private void UpdateTimer()
	{
		// D2 pads to two digits, so 5 shows as 05.
		timerLabel.text = string.Format("{0:D2}", timer);
		if (backTimerLabel != null) backTimerLabel.text = timerLabel.text;
	}

	#region Base ============================================================

	public void SetShown()
	{
		transform.localScale = Vector3.one;
		plate.gameObject.SetActive(true);
		plate.localScale = Vector3.one;
		stand.SetActive(true);
		UpdateLabels();

		// update timer
		timer = 0;
		UpdateTimer();
	}

	public void Show()
	{
		// Stops a running countdown and blinking so a repeated Show restarts the timer instead of
		// ticking twice per second, and stops a running hide so it cannot collapse the sign again.
		CancelInvoke("Tick");
		StopBlink();
		transform.DOKill();
		plate.DOKill();
		
		// Animates only when the plate is not already at full width. Show on an open sign just
		// refreshes the labels and restarts the timer.
		if (plate.localScale.x != 1)
		{
			// show
			transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutCubic);
			plate.gameObject.SetActive(true);
			plate.DOScale(Vector3.one, 0.4f).SetDelay(0.2f).SetEase(Ease.OutBack);
			this.stand.SetActive(true);
		}

		// update labels
		UpdateLabels();

		// update timer
		timer = (int)Profile.difficulty.openGatesDuration;
		UpdateTimer();
		Invoke("Tick", 1);
	}

	public void Hide()
	{
		// hide
		transform.DOScale(new Vector3(1f, 0f, 1f), 0.4f).SetDelay(0.2f).SetEase(Ease.InCubic);
		// The plate narrows at once, while the whole sign flattens after 0.2 s. HideComplete runs
		// when the plate tween ends.
		plate.DOScale(new Vector3(0f, 1f, 1f), 0.4f).SetEase(Ease.InBack).OnComplete(HideComplete);
	}

	private void HideComplete()
	{
		CancelInvoke("Tick");
		StopBlink();
		this.plate.gameObject.SetActive(false);
		this.stand.SetActive(false);
	}

	private void Tick()
	{
		timer--;
		UpdateTimer();
		// Ticking stops at 0. The blink started at 3 keeps running until Show or HideComplete
		// calls StopBlink.
		if (timer > 0) Invoke("Tick", 1);
		if (timer == 3) StartBlink();
	}

	private void StartBlink()
	{
		ShowTimer();
	}

	/// <summary>
	/// HideTimer and ShowTimer schedule each other 0.3 s apart, giving a 0.6 s blink cycle.
	/// </summary>
	private void HideTimer()
	{
		this.timerLabel.gameObject.SetActive(false);
		if (backTimerLabel != null) this.backTimerLabel.gameObject.SetActive(false);
		Invoke("ShowTimer", 0.3f);
	}

	private void ShowTimer()
	{
		this.timerLabel.gameObject.SetActive(true);
		if (backTimerLabel != null) this.backTimerLabel.gameObject.SetActive(true);
		Invoke("HideTimer", 0.3f);
	}

	private void StopBlink()
	{
		this.timerLabel.gameObject.SetActive(true);
		if (backTimerLabel != null) this.backTimerLabel.gameObject.SetActive(true);
		CancelInvoke("HideTimer");
		CancelInvoke("ShowTimer");
	}

	#endregion
}
