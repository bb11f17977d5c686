/*
 * Builds the about screen from the "about" text resource. About parses its JSON, clones a hidden
 * role or name template for each entry and passes the entry to AboutString.Init, while a copy
 * entry fills the existing CopyString. Both string components keep a LocalizedString, rewrite
 * their text on each Localizing language event, and unsubscribe when destroyed. After setup, About
 * waits two seconds and then tweens the scroll view to the bottom over five seconds. A press
 * cancels that, and releasing schedules it again after four seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using DG.Tweening;

public class AboutString : MonoBehaviour {

	public Text textComponent;

	private string type;
	private LocalizedString value;

	void Start() {

		OnLanguageChange();
		Localizing.OnLanguageChange += OnLanguageChange;
	}

	void OnDestroy() {
		Localizing.OnLanguageChange -= OnLanguageChange;
	}

	void OnLanguageChange() {

		// value stays null until Init runs, so a language event that comes before Init leaves the
		// text untouched.
		if (value != null) {
			textComponent.text = value;
		}
	}

	public void Init(JSONNode node) {

		type = node ["type"];
		value = new LocalizedString (node ["value"]);
		textComponent.text = value;
	}
}

public class About : MonoBehaviour {

	public ScrollRect scroll;
	public Image logo;
	public GameObject roleString;
	public GameObject nameString;
	public GameObject copyString;

	private Tweener scrollTween;

	void Start() {

		TextAsset aboutJson = Resources.Load<TextAsset> ("about");
		JSONNode aboutNode = JSON.Parse (aboutJson.ToString());
		// Entries whose type is not role, name or copy are skipped; several copy entries each
		// re-initialise the same CopyString, so the last one wins.
		for(int i = 0; i < aboutNode["strings"].Count; i++) {
			string type = aboutNode ["strings"][i] ["type"];
			if (type == "role") {

				GameObject item = GameObject.Instantiate (roleString);
				item.name = "RoleString" + i;
				item.transform.SetParent (roleString.transform.parent, false);

				AboutString s = item.GetComponent<AboutString> ();
				s.Init (aboutNode ["strings"] [i]);

			} else if (type == "name") {

				GameObject item = GameObject.Instantiate (nameString);
				item.name = "NameString" + i;
				item.transform.SetParent (roleString.transform.parent, false);

				AboutString s = item.GetComponent<AboutString> ();
				s.Init (aboutNode ["strings"] [i]);

			} else if (type == "copy") {
				CopyString s = copyString.GetComponent<CopyString> ();
				s.Init (aboutNode ["strings"] [i]);
			}
		}
		// The templates are hidden only after cloning, so the clones keep the active state the
		// templates had in the scene.
		roleString.SetActive (false);
		nameString.SetActive (false);

		// Keeps the copy line last among its siblings, so clones added to the same parent appear
		// above it.
		copyString.transform.SetAsLastSibling ();

		Invoke ("StartAutoscroll", 2.0f);
	}

	public void OnScrollValueChanged() {
	}

	public void OnScrollPointerDown() {
		// Cancels a pending start as well as a running tween, so the list stays where the user
		// leaves it.
		CancelInvoke ("StartAutoscroll");
		if (scrollTween != null) {
			scrollTween.Kill ();
			scrollTween = null;
		}
	}

	public void OnScrollPointerUp() {
		Invoke ("StartAutoscroll", 4.0f);
	}

	private void StartAutoscroll()
	{
		// Tweens verticalNormalizedPosition to 0, the bottom of a ScrollRect, linearly over five
		// seconds from wherever it now stands.
		scrollTween = DOTween.To (()=> scroll.verticalNormalizedPosition, x=> scroll.verticalNormalizedPosition = x, 0.0f, 5.0f).SetEase (Ease.Linear).OnComplete(AutoscrollComplete);
	}

	private void AutoscrollComplete() {
		scrollTween = null;
	}
}

public class CopyString : MonoBehaviour {

	public Text textComponent;

	private LocalizedString value;

	void Start() {

		OnLanguageChange();
		Localizing.OnLanguageChange += OnLanguageChange;
	}

	void OnDestroy() {
		Localizing.OnLanguageChange -= OnLanguageChange;
	}

	void OnLanguageChange() {

		if (value != null) {
			textComponent.text = value;
		}
	}

	public void Init(JSONNode node) {

		value = new LocalizedString (node ["value"]);
		textComponent.text = value;
	}

	public void OnButtonClick() {
		SoundManager.PlaySoundFX("button_tap");
		string url = "https://studio.example/";
		Application.OpenURL (url);
	}
}
