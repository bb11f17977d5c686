/*
 * Drives one locomotive on the depot carousel: it loads its trailer and train prefabs, spins the
 * stand by drag or slow autoscroll, and fades its details and skills in or out. SetSelected starts
 * timed particles, details and autoscroll, and cancels them all on deselect. Opening any window
 * hides the details, and they come back once the last window closes while this item is selected. A
 * short tap on the model asks DepotCarousel to select this item.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DepotCarouselItem : MonoBehaviour
{
	public bool isSelected { get; private set; }
	[HideInInspector] public int index;
	[HideInInspector] public int id;
	[HideInInspector] public LocomotiveProfile profile;

	public Transform stand;
	public Transform trailerContainer;
	public Transform trainContainer;
	public GameObject trailer;
	public GameObject train;
	public CanvasGroup detailsGroup;
	public Text title;
	public Text description;
	public CanvasGroup skillsGroup;
	public DepotCarouselSkills skills;
	public GameObject buyingEffect;

	ParticleSystem[] particles;
	float defaultAngle;
	float currentAngle;
	float destAngle;
	bool drag;
	Vector3 prevPos;
	bool autoscroll;
	Tweener showTween;

	string soundName;
	string hornName;

	void Start()
	{
		// index must be assigned before Start runs, because profile and id are read from it here.
		profile = Profile.locomotives[index];
		id = profile.info.id;
		profile.OnStateChange += OnProfileStateChange;

		var buyingParticles = buyingEffect.GetComponentsInChildren<ParticleSystem>(true);
		foreach (var ps in buyingParticles)
		{
			// The buying particles take the locomotive's buyEffect colour but keep each system's
			// own alpha.
			var startColor = ps.startColor;
			var color = profile.info.buyEffect;
			color.a = startColor.a;
			ps.startColor = color;
		}

		buyingEffect.SetActive(false);

		defaultAngle = stand.localEulerAngles.y;
		currentAngle = defaultAngle;
		destAngle = defaultAngle;

		soundName = "train" + id + "_sound";
		hornName = "train" + id + "_horn";

		// The inspector objects are replaced by prefabs loaded by id; for id 3 these are
		// Game/Train/Train3Trailer and Game/Train/Train3.
		Destroy(trailer);
		Destroy(train);

		var trailerSource = Resources.Load<GameObject>("Game/Train/Train" + id + "Trailer");
		trailer = Instantiate(trailerSource);
		trailer.name = "Trailer";
		trailer.transform.SetParent(trailerContainer, false);
		trailer.transform.localPosition = Vector3.zero;

		var trainSource = Resources.Load<GameObject>("Game/Train/Train" + id);
		train = Instantiate(trainSource);
		train.name = "Train";
		train.transform.SetParent(trainContainer, false);
		train.transform.localPosition = Vector3.zero;

		particles = train.GetComponentsInChildren<ParticleSystem>(true);
		// The particles start matching the selection state, which stays false unless SetSelected
		// ran before Start.
		foreach (var ps in particles)
		{
			if (isSelected)
				ps.Play();
			else
				ps.Stop();
		}

		skills.profile = profile;
		OnLanguageChange();

		Localizing.OnLanguageChange += OnLanguageChange;
		WindowsManager.OnWindowShow += OnWindowShow;
		WindowsManager.OnWindowHide += OnWindowHide;
	}

	void OnDestroy()
	{
		CancelInvoke("StartAutoscroll");
		if (profile != null)
		{
			profile.OnStateChange -= OnProfileStateChange;
			profile = null;
		}
		Localizing.OnLanguageChange -= OnLanguageChange;
		WindowsManager.OnWindowShow -= OnWindowShow;
		WindowsManager.OnWindowHide -= OnWindowHide;
	}

	void OnLanguageChange()
	{
		title.text = Strings.Get("Locomotive" + id + "_Title");
		description.text = Strings.Get("Locomotive" + id + "_Description");
	}

	void OnProfileStateChange(LocomotiveProfile locomotive)
	{
		// The buying effect is switched on when the state becomes Unlocked and is never switched
		// off here.
		if (profile.state == LocomotiveState.Unlocked)
		{
			buyingEffect.SetActive(true);
		}
	}

	public void SetSelected(bool state)
	{
		isSelected = state;

		if (isSelected)
		{
			// The delays are staggered: details fade in at 0.3 s, particles start at 0.7 s (their
			// Show call does nothing if already shown), and autoscroll begins after 2 s.
			Invoke("EnableParticles", 0.7f);
			Invoke("ShowDetails", 0.3f);
			Invoke("StartAutoscroll", 2);

			SoundManager.PlaySoundFX(hornName);
		}
		else
		{
			CancelInvoke("EnableParticles");
			CancelInvoke("ShowDetails");
			CancelInvoke("StartAutoscroll");
			autoscroll = false;

			if (particles != null)
			{
				foreach (var ps in particles)
				{
					ps.Stop();
				}
			}

			Hide(false);

			// Snaps the target to the nearest whole turn from defaultAngle, so the stand eases
			// back to face front; with default 0 and target -400, round(-1.11) = -1 gives -360.
			destAngle = Mathf.Round((destAngle - defaultAngle) / 360f) * 360f + defaultAngle;
		}
	}

	void EnableParticles()
	{
		if (particles != null)
		{
			foreach (var ps in particles)
			{
				ps.Play();
			}
		}
		Show(false);
	}

	void ShowDetails()
	{
		Show(false);
	}

	void Update()
	{
		if (isSelected && Input.GetMouseButtonDown(0) && !TouchManager.IsPointerOverUIObject())
		{
			prevPos = Input.mousePosition;
			drag = true;
			CancelInvoke("StartAutoscroll");
			autoscroll = false;
		}

		if (drag && Input.GetMouseButton(0))
		{
			var pos = Input.mousePosition;
			// Movement is scaled by screen width, so a drag across the full width turns the stand
			// 400 degrees, and dragging right lowers the angle.
			float dx = (pos.x - prevPos.x) / Screen.width;
			prevPos = pos;
			destAngle += -dx * 400;
		}

		if (drag && Input.GetMouseButtonUp(0))
		{
			drag = false;
			Invoke("StartAutoscroll", 2);
		}

		if (isSelected && autoscroll)
		{
			// Autoscroll turns the stand 15 degrees per second of scaled time.
			destAngle -= Time.deltaTime * 15;
		}

		// Uses unscaled time, so the easing keeps going when Time.timeScale is zero.
		currentAngle = Mathf.Lerp(currentAngle, destAngle, Time.unscaledDeltaTime * 5);
		stand.localEulerAngles = new Vector3(0, currentAngle, 0);

		// The details panel moves between x = -90 (stand at 0 or 180 degrees) and x = -190 (at 90
		// or 270).
		float x = -90 - 100 * Mathf.Abs(Mathf.Sin(currentAngle * Mathf.Deg2Rad));
		detailsGroup.transform.localPosition = new Vector3(x, detailsGroup.transform.localPosition.y, detailsGroup.transform.localPosition.z);

		// A press that travels more than one fiftieth of the screen width counts as a drag, so
		// OnMouseUp will not select.
		if (down)
		{
			var pos = Input.mousePosition;
			if (Vector3.Distance(downPos, pos) > Screen.width / 50f)
				down = false;
		}
	}

	void StartAutoscroll()
	{
		autoscroll = true;
	}

	/// <summary>
	/// Starts fully shown, so the first Hide fades out from alpha 1.
	/// </summary>
	bool shown = true;
	float showFactor = 1;

	void OnWindowShow(Window window, bool immediate)
	{
		Hide(immediate);
	}

	void OnWindowHide(Window window, bool immediate)
	{
		if (WindowsManager.openedWindowsCount == 0 && isSelected)
		{
			Show(immediate);
		}
	}

	void DeleteShowTween()
	{
		if (showTween != null)
		{
			showTween.Kill();
			showTween = null;
		}
	}

	void Show(bool immediate = false)
	{
		// The shown flag makes repeated calls do nothing, and any running tween is killed so the
		// fade in and fade out never run together.
		if (shown) return;
		shown = true;

		DeleteShowTween();

		if (immediate)
		{
			showFactor = 1;
			UpdateView();
		}
		else
		{
			// Fades in over 0.3 s after a 0.1 s delay; SetUpdate(true) keeps it running whatever
			// the time scale.
			showTween = DOTween.To(() => showFactor, x => showFactor = x, 1, 0.3f)
				.SetEase(Ease.InCubic).SetDelay(0.1f).SetUpdate(true).OnUpdate(UpdateView).OnComplete(ShowTweenComplete);
		}
	}

	void ShowTweenComplete()
	{
		DeleteShowTween();
	}

	void Hide(bool immediate = false)
	{
		if (!shown) return;
		shown = false;

		DeleteShowTween();

		if (immediate)
		{
			showFactor = 0;
			UpdateView();
		}
		else
		{
			showTween = DOTween.To(() => showFactor, x => showFactor = x, 0, 0.3f)
				.SetEase(Ease.OutCubic).SetUpdate(true).OnUpdate(UpdateView).OnComplete(HideTweenComplete);
		}
	}

	void HideTweenComplete()
	{
		DeleteShowTween();
	}

	void UpdateView()
	{
		detailsGroup.alpha = showFactor;
		skillsGroup.alpha = showFactor;
	}

	bool down;
	Vector3 downPos;

	void OnMouseDown()
	{
		// Presses over UI elements are ignored, so taps on buttons do not select models behind
		// them.
		if (TouchManager.IsPointerOverUIObject())
			return;

		down = true;
		downPos = Input.mousePosition;
	}

	void OnMouseUp()
	{
		if (!down)
			return;

		down = false;
		// A tap that did not turn into a drag selects this item in the carousel.
		DepotCarousel.instance.SelectItem(index, false);
	}
}
