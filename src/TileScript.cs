/*
 * Controls how one puzzle tile looks and responds to clicks. Init must run first: it stores the
 * tile's type, row, column and layer, sets the body and face sprites, works out how strongly the
 * tile darkens per layer, and wires up clicks. After that, properties set selection highlights,
 * faded hidden tiles, sort order, shadow strength and darkening by depth. The two static comparers
 * order tiles by layer and position, or by type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TileScript : MonoBehaviour
{
	/// <summary>
	/// t is the tile type and indexes currentTiles; r and c are the row and column; l is the layer,
	/// and 0 is the lowest.
	/// </summary>
	public int t, r, c, l;
	private MajongGame game;

	private const float selectionActiveAlpha = 1f;

	public SpriteRenderer selectionImage;
	public SpriteRenderer fadeImage;
	[HideInInspector]
	public WorldButton tileButton;
	[HideInInspector]
	public SpriteRenderer typeImage;
	public SpriteRenderer bodyImage;
	public SpriteRenderer shadowImage;

	private LTDescr hideAnim;
	private LTDescr darkenAnim;

	private float darkenFactor;

	private Color tempColor = Color.clear;
	private Color tempSColor;
	private Color shadowTempColor = Color.black;

	private bool _selected;
	public bool selected
	{
		get { return _selected; }
		set
		{
			if (_selected != value)
			{
				_selected = value;

				// Fades the highlight from 0 to full alpha on select, or back down on deselect,
				// over 0.1 seconds.
				LeanTween.value(selectionImage.gameObject, (f) =>
				{
					tempSColor = selectionImage.color;
					tempSColor.a = f;
					selectionImage.color = tempSColor;

				}, value ? 0 : selectionActiveAlpha, value ? selectionActiveAlpha : 0, 0.1f);
			}

			if (!_selected && _hidden)
				hidden = true;
		}
	}

	private bool _hidden;
	public bool hidden
	{
		get { return _hidden; }
		set
		{
			if (_hidden != value)
			{
				// Any running hide tween is cancelled first, so an old tween cannot overwrite the
				// new target alpha.
				if (hideAnim != null)
					hideAnim.cancel();

				// The alpha jumps to the tween's start value at once, then eases to 0.4 when
				// hiding or to 1 when showing, over 0.3 seconds.
				tileAlpha = value ? 1f : 0.4f;
				hideAnim = LeanTween.value(gameObject, (f) =>
				{
					tileAlpha = f;

				}, value ? 1f : 0.4f, value ? 0.4f : 1f, 0.3f)
									.setEase(LeanTweenType.easeOutExpo)
									.setOnComplete(delegate ()
									{
										hideAnim = null;
									});
			}

			_hidden = value;
		}
	}

	private int _sortOrder;
	public int sortOrder
	{
		get { return _sortOrder; }
		set
		{
			// Each tile takes four sorting slots: body at n, face at n+1, highlight at n+2, and
			// fade and shadow at n+3. Tiles whose values differ by less than 4 will have their
			// layers mixed together.
			_sortOrder = value;
			bodyImage.sortingOrder = _sortOrder;
			typeImage.sortingOrder = _sortOrder + 1;
			selectionImage.sortingOrder = _sortOrder + 2;
			fadeImage.sortingOrder = _sortOrder + 3;
			shadowImage.sortingOrder = _sortOrder + 3;
		}
	}

	private float _shadowAlpha;
	public float shadowAlpha
	{
		get { return _shadowAlpha; }
		set
		{
			_shadowAlpha = Mathf.Clamp01(value);

			shadowTempColor.a = _shadowAlpha;
			shadowImage.color = shadowTempColor;
		}
	}

	private float _tileAlpha;
	public float tileAlpha
	{
		get { return _tileAlpha; }
		set
		{
			_tileAlpha = Mathf.Clamp01(value);

			tempColor = typeImage.color;
			tempColor.a = _tileAlpha;
			typeImage.color = tempColor;

			tempColor = bodyImage.color;
			tempColor.a = _tileAlpha;
			bodyImage.color = tempColor;

			tempColor = selectionImage.color;
			// The highlight's alpha follows the tile's alpha only while the tile is selected;
			// otherwise it stays at 0.
			tempColor.a = _tileAlpha * (_selected ? selectionActiveAlpha : 0);
			selectionImage.color = tempColor;
		}
	}

	private float _darken;
	public void SetDarken(int topL, float tweenTime = 0)
	{
		// Tiles further below the top layer get darker. For example, with topL 4 the factor is
		// 0.5/5 = 0.1, which is clamped to 0.08, so a tile on layer 1 gets 0.08 × 3 = 0.24.
		_darken = darkenFactor * (topL - l);

		if (tweenTime != 0)
			StartCoroutine(DarkenAnimation(tweenTime));
		else
		{
			Color shade = Color.black;
			shade.a = _darken;
			fadeImage.color = shade;
		}
	}

	private IEnumerator DarkenAnimation(float tweenTime)
	{
		// Waits until the end of the frame, then replaces any darken tween that is still running.
		// The new tween starts from the current alpha and ignores time scale, so it still plays
		// while the game is paused.
		yield return new WaitForEndOfFrame();
		if (darkenAnim != null)
			darkenAnim.cancel();

		Color tc;
		darkenAnim = LeanTween.value(fadeImage.gameObject, (f) =>
		{
			tc = fadeImage.color;
			tc.a = f;
			fadeImage.color = tc;

		}, fadeImage.color.a, _darken, tweenTime)
							.setIgnoreTimeScale(true)
							.setOnComplete(delegate ()
							{
								darkenAnim = null;
							});
	}

	private void Awake()
	{

	}

	public void Init(int t, int r, int c, int l)
	{
		this.t = t;
		this.r = r;
		this.c = c;
		this.l = l;

		game = (MajongGame)Game.instance;

		bodyImage = GetComponent<SpriteRenderer>();
		// selectedDice counts from 1, so 1 is subtracted to index the back sprite array.
		bodyImage.sprite = game.tileSpritesBack[BaseProfile.instance.selectedDice - 1];
		bodyImage.color = Color.white;
		// The face sprite is taken from the third child, so the prefab's child order must keep it
		// at index 2.
		typeImage = transform.GetChild(2).GetComponent<SpriteRenderer>();
		typeImage.sprite = game.currentTiles[t];

		// The per-layer darken step is 0.5 divided by the number of layers, and always stays
		// between 0.002 and 0.08.
		darkenFactor = Mathf.Clamp(0.5f / (game.topL + 1), 0.002f, 0.08f);

		selected = false;
		tileButton = GetComponent<WorldButton>();
		tileButton.disabledAlpha = 1f;
		tileButton.onClick.AddListener(delegate (GameObject go)
		{
			// Clicks are ignored while the pinch-zoom controller is scrolling, so dragging the
			// board does not pick a tile.
			if (!game.pinchZoomController.isScrolling)
				game.OnClickTile(this);
		});
	}

	/// <summary>
	/// Sorts lower layers first. Within a layer, a larger r+c comes first: a tile at (2,3) sums to
	/// 5 and is placed before one at (1,1), which sums to 2.
	/// </summary>
	public static int TileLayerComparer(TileScript a, TileScript b)
	{
		if (a.l < b.l) //* Lower Layers First
			return -1;
		if (a.l > b.l)
			return 1;

		if (a.c + a.r < b.c + b.r) //* Top-Right First
			return 1;
		if (a.c + a.r > b.c + b.r)
			return -1;

		return 0;
	}

	/// <summary>
	/// Sorts tiles by type in ascending order; tiles of the same type compare equal.
	/// </summary>
	public static int TileTypeComparer(TileScript a, TileScript b)
	{
		if (a.t > b.t)
			return 1;
		if (a.t < b.t)
			return -1;
		return 0;
	}
}
