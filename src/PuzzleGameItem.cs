/*
 * Drives one puzzle piece: at Start it builds a piece-shaped mesh from the profile's four side
 * kinds, maps its cell of the texture onto it, works out screen and image bounds, and puts the
 * piece in its solved cell, at its saved position or at a random spot. Mouse input drags the
 * piece; on release it snaps into its cell when close enough or is clamped inside the screen
 * bounds. State lives in the profile, whose state change event shows or hides the piece, while
 * PuzzleGame supplies grid sizes, screen conversion and stacking.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleGameItem : MonoBehaviour
{
	public GameObject shadow;
	public GameObject image;
	public GameObject frame;
	public SpriteRenderer[] frameParts;
	public Sprite[] frameSprites;

	[HideInInspector]
	public PuzzleItemProfile profile;

	[HideInInspector]
	public Vector3 placedPosition;

	private int _sortingOrder;
	private MeshRenderer imageRenderer;

	/// <summary>
	/// Pieces that are neither Shown nor dragged sit at z 0 and report order 0; otherwise z is -0.1
	/// * (value + 1), so order 3 gives z -0.4. The setter reads state, so the profile must already
	/// be set.
	/// </summary>
	public int sortingOrder
	{
		set
		{
			this._sortingOrder = value;
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, 
			                                           this.transform.localPosition.y,
			                                           (this.state != PuzzleItemState.Shown && !this.drag) ? 0 : -this.orderDelta * (value + 1)
			                                           );
		}
		get
		{
			return (this.state != PuzzleItemState.Shown && !this.drag) ? 0 : this._sortingOrder;
		}
	}

	/// <summary>
	/// Has no storage of its own; every read and write goes to the profile.
	/// </summary>
	public PuzzleItemState state
	{
		set
		{
			this.profile.state = value;
		}
		get
		{
			return this.profile.state;
		}
	}

	#region Unity

	void Start()
	{
		if (this.state != PuzzleItemState.Hidden)
		{
			this.profile.alreadyDisplayed = true;
		}

		// Vertex 0 is the centre, with UV (0.5, 0.5); every side's triangles fan from this index,
		// so it must be added before any side.
		this.vertices.Add(Vector3.zero);
		this.uv.Add(Vertice2UV(Vector3.zero));

		// Sides are added for indices 0 to 3, so profile.sideKinds needs at least four entries,
		// and the mesh is built only after all of them.
		for (int i = 0; i < 4; i++) this.SetSideKind((PuzzleItemSide)i, this.profile.sideKinds[i]);

		this.CreateMesh();

		// The base mesh spans -1 to 1, two units, so half a cell scales it to one cell; an image
		// width of 8 over 4 columns gives a scale of 1.
		float colWid = (PuzzleGame.instance.imageWidth / PuzzleGame.instance.cols) / 2f;
		float rowHei = (PuzzleGame.instance.imageHeight / PuzzleGame.instance.rows) / 2f;

		this.image.transform.localScale = new Vector3(colWid, rowHei);
		this.shadow.transform.localScale = new Vector3(colWid, rowHei);

		this.frame.transform.localScale = new Vector3(colWid, rowHei);

		int col = this.profile.col;
		int row = this.profile.row;

		this.imageRenderer = this.image.GetComponent<MeshRenderer>();
		// Each piece shows one 1/cols by 1/rows tile, offset by its column and row; with 4
		// columns, column 2 starts at 0.5.
		this.imageRenderer.material.mainTextureScale = new Vector2(1f / PuzzleGame.instance.cols, 1f / PuzzleGame.instance.rows);
		this.imageRenderer.material.mainTextureOffset = new Vector2((1f / PuzzleGame.instance.cols) * col, (1f / PuzzleGame.instance.rows) * row);

		BoxCollider2D collider = this.GetComponent<BoxCollider2D>();
		collider.size = new Vector2(PuzzleGame.instance.colWidth, PuzzleGame.instance.rowHeight);

		// The visible area is taken as 35.556 units wide with height from the aspect ratio, so
		// 16:9 gives a height of 20.
		float screenRatio = (float)Screen.width / Screen.height;

		float width = 35.556f;
		float height = width / screenRatio;

		float puzzleImageWidth = this.profile.puzzle.info.width / 100f;
		float puzzleImageHeight = this.profile.puzzle.info.height / 100f;

		float puzzleColWidth = puzzleImageWidth / this.profile.puzzle.info.cols;
		float puzzleRowHeight = puzzleImageHeight / this.profile.puzzle.info.rows;

		// Screen bounds are pulled in, and image bounds pushed out, by 0.7 of a cell on each side.
		float reduction = 1.4f;

		this.screenTopLeft =
			new Vector3(
				-width / 2 + (puzzleColWidth / 2) * reduction, 
				height / 2 - (puzzleRowHeight / 2) * reduction, 
				0
			            );

		this.screenBottomRight =
			new Vector3(
				width / 2 - (puzzleColWidth / 2) * reduction, 
				-height / 2 + (puzzleRowHeight / 2) * reduction, 
				0
			            );

		this.imageTopLeft = new Vector3((-puzzleImageWidth / 2) - puzzleColWidth / 2 * reduction, puzzleImageHeight / 2 + puzzleRowHeight / 2 * reduction, 0);
		this.imageBottomRight = new Vector3((puzzleImageWidth / 2) + puzzleColWidth / 2 * reduction, -puzzleImageHeight / 2 - puzzleRowHeight / 2 * reduction, 0);

		// Cell centre with the image centred on the origin: image width 8 and column width 2 put
		// column 0 at -3 and column 3 at 3.
		this.placedPosition = new Vector3(			
			- (PuzzleGame.instance.imageWidth - PuzzleGame.instance.colWidth) / 2f + col * PuzzleGame.instance.colWidth,
			- (PuzzleGame.instance.imageHeight - PuzzleGame.instance.rowHeight) / 2f + row * PuzzleGame.instance.rowHeight,
			0
			                              );

		if (this.state == PuzzleItemState.Placed)
		{
			this.transform.localPosition = this.placedPosition;
		}
		else
		{
			// A zero position counts as none saved, so the piece is scattered instead.
			if (this.profile.position == Vector3.zero)
			{
				this.Shuffle();
			}
			else
			{
				this.transform.localPosition = new Vector3(this.profile.position.x, this.profile.position.y, this.transform.localPosition.z);
			}
		}

		this.gameObject.SetActive(this.state != PuzzleItemState.Hidden);
		// OnDestroy removes this handler and clears profile, after which state can no longer be
		// read.
		this.profile.OnStateChange += OnProfileStateChange;

		this.UpdateImage();
	} 

	void OnDestroy()
	{
		this.profile.OnStateChange -= OnProfileStateChange;
		this.profile = null;
	}

	#endregion

	void OnProfileStateChange (PuzzleItemProfile puzzleItem)
	{
		bool active = this.gameObject.activeSelf;
		bool newActive = this.state != PuzzleItemState.Hidden;

		this.gameObject.SetActive(newActive);

		// Only a change from hidden to visible brings the piece to the front and refreshes its
		// look.
		if (!active && newActive)
		{
			PuzzleGame.instance.SetToFront(this);
			this.UpdateImage();
		}
	}

	public void Shuffle()
	{
		this.drag = false;
		float x = 0;
		float y = 0;

		// Random.Range with int arguments excludes the maximum, so this picks the strip right of
		// the image or the strip left of it, with y kept within the image's height.
		switch (UnityEngine.Random.Range(0, 2))
		{
			case 0:
				x = UnityEngine.Random.Range(this.imageBottomRight.x, this.screenBottomRight.x);
				y = UnityEngine.Random.Range(this.imageBottomRight.y, this.imageTopLeft.y);
				break;
			case 1:
				x = UnityEngine.Random.Range(this.screenTopLeft.x, this.imageTopLeft.x);
				y = UnityEngine.Random.Range(this.imageBottomRight.y, this.imageTopLeft.y);
				break;
		}

		this.profile.position = new Vector3(x, y, 0);

		this.transform.localPosition = new Vector3(this.profile.position.x, this.profile.position.y, this.transform.localPosition.z);

		// Shuffling a placed piece takes it back out of its cell.
		if (this.profile.state == PuzzleItemState.Placed)
		{
			this.profile.state = PuzzleItemState.Shown;
		}

		this.UpdateImage();
	}

	#region Input
	void OnMouseDown()
	{
		// Presses over UI elements start no drag.
		if (!TouchManager.IsPointerOverUIObject())
		{
			this.drag = true;
			this.downPos = PuzzleGame.instance.ScreenToWorldPoint(Input.mousePosition);
			PuzzleGame.instance.SetToFront(this);
			this.UpdateImage();
		}
	}

	void OnMouseUp()
	{
		if (!this.drag)
		{
			return;
		}

		this.drag = false;

		// Only x and y are compared, so stacking z never affects snapping.
		float dist = Vector3.Distance(new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 0), new Vector3(this.placedPosition.x, this.placedPosition.y, 0));

		if (dist <= this.autoPlaceDistance)
		{
			this.state = PuzzleItemState.Placed;
			this.transform.localPosition = new Vector3(this.placedPosition.x, this.placedPosition.y, 0);
			PuzzleGame.instance.SortItems();
			SoundManager.PlaySoundFX("train_wagon_take_1");
		}
		else
		{
			this.state = PuzzleItemState.Shown;
			// Dropped pieces are clamped to the inset screen bounds and their position saved;
			// placed pieces save none, since Start rebuilds them from placedPosition.
			float x = Mathf.Clamp(this.transform.localPosition.x, this.screenTopLeft.x, this.screenBottomRight.x);
			float y = Mathf.Clamp(this.transform.localPosition.y, this.screenBottomRight.y, this.screenTopLeft.y);
			this.transform.localPosition = new Vector3(x, y, this.transform.localPosition.z);
			this.profile.position = this.transform.localPosition;
		}

		this.UpdateImage();
	}

	void Update()
	{
		if (this.drag)
		{
			Vector3 d = PuzzleGame.instance.ScreenToWorldPoint(Input.mousePosition);

			// Moving by the cursor's change since the last frame keeps the grab offset constant.
			this.transform.localPosition += (d - this.downPos);

			this.downPos = d;
		}
	}
	#endregion

	private void UpdateImage()
	{
		// While dragged, the image and frame shift by shadowDelta away from the shadow left at the
		// origin, and _AddColor lightens the image; placed pieces show no frame.
		this.shadow.SetActive(this.drag);
		this.frame.SetActive(this.drag || this.state == PuzzleItemState.Shown);

		this.image.transform.localPosition = this.drag ? this.shadowDelta : Vector3.zero;
		this.frame.transform.localPosition = new Vector3(this.image.transform.localPosition.x, this.image.transform.localPosition.y, this.frame.transform.localPosition.z);

		this.imageRenderer.material.SetColor("_AddColor", this.drag ? new Color(0.1f, 0.1f, 0.1f) : Color.black);
	}

	private Vector3 shadowDelta = new Vector3(-0.07f, 0.07f, 0);
	private float orderDelta = 0.1f;
	/// <summary>
	/// Local-space distance from placedPosition within which a released piece snaps.
	/// </summary>
	private float autoPlaceDistance = 0.5f;

	private Vector3 downPos;
	private bool drag = false;
	private Vector3 screenTopLeft;
	private Vector3 screenBottomRight;
	private Vector3 imageTopLeft;
	private Vector3 imageBottomRight;

	private void SetSideKind(PuzzleItemSide side, PuzzleItemSideKind kind)
	{
		// frameParts is indexed by side and frameSprites by kind, so both arrays must cover every
		// enum value used.
		this.frameParts[(int)side].sprite = this.frameSprites[(int)kind];

		// Each side is built as the right edge at x = 1 and rotated about the centre: 90 degrees
		// for top, -90 for bottom, 180 for left.
		float degrees = 0;

		switch (side)
		{
			case PuzzleItemSide.Top:
				degrees = 90;
				break;
			case PuzzleItemSide.Right:
				degrees = 0;
				break;
			case PuzzleItemSide.Bottom:
				degrees = -90;
				break;
			case PuzzleItemSide.Left:
				degrees = 180;
				break;
		}

		switch (kind)
		{
			case PuzzleItemSideKind.Edge:
				this.AddEdgeSide(degrees);
				break;
			case PuzzleItemSideKind.Male:
				this.AddMaleSide(degrees);
				break;
			case PuzzleItemSideKind.Female:
				this.AddFemaleSide(degrees);
				break;
		}
	}

	/// <summary>
	/// Buffers filled across the four SetSideKind calls; each side adds its own corner vertices, so
	/// corners appear twice.
	/// </summary>
	private List<Vector3> vertices = new List<Vector3>();
	private List<Vector2> uv = new List<Vector2>();
	private List<int> triangles = new List<int>();

	private void CreateMesh()
	{
		// The image and shadow each get their own Mesh built from the same buffers.
		Mesh mesh = new Mesh();

		MeshFilter filter = this.image.GetComponent<MeshFilter>();
		filter.mesh = mesh;

		mesh.vertices = this.vertices.ToArray();
		mesh.triangles = this.triangles.ToArray();
		mesh.uv = this.uv.ToArray();
		mesh.RecalculateNormals();

		mesh = new Mesh();

		filter = this.shadow.GetComponent<MeshFilter>();
		filter.mesh = mesh;

		mesh.vertices = this.vertices.ToArray();
		mesh.triangles = this.triangles.ToArray();
		mesh.uv = this.uv.ToArray();
		mesh.RecalculateNormals();
	}

	private void AddEdgeSide(float degrees)
	{
		this.vertices.Add(Rotate(new Vector3(1, -1, 0), degrees));
		this.vertices.Add(Rotate(new Vector3(1, 1, 0), degrees));

		for (int i = 2; i > 0; i--) this.uv.Add(Vertice2UV(this.vertices[this.vertices.Count - i]));

		// Triangles fan from vertex 0 and wind clockwise as seen with y up, the same winding the
		// tab and recess builders keep.
		this.triangles.AddRange(new int[] { 0, this.vertices.Count - 1, this.vertices.Count - 2 });
	}

	private void AddMaleSide(float degrees)
	{
		// The outline runs from the bottom corner through a tab reaching out to x = 1.33, past the
		// cell edge, to the top corner; the last triangles fill the tab and the rest fan from
		// vertex 0.
		this.vertices.Add(Rotate(new Vector3(1, -1, 0), degrees));
		this.vertices.Add(Rotate(new Vector3(0.89f,	-0.24f, 0), degrees));
		this.vertices.Add(Rotate(new Vector3(1.33f, -0.29f, 0), degrees));
		this.vertices.Add(Rotate(new Vector3(1.33f, 0.29f, 0), degrees));
		this.vertices.Add(Rotate(new Vector3(0.89f,	0.24f, 0), degrees));
		this.vertices.Add(Rotate(new Vector3(1, 1, 0), degrees));

		for (int i = 6; i > 0; i--) this.uv.Add(Vertice2UV(this.vertices[this.vertices.Count - i]));

		this.triangles.AddRange(new int[] { 0, this.vertices.Count - 5, this.vertices.Count - 6 });
		this.triangles.AddRange(new int[] { 0, this.vertices.Count - 2, this.vertices.Count - 5 });
		this.triangles.AddRange(new int[] { this.vertices.Count - 5, this.vertices.Count - 2, this.vertices.Count - 4 });
		this.triangles.AddRange(new int[] { this.vertices.Count - 4, this.vertices.Count - 2, this.vertices.Count - 3 });
		this.triangles.AddRange(new int[] { 0, this.vertices.Count - 1, this.vertices.Count - 2 });
	}

	private void AddFemaleSide(float degrees)
	{
		// Same outline order, but the recess cuts in to x = 0.67 and no triangle covers it.
		this.vertices.Add(Rotate(new Vector3(1, -1, 0), degrees));
		this.vertices.Add(Rotate(new Vector3(1.11f, -0.24f, 0), degrees));
		this.vertices.Add(Rotate(new Vector3(0.67f, -0.29f, 0), degrees));
		this.vertices.Add(Rotate(new Vector3(0.67f, 0.29f, 0), degrees));
		this.vertices.Add(Rotate(new Vector3(1.11f, 0.24f, 0), degrees));
		this.vertices.Add(Rotate(new Vector3(1, 1, 0), degrees));

		for (int i = 6; i > 0; i--) this.uv.Add(Vertice2UV(this.vertices[this.vertices.Count - i]));

		this.triangles.AddRange(new int[] { this.vertices.Count - 6, this.vertices.Count - 4, this.vertices.Count - 5 });
		this.triangles.AddRange(new int[] { 0, this.vertices.Count - 4, this.vertices.Count - 6 });
		this.triangles.AddRange(new int[] { 0, this.vertices.Count - 3, this.vertices.Count - 4 });
		this.triangles.AddRange(new int[] { 0, this.vertices.Count - 1, this.vertices.Count - 3 });
		this.triangles.AddRange(new int[] { this.vertices.Count - 3, this.vertices.Count - 1, this.vertices.Count - 2 });
	}

	private Vector2 Rotate(Vector2 pt, float degrees)
	{
		// Rotates counterclockwise about the z axis; Vector3 arguments lose z on the way in, and
		// every caller passes z 0.
		return Quaternion.Euler(0, 0, degrees) * (Vector3)pt;
	}

	private Vector2 Vertice2UV(Vector3 vertice)
	{
		// Maps mesh coordinates -1..1 to UV 0..1; a male tab tip at 1.33 maps to 1.165, past the
		// piece's own tile once the texture scale and offset apply.
		return new Vector2((vertice.x + 1f) / 2f, (vertice.y + 1f) / 2f);
	}
}
