/*
 * Shows a horizontal list of game cards described by BrilaTor. If BrilaTor already holds data,
 * BrilaTorList builds the cards at once; otherwise it shows a spinner, subscribes to the load
 * events, starts a load and offers a retry on error. Each card is a clone of a template whose
 * AWGameItem gets one description. In Start, each card runs two coroutines that download its
 * picture and icon, update progress indicators and turn the bytes into sprites. Texts follow the
 * current language through Localizing's event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AWGameItem : MonoBehaviour {

	public LoadingIndicator imageLoadingIndicator;
	public LoadingIndicator iconLoadingIndicator;
	public Image image;
	public Image icon;
	public Text title;
	public Text description;
	public Text buttonLabel;

	[HideInInspector]
	public BrilaTor.GameDescription gameDescription;

	/// <summary>
	/// The requests and textures are kept in fields so OnDestroy can release them even while a
	/// coroutine is still running.
	/// </summary>
	private WWW imageWww;
	private WWW iconWww;
	private Texture2D imageTexture;
	private Texture2D iconTexture;

	void Start() {

		StartCoroutine (LoadImage ());
		StartCoroutine (LoadIcon ());

		OnLanguageChange ();
		Localizing.OnLanguageChange += OnLanguageChange;
	}

	void OnDestroy() {
		Localizing.OnLanguageChange -= OnLanguageChange;

		// Releases a download cut short by leaving the list, and the images made for this card.
		if (imageWww != null) imageWww.Dispose ();
		if (iconWww != null) iconWww.Dispose ();
		if (imageTexture != null) Destroy (imageTexture);
		if (iconTexture != null) Destroy (iconTexture);
	}

	void OnLanguageChange() {

		title.text = gameDescription.title;
		description.text = gameDescription.description;

		buttonLabel.text = Strings.Get ("BrilaTor_MoreButtonLabel");
	}

	IEnumerator LoadImage() {

		// The request is polled each frame rather than yielded, so the indicator can show progress
		// between 0 and 1 as it arrives.
		WWW www = imageWww = new WWW(gameDescription.image.url);
		while (!www.isDone) {
			imageLoadingIndicator.progress = www.progress;
			yield return null;
		}
		if (www.error == null) {
			// The description's width and height only size the texture at first; LoadImage
			// replaces them with the decoded image's own size, which the sprite rect then uses.
			Texture2D texture = imageTexture = new Texture2D(gameDescription.image.width, gameDescription.image.height);
			texture.filterMode = FilterMode.Point;
			// After a failed download or undecodable bytes, the indicator stays visible and the
			// image keeps its original colour.
			bool success = texture.LoadImage(www.bytes);
			if (success) {
				imageLoadingIndicator.gameObject.SetActive(false);
				image.color = Color.white;
				// A pivot of 0.5, 0.5 centres the sprite on the texture.
				image.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.one * 0.5f);
			} else {
				Destroy (texture);
			}
		}
		www.Dispose ();
	}

	IEnumerator LoadIcon() {

		WWW www = iconWww = new WWW(gameDescription.icon.url);
		while (!www.isDone) {
			iconLoadingIndicator.progress = www.progress;
			yield return null;
		}
		if (www.error == null) {
			Texture2D texture = iconTexture = new Texture2D(gameDescription.icon.width, gameDescription.icon.height);
			texture.filterMode = FilterMode.Point;
			bool success = texture.LoadImage(www.bytes);
			if (success) {
				iconLoadingIndicator.gameObject.SetActive(false);
				icon.color = Color.white;
				icon.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.one * 0.5f);
			} else {
				Destroy (texture);
			}
		}
		www.Dispose ();
	}

	public void OnButtonClick() {
		SoundManager.PlaySoundFX("button_tap");
		Application.OpenURL(gameDescription.link);
	}
}

public class BrilaTorList : MonoBehaviour {

	public GameObject loadingIndicator;
	public GameObject loadingError;
	public Text loadingErrorMessage;
	public Text tryAgainButtonLabel;
	public ScrollRect scrollView;
	public GameObject itemSource;

	[HideInInspector]
	public List<AWGameItem> items;

	void Start() {

		loadingError.SetActive (false);
		itemSource.SetActive (false);

		// With data already loaded, no events are subscribed. Otherwise both handlers stay
		// attached until a result arrives or the list is destroyed.
		if (BrilaTor.isLoaded) {
			BrilaTor.SetShown ();
			CreateItems ();
		} else {
			loadingIndicator.SetActive (true);
			BrilaTor.OnLoadComplete += OnLoadResult;
			BrilaTor.OnLoadError += OnLoadError;
			BrilaTor.Load ();
		}

		OnLanguageChange ();
		Localizing.OnLanguageChange += OnLanguageChange;
	}

	void OnDestroy() {
		BrilaTor.OnLoadComplete -= OnLoadResult;
		BrilaTor.OnLoadError -= OnLoadError;
		Localizing.OnLanguageChange -= OnLanguageChange;
	}

	void OnLanguageChange() {
		loadingErrorMessage.text = Strings.Get ("BrilaTor_LoadingErrorMessage");
		tryAgainButtonLabel.text = Strings.Get ("BrilaTor_TryAgainButtonLabel");
	}

	public void OnTryAgainButtonClick() {
		loadingIndicator.SetActive (true);
		loadingError.SetActive (false);
		BrilaTor.Load ();
	}

	/// <summary>
	/// The error handler stays subscribed, so a Load started by the try again button reports back
	/// here.
	/// </summary>
	void OnLoadError() {
		loadingIndicator.SetActive (false);
		loadingError.SetActive (true);
	}

	void OnLoadResult() {
		BrilaTor.OnLoadComplete -= OnLoadResult;
		BrilaTor.OnLoadError -= OnLoadError;
		loadingIndicator.SetActive (false);
		BrilaTor.SetShown ();
		CreateItems ();
	}

	void CreateItems() {

		// Реальный размер
		float contentWidth = 480.0f * BrilaTor.descriptions.Count + 60.0f * (BrilaTor.descriptions.Count - 1);
		contentWidth = Mathf.Min(contentWidth, 1928.0f);

		RectTransformUtils.SetWidth (scrollView.transform as RectTransform, contentWidth);

		// Scrolling is switched on only for four or more cards.
		scrollView.enabled = (BrilaTor.descriptions.Count > 3);

		items = new List<AWGameItem> ();
		for (int i = 0; i < BrilaTor.descriptions.Count; i++) {
			GameObject item = GameObject.Instantiate (itemSource);
			item.name = "Item" + i;
			// Passing false keeps the template's local layout instead of its world position.
			item.transform.SetParent (itemSource.transform.parent, false);
			item.SetActive (true);

			AWGameItem gameItem = item.GetComponent<AWGameItem> ();
			gameItem.gameDescription = BrilaTor.descriptions [i];
			items.Add(gameItem);
		}

		// The template is no longer needed once every clone exists.
		GameObject.Destroy (itemSource);
	}
}
