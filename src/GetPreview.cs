/*
 * Builds a scaled-down preview of one level's tile layout inside a UI container. Show builds a
 * LevelManager from the static xml and reads level 0. It fills a row/column/layer grid from each
 * item's block of tiles, then clones the template tile for every marked cell and places it with
 * overlap and per-layer offsets. ChangeTilesSprites gives each clone a back sprite and a shuffled
 * face sprite for the profile's selected dice, and any toggle change calls it again. The static
 * xml must be set before Start runs; IEStartTrophy can replace it from the server and call Show
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Xml;

public class GetPreview : MonoBehaviour {

    /// <summary>
    /// Grid coordinate of one tile; ToString prints it as "[r c l]".
    /// </summary>
    private class TilePosition
    {

        // Row
        public int r;

        // Column
        public int c;

        // Layer
        public int l;

        public TilePosition(int r, int c, int l)
        {
            this.r = r;
            this.c = c;
            this.l = l;
        }

        public override string ToString()
        {
            return string.Format("[{0} {1} {2}]", r, c, l);
        }
    }


    /// <summary>
    /// field is indexed [row][column][layer]; -1 marks an empty cell and 0 a cell where a tile gets
    /// drawn.
    /// </summary>
    private LevelInfo info;
    private int[][][] field;

    public RectTransform tile;
    public RectTransform container;
    private RectTransform rectTransform;

    private List<TilePosition> tiles;

    public Blitz blitzClass;

    public Sprite[] tilesBack;

    public Sprite[] tilesSpriteType1;
    public Sprite[] tilesSpriteType2;
    public Sprite[] tilesSpriteType3;
    public Sprite[] tilesSpriteType4;
    public Sprite[] tilesSpriteType5;

    /// <summary>
    /// Face sprites, four copies of each, which after shuffling line up index by index with
    /// previewTiles.
    /// </summary>
    private List<Sprite> TileSprites = new  List<Sprite>();

    private List<RectTransform> previewTiles = new List<RectTransform>();


    public Toggle[] tilesButton;

    /// <summary>
    /// Level width and height in grid cells, and the highest layer found among the items.
    /// </summary>
    private int max_x;
    private int max_y;
    private int max_l;

    /// <summary>
    /// Level description that Show passes to LevelManager; it has to be assigned before Start calls
    /// Show.
    /// </summary>
    public static XmlDocument xml;

    public static LevelManager lvlManager;

    // Use this for initialization
    void Start()
    {

        // ChangeTilesSprites only redraws when the selected dice differs from the last one
        // applied, so a toggle with no dice change does nothing visible.
        foreach (Toggle r in tilesButton)
        {
            r.onValueChanged.AddListener((value) => {

                ChangeTilesSprites();

            });
        }

        Show();
        
    }

    /// <summary>
    /// Adds each of the first count/4 sprites four times, one entry per tile; for example count 144
    /// adds sprites 0..35, giving 144 entries. Integer division rounds count/4 down.
    /// </summary>
    private void selectTilesSprite(Sprite[] sprites)
    {
        TileSprites.Clear();

        

        for (int i = 0; i < info.count/4; i++)
        {

            for (int j = 0; j < 4; j++)
            {
                TileSprites.Add(sprites[i]);
            }
            
        }
    }

    /// <summary>
    /// Walks j from the last index down to 0 and swaps list[j] with a random index in 0..j; int
    /// Random.Range excludes its upper bound, hence j + 1.
    /// </summary>
    void Shuffle<T>(List<T> list)
    {
        int n = list.Count;
        for (int i = 0; i < n; i++)
        {
            int j = n - i - 1;
            int r = UnityEngine.Random.Range(0, j + 1);
            T temp = list[j];
            list[j] = list[r];
            list[r] = temp;
        }
    }

    /// <summary>
    /// Starts at 0, so the first call with any dice id from 1 to 5 rebuilds the sprites.
    /// </summary>
    private int prevDiceId;

    public void ChangeTilesSprites()
    {
        if(prevDiceId != BaseProfile.instance.selectedDice)
        {
            prevDiceId = BaseProfile.instance.selectedDice;

            // Dice 4 uses tilesSpriteType5 and dice 5 uses tilesSpriteType4; any other id leaves
            // TileSprites as it was.
            switch (BaseProfile.instance.selectedDice)
            {
                case 1:
                    selectTilesSprite(tilesSpriteType1);
                    break;

                case 2:
                    selectTilesSprite(tilesSpriteType2);
                    break;

                case 3:
                    selectTilesSprite(tilesSpriteType3);
                    break;

                case 4:
                    selectTilesSprite(tilesSpriteType5);
                    break;

                case 5:
                    selectTilesSprite(tilesSpriteType4);
                    break;
            }

            Shuffle(TileSprites);

            // Needs at least previewTiles.Count entries in TileSprites; the back sprite is picked
            // by selectedDice - 1, so dice ids count from 1.
            for (int i = 0; i < previewTiles.Count; i++)
            {
                previewTiles[i].GetComponent<Image>().sprite = tilesBack[BaseProfile.instance.selectedDice - 1];
                // Child 0 of each clone holds the face image.
                previewTiles[i].transform.GetChild(0).GetComponent<Image>().sprite = TileSprites[i];
                previewTiles[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
            }

        }
    }

    private void Show()
    {
        
        rectTransform = this.GetComponent<RectTransform>();
        tile.GetComponent<Image>().sprite = tilesBack[BaseProfile.instance.selectedDice-1];
        lvlManager = new LevelManager(xml);
        info = lvlManager.GetLevelInfo(0);
        BaseProfile.instance.IdTournamentLvl = info.id;

        blitzClass.levelId = info.id;
        max_x = info.width;
        max_y = info.height;
        max_l = 0;

        // Width is twice the container width over the column count, because each tile spans two
        // grid columns; for example a 600-wide container and width 20 give 60.
        tile.sizeDelta = new Vector2(container.sizeDelta.x / ( max_x * 0.5f), 0);

        // max_l becomes the highest item level, which sizes the layer axis.
        for (int i = 0; i < info.items.Count; ++i)
        {
            if (info.items[i].level > max_l)
            {
                max_l = info.items[i].level;
            }
        }

        // One extra row and column, so that AddFakeTile can still mark r + 1 and c + 1 for tiles
        // on the far edge.
        field = new int[max_y + 1][][];

        for (int r = 0; r < max_y + 1; ++r)
        {
            field[r] = new int[max_x + 1][];
            for (int c = 0; c < max_x + 1; ++c)
            {
                field[r][c] = new int[max_l + 1];
                for (int l = 0; l < max_l + 1; ++l)
                {
                    field[r][c][l] = -1;
                }
            }
        }


        tiles = new List<TilePosition>();
        // Each item is a block of rows by cols tiles starting at (y, x), with neighbours two cells
        // apart; x = 2 with cols = 3 gives columns 6, 4 and 2.
        for (int i = 0; i < info.items.Count; ++i)
        {
            ItemInfo item = info.items[i];

            for (int r = 0; r < item.rows; ++r)
            {
                for (int c = item.cols - 1; c >= 0; --c)
                {
                    int r1 = item.y + r * 2;
                    int c1 = item.x + c * 2;
                    AddFakeTile(new TilePosition(r1, c1, item.level));
                }
            }
        }

        // Clears the 2x2 footprints AddFakeTile marked, so only each tile's top-left cell is set
        // again below; the draw loop only visits rows below max_y and columns below max_x.
        for (int l = 0; l < max_l + 1; ++l)
        {
            for (int r = 0; r < (max_y); ++r)
            {
                for (int c = 0; c < (max_x); ++c)
                {
                    field[r][c][l] = -1;
                }
            }
        }

        // A tile listed twice at one position still marks one cell and is drawn once.
        foreach (TilePosition tp in tiles)
        {
            field[tp.r][tp.c][tp.l] = 0;
        }

        float containerx = container.anchoredPosition.x;
        float containery = container.anchoredPosition.y;
        // Start very low so the first tile placed sets both edges.
        float boardRight = -9999;
        float boardTop = -9999;


        RectTransform newTile;
    // Lower layers are cloned first and each clone is appended as the last sibling, so higher
    // layers draw over lower ones.
    for (int l = 0; l < max_l + 1; ++l)
    {
        for (int r = max_y - 1; r >= 0; --r)
        {
            for (int c = max_x -1 ; c >= 0; --c)
            {
                if (field[r][c][l] == 0)
                {
                    GameObject o = Instantiate(tile.gameObject);
                    o.GetComponent<Image>().color = Color.white;
                    o.transform.SetParent(tile.transform.parent);
                    o.transform.localPosition = tile.localPosition;
                    o.transform.localScale = tile.localScale;

                    newTile = o.GetComponent<RectTransform>();

                    // x is half a tile per column plus half a tile, minus 3.3% of the width per
                    // column for overlap, plus 5% per layer; y is the same but uses 7% per layer.
                    // With width 60, c = 4 and l = 1, x is containerx + 120 + 30 - 7.92 + 3 =
                    // containerx + 145.08.
                    newTile.anchoredPosition = new Vector2(containerx + c * tile.sizeDelta.x * 0.5f + tile.sizeDelta.x * 0.5f - c * (tile.sizeDelta.x * 0.033f) + l * (tile.sizeDelta.x * 0.05f), containery + r * tile.sizeDelta.y * 0.5f + tile.sizeDelta.y * 0.5f - r * (tile.sizeDelta.y * 0.033f)  + l * (tile.sizeDelta.y * 0.07f));

                    // Keeps the top and right edges of the board relative to the container; they
                    // size the container later.
                    if (boardTop - containery < newTile.sizeDelta.y * 0.5f + newTile.anchoredPosition.y - containery)
                    {
                        boardTop = newTile.sizeDelta.y * 0.5f + newTile.anchoredPosition.y;
                    }

                    if (boardRight - containerx < newTile.sizeDelta.x * 0.5f + newTile.anchoredPosition.x - containerx)
                    {
                        boardRight = newTile.sizeDelta.x * 0.5f + newTile.anchoredPosition.x;
                    }

                    previewTiles.Add(newTile);



                }

            }
        }
    }


    ChangeTilesSprites();
        
        // The container is sized to the board, and the clones move into it so scaling the
        // container scales the whole board.
        container.sizeDelta = new Vector2(boardRight - containerx, boardTop - containery);
        foreach (RectTransform previewTile in previewTiles)
        {
            previewTile.SetParent(container);
        }


        container.pivot = new Vector2(0.5f, 0.5f);
        container.anchoredPosition = new Vector2(0, 0);
        // Fits the board into this object's rect less 50 units on each axis, keeping the aspect
        // ratio; a 500x400 rect and a 900x300 board give min(450/900, 350/300) = 0.5.
        float scale = Mathf.Min((rectTransform.sizeDelta.x - 50) / container.sizeDelta.x, (rectTransform.sizeDelta.y - 50) / container.sizeDelta.y);
        container.transform.localScale = new Vector2(scale, scale);

        tile.gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks the 2x2 cells starting at (r, c); the caller must keep r + 1 and c + 1 inside field.
    /// </summary>
    private void AddFakeTile(TilePosition tp)
    {
        int r = tp.r;
        int c = tp.c;
        int l = tp.l;

        field[r][c][l] = 0;
        field[r + 1][c][l] = 0;
        field[r + 1][c + 1][l] = 0;
        field[r][c + 1][l] = 0;

        tiles.Add(tp);
    }

    /// <summary>
    /// Posts the device id to Get_DailyLevel and polls every frame until the request is done. A
    /// request error or a body containing "error" leaves xml unchanged.
    /// </summary>
    private IEnumerator IEStartTrophy()
    {
        WWWForm form = new WWWForm();

        form.AddField("DEVICE_ID", BaseProfile.deviceID);
        WWW www = new WWW(BaseProfile.IP + "/Get_DailyLevel", form);


        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error == null)
        {
            if (www.text.Contains("error"))
            {
                www.Dispose();
                yield break;
            }

            xml = new XmlDocument();
            xml.LoadXml(www.text);

            // xml has just been created, so this reference comparison finds it differs from
            // Registration.xml, copies it there and rebuilds the preview.
            if (xml != Registration.xml)
            {
                Registration.xml = xml;
                Show();
            }


            www.Dispose();
        }
        else
        {
            www.Dispose();
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
