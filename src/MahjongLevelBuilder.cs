/*
 * Runs an in-scene editor for Mahjong layouts. Cells on a half-tile grid, one stacked layer per
 * height, are painted with the mouse into a list of tile positions. Each change re-checks which
 * tiles are free to pick. Saving merges the tiles into rectangular blocks and splices a level
 * element into the levels XML text. Loading expands stored blocks back into tiles on a rebuilt
 * board. The board dictionary and the tiles list share the same TilePosition objects, so lookups
 * by value and by reference both reach the painted tile.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System.IO;

/*
 * Editor Level Builder class
 */
public class MahjongLevelBuilder : MonoBehaviour
{
	/// <summary>
	/// A grid coordinate with column x, row y and layer h. A tile covers the 2x2 cells starting at
	/// that coordinate.
	/// </summary>
	private class TilePosition
	{
		public int x, y, h;

        public TilePosition()
		{
			x = y = h = 0;
		}

		public TilePosition(int x, int y, int h)
		{
			this.x = x;
			this.y = y;
			this.h = h;
		}

		public override string ToString()
		{
			return "[" + x + " " + y + " " + h + "]";
		}

		public string ToXMLBlock()
		{
			return "<block x=\"" + x + "\" \t" +
				"y=\"" + y + "\" \t" +
				"level=\"" + h + "\" \t" +
				"rows=\"1\" \t" +
				"cols=\"1\" />";
		}

		/// <summary>
		/// Compares by coordinates, so List.Contains, List.Remove and Dictionary.ContainsValue
		/// match a position with the same x, y and h even when it is a different object.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (base.Equals(obj)) {
				return true;
			}

			TilePosition p = (TilePosition)obj;

			return this.x == p.x && this.y == p.y && this.h == p.h;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	private LevelsInfo levelsInfo;

	// level parameters
	[Header("Init parameters")]
	public int max_x = 10;
	public int max_y = 10;
	public int max_h = 3;

	// UI
	[Header("UI")]
	public Button resetButton;
	public InputField xMaxInput;
	public InputField yMaxInput;
	public InputField hMaxInput;

	public Slider drawLevelSlider;
	public Text drawLevelText;
	public Text tilesCountText;
	public Text avaliableText;
	public InputField levelIndexInput;
	public Text totalLevelsText;
	public Button loadButton;
	public Button saveButton;

    [Space]
    public TextPopup textPopup;
    public DialogPopup dialogPopup;

    [Space]
	public RectTransform content;
	public GameObject cellPrefab;

	private static readonly Vector2 sz = new Vector2(40, 60);
	/// <summary>
	/// One cell's size in UI units. A tile spans two cells, so neighbouring tiles sit two cells
	/// apart.
	/// </summary>
	private static readonly Vector2 ds = new Vector2(20, 30);
	/// <summary>
	/// Per-layer offset, so each height is drawn 3 units right of and 3 above the layer beneath it.
	/// </summary>
	private static readonly Vector2 dl = new Vector2(3, 3);

	/// <summary>
	/// Maps every cell object to its fixed position. It is filled once per InitBoard with max_x *
	/// max_y * (max_h + 1) entries.
	/// </summary>
	private Dictionary<GameObject, TilePosition> board;
	/// <summary>
	/// Placed tiles. Entries are the same objects held as values in board.
	/// </summary>
	private List<TilePosition> tiles;
	private List<RectTransform> layers;
	/// <summary>
	/// Number of tiles that CanSelect accepts, recomputed by CheckBoard. Saving needs at least 2.
	/// </summary>
	private int avaliableCount;

