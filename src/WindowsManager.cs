/*
 * Persistent singleton that loads window prefabs from Resources by type name and caches one
 * instance per type. It keeps an ordered list of opened windows whose last entry is the top. The
 * static methods forward to the instance, so it must have run Awake before any call. Opening any
 * window shows the shared background; its show-start sets timeScale to 0, and its hide-complete
 * restores 1 once the last window closes. Hint helpers can return null when Profile reports the
 * hint as already shown. Escape is forwarded to the top window's OnOutsideClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowsManager : MonoBehaviour
{
	public delegate void EventHandler( bool immediate );
	public static event EventHandler OnAllWindowsHide;

	public delegate void WindowEventHandler( Window window, bool immediate );
	public static event WindowEventHandler OnWindowShow;
	public static event WindowEventHandler OnWindowHide;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy. Every static method dereferences it.
	/// </summary>
	public static WindowsManager instance = null;


	private static bool		mShown = false;
	public static bool		shown { get { return mShown; } }

	public WindowsBackground	background = null;
	public Transform			windowsLayer;
	public Transform			dialogLayer;

	/// <summary>
	/// Holds one live instance per type. The entry is removed when a window destroys itself after
	/// hiding.
	/// </summary>
	private Dictionary<WindowType, Window> windows;
	/// <summary>
	/// Kept in opening order, so the last entry is the topmost window.
	/// </summary>
	private List<Window> openedWindows;

	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad (this.gameObject);

		background.OnShowStart += OnBackgroundShowStart;
		background.OnShowComplete += OnBackgroundShowComplete;
		background.OnHideStart += OnBackgroundHideStart;
		background.OnHideComplete += OnBackgroundHideComplete;

		windows = new Dictionary<WindowType, Window>();
		openedWindows = new List<Window>();
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && openedWindows.Count > 0)
		{
			openedWindows[openedWindows.Count - 1].OnOutsideClick ();
		}
	}

	public static bool IsWindowOpened( WindowType type )
	{
		return instance._IsWindowOpened (type);
	}

	public static int openedWindowsCount
	{
		get { return instance._openedWindowsCount; }
	}

	/// <summary>
	/// Returns the internal list itself, so changes made by callers change the manager's state.
	/// </summary>
	public static List<Window> GetOpenedWindows()
	{
		return instance._GetOpenedWindows ();
	}

	public static void DestroyWindow( Window window )
	{
		instance._DestroyWindow (window);
	}

	public static Window ShowWindow( WindowType type, bool immediate = false )
	{
		return instance._ShowWindow (type, WindowKind.Window, immediate);
	}

	public static Window ShowDialog( WindowType type, bool immediate = false )
	{
		return instance._ShowWindow (type, WindowKind.Dialog, immediate);
	}

	public static MessageDialog ShowMessageDialog( string message, string okLabel, bool immediate = false )
	{
		return instance._ShowMessageDialog (message, okLabel, immediate);
	}

	public static ConfirmDialog ShowConfirmDialog( string message, string yesLabel, string noLabel, bool immediate = false )
	{
		return instance._ShowConfirmDialog (message, yesLabel, noLabel, immediate);
	}

	public static HintDialog ShowHintDialog( HintType type, bool checkFirstTime = false, bool immediate = false )
	{
		return instance._ShowHintDialog (type, checkFirstTime, immediate);
	}

	public static BottomHintDialog ShowBottomHintDialog( HintType type, bool checkFirstTime = false, bool immediate = false )
	{
		return instance._ShowBottomHintDialog (type, checkFirstTime, immediate);
	}

	public static BottomHintDialog ShowBottomMessageHintDialog( string message, bool immediate = false )
	{
		return instance._ShowBottomMessageHintDialog (message, immediate);
	}

	public static BottomHintDialog ShowBonusHintDialog( BonusKind bonusKind, bool checkFirstTime = false, bool immediate = false )
	{
		return instance._ShowBonusHintDialog (bonusKind, checkFirstTime, immediate);
	}

	public static HintDialog ShowControlsHintDialog( ControlType controlType, bool checkFirstTime = false, bool immediate = false )
	{
		return instance._ShowControlsHintDialog (controlType, checkFirstTime, immediate);
	}

	public static void HideWindow(Window window, bool immediate = false, float duration = 0.4f )
	{
		instance._HideWindow (window, immediate, duration);
	}

	public static void HideAllWindows( bool immediate = false )
	{
		instance._HideAllWindows (immediate);
	}

	private bool _IsWindowOpened( WindowType type )
	{
		bool isOpened = false;
		foreach (var window in openedWindows)
		{
			if (window.type == type)
			{
				isOpened = true;
				break;
			}
		}
		return isOpened;
	}

	private int _openedWindowsCount
	{
		get { return openedWindows.Count; }
	}

	public List<Window> _GetOpenedWindows()
	{
		return openedWindows;
	}

	/// <summary>
	/// Returns the cached instance if there is one. Otherwise it instantiates UI/Windows/ plus the
	/// type name, e.g. MessageDialog loads UI/Windows/MessageDialog. The prefab needs a Window
	/// component, and kind chooses the layer only at creation.
	/// </summary>
	private Window _CreateWindow( WindowType type, WindowKind kind )
	{
		//existed window
		if ( windows.ContainsKey(type) )
		{
			return windows [type];
		}
		
		//create new window
		string name = type.ToString();
		GameObject go = (GameObject)Instantiate( Resources.Load("UI/Windows/" + name) );
		go.name = name;
		go.transform.SetParent ( kind == WindowKind.Window ? windowsLayer : dialogLayer, false);
		
		Window window = go.GetComponent <Window>();
		window.type = type;
		windows.Add (type, window);
		return window;
	}

	private void _DestroyWindow( Window window )
	{
		windows.Remove (window.type);
		Destroy (window.gameObject);
	}

	private Window _ShowWindow(WindowType type, WindowKind kind, bool immediate = false)
	{
		// The background ignores repeated shows, so only the first open window starts the fade and
		// the pause.
		background.Show ( immediate );

		// Always false here, so windows opened through the manager never use Window's delayed
		// show.
		bool deferred = false;
		Window window = null;

		//existed window
		if (windows.ContainsKey (type))
		{
			window = windows [type];
		}
		else
		{
			window = _CreateWindow( type, kind );
		}

		// Opening a type that is already open moves it to the end of the list, while its Show call
		// returns early.
		openedWindows.Remove (window);
		openedWindows.Add (window);
		// The last sibling draws above the others in its layer.
		window.transform.SetAsLastSibling ();
		window.Show (immediate, deferred);

		if (OnWindowShow != null)
		{
			OnWindowShow (window, immediate );
		}

		return window;
	}

	private MessageDialog _ShowMessageDialog( string message, string okLabel, bool immediate = false )
	{
		// The cast requires the MessageDialog prefab's Window component to be a MessageDialog.
		MessageDialog dialog = (MessageDialog)_ShowWindow (WindowType.MessageDialog, WindowKind.Dialog, immediate);
		dialog.message.text = message;
		dialog.okLabel.text = okLabel;
		return dialog;
	}

	private ConfirmDialog _ShowConfirmDialog( string message, string yesLabel, string noLabel, bool immediate = false )
	{
		ConfirmDialog dialog = (ConfirmDialog)_ShowWindow (WindowType.ConfirmDialog, WindowKind.Dialog, immediate);
		dialog.message.text = message;
		dialog.yesLabel.text = yesLabel;
		dialog.noLabel.text = noLabel;
		return dialog;
	}

	private HintDialog _ShowHintDialog( HintType type, bool checkFirstTime = false, bool immediate = false )
	{
		// Looks up the hint by its enum name. A null return means nothing was opened, so callers
		// must check for it.
		if (checkFirstTime)
		{
			string typeStr = type.ToString ();
			if (Profile.IsHintShown(typeStr))
			{
				return null;
			}
		}

		HintDialog dialog = (HintDialog)_ShowWindow (WindowType.HintDialog, WindowKind.Dialog, immediate);

		string hintName = type.ToString ();
		// Content comes from a per-hint prefab, e.g. ControlsHint loads
		// UI/Windows/HintDialog/ControlsHint, and is handed to the dialog through SetContent.
		GameObject go = (GameObject)Instantiate( Resources.Load("UI/Windows/HintDialog/" + hintName) );
		go.name = hintName;
		
		HintDialogContent content = go.GetComponent <HintDialogContent>();
		content.dialog = dialog;
		content.type = type;
		dialog.SetContent (content);

		return dialog;
	}

	private BottomHintDialog _ShowBottomHintDialog( HintType type, bool checkFirstTime = false, bool immediate = false )
	{
		if (checkFirstTime)
		{
			string typeStr = type.ToString ();
			if (Profile.IsHintShown(typeStr))
			{
				return null;
			}
		}

		BottomHintDialog dialog = (BottomHintDialog)_ShowWindow (WindowType.BottomHintDialog, WindowKind.Dialog, immediate);

		string hintName = type.ToString ();
		GameObject go = (GameObject)Instantiate( Resources.Load("UI/Windows/BottomHintDialog/" + hintName) );
		go.name = hintName;

		HintDialogContent content = go.GetComponent <HintDialogContent>();
		content.type = type;
		dialog.SetContent (content);

		return dialog;
	}

	private BottomHintDialog _ShowBottomMessageHintDialog( string message, bool immediate = false )
	{
		// Passes false so a message hint is always shown.
		BottomHintDialog dialog = _ShowBottomHintDialog (HintType.MessageHint, false, immediate);
		MessageHint messageHint = (MessageHint)dialog.content;
		messageHint.messageText = message;
		return dialog;
	}

	private BottomHintDialog _ShowBonusHintDialog( BonusKind bonusKind, bool checkFirstTime = false, bool immediate = false )
	{
		if (checkFirstTime)
		{
			string typeStr = bonusKind.ToString();
			// Variants share one shown flag, e.g. PuzzleHard is looked up as Puzzle and
			// Wagon3Match as WagonMatch.
			if (bonusKind == BonusKind.PuzzleEasy || bonusKind == BonusKind.PuzzleNormal || bonusKind == BonusKind.PuzzleHard)
			{
				typeStr = "Puzzle";
			}
			if ( bonusKind == BonusKind.Wagon1Match || bonusKind == BonusKind.Wagon2Match || bonusKind == BonusKind.Wagon3Match || bonusKind == BonusKind.Wagon4Match )
			{
				typeStr = "WagonMatch";
			}
			if (Profile.IsHintShown(typeStr))
			{
				return null;
			}
		}

		// The check was already done with the bonus-specific key above, so it is skipped for the
		// generic BonusHint.
		BottomHintDialog dialog = _ShowBottomHintDialog (HintType.BonusHint, false, immediate);
		BonusHint bonusHint = (BonusHint)dialog.content;
		bonusHint.bonusKind = bonusKind;
		return dialog;
	}

	private HintDialog _ShowControlsHintDialog( ControlType controlType, bool checkFirstTime = false, bool immediate = false )
	{
		if (checkFirstTime)
		{
			string typeStr = controlType.ToString();
			if (Profile.IsHintShown(typeStr))
			{
				return null;
			}
		}

		HintDialog dialog = _ShowHintDialog (HintType.ControlsHint, false, immediate);
		ControlsHint controlsHint = (ControlsHint)dialog.content;
		controlsHint.controlType = controlType;
		return dialog;
	}

	private void _HideWindow(Window window, bool immediate = false, float duration = 0.4f )
	{
		// Removal happens even when the window was already hidden, since Hide then just returns
		// early.
		window.Hide (immediate);
		openedWindows.Remove (window);

		// The background fades only when the last window closes, with the given duration.
		// timeScale returns to 1 when that fade completes.
		if (openedWindows.Count == 0)
		{
			background.Hide (immediate, duration);
		}

		if (OnWindowHide != null)
		{
			OnWindowHide (window, immediate);
		}
	}

	private void _HideAllWindows( bool immediate = false )
	{
		// The base Window.Hide path removes entries from the windows dictionary, not from
		// openedWindows, so the list is unchanged until Clear. Only OnAllWindowsHide fires here,
		// not OnWindowHide for each window.
		foreach (var window in openedWindows)
		{
			window.Hide (immediate);
		}
		openedWindows.Clear ();

		if (OnAllWindowsHide != null)
		{
			OnAllWindowsHide (immediate);
		}

		// The background always uses the default 0.4 s duration here.
		background.Hide (immediate, 0.4f);
	}

	private void OnBackgroundShowStart ()
	{
		// Pauses scaled game time, while window and background tweens keep running on unscaled
		// time.
		Time.timeScale = 0f;
		mShown = true;
	}

	private void OnBackgroundShowComplete ()
	{
		
	}

	private void OnBackgroundHideStart ()
	{
	
	}

	private void OnBackgroundHideComplete ()
	{
		Time.timeScale = 1f;
		mShown = false;
	}
}
