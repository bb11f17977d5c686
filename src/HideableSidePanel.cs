/*
 * Slides a panel between its scene position and that position offset by hideDelta, hiding it while
 * windows are open and bringing it back when all are closed. During the tutorial it can stay
 * hidden. Only an animated hide raises OnHideComplete; an immediate Hide just jumps the panel into
 * place.
 */
using UnityEngine;
using DG.Tweening;

public class HideableSidePanel : MonoBehaviour
{
	public bool hideWhenWindowsShow = true;
	public Vector3 hideDelta;
	public bool initHidden;
	public bool hiddenDuringTutorial;

	public delegate void EventHandler();
	public event EventHandler OnHideComplete;

	bool initialized;
	Vector3 hiddenPos;
	Vector3 shownPos;
	bool showAfterInit;
	Tweener showTween;
	public Ease showEase = DG.Tweening.Ease.OutCubic;
	public Ease hideEase = DG.Tweening.Ease.InCubic;

	void Start()
	{
		if (hideWhenWindowsShow)
		{
			WindowsManager.OnAllWindowsHide += OnAllWindowsHide;
			WindowsManager.OnWindowShow += OnWindowShow;
			WindowsManager.OnWindowHide += OnWindowHide;
		}

		shownPos = transform.localPosition;
		// Both positions come from the local position at Start, so the panel must sit at its shown
		// spot in the scene.
		hiddenPos = shownPos + hideDelta;

		initialized = true;
		if ((hideWhenWindowsShow && WindowsManager.openedWindowsCount > 0)
		    || initHidden)
		{
			Hide(true);
			if (showAfterInit)
				Show(false);
		}

		// This runs after the window check, so the tutorial rule wins even over a pending Show.
		if (hiddenDuringTutorial && !Profile.isTutorialComplete)
		{
			Hide(true);
		}
	}

	void OnDestroy()
	{
		WindowsManager.OnAllWindowsHide -= OnAllWindowsHide;
		WindowsManager.OnWindowShow -= OnWindowShow;
		WindowsManager.OnWindowHide -= OnWindowHide;
	}

	void OnAllWindowsHide(bool immediate)
	{
		// Both window-closing paths use the same rule: show only with no windows open and the
		// tutorial either not required or complete.
		if (hideWhenWindowsShow && WindowsManager.openedWindowsCount == 0)
		{
			if (!hiddenDuringTutorial || Profile.isTutorialComplete)
				Show(immediate);
		}
	}

	void OnWindowShow(Window window, bool immediate)
	{
		if (hideWhenWindowsShow)
			Hide(immediate);
	}

	void OnWindowHide(Window window, bool immediate)
	{
		if (hideWhenWindowsShow && WindowsManager.openedWindowsCount == 0)
		{
			if (!hiddenDuringTutorial || Profile.isTutorialComplete)
				Show(immediate);
		}
	}

	bool shown = true;

	void DeleteShowTween()
	{
		if (showTween != null)
		{
			showTween.Kill();
			showTween = null;
		}
	}

	public void Show(bool immediate = false)
	{
		if (!initialized)
			showAfterInit = true;

		if (!initialized || shown) return;
		shown = true;

		DeleteShowTween();

		if (immediate)
		{
			transform.localPosition = shownPos;
		}
		else
		{
			// Slides in over 0.3 s after a 0.2 s delay, with a configurable ease and unscaled
			// time.
			showTween = transform.DOLocalMove(shownPos, 0.3f).SetDelay(0.2f).SetEase(showEase).SetUpdate(true).OnComplete(ShowTweenComplete);
		}
	}

	void ShowTweenComplete()
	{
		DeleteShowTween();
	}

	public void Hide(bool immediate = false)
	{
		if (!initialized || !shown) return;
		shown = false;

		DeleteShowTween();

		if (immediate)
		{
			transform.localPosition = hiddenPos;
		}
		else
		{
			showTween = transform.DOLocalMove(hiddenPos, 0.3f).SetEase(hideEase).SetUpdate(true).OnComplete(HideTweenComplete);
		}
	}

	void HideTweenComplete()
	{
		DeleteShowTween();

		// Raised only at the end of the hide tween, never for an immediate hide.
		if (OnHideComplete != null)
		{
			OnHideComplete();
		}
	}
}
