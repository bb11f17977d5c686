/*
 * Fades a CanvasGroup's alpha between 0 and 1. It can fade out whenever a window opens and fade
 * back in once none remain open. Show and Hide do nothing until Start has run, but a Show
 * requested earlier is remembered and replayed if Start hides the group.
 */
using UnityEngine;
using DG.Tweening;

public class HideableCanvasGroup : MonoBehaviour
{
	public bool hideWhenWindowsShow = true;
	public CanvasGroup canvasGroup;
	public bool initHidden;

	bool initialized;
	Vector3 hiddenPos;
	Vector3 shownPos;
	bool showAfterInit;
	Tweener showTween;

	void Start()
	{
		if (hideWhenWindowsShow)
		{
			WindowsManager.OnWindowShow += OnWindowShow;
			WindowsManager.OnWindowHide += OnWindowHide;
		}

		initialized = true;
		// The group starts hidden if windows are already open or initHidden is set; otherwise a
		// pending Show is dropped, since the group is already shown.
		if ((hideWhenWindowsShow && WindowsManager.openedWindowsCount > 0)
		    || initHidden)
		{
			Hide(true);
			if (showAfterInit)
				Show(false);
		}
	}

	void OnDestroy()
	{
		WindowsManager.OnWindowShow -= OnWindowShow;
		WindowsManager.OnWindowHide -= OnWindowHide;
	}

	void OnWindowShow(Window window, bool immediate)
	{
		Hide(immediate);
	}

	void OnWindowHide(Window window, bool immediate)
	{
		if (WindowsManager.openedWindowsCount == 0)
		{
			Show(immediate);
		}
	}

	bool shown = true;
	float showFactor = 1;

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
		// The request is only recorded here; Start acts on it.
		if (!initialized)
			showAfterInit = true;

		if (!initialized || shown) return;
		shown = true;

		DeleteShowTween();

		if (immediate)
		{
			showFactor = 1;
			UpdateView();
		}
		else
		{
			showTween = DOTween.To(() => showFactor, x => showFactor = x, 1, 0.3f)
				.SetEase(Ease.InCubic).SetDelay(0.1f).SetUpdate(true).OnUpdate(UpdateView).OnComplete(ShowTweenComplete);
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
			showFactor = 0;
			UpdateView();
		}
		else
		{
			// Fades out over 0.3 s with no delay, in unscaled time.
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
		canvasGroup.alpha = showFactor;
	}
}
