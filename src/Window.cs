/*
 * Base class for windows created and tracked by WindowsManager. Show marks the window shown, then
 * either calls ShowWindow at once or after a 0.4 s unscaled delay tween. Hide cancels a pending
 * delay and calls HideWindow. Subclasses override the ShowWindow and HideWindow hooks; the base
 * versions complete immediately whatever the immediate flag says. When hiding completes, the
 * window is destroyed through the manager. Events report each phase with the window as sender.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Window : MonoBehaviour
{
	public event EventHandler OnCancel;
		
	public event EventHandler OnShowStart;
	public event EventHandler OnShowComplete;
	public event EventHandler OnHideStart;
	public event EventHandler OnHideComplete;

	public event ButtonEventHandler OnButtonClick;

	[HideInInspector]
	public	WindowType	type;

	private bool mShown = false;
	public bool shown 
	{
		get { return mShown; }
		protected set { mShown = value; }
	}
	

	protected bool showWindowImmediate = false;
	protected bool showComplete = false;
	private Tweener delayTween = null;
	private float delayFactor;

	virtual protected void Awake ()
	{
	}

	virtual protected void Start ()
	{

	}

	public delegate void EventHandler( Window window );

	/// <summary>
	/// Cancels only after showing has completed, and closes through the manager so the window also
	/// leaves its opened list.
	/// </summary>
	virtual public void OnOutsideClick()
	{
		if (showComplete)
		{
			DispatchOnCancel ();
			Close ();
		}
	}

	protected void DispatchOnCancel()
	{
		if (OnCancel != null)
		{
			OnCancel (this);
		}
	}

	protected void DispatchOnShowStart()
	{
		if (OnShowStart != null)
		{
			OnShowStart (this);
		}
	}

	protected void DispatchOnShowComplete()
	{
		if (OnShowComplete != null)
		{
			OnShowComplete (this);
		}
	}

	protected void DispatchOnHideStart()
	{
		if (OnHideStart != null)
		{
			OnHideStart (this);
		}
	}

	protected void DispatchOnHideComplete()
	{
		if (OnHideComplete != null)
		{
			OnHideComplete (this);
		}
	}

	public delegate void ButtonEventHandler( Window window, WindowButtonType buttonType );

	protected void DispatchOnButtonClick( WindowButtonType buttonType )
	{
		// Button events are dropped once the window is no longer shown.
		if (shown && OnButtonClick != null)
		{
			OnButtonClick (this, buttonType);
		}
	}

	virtual public void Close()
	{
		WindowsManager.HideWindow (this);
	}

		
	public void Show (bool immediate = false, bool deferred = false)
	{
		if (shown)
			return;

		// Set before any deferral so a Hide during the delay passes its guard and kills the
		// pending tween.
		shown = true;

		if (deferred)
		{
			showWindowImmediate = immediate;
			delayFactor = 0f;
			delayTween = DOTween.To (() => {
				return delayFactor;
			}, x => {
				delayFactor = x;
			}, 1, 0.4f).SetUpdate (true).OnComplete (DeferredShowWindow);
		}
		else
		{
			ShowWindow (immediate);
		}
	}

	public void Hide(bool immediate = false)
	{
		if (!shown)
			return;

		shown = false;
			
		// Killing the pending delay stops DeferredShowWindow from reactivating a window that was
		// already hidden.
		if (delayTween != null) 
		{
			delayTween.Kill ();
			delayTween = null;
		}

		HideWindow (immediate);
	}

	private void DeferredShowWindow()
	{
		delayTween = null;

		ShowWindow (showWindowImmediate);
	}

	virtual protected void ShowWindow(bool immediate = false)
	{
		DispatchOnShowStart ();
		gameObject.SetActive (true);

		if (immediate)
		{
			ShowWindowComplete ();
		}
		else
		{
			ShowWindowComplete ();
		}
	}

	virtual protected void ShowWindowComplete()
	{
		showComplete = true;
		DispatchOnShowComplete ();
	}

	virtual protected void HideWindow(bool immediate = false)
	{
		showComplete = false;
		DispatchOnHideStart ();

		if (immediate)
		{
			HideWindowComplete ();
		}
		else
		{
			HideWindowComplete ();
		}
	}

	virtual protected void HideWindowComplete()
	{
		DispatchOnHideComplete ();
		// Destroying the window also removes it from the manager's per-type cache, so the next
		// show of this type instantiates the prefab again.
		WindowsManager.DestroyWindow (this);
	}
}