	/// <summary>
	/// Wires the UI handlers, shows the default sizes in the inputs, then loads level data before
	/// building the first board.
	/// </summary>
	private void Awake()
	{
		tiles = new List<TilePosition>();
		board = new Dictionary<GameObject, TilePosition>();
		layers = new List<RectTransform>();

		// Reset takes the new size from the three inputs, which must hold integers, and rebuilds
		// an empty board.
		resetButton.onClick.AddListener(delegate() {
			max_x = int.Parse(xMaxInput.text);
			max_y = int.Parse(yMaxInput.text);
			max_h = int.Parse(hMaxInput.text);
			InitBoard();
			drawLevelSlider.value = 0;
		});

		drawLevelSlider.onValueChanged.AddListener(delegate(float v) {
			SetVisibleLayer((int)v);
		});

		saveButton.onClick.AddListener(delegate() {
			// Saving needs a tile count divisible by 4 and at least two free tiles.
			if (tiles.Count % 4 != 0) {
                textPopup.text = "Invalid tiles count!";
                textPopup.panel.OpenPanel();
                return;
			}
			else if (avaliableCount < 2) {
                textPopup.text = "Avaliable tiles count is too low!";
                textPopup.panel.OpenPanel();
                return;
			}
			else {
                int lIndex;
                if (!int.TryParse(levelIndexInput.text, out lIndex)) {
                    textPopup.text = "Invalid level number!";
                    textPopup.panel.OpenPanel();
                    return;
                }
                var isExisted = false;
				foreach (LevelInfo l in levelsInfo.levels) {
					if (l.id == lIndex) {
						isExisted = true;
						break;
					}
				}
                if (isExisted) {
                    // Clearing first keeps a submit handler from an earlier prompt, which holds an
                    // older index, from also saving.
                    dialogPopup.onDialogSubmit.RemoveAllListeners();
                    dialogPopup.onDialogSubmit.AddListener(delegate (bool ok)
                    {
                        if (ok)
                        {
                            // The write waits until the dialog panel has closed. The close handler
                            // removes itself, so the save runs once per confirmation.
                            dialogPopup.panel.onPanelClosed.AddListener(delegate()
                            {
                                dialogPopup.panel.onPanelClosed.RemoveAllListeners();
                                SaveLevelToXml(lIndex);
                            });
                        }
                    });

                    dialogPopup.text = "Level #" + lIndex + " already exists. Override?";
                    dialogPopup.panel.OpenPanel();
                }
                else
                    SaveLevelToXml(lIndex);
			}
		});

		loadButton.onClick.AddListener(delegate() {
			int index;
			// Text that is not a number is treated the same as an unknown id.
			LevelInfo info = int.TryParse(levelIndexInput.text, out index) ? levelsInfo.levels.Find(i => i.id == index) : null;
			if (info == null) {
                textPopup.text = "Level #" + levelIndexInput.text + " not found!";
                textPopup.panel.OpenPanel();
                return;
			}
			LoadLevelFromXml(info);
		});

		xMaxInput.text = max_x.ToString();
		yMaxInput.text = max_y.ToString();
		hMaxInput.text = max_h.ToString();

		ReparseXML();
		InitBoard();
	}

	/// <summary>
	/// Rebuilds levelsInfo and shows the level count minus one as the upper bound.
	/// </summary>
	private void ReparseXML()
	{
		levelsInfo = new LevelsInfo("levels");
		totalLevelsText.text = "/ " + (levelsInfo.levels.Count - 1);
	}

	/// <summary>
	/// Destroys all cells and layers, then creates max_h + 1 layers of max_x by max_y cells. Every
	/// tile previously placed is dropped.
	/// </summary>
	private void InitBoard()
	{
		// clear
		for (int c = content.transform.childCount - 1; c >= 0; c--) {
			Destroy(content.transform.GetChild(c).gameObject);
		}
		layers.Clear();
		board.Clear();
		tiles.Clear();

		// init
		content.sizeDelta = new Vector2(ds.x * (max_x + 3), ds.y * (max_y + 3));

		Vector2 layer_sz = new Vector2(ds.x * (max_x + 1), ds.y * (max_y + 1));
		for (int h = 0; h < max_h + 1; h++) {
			var layer = new GameObject("Layer " + h).AddComponent<RectTransform>();
			layer.transform.SetParent(content, false);
			layer.sizeDelta = layer_sz;
			layer.anchoredPosition = Vector2.zero;
            layer.gameObject.AddComponent<Image>().color = new Color(0, 0, 0, 0.2f);
			layers.Add(layer);

			// Cells stay in place while a layer moves by dl, so the cell (x, y) on layer h and the
			// one on layer h+1 line up with a small offset.
			for (int x = 0; x < max_x; x++) {
				for (int y = 0; y < max_y; y++) {
					TilePosition pos = new TilePosition(x, y, h);

					GameObject cell = Instantiate<GameObject>(cellPrefab);
                    cell.transform.SetParent(layer.transform, false);
                    cell.GetComponent<RectTransform>().sizeDelta = ds;
					cell.GetComponent<RectTransform>().anchoredPosition = TileCoordinates(pos);

					EventTrigger.Entry enterEntry = new EventTrigger.Entry();
					enterEntry.eventID = EventTriggerType.PointerEnter;
					// Pointer-enter and pointer-down both call OnDrawTile. Dragging with a button
					// held paints over each cell the pointer crosses, and hovering alone does
					// nothing because OnDrawTile checks the buttons.
					enterEntry.callback.AddListener((d) => {
						OnDrawTile(cell);
					});
					// The cell prefab must carry an EventTrigger.
					cell.GetComponent<EventTrigger>().triggers.Add(enterEntry);
					EventTrigger.Entry downEntry = new EventTrigger.Entry();
					downEntry.eventID = EventTriggerType.PointerDown;
					downEntry.callback.AddListener((d) => {
						OnDrawTile(cell);
					});
					cell.GetComponent<EventTrigger>().triggers.Add(downEntry);

					board.Add(cell, pos);
				}
			}
		}

		tilesCountText.text = "0";
		avaliableText.text = "0";

		drawLevelSlider.maxValue = max_h;
		drawLevelSlider.value = 0;

		SetVisibleLayer(0);
	}

