/*
 * Lays out one carousel item per locomotive on a circle and rotates the circle to bring the chosen
 * item forward. Start builds the items and moves the selection particle effect onto the selected
 * locomotive; two frames later it picks the first item to face. SelectItem updates item
 * highlights, the scroll buttons and the train panel, and starts a blend of the background and
 * particle colors toward the item's colors. The static instance and startLocomotiveId let other
 * code reach the carousel and choose the item it opens on.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DepotCarousel : MonoBehaviour {
	public static DepotCarousel instance = null;
	/// <summary>
	/// When above zero, the locomotive id to face on opening; FirstSelectItem resets it to 0 once
	/// it finds a match.
	/// </summary>
	public static int startLocomotiveId = 0;

	public Transform carouselCamera;
	public Transform itemsList;
	public GameObject sourceItemObject;
	public ParticleSystem selectionEffect;
	public Image[] backImages;
	public CarouselScrollButton leftButton;
	public CarouselScrollButton rightButton;
	public DepotTrainPanel trainPanel;

	[HideInInspector]
	public List<DepotCarouselItem> items;

	private int currentItemIndex;
	private float radius;
	private float dAngle;
	private float currentAngle;
	private float destAngle;
	
	private bool colorInitialized;
	private Color currentColor;
	private Color newColor;
	private Color currentSelectionColor;
	private Color newSelectionColor;
	private float colorFactor;
	private Tweener colorTween;
	

	// Use this for initialization
	void Start () {
		instance = this;

		this.radius = 10;
		this.dAngle = 15;


		// The camera is placed at z = -13.5, 3.5 units past the circle's radius.
		this.carouselCamera.localPosition = new Vector3(this.carouselCamera.localPosition.x, this.carouselCamera.localPosition.y, -(this.radius + 3.5f));

		this.items = new List<DepotCarouselItem>();

		this.sourceItemObject.SetActive(false);

		for(int i = 0; i < Profile.locomotives.Count; i++) {
			GameObject itemObject = Instantiate(this.sourceItemObject);
			itemObject.name = "Item" + i;
			itemObject.transform.SetParent(this.sourceItemObject.transform.parent, false);
			itemObject.SetActive(true);

			// Item i sits at i * 15 degrees minus 90 on the circle, so item 0 is at (0, 0, -10)
			// and item 1 at about (2.59, 0, -9.66).
			float angle = i * this.dAngle * Mathf.Deg2Rad - Mathf.PI / 2;
			itemObject.transform.localPosition = new Vector3(this.radius * Mathf.Cos(angle), 0, this.radius * Mathf.Sin(angle));
			itemObject.transform.localEulerAngles = new Vector3(0, - i * this.dAngle, 0);
			DepotCarouselItem item = itemObject.GetComponent<DepotCarouselItem>();
			item.index = i;
			this.items.Add(item);
		}

		Destroy(this.sourceItemObject);


		Profile.OnSelectedLocomotiveChange += this.OnSelectedLocomotiveChange;

		this.OnSelectedLocomotiveChange();

		StartCoroutine(FirstSelectItem());
	}
	
	
	
	void OnDestroy() {
		Profile.OnSelectedLocomotiveChange -= this.OnSelectedLocomotiveChange;
	}

	
	
	/// <summary>
	/// Waits two frames before the first selection. A positive startLocomotiveId takes priority
	/// over the profile's selected locomotive; if no id matches, index 0 is used.
	/// </summary>
	private IEnumerator FirstSelectItem() {
		for(int i = 0; i < 2; i++) {
			yield return new WaitForEndOfFrame();
		}

		int idx = 0;
		for(int i = 0; i < this.items.Count; i++) {
			if(startLocomotiveId > 0) {
				if(Profile.locomotives[i].info.id == startLocomotiveId) {
					idx = i;
					startLocomotiveId = 0;
					break;
				}
			} else if(Profile.locomotives[i].info.id == Profile.selectedLocomotiveId) {
				idx = i;
				break;
			}
		}

		this.SelectItem(idx, true);
	}
	
	
	
	private void OnSelectedLocomotiveChange() {
		// Items were created one per locomotive in order, so item i matches
		// Profile.locomotives[i].
		for(int i = 0; i < this.items.Count; i++) {
			if(Profile.locomotives[i].info.id == Profile.selectedLocomotiveId) {
				this.selectionEffect.transform.SetParent(this.items[i].transform, false);
				this.selectionEffect.transform.localPosition = new Vector3(0, 2, 0);
				this.selectionEffect.transform.DOLocalMoveY(0, 0.4f).SetEase(Ease.OutCubic);

				break;
			}
		}
	}



	public void SelectItem(int idx, bool immediate = false) {
		this.currentItemIndex = idx;

		for(int i = 0; i < this.items.Count; i++) {
			this.items[i].SetSelected(i == this.currentItemIndex);

			if(this.items[i].isSelected) {
				this.ChangeColor(this.items[i].profile.info.back, this.items[i].profile.info.selection);
			}
		}

		// The list turns to index * 15 degrees, for example 30 for item 2; immediate snaps there,
		// otherwise a 0.7 s tween runs.
		this.destAngle = this.currentItemIndex * this.dAngle;

		if(immediate) {
			this.itemsList.transform.localEulerAngles = new Vector3(0, this.destAngle, 0);
		} else {
			this.itemsList.transform.DORotate(new Vector3(0, this.destAngle, 0), 0.7f, RotateMode.Fast).SetEase(Ease.InOutQuad).SetUpdate(true);
		}

		// Scroll buttons are disabled at either end, and SelectPrevItem and SelectNextItem also
		// clamp the index to the item range.
		this.leftButton.isActive = this.currentItemIndex > 0;
		this.rightButton.isActive = this.currentItemIndex < this.items.Count - 1;
		
		this.trainPanel.profile = this.items[this.currentItemIndex].profile;
	}

	public void SelectPrevItem() {
		int idx = Mathf.Clamp(this.currentItemIndex - 1, 0, this.items.Count - 1);
		this.SelectItem(idx);
	}

	public void SelectNextItem() {
		int idx = Mathf.Clamp(this.currentItemIndex + 1, 0, this.items.Count - 1);
		this.SelectItem(idx);
	}

	

	private void ChangeColor(Color backColor, Color selectionColor) {
		// The first call applies the colors at once, with no tween.
		if(!this.colorInitialized) {
			this.currentColor = backColor;
			this.newColor = backColor;
			this.currentSelectionColor = selectionColor;
			this.newSelectionColor = selectionColor;
			this.colorFactor = 0;
			this.selectionEffect.startColor = selectionColor;
			this.ColorTweenUpdate();

			this.colorInitialized = true;

			return;
		}

		// When a blend is interrupted, the colors it has reached become the new start colors, so
		// the next blend continues from what is on screen instead of jumping.
		if(this.colorTween != null) {
			this.colorTween.Kill();
			this.currentColor = Color.Lerp(this.currentColor, this.newColor, this.colorFactor);
			this.currentSelectionColor = Color.Lerp(this.currentSelectionColor, this.newSelectionColor, this.colorFactor);
		}

		this.newColor = backColor;
		this.newSelectionColor = selectionColor;
		this.selectionEffect.startColor = selectionColor;
		this.colorFactor = 0;

		this.colorTween = DOTween.To(() => { return this.colorFactor; }, x => this.colorFactor = x, 1, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true).OnUpdate(this.ColorTweenUpdate).OnComplete(this.ColorTweenComplete);
	}

	private void ColorTweenUpdate() {
		Color c = Color.Lerp(this.currentColor, this.newColor, this.colorFactor);
		Color sc = Color.Lerp(this.currentSelectionColor, this.newSelectionColor, this.colorFactor);

		foreach(Image backImage in this.backImages) {
			backImage.color = c;
		}
		
		Color startColor = this.selectionEffect.startColor;
		
		Color particleColor = sc;
		// Existing particles are recolored to the blended selection color while keeping the alpha
		// of the effect's start color; newly emitted particles take that start color directly.
		particleColor.a = startColor.a;
		
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[this.selectionEffect.maxParticles];
		int particleCount = this.selectionEffect.GetParticles(particles);
		for(int i = 0; i < particleCount; i++) {
			particles[i].startColor = particleColor;
		}
		
		this.selectionEffect.SetParticles(particles, particleCount);
	}

	private void ColorTweenComplete() {
		this.colorTween = null;
		this.currentColor = this.newColor;
		this.currentSelectionColor = this.newSelectionColor;
	}
}
