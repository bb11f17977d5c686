/*
 * Fades a dimming image in and out behind windows. Its alpha is the authored alpha scaled by a 0–1
 * factor that is tweened on unscaled time. Show and Hide ignore repeated calls and kill any
 * running tween first, so a reversal starts from the current alpha. Start and completion of each
 * fade are reported through events.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WindowsBackground : MonoBehaviour 
{
	public delegate void EventHandler ();
	public event EventHandler OnShowStart;
	public event EventHandler OnShowComplete;
	public event EventHandler OnHideStart;
	public event EventHandler OnHideComplete;

	private bool	mShown = false;
	public bool		shown { get { return mShown; } }

	public Image	image = null;
	private float	maxAlpha;
	private float	alphaFactor;

	private Tweener showTween;

	private void Awake()
	{
		// The authored alpha is the ceiling, e.g. 0.6 authored at factor 0.5 gives 0.3.
		maxAlpha = image.color.a;
		image.gameObject.SetActive (false);
	}

	public void Show( bool immediate )
	{
		if (mShown)
			return;

		mShown = true;

		if (showTween != null)
		{
			showTween.Kill ();
		}

		image.gameObject.SetActive ( true );
		// Applies the current factor, 0 on the first show, right after activation so the image
		// does not appear at its authored alpha before the fade.
		TweenUpdate ();

		if (OnShowStart != null)
		{
			OnShowStart ();
		}

		if (immediate)
		{
			alphaFactor = 1f;
			TweenUpdate ();
			ShowComplete ();
		}
		else
		{
			showTween = DOTween.To (() => {
				return alphaFactor;
			}, x => {
				alphaFactor = x;
			}, 1, 0.4f).SetUpdate (true).SetEase( Ease.OutCubic ).OnUpdate( TweenUpdate ).OnComplete( ShowComplete );
		}
	}

	private void ShowComplete()
	{
		showTween = null;
		if (OnShowComplete != null)
		{
			OnShowComplete ();
		}
	}

	private void TweenUpdate()
	{
		Color color = image.color;
		color.a = alphaFactor * maxAlpha;
		image.color = color;
	}

	public void Hide( bool immediate, float duration = 0.4f )
	{
		if (!mShown)
			return;
		
		mShown = false;
		
		if (showTween != null)
		{
			showTween.Kill ();
		}
		if (OnHideStart != null)
		{
			OnHideStart ();
		}
		
		if (immediate)
		{
			alphaFactor = 0f;
			TweenUpdate ();
			HideComplete ();

		}
		else
		{
			// Fades down from whatever alpha the killed show tween had reached, using the caller's
			// duration.
			showTween = DOTween.To (() => {
				return alphaFactor;
			}, x => {
				alphaFactor = x;
			}, 0, duration).SetUpdate (true).SetEase( Ease.InCubic ).OnUpdate( TweenUpdate ).OnComplete( HideComplete );
		}
	}

	private void HideComplete()
	{
		showTween = null;
		// The image is deactivated only after the fade-out finishes.
		image.gameObject.SetActive (false);

		if (OnHideComplete != null)
		{
			OnHideComplete ();
		}
	}
}