	/// <summary>
	/// Shows layer 0 up to the given layer and hides the higher ones, so painting reaches the
	/// topmost visible layer.
	/// </summary>
	public void SetVisibleLayer(int layer)
	{
		drawLevelText.text = layer + "/" + max_h;

		for (int i = 0 ; i < layers.Count; i++) {
			layers[i].gameObject.SetActive(i <= layer);
		}
	}

	/// <summary>
	/// The left button places a tile if CanPlace allows it. The right button removes a tile at that
	/// cell if there is one. With neither button held the call returns without change.
	/// </summary>
	public void OnDrawTile(GameObject cell)
	{
		bool isDrawing;
		if (Input.GetMouseButton(0)) {
			// put
			isDrawing = true;
		}
		else if (Input.GetMouseButton(1)) {
			// erase
			isDrawing = false;
		}
		else {
			return;
		}

		TilePosition pos = FindTilePosition(cell);
		if (isDrawing) {
			if (!CanPlace(pos)) {
				return;
			}
			tiles.Add(pos);

			SetTile(cell);
		}
		else {
			// Contains compares by value, so the stored tile is found through the cell's board
			// position.
			if (!tiles.Contains(pos)) {
				return;
			}
			tiles.Remove(pos);

			ClearTile(cell);
		}
	}

	/// <summary>
	/// Adds by position and shows the matching cell. The load path uses this overload.
	/// </summary>
	private void SetTile(TilePosition pos)
	{
		tiles.Add(pos);

		SetTile(FindCell(pos));
	}

	private void SetTile(GameObject cell)
	{
		tilesCountText.text = tiles.Count.ToString();

		// Child 0 of a cell is the tile image that is switched on or off.
		cell.transform.GetChild(0).gameObject.SetActive(true);

		CheckBoard();
	}

	private void ClearTile(TilePosition pos)
	{
		tiles.Remove(pos);

		ClearTile(FindCell(pos));
	}

	private void ClearTile(GameObject cell)
	{
		tilesCountText.text = tiles.Count.ToString();

		cell.transform.GetChild(0).gameObject.SetActive(false);

		CheckBoard();
	}

	/// <summary>
	/// Linear search over all cells. Returns null for coordinates outside the board.
	/// </summary>
	private TilePosition FindTilePosition(int x, int y, int h)
	{
		foreach (KeyValuePair<GameObject, TilePosition> p in board) {
			if (p.Value.x == x && p.Value.y == y && p.Value.h == h) {
				return p.Value;
			}
		}
		return null;
	}

	private TilePosition FindTilePosition(GameObject cell)
	{
		TilePosition p;
		if (!board.TryGetValue(cell, out p)) {
			return null;
		}
		return p;
	}

	/// <summary>
	/// Finds the cell by value equality with a linear scan. Returns null when no cell matches.
	/// </summary>
	private GameObject FindCell(TilePosition pos)
	{
		if (!board.ContainsValue(pos)) {
			return null;
		}
		foreach (KeyValuePair<GameObject, TilePosition> p in board) {
			if (pos.Equals(p.Value)) {
				return p.Key;
			}
		}
		return null;
	}

