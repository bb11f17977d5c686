/*
 * Drives the back panel and the Escape key. After each scene load the panel is hidden in the menu
 * and level scenes and shown elsewhere. Escape, when no fade or window is up, goes back to the
 * menu where the panel is shown, or asks to quit from the menu.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
	public HideableSidePanel panel;
	private bool shown;

	private ConfirmDialog exitConfirm;

	
	void Start () {
		ScenesManager.OnLoadComplete += this.OnLoadSceneComplete;
		this.OnLoadSceneComplete();
	}
	
	void OnDestroy() {
		ScenesManager.OnLoadComplete -= this.OnLoadSceneComplete;
	}
	
	private void OnLoadSceneComplete() {
		if(ScenesManager.currentScene == SceneType.Menu || ScenesManager.currentScene == SceneType.Level) {
			this.shown = false;
			this.panel.hideWhenWindowsShow = false;
			this.panel.Hide(true);
		} else {
			this.shown = true;
			this.panel.hideWhenWindowsShow = true;
			this.panel.Show(true);
		}
	}

	public void OnButtonClick() {
		if(this.shown) {
			ScenesManager.ShowScene(SceneType.Menu);

			SoundManager.PlaySoundFX("button_tap");
		}
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape) && !ScenesManager.fadeShown && !WindowsManager.shown) {
			if(this.shown) {
				this.OnButtonClick();
			} else if(ScenesManager.currentScene == SceneType.Menu) {
				this.exitConfirm = WindowsManager.ShowConfirmDialog(Strings.Get("ExitConfirm_Message"), Strings.Get("YesButtonLabel"), Strings.Get("NoButtonLabel"), false);
				this.exitConfirm.OnButtonClick += this.OnExitConfirmClick;

				SoundManager.PlaySoundFX("button_tap");
			}
		}
	}
	
	/// <summary>
	/// The handler unsubscribes first, so each dialog is answered once; Yes quits the application
	/// and any other button only closes the dialog.
	/// </summary>
	private void OnExitConfirmClick(Window window, WindowButtonType buttonType) {
		this.exitConfirm.OnButtonClick -= this.OnExitConfirmClick;

		if(buttonType == WindowButtonType.Yes) {
			Application.Quit();
		} else {
			this.exitConfirm.Close();
			this.exitConfirm = null;
		}
	}
}
