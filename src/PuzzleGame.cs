/*
 * Sets up and drives a jigsaw puzzle scene for Profile.currentPuzzle. Awake sizes the background
 * from the puzzle info and puts the puzzle image on the item template. It then makes one
 * PuzzleGameItem per profile item, reusing the template for the first and cloning it for the rest.
 * Each item has a sortingOrder, which SortItems renumbers to 0..n-1. Update watches the profile's
 * completion flag and the camera aspect. A tween on zoomFactor then moves the orthographic size
 * and background color between a zoomed-out and a zoomed-in view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class PuzzleGame : MonoBehaviour
{
	// variables -------------------------
	public static PuzzleGame instance;
	// external
	public Camera puzzleCamera;
	public GameObject background;
	public GameObject itemObject;
	// internal
	private float zoomInOrthographicSize = 5.4f; // for size = 600x600
	private float zoomOutOrthographicSize = 10f; // for size = 600x600
	[HideInInspector]
	public PuzzleProfile profile;
	[HideInInspector]
	public float imageWidth;
	[HideInInspector]
	public float imageHeight;
	[HideInInspector]
	public int cols;
	[HideInInspector]
	public int rows;
	[HideInInspector]
	public float colWidth;
	[HideInInspector]
	public float rowHeight;
	[HideInInspector]
	public List<PuzzleGameItem> items;
	private Color backColor;
	private float oldCameraRatio;
	private bool oldIsCompleted;
	private float zoomFactor;
	private Tweener zoomTween;

	#region MonoBehaviour ===================================================

	private void Awake()
	{
		instance = this;
		this.profile = Profile.currentPuzzle;
		this.backColor = this.puzzleCamera.backgroundColor;
		this.oldCameraRatio = (float)this.puzzleCamera.pixelWidth / (float)this.puzzleCamera.pixelHeight;
		this.oldIsCompleted = this.profile.isCompleted;
		// Starts at the end state that matches the stored completion, and ZoomTweenUpdate applies
		// it at once. A completed puzzle therefore opens zoomed in without a tween.
		this.zoomFactor = this.profile.isCompleted ? 1f : 0f;
		this.ZoomTweenUpdate();
// -- create background
		this.imageWidth = (float)this.profile.info.width / 100f;
		this.imageHeight = (float)this.profile.info.height / 100f;
		this.cols = this.profile.info.cols;
		this.rows = this.profile.info.rows;
		this.colWidth = this.imageWidth / this.cols;
		this.rowHeight = this.imageHeight / this.rows;
		this.background.transform.localScale = new Vector3(this.imageWidth, this.imageHeight, 1);
// -- create items
		PuzzleGameItem itemOriginal = this.itemObject.GetComponent<PuzzleGameItem>();
		MeshRenderer itemRenderer = itemOriginal.image.GetComponent<MeshRenderer>();
		// The texture is set on the template before any clones are made from it.
		itemRenderer.material.mainTexture = Resources.Load<Texture>("Game/Puzzle/" + this.profile.info.imageName);
		this.items = new List<PuzzleGameItem>();
		for (int i = 0; i < this.profile.items.Length; i++)
		{
			PuzzleGameItem item;
			if (i == 0)
			{
				item = this.itemObject.GetComponent<PuzzleGameItem>();
			}
			else
			{
				GameObject go = Object.Instantiate(this.itemObject);
				go.transform.SetParent(this.itemObject.transform.parent, false);
				go.name = "Item" + i;
				item = go.GetComponent<PuzzleGameItem>();
			}
			item.profile = this.profile.items[i];
			item.sortingOrder = i;
			this.items.Add(item);
		}
	}

	private void Start()
	{
		this.SortItems();
	}

	private void OnDestroy()
	{
		this.profile = null;
	}

	#endregion

	public Vector3 ScreenToWorldPoint(Vector3 pos)
	{
		return puzzleCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
	}

	public void SetToFront(PuzzleGameItem item)
	{
		// An order of rows*cols sorts after every item whose order is lower. For example, with
		// orders 0,1,2 on a 2x2 grid, raising item 0 to 4 sorts as 1,2,4, and SortItems renumbers
		// it to 2.
		item.sortingOrder = this.rows * this.cols;
		SortItems();
	}

	public void SortItems()
	{
		// OrderBy is stable, so items with equal orders keep their list order before they are
		// renumbered from 0.
		List<PuzzleGameItem> sortedByZ = this.items.OrderBy(c => c.sortingOrder).ToList();
		for (int i = 0; i < sortedByZ.Count; i++)
		{
			sortedByZ[i].sortingOrder = i;
		}
	}

	public void Shuffle()
	{
		foreach (PuzzleGameItem item in this.items)
		{
			item.Shuffle();
		}
		SortItems();
	}

	private void Update()
	{
		if (this.oldIsCompleted != this.profile.isCompleted)
		{
			if (this.profile.isCompleted)
				this.ZoomIn();
			else
				this.ZoomOut();
			this.oldIsCompleted = this.profile.isCompleted;
		}
		float ratio = (float)puzzleCamera.pixelWidth / (float)puzzleCamera.pixelHeight;
		if (this.oldCameraRatio != ratio)
		{
			oldCameraRatio = ratio;
			ZoomTweenUpdate();
		}
	}

	#region Base ============================================================

	private void DeleteZoomTween()
	{
		if (zoomTween != null)
		{
			zoomTween.Kill();
			zoomTween = null;
		}
	}

	private void ZoomIn()
	{
		// Any running zoom is killed first so two tweens never write zoomFactor at once.
		// SetUpdate(true) makes the tween ignore Time.timeScale.
		DeleteZoomTween();
		zoomTween = DOTween.To(()=> zoomFactor, x=> zoomFactor = x, 1, 1).SetEase(Ease.InOutCubic)
			.SetUpdate(true).OnUpdate(ZoomTweenUpdate).OnComplete(ZoomTweenComplete);
	}

	private void ZoomOut()
	{
		DeleteZoomTween();
		zoomTween = DOTween.To(()=> zoomFactor, x=> zoomFactor = x, 0, 0.5f).SetEase(Ease.OutCubic).SetUpdate(true)
			.OnUpdate(ZoomTweenUpdate).OnComplete(ZoomTweenComplete);
	}

	private void ZoomTweenUpdate()
	{
		// zoomFactor 0 gives size 10 and zoomFactor 1 gives 5.4. The size is then scaled by 16:9
		// over the current aspect, which keeps the visible width equal to that at 16:9. For
		// example, a 4:3 screen fully zoomed out gets 10 * 1.778 / 1.333 ≈ 13.3.
		float factor = zoomInOrthographicSize + (zoomOutOrthographicSize - zoomInOrthographicSize) * (1 - zoomFactor);
		var curRatio = 16f / 9f / ((float)this.puzzleCamera.pixelWidth / (float)this.puzzleCamera.pixelHeight);
		puzzleCamera.orthographicSize = factor * curRatio;
		this.puzzleCamera.backgroundColor = Color.Lerp(this.backColor, Color.black, this.zoomFactor);
	}

	private void ZoomTweenComplete()
	{
		DeleteZoomTween();
	}

	#endregion
}