	/// <summary>
	/// Rebuilds the count colours and the free-tile total from scratch after every change. Free
	/// tiles turn green and others white. The count turns red when it is not a multiple of 4.
	/// </summary>
	private void CheckBoard()
	{
		tilesCountText.color = (tiles.Count % 4 == 0) ? Color.black : Color.red;

		avaliableCount = 0;
		for (int i = 0; i < tiles.Count; i++) {
			TilePosition t = tiles[i];
			bool isAvaliable = CanSelect(t);
			if (isAvaliable) {
				avaliableCount++;
			}
			var image = FindCell(t).transform.GetChild(0).GetComponent<Image>();
            image.color = (isAvaliable) ? Color.green : Color.white;
        }
		avaliableText.text = avaliableCount.ToString();
	}

	/// <summary>
	/// A tile must fit inside the grid, so x &lt; max_x - 1 and y &lt; max_y - 1. No tile on the
	/// same layer may lie within one cell in x and y, which would overlap the 2x2 footprint. Above
	/// layer 0, at least one tile on the layer below must overlap it. For example, (3, 3, 1) needs
	/// some tile at x 2 to 4 and y 2 to 4 on layer 0.
	/// </summary>
	private bool CanPlace(TilePosition position)
	{
        // check if placable
        if (position.x >= max_x - 1 || position.y >= max_y - 1) {
			return false;
		}

		// check if same level tiles is not exists
		if (tiles.Find(t => (
					(t.x == position.x && t.y == position.y && t.h == position.h) ||
					(t.x == position.x - 1 && t.y == position.y && t.h == position.h) ||
					(t.x == position.x && t.y == position.y - 1 && t.h == position.h) ||
					(t.x == position.x - 1 && t.y == position.y - 1 && t.h == position.h) ||

					(t.x == position.x + 1 && t.y == position.y && t.h == position.h) ||
					(t.x == position.x && t.y == position.y + 1 && t.h == position.h) ||
					(t.x == position.x + 1 && t.y == position.y + 1 && t.h == position.h) ||

					(t.x == position.x + 1 && t.y == position.y - 1 && t.h == position.h) ||
					(t.x == position.x - 1 && t.y == position.y + 1 && t.h == position.h))) != null) {
			return false;
		}

        // check if below level tile exists
        if (position.h > 0 && tiles.Find(t =>
                       (t.x == position.x && t.y == position.y && t.h == position.h - 1) ||
                       (t.x == position.x - 1 && t.y == position.y && t.h == position.h - 1) ||
                       (t.x == position.x && t.y == position.y - 1 && t.h == position.h - 1) ||
                       (t.x == position.x - 1 && t.y == position.y - 1 && t.h == position.h - 1) ||

                       (t.x == position.x + 1 && t.y == position.y && t.h == position.h - 1) ||
                       (t.x == position.x && t.y == position.y + 1 && t.h == position.h - 1) ||
                       (t.x == position.x + 1 && t.y == position.y + 1 && t.h == position.h - 1) ||

                       (t.x == position.x + 1 && t.y == position.y - 1 && t.h == position.h - 1) ||
                       (t.x == position.x - 1 && t.y == position.y + 1 && t.h == position.h - 1)) == null) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// A tile is free when no tile on the layer above overlaps it and one horizontal side is open.
	/// </summary>
	private bool CanSelect(TilePosition pos)
	{
		// check if upper level tiles is not exists
		if (tiles.Find(t => (
					(t.x == pos.x && t.y == pos.y && t.h == pos.h+1) ||
					(t.x == pos.x - 1 && t.y == pos.y && t.h == pos.h+1) ||
					(t.x == pos.x && t.y == pos.y - 1 && t.h == pos.h+1) ||
					(t.x == pos.x - 1 && t.y == pos.y - 1 && t.h == pos.h+1) ||

					(t.x == pos.x + 1 && t.y == pos.y && t.h == pos.h+1) ||
					(t.x == pos.x && t.y == pos.y + 1 && t.h == pos.h+1) ||
					(t.x == pos.x + 1 && t.y == pos.y + 1 && t.h == pos.h+1) ||

					(t.x == pos.x + 1 && t.y == pos.y - 1 && t.h == pos.h+1) ||
					(t.x == pos.x - 1 && t.y == pos.y + 1 && t.h == pos.h+1))) != null) {
			return false;
		}

		// Tiles in column 0 count as open without a side check.
		if (pos.x == 0) {
			return true;
		}

		// A side is open when no tile on the same layer sits two columns over at row y-1, y or
		// y+1. A tile at (4, 4, 0) with neighbours at (2, 5, 0) and (6, 3, 0) has both sides
		// blocked and is not free.
		bool leftTopFree = tiles.Find(t => (t.x == pos.x - 2 && t.y == pos.y + 1 && t.h == pos.h)) == null;
		bool leftCenterFree = tiles.Find(t => (t.x == pos.x - 2 && t.y == pos.y && t.h == pos.h)) == null;
		bool leftBottomFree = tiles.Find(t => (t.x == pos.x - 2 && t.y == pos.y - 1 && t.h == pos.h)) == null;
		bool rightTopFree = tiles.Find(t => (t.x == pos.x + 2 && t.y == pos.y + 1 && t.h == pos.h)) == null;
		bool rightCenterFree = tiles.Find(t => (t.x == pos.x + 2 && t.y == pos.y && t.h == pos.h)) == null;
		bool rightBottomFree = tiles.Find(t => (t.x == pos.x + 2 && t.y == pos.y - 1 && t.h == pos.h)) == null;

		return (leftTopFree && leftCenterFree && leftBottomFree) || (rightTopFree && rightCenterFree && rightBottomFree);
	}

	/// <summary>
	/// A cell's UI position: its grid offset plus the layer shift. For example, (2, 1, 1) maps to
	/// (43, 33).
	/// </summary>
	private Vector2 TileCoordinates(TilePosition t)
	{
		return new Vector3(ds.x * t.x + dl.x * t.h, ds.y * t.y + dl.y * t.h);
	}

	/// <summary>
	/// Edits the XML file as plain text. An existing level with the same id is cut out and the new
	/// element goes in its place. Otherwise the element is appended after the last level.
	/// </summary>
	private void SaveLevelToXml(int index)
	{
        // generate xml strings
        string filepath = "Assets/Resources/levels.xml";
        if (!File.Exists(filepath)) {
            textPopup.text = "Levels not found!\nCheck levels.xml!";
            textPopup.panel.OpenPanel();
            return;
        }
        string xml = File.ReadAllText(filepath);

        int indexLevels = xml.IndexOf("<levels name=\"levels\">");
        // Matches the opening tag by its id attribute followed by type, searching from the levels
        // element onward.
        int indexLevel = xml.IndexOf("<level id=\"" + index + "\" type", indexLevels);
        string input = string.Empty;
		if (indexLevel >= 0) {
            int indexLast = xml.IndexOf("</level>", indexLevel);
			// The 8 added characters are the length of "</level>", so the closing tag is removed
			// too.
			xml = xml.Remove(indexLevel, indexLast - indexLevel + 8);
		}
		else {
			// Adds a newline and indent, which the in-place replacement does not need because the
			// old element's surrounding whitespace remains.
			indexLevel = xml.LastIndexOf("</level>");
			// With no level yet the first one goes right after the opening <levels> tag.
			indexLevel = indexLevel >= 0 ? indexLevel + 8 : xml.IndexOf(">", indexLevels) + 1;
			input += "\n\t\t";
		}

		input += "<level id=\"" + index + "\" type=\"items\" count=\"" + tiles.Count +
			"\" width=\"" + max_x + "\" height=\"" + max_y + "\" topLevel=\"" + max_h + "\">\n";
		input += "\t\t\t<items>\n";
		input += GetOptimizedBlocksData();
		input += "\t\t\t</items>\n";
		input += "\t\t" + "</level>\t";

		// After the XML is written, the level list is re-read after a short delay.
		xml = xml.Insert(indexLevel, input);
        File.WriteAllText(filepath, xml);

        Invoke("ReparseXML", 0.1f);

        textPopup.text = "Level #" + index + " saved!\n" + filepath;
        textPopup.panel.OpenPanel();
    }

    /// <summary>
    /// Greedy merge of tiles into rectangles stepped by two cells. The scan runs through layer,
    /// then x, then y. Each tile still unused grows right while tiles follow in its row. The block
    /// then grows down one tile row at a time while every column of that row is present. Tiles used
    /// are removed from the working copy, so each tile appears in exactly one block.
    /// </summary>
    private string GetOptimizedBlocksData()
	{
		// Removing from the copy leaves tiles untouched.
		List<TilePosition> clone = new List<TilePosition>();
		clone.AddRange(tiles);
		
		string blocksData = string.Empty;
		int bcount = 0;
		for (int h = 0; h <= max_h; h++) {
			for (int x = 0; x < max_x-1; x++) {
				for (int y = 0; y < max_y-1; y++) {
					TilePosition startPos = clone.Find(t => t.x == x && t.y == y && t.h == h);
					if (startPos != null) {
						// calculate width
						int block_width = 1;
						// For example, tiles at (0,0), (2,0), (0,2) and (2,2) on one layer: the
						// width grows to 2 when (2,0) is taken.
						for (int xx = x+2; xx < max_x-1; xx += 2) {
							TilePosition t = clone.Find((_t) => _t.x == xx && _t.y == y && _t.h == h);
							if (t != null) {
								block_width++;
								clone.Remove(t);
							}
							else {
								break;
							}
						}

						// calculate height
						int block_height = 1;
						// Continuing that example, at yy = 2 both (0,2) and (2,2) are found, so
						// the height becomes 2. One block is written: x 0, y 0, rows 2, cols 2.
						for (int yy = y+2; yy < max_y-1; yy += 2) {
							bool success = true;
							List<TilePosition> toRemove = new List<TilePosition>();
							for (int xx = x; xx < x + 2*block_width; xx += 2) {
								TilePosition t = clone.Find((_t) => _t.x == xx && _t.y == yy && _t.h == h);
								if (t == null) {
									success = false;
									break;
								}
								toRemove.Add(t);
							}
							if (success) {
								block_height++;
								foreach (TilePosition t in toRemove) {
									clone.Remove(t);
								}
							}
							else {
								break;
							}
						}

						blocksData += "\t\t\t\t" + ToXMLBlock(startPos, block_width, block_height) + "\n";
						clone.Remove(startPos);
						bcount++;
					}
				}
			}
		}

		return blocksData;
    }

	/// <summary>
	/// Writes rows as height and cols as width.
	/// </summary>
	private string ToXMLBlock(int x, int y, int h, int width, int height)
	{
		return "<block x=\"" + x + "\" \t" +
			"y=\"" + y + "\" \t" +
			"level=\"" + h + "\" \t" +
			"rows=\"" + height + "\" \t" +
			"cols=\"" + width + "\" />";
	}

	private string ToXMLBlock(TilePosition startPos, int width, int height)
	{
		return ToXMLBlock(startPos.x, startPos.y, startPos.h, width, height);
	}

	/// <summary>
	/// Takes the width and height from the level and the top layer from the highest item level.
	/// After rebuilding the board it places every tile of every block, each with a full CheckBoard
	/// pass.
	/// </summary>
	private void LoadLevelFromXml(LevelInfo info)
	{
		max_x = info.width;
		max_y = info.height;
		max_h = 0;
		// calculate level
		for (int i = 0; i < info.items.Count; i++) {
			if (info.items[i].level > max_h) {
				max_h = info.items[i].level;
			}
		}
		
		xMaxInput.text = max_x.ToString();
		yMaxInput.text = max_y.ToString();
		hMaxInput.text = max_h.ToString();
		InitBoard();

		for (int i = 0; i < info.items.Count; i++) {
			ItemInfo item = info.items[i];

			for (int r = 0; r < item.rows; r++) {
				for (int c = item.cols-1; c >= 0; c--) {
					// Block tiles are two cells apart in both directions, the reverse of the merge
					// in GetOptimizedBlocksData.
					int py = (item.y + r * 2);
					int px = (item.x + c * 2);
					TilePosition pos = FindTilePosition(px, py, item.level);
					SetTile(pos);
				}
			}
		}

		// Sets the slider to the top layer so every loaded layer is visible.
		drawLevelSlider.value = max_h;
        textPopup.text = "Level #" + info.id + " loaded!";
        textPopup.panel.OpenPanel();
    }
}
