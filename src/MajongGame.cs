/*
 * Runs a single mahjong solitaire board. Start and StartScene read the profile and level data,
 * build the board, fit the pinch zoom and wire the four bonus buttons; after that, taps and bonus
 * clicks drive play until InvokeFinish ends it. The board lives in the jagged array field, indexed
 * [row][column][layer], where each tile fills a 2×2 block of cells and -1 marks an empty cell;
 * CanSelect reads it, so every placement or removal must write all four cells. A deal places
 * placeholders, strips them off one free pair at a time to record a fill order, then pops that
 * order to lay consecutive pairs from tileSet. A matched pair goes through HideTile onto
 * undoStack, after which CheckTilesWrap asks CheckTiles whether a move remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TemplateExtensions;
using UnityEngine;
using UnityEngine.UI;

public class MajongGame : Game
{
    /// <summary>
    /// Factor on the fitted zoom that gives the pinch minimum on most levels; with a fitted factor
    /// of 0.2 the minimum is 1.2 × 0.2 / 2 = 0.12.
    /// </summary>
    public const float zoomDelta = 1.2f;

    /// <summary>
    /// StartAnimation uses this as the extra fly-in delay, in seconds, per grid row.
    /// </summary>
    public const float zoomFactor = 0.01f;

    public const float hintTime = 20f;

    [Header ("MahjongGame")]
    public GameObject bonusPanel;
    public Image background;
    public Sprite[] backs;

    [HideInInspector]
    public Sprite[][] tileSprites;
    [Header ("Tiles Sprites")]

    [Tooltip ("Сезоны и цветы располагаются в конце массива по 4 соответственно")]
    public Sprite[] tileSpritesBack;
    /// <summary>
    /// Sprite set chosen in Start and indexed by tile type, so its order has to follow the type
    /// numbers PrepareTileSet deals: 0–33 regular, 34–37 and 38–41 special. AllowedTypes and
    /// RebuildTileSet tell the two special groups apart by the letters p and f in these sprite
    /// names.
    /// </summary>
    public Sprite[] currentTiles;
    /// <summary>
    /// Candidate sprite sets; Start copies one into currentTiles according to selectedDice and then
    /// nulls all four fields.
    /// </summary>
    public Sprite[] tileSpritesType1;
    public Sprite[] tileSpritesType2;
    public Sprite[] tileSpritesType4;
    public Sprite[] tileSpritesType5;

    [Header ("For Tiles Creater")]
    public GameObject tilePrefab;
    public Transform container;
    /// <summary>
    /// Anchor point that the removal, hint and highlight tweens push tiles away from; StartScene
    /// puts it at the container's starting position.
    /// </summary>
    public Transform infinitPoint;

    [Header ("Custom dialogs")]
    public UnityIAPShop shop;
    public PopupPanel noTiles;
    public PopupPanel PopUpEndGame;

    [Header ("Bonuses")]
    public Button[] bonusButtons;
    public Sprite[] bonusSprites;

    [Header ("Others")]
    public PinchZoomController pinchZoomController;
    public Transform arrow;
    private LTDescr arrowAnim;

    [HideInInspector]
    public bool tutorialPlaying = false;

    [HideInInspector]
    public bool isAnim = false;

    [Header ("Blitz helper")]
    public Text scoreText;
    public Slider slider;
    public Animator multiplierAnim;
    public RectTransform multiplierTransform;
    private Vector3 scaleTween = new Vector3 (1.7f, 1.7f, 1.7f);
    private int _multiplier = 1;
    /// <summary>
    /// Blitz combo multiplier. Its baseline is 1, or 10 when MultiplaerEnabled is on. The setter
    /// treats a drop to the baseline as losing the combo (slider to 0, lose sound, minus animation)
    /// and any other value as a gain (slider to 1, plus animation). Code that must reset the value
    /// without those effects writes _multiplier directly.
    /// </summary>
    public int multiplier
    {
        get
        {
            return _multiplier;
        }

        set
        {
            _multiplier = value;
            if ((value == 1) && !BaseProfile.instance.MultiplaerEnabled)
            {
                slider.value = 0;
                NTSound.GetSound ("LoseMultiplyer").PlayOneShot ();
                multiplierAnim.Play ("AnimationMinus");
            }
            else if ((value == 10) && (BaseProfile.instance.MultiplaerEnabled))
            {
                slider.value = 0;
                NTSound.GetSound ("LoseMultiplyer").PlayOneShot ();
                multiplierAnim.Play ("AnimationMinus");
            }
            else
            {
                slider.value = 1;
                multiplierAnim.Play ("Animation");
            }
        }
    }
    private float _timeSpend = 0;
    public float timeSpend
    {
        get
        {
            return _timeSpend;
        }

        set
        {
            _timeSpend = value;
        }
    }
    private int _score = 0;
    /// <summary>
    /// Every write refreshes scoreText, so scoreText has to be assigned before the first write.
    /// </summary>
    public int score
    {
        get
        {
            return _score;
        }

        set
        {
            _score = value;
            scoreText.text = _score.ToString ();
        }
    }
    private int level;
    /// <summary>
    /// While this is positive, Update counts it down and the multiplier slider does not drain.
    /// </summary>
    private float time;
    /// <summary>
    /// True while the hint bonus is active. CheckTiles and HideAnimation then hide every tile that
    /// CanSelect rejects, and taking any tile turns the hint off.
    /// </summary>
    private bool hideAlpaTiles = false;
    /// <summary>
    /// True from a successful HighlightPair until ResetPairHighlight; it blocks a second pair bonus
    /// in the meantime.
    /// </summary>
    private bool highlightPair = false;
    /// <summary>
    /// Set by StartAnimation and cleared 1.05 s later by ResetShuffleProgress; it blocks the
    /// shuffle bonus in between.
    /// </summary>
    private bool shuffleInProgress = false;
    private bool highlightInProgress = false;
    private LTDescr undoAnim;
    private LTDescr hideAnim;
    private LTDescr pairAnim;
    private LTDescr shuffleAnim;
    private LTDescr shakeTileAnim;
    private LTDescr selectTileAnim;
    private LevelInfo info;
    /// <summary>
    /// Tile types in dealing order. FillFieldUsingOrder reads them two at a time, so each
    /// consecutive pair of entries must be able to match.
    /// </summary>
    private List<int> tileSet;
    /// <summary>
    /// Placeholder positions still on the board while a fill order is being built; each one also
    /// holds its four field cells at 0.
    /// </summary>
    private List<TilePosition> fakeTiles;
    /// <summary>
    /// Pairs of positions in removal order. Popping returns them in reverse, so the first pair
    /// removed from the full layout is the last one dealt.
    /// </summary>
    private Stack<TilePair> fillOrder;
    public List<TileScript> tiles;
    private struct TilePair
    {
        public TilePosition tp1;
        public TilePosition tp2;
    }
    /// <summary>
    /// Grid cell of a tile's top-left corner: r is the row, c the column and l the layer.
    /// </summary>
    private class TilePosition
    {
        public int r;
        public int c;
        public int l;

        public TilePosition (int r, int c, int l)
        {
            this.r = r;
            this.c = c;
            this.l = l;
        }

        public override string ToString ()
        {
            return "[" + r + " " + c + " " + l + "]";
        }
    }
    /// <summary>
    /// Tiles taken by HideTile, most recent on top. The undo bonus pops two of them and needs at
    /// least two here.
    /// </summary>
    private Stack<TileScript> undoStack;
    [HideInInspector]
    public int[] boughtBonusesLeft;
    private Image[] bonusImages;
    private Text[] bonusTexts;
    [HideInInspector]
    public Vector3 contSize;
    [HideInInspector]
    public Vector3 startPosition;
    /// <summary>
    /// Region the container's position must rest in after a pinch; StartScene's zoom listener
    /// resizes it as the zoom changes.
    /// </summary>
    private Bounds mapBounds;
    private float startZoom;
    private Vector2 sz;
    private Vector2 ds;
    private Vector2 dl;
    private Coroutine coroutine;
    /// <summary>
    /// Board occupancy as [row][column][layer]: -1 means empty, and any other value is a tile's
    /// type or a placeholder's 0.
    /// </summary>
    private int[][][] field;
    /// <summary>
    /// Tiles not yet taken. HideTile decrements it and triggers the win when it reaches zero.
    /// </summary>
    private int tilesLeft;
    private int moves;
    private int max_x, max_y, max_l;
    [HideInInspector]
    public int topL;
    private TileScript highlightedTile1;
    private TileScript highlightedTile2;
    private int countTileOneCategori = 0;
    /// <summary>
    /// Shadow step per layer in 0–255 units, used by AddTile.
    /// </summary>
    private int koef = 20;
    private float delta;
    private int previousCategory = -1;
    private int AchiveCountTileInTime = 0;
    private float AchiveTimerTileInTime = 3f;
    private float lastMoveTime = -1;

    [Range (0f, 4f), Tooltip ("Tile sprite size X"), Header ("Apportion Settings")]
    public float szX = 2.43f;

    [Range (0f, 4f), Tooltip ("Tile sprite size Y")]
    public float szY = 3.27f;

    [Range (0f, 4f), Tooltip ("Cell size X")]
    public float dsX = 1.78f;

    [Range (0f, 4f), Tooltip ("Cell size Y")]
    public float dsY = 2.39f;

    [Range (0f, 1f), Tooltip ("Level offset X")]
    public float dlX = 0.16f;

    [Range (0f, 1f), Tooltip ("Level offset Y")]
    public float dlY = 0.26f;
    
    [HideInInspector]
    public static float timerGame;
    [HideInInspector]
    public static bool withoutHelp;
    /// <summary>
    /// Base points per blitz match; a match adds pScore × multiplier.
    /// </summary>
    private int pScore = 2;
    private float pValue = 0.05f;

    [Header ("Tutorial")]
    public GameObject tutorialBlitz;
    public GameObject tutorialClassic;
    /// <summary>
    /// Per-slot count of paid uses consumed on this board.
    /// </summary>
    private int[] bonusConsumed = new int[4];

    /// <summary>
    /// Read from PlayerPrefs in Start; the sprite set itself is chosen from selectedDice.
    /// </summary>
    public static int tilesTypeIndex = 0;

    /// <summary>
    /// Reads the profile to set the multiplier baseline, the tutorial objects, the level info and
    /// the background. It then sizes the board from the level items, picks the sprite set and
    /// defers StartScene by 0.1 s.
    /// </summary>
    protected override void Start ()
    {
        base.Start ();
        if (BaseProfile.instance.MultiplaerEnabled)
        {
            // Written through the backing field so that the setter's sound, animation and slider
            // change do not fire at load.
            _multiplier = 10;
        }
        else
        {
            _multiplier = 1;
        }

        // Until the tutorial has been shown, bonus buttons keep their scene state and the tutorial
        // controls them.
        if (BaseProfile.instance.TutorialShown)
        {
            foreach (Button t in bonusButtons)
            {
                t.interactable = true;
            }
        }

        // Only the tutorial for the current mode survives. Classic keeps tutorialClassic until
        // TutorialShown is set, and blitz shows tutorialBlitz only on the first blitz launch.
        if (BaseProfile.instance.isClassic)
        {
            GameObject.Destroy(tutorialBlitz);
            if(BaseProfile.instance.TutorialShown)
                GameObject.Destroy (tutorialClassic);
        }
        else
        {
            GameObject.Destroy(tutorialClassic);
            if (BaseProfile.instance.firstLaunchBlitzGame)
            {
                tutorialBlitz.SetActive (true);
            }
            else
            {
                GameObject.Destroy(tutorialBlitz);
            }
        }

        sz = new Vector2(szX, szY);
        ds = new Vector2(dsX, dsY);
        dl = new Vector2(dlX, dlY);

        timerGame = 0;
        withoutHelp = true;
        if (BaseProfile.instance.isClassic)
        {
            // Classic boards subtract Main.levelOffsetMode to get the index passed to
            // GetLevelInfo. Blitz leaves level at 0 and always loads entry 0 from
            // GetPreview.lvlManager.
            level = LevelManager.instance.currentLevel - Main.levelOffsetMode;
            BaseProfile.instance.lastPlayedLevel = level;
            info = LevelManager.instance.GetLevelInfo(level);
        }
        else
        {
            info = GetPreview.lvlManager.GetLevelInfo(0);
        }

        // Classic picks backs[currentLevel / 17], so levels 0–16 use index 0 and 17–33 use index
        // 1. Blitz uses index 1, and any level above 99 falls back to index 0.
        if (BaseProfile.instance.isClassic)
            background.sprite = backs[LevelManager.instance.currentLevel / 17];
        else
            background.sprite = backs[1];
        if (LevelManager.instance.currentLevel > 99)
        {
            background.sprite = backs[0];
        }

        max_x = info.width;
        max_y = info.height;

        // topL becomes the highest item layer and max_l = topL + 1. Example: items on layers 0–3
        // give topL 3 and max_l 4.
        topL = 0;
        for (int i = 0; i < info.items.Count; i++)
        {
            if (info.items[i].level > topL)
            {
                topL = info.items[i].level;
            }
        }
        max_l = topL + 1;

        // Board size in world units. Example with the default metrics, max_x 30, max_y 16 and
        // max_l 3: x = 53.4 − 2.26 + 0.48 = 51.62 and y = 38.24 − 3.02 + 0.39 = 35.61.
        float maxX = max_x * ds.x + 2 * (sz.x - 2 * ds.x) + max_l * dl.x;
        float maxY = max_y * ds.y + 2 * (sz.y - 2 * ds.y) + max_l * dl.y / 2;
        contSize = new Vector3(maxX, maxY,0);

        undoStack = new Stack<TileScript>();

        // The three star thresholds are three, two and one times the three-star time; 258 s gives
        // 774, 516 and 258.
        float t3Star = Calculate3StarTime();
        float[] times = new float[3];

        for (int i = 0; i < 3; i++)
        {
            times[i] = t3Star * (3 - i);
        }

        tilesTypeIndex = PlayerPrefs.GetInt("MahjongTilePackIndex", 0);

        // selectedDice is 1-based: values 1–4 pick sets 5, 1, 2 and 4 in that order, and any other
        // value leaves currentTiles as set in the Inspector.
        switch (BaseProfile.instance.selectedDice - 1)
        {
            case (0):
                {
                    currentTiles = tileSpritesType5;
                }
                break;

            case (1):
                {
                    currentTiles = tileSpritesType1;
                }
                break;

            case (2):
                {
                    currentTiles = tileSpritesType2;
                }
                break;

            case (3):
                {
                    currentTiles = tileSpritesType4;
                }
                break;
        }

        // Drops the references to the four candidate sets; currentTiles keeps the chosen one.
        tileSpritesType1 = null;
        tileSpritesType2 = null;
        tileSpritesType4 = null;
        tileSpritesType5 = null;

        Time.timeScale = 1;

        // Invoke waits in scaled time, which is why timeScale is set to 1 first.
        Invoke ("StartScene", 0.1f);
    }

    /// <summary>
    /// Returns to the level grid in classic mode and to the blitz menu otherwise.
    /// </summary>
    public void BtnMenu()
    {
        if (BaseProfile.instance.isClassic)
        {
            Main.LoadSceneS("LevelsGrid", true);
        }
        else
        {
            Main.LoadSceneS("Blitz", true);
        }
    }

    /// <summary>
    /// Lifts the multiplier to the baseline of 10 when MultiplaerEnabled is on. Because it goes
    /// through the setter, this plays the lose sound and the minus animation.
    /// </summary>
    public void CheckMultiplier()
    {
        if (BaseProfile.instance.MultiplaerEnabled && multiplier < 10)
            multiplier = 10;
    }

    /// <summary>
    /// Builds and shows the board, in a fixed order. ClearField allocates field before InitField or
    /// FillFieldUsingOrder writes to it, and SortTiles(0) makes every tile invisible before
    /// StartAnimation fades them in.
    /// </summary>
    private void StartScene ()
    {
        Time.timeScale = 1f;
        if (BaseProfile.instance.isClassic)
        {
            slider.gameObject.SetActive (false);
        }
        else
        {
            score = 0;
            slider.value = 0;
            if(BaseProfile.instance.MultiplaerEnabled)
                _multiplier = 10;
            else
                _multiplier = 1;
        }

        // Replaces any Inspector value with the UnityIAPShop found in the loaded scenes.
        shop = FindObjectOfType<UnityIAPShop>();

        ClearField();
        
        // A replay reuses the static deal saved by the last PrepareTileSet and
        // BuildFillOrderList(true), so the layout and types come out the same. The flag is then
        // cleared so that the next load deals anew.
        if (replay)
        {
            tileSet = new List<int>(replayTileSet);
            fillOrder = new Stack<TilePair>(replayFillOrder);
            replay = false;
        }
        else
        {
            InitField();
            BuildFillOrderList(true);
            PrepareTileSet();
        }

        FillFieldUsingOrder();

        // Overwrites the count set by FillFieldUsingOrder with the level's declared tile count.
        tilesLeft = info.count;

        SortTiles(0);
        StartAnimation();
        // Classic boards start slightly up and to the left of the origin, blitz boards at the
        // origin; a double tap returns to startPosition.
        container.position = startPosition = (BaseProfile.instance.isClassic ? Vector3.up + Vector3.left * 0.3f : Vector3.zero);
        infinitPoint.position = container.position;

        // The bounds start at the full board size, centred on the start position; the zoom
        // listener below rescales them.
        mapBounds = new Bounds(container.position, contSize + 5 * Vector3.forward);
        float safe = 2f;
        Vector3 screenRight = Camera.main.ScreenToWorldPoint(Vector2.right * Screen.width);
        // factorX is the zoom at which the board's width fills the available width, which is twice
        // the world x of the screen's right edge less 0.5. With that edge at x = 5 and contSize.x
        // = 51.62, factorX = 9.5 / 51.62 ≈ 0.18.
        float availableWidth = safe * screenRight.x - 0.5f;
        float factorX = availableWidth / contSize.x;
        Vector3 screenTop = Camera.main.ScreenToWorldPoint(Vector2.up * Screen.height);
        // The available height loses 2.6 units when a banner is shown and one more unit in blitz.
        float availableHeight = safe * screenTop.y - (Main.hasBanner ? 2.6f : 0f) - (BaseProfile.instance.isClassic ? 0 : 1f);
        float factorY = availableHeight / contSize.y;
        
        Debug.Log("Level: " + level);

        // Levels 17, 19, 4, 10 and 23 use 0.8 instead of zoomDelta, which lets them zoom further
        // out, and the smaller factor makes both axes fit. Example: factors 0.18 and 0.25 give a
        // minimum of 1.2 × 0.18 / 2 = 0.108, or 0.072 on those levels.
        switch (level)
        {
            case 17:
            case 19:
            case 4:
            case 10:
            case 23:
            {
                pinchZoomController.minValue = 0.8f * (factorX > factorY ? factorY : factorX) / 2;
                break;
            }
            default:
            {
                pinchZoomController.minValue = zoomDelta * (factorX > factorY ? factorY : factorX) / 2;
                break;
            }
        }
        
        pinchZoomController.maxValue = 2f;

        // Pinch listener: applies the pan offset and zoom to the container and counter-scales the
        // arrow so that it keeps its on-screen size.
        pinchZoomController.onZoomChanged.AddListener((offset, zoom) =>
        {
            container.position += offset;
            container.localScale = zoom * Vector3.one;
            arrow.localScale = 1 / zoom * Vector3.one;
            // The bounds grow with the zoom above the minimum. At the minimum zoom they shrink to
            // their centre, the start position, so a pinch ending there snaps back to it; 0.1
            // above the minimum allows a tenth of the board size.
            mapBounds.size = (zoom - pinchZoomController.minValue) * (contSize + 5 * Vector3.forward);
            // Panning is off within 0.025 of the minimum zoom.
            pinchZoomController.allowScroll = zoom > pinchZoomController.minValue + 0.025f;
        });

        // After a pinch, a container left outside mapBounds eases to the nearest point inside over
        // 0.5 s, with panning off until the tween completes.
        pinchZoomController.onPinchEnded.AddListener(() =>
        {
            if (!mapBounds.Contains(container.position))
            {
                pinchZoomController.allowScroll = false;
                Vector3 startPos = container.position;
                Vector3 desPos = mapBounds.ClosestPoint(container.position);
                LeanTween.value(container.gameObject, (float f) =>
                {
                    container.position = Vector3.Lerp(startPos, desPos, f);
                }, 0, 1, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
                {
                    pinchZoomController.allowScroll = pinchZoomController.zoom > pinchZoomController.minValue + 0.025f;
                });
            }
        });

        // The initial zoom is 1.5 × the minimum. It is capped at 0.55 in classic or 0.25 in blitz
        // when width / height is at least 0.7, and at 0.37 otherwise. Example: a minimum of 0.108
        // gives 0.162, which is under every cap.
        if (((float)Screen.width / (float)Screen.height) >= 0.7f)
        {
            pinchZoomController.zoom = startZoom = Mathf.Min (1.5f * pinchZoomController.minValue, (BaseProfile.instance.isClassic ? 0.55f : 0.25f));
        }
        else
            pinchZoomController.zoom = startZoom = Mathf.Min (1.5f * pinchZoomController.minValue, 0.37f);

        // A double tap eases the container back to startPosition and startZoom over 0.5 s, then
        // sets the controller's zoom to match.
        pinchZoomController.onDoubleClick.AddListener(() =>
        {
            pinchZoomController.allowScroll = false;
            Vector3 startPos = container.position;
            float startScale = container.localScale.x;
            LeanTween.value(container.gameObject, (float f) =>
            {
                container.position = Vector3.Lerp(startPos, startPosition, f);
                container.localScale = Vector3.one * Mathf.Lerp(startScale, startZoom, f);
            }, 0, 1, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
            {
                pinchZoomController.zoom = startZoom;
                pinchZoomController.allowScroll = pinchZoomController.zoom > pinchZoomController.minValue + 0.025f;
            });
        });

        boughtBonusesLeft = new int[4];
        bonusImages = new Image[4];
        bonusTexts = new Text[4];

        // The loop sets up four bonus slots. Counts default to 1 when nothing is saved, and
        // Main.unlock sets them to 10 in memory without writing that value to PlayerPrefs here.
        for (int i = 0; i < 4; i++)
        {
            boughtBonusesLeft[i] = PlayerPrefs.GetInt("bonusLeft" + i , 1);
            if (Main.unlock)
            {
                boughtBonusesLeft[i] = 10;
            }
            // Each button needs a child named Count whose second child holds a Text; with pro
            // payment the counter is hidden.
            bonusImages[i] = bonusButtons[i].transform.FindChild("Count").GetComponent<Image>();
            bonusTexts[i] = bonusImages[i].transform.GetChild(1).GetComponent<Text>();
            
            if (Main.payment == "pro")
            {
                bonusImages[i].gameObject.SetActive (false);
            }
            // Copied on each iteration because a for loop variable is shared, so the lambda would
            // otherwise see 4 when clicked.
            int index = i;
            bonusButtons[i].onClick.AddListener(() =>
            {
                OnBonusButtonClick(index);
            });
        }
        
        arrow.gameObject.SetActive(false);
        bonusPanel.SetActive (true);

        UpdateBonusButtons ();
    }

    /// <summary>
    /// Editor outline of the current pan bounds.
    /// </summary>
    void OnDrawGizmos ()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube (mapBounds.center, mapBounds.size);
    }

    /// <summary>
    /// Measures the spread of the tile positions and moves the container, infinitPoint and
    /// startPosition to a point derived from it, then rebuilds mapBounds there. The x offset is the
    /// width spread scaled by the screen's height/width ratio, less 1.5; the y offset is 5% of the
    /// height spread.
    /// </summary>
    private void ContainerToCenter ()
    {
        float minX = 99999, maxY = -99999, maxX = -99999, minY = 99999;
        foreach (TileScript t in tiles)
        {
            Vector3 tp = GetTilePosition (t);

            if (tp.x < minX)
            {
                minX = tp.x;
            }
            if (tp.x > maxX)
            {
                maxX = tp.x;
            }
            if (tp.y < minY)
            {
                minY = tp.y;
            }
            if (tp.y > maxY)
            {
                maxY = tp.y;
            }
        }

        Vector3 c = new Vector3 ((maxX - minX) * Screen.height / Screen.width - 1.5f, (maxY - minY) * 0.05f, 0);
        container.position = c;
        infinitPoint.position = c;
        startPosition = c;
        mapBounds = new Bounds (container.position, contSize + 5 * Vector3.forward);
    }

    /// <summary>
    /// Handles a click on bonus slot 0 (hint), 1 (pair), 2 (undo) or 3 (shuffle). With no uses left
    /// it opens the shop, or a popup when there is no network. Otherwise it checks the slot's
    /// guard, applies the bonus, and then either starts the pro cooldown or spends one use.
    /// </summary>
    private void OnBonusButtonClick (int bonusIndex)
    {
        if (isAnim)
        {
            return;
        }

        if (boughtBonusesLeft[bonusIndex] == 0)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                shop.shopPopup.panel.OpenPanel(false);
                switch (bonusIndex)
                {
                    case 0:
                        {
                            FennoLia.EventManager.ButtonClick("ShowShop[Hint Bonus]");
                            break;
                        }
                    case 1:
                        {
                            FennoLia.EventManager.ButtonClick("ShowShop[Pair Bonus]");
                            break;
                        }
                    case 2:
                        {
                            FennoLia.EventManager.ButtonClick("ShowShop[Undo Bonus]");
                            break;
                        }
                    case 3:
                        {
                            FennoLia.EventManager.ButtonClick("ShowShop[Shuffle Bonus]");
                            break;
                        }
                }
            }
            else
            {
                // Without network, the PopupPanel on the shop object's sixth child is shown
                // instead.
                UnityIAPShop.instance.transform.GetChild(5).GetComponent<PopupPanel>().OpenPanel(false);
            }
        }
        else
        {
            // Each bonus is refused while it cannot apply: undo needs a taken pair, hint and pair
            // must not already be active, and shuffle must not be running. A refused click returns
            // before anything is spent.
            if (bonusIndex == 2 && undoStack.Count < 2)
            {
                return;
            }

            if (bonusIndex == 0 && hideAlpaTiles)
            {
                return;
            }

            if (bonusIndex == 1 && highlightPair)
            {
                return;
            }

            if (bonusIndex == 3 && shuffleInProgress)
            {
                return;
            }

            lastMoveTime = time;

            //check all buttons
            ResetButtonsHighlight();

            //If highlight on we should off it
            if (highlightPair)
            {
                ResetPairHighlight();
            }

            // Every bonus that gets this far feeds the achievement counter and clears withoutHelp
            // for the board.
            AchivmentCheck.AddValue("BonusUsed");
            withoutHelp = false;
            NTSound.GetSound("Bonus" + (bonusIndex + 1)).PlayOneShot();
            switch (bonusIndex)
            {
                // Undo brings the two most recently taken tiles back as new objects at their old
                // cells, faded in by AddTile. SortTiles(-1) re-layers them without touching alpha,
                // and CheckTiles refreshes the darkening and hint state.
                case 2:
                {
                    AddTile(undoStack.Pop(), true);
                    AddTile(undoStack.Pop(), true);
                    tilesLeft += 2;
                    SortTiles(-1f);
                    CheckTiles();

                    FennoLia.EventManager.ButtonClick("Undo Bonus");

                    // In blitz, undo reverses a match's score. A match at multiplier m adds 2m and
                    // raises m to m + 1, and undo lowers it back to m and subtracts 2m. Example:
                    // at 3 a match gives +6 and leaves 4, and undo returns to 3 and subtracts 6.
                    // At the baseline the multiplier stays put.
                    if (!BaseProfile.instance.isClassic)
                    {
                            if (_multiplier > (BaseProfile.instance.MultiplaerEnabled ? 10 : 1))
                                multiplier--;
                            score -= pScore * _multiplier;
                    }

                    hideAlpaTiles = false;

                    if (noTiles.isShowing)
                    {
                        noTiles.ClosePanel();
                    }

                        // Restores the hint and pair buttons that CheckTilesWrap dims when no pair
                        // remains.
                        if (BaseProfile.instance.TutorialShown)
                        {
                            bonusButtons[1].interactable = true;
                            bonusButtons[0].interactable = true;
                            bonusButtons[0].image.color = Color.white;
                            bonusButtons[1].image.color = Color.white;
                        }
                }
                break;
                // The hint sets its flag first; one frame later HideAnimation pulses the board and
                // hides every tile that cannot be taken.
                case 0:
                {
                    hideAlpaTiles = true;
                    StartCoroutine(HideAnimationCoroutine());

                    FennoLia.EventManager.ButtonClick("Hint Bonus");
                }
                    break;
                // HighlightPair raises one free matching pair and hides the rest; when no pair
                // exists, nothing changes.
                case 1:
                    HighlightPair();

                    FennoLia.EventManager.ButtonClick("Pair Bonus");
                    hideAlpaTiles = false;
                    break;
                // The shuffle deals the remaining types again over the remaining positions, so the
                // no-move panel is closed.
                case 3:
                {
                    ShuffleTilesNew();

                    if (noTiles.isShowing)
                    {
                        noTiles.ClosePanel();
                    }

                        if (BaseProfile.instance.TutorialShown)
                        {
                            bonusButtons[1].interactable = true;
                            bonusButtons[0].interactable = true;
                            bonusButtons[0].image.color = Color.white;
                            bonusButtons[1].image.color = Color.white;

                            FennoLia.EventManager.ButtonClick("Shuffle Bonus");

                            hideAlpaTiles = false;
                        }
                }
                break;
            }

                // Pro payment gets a cooldown instead of a count. Otherwise a use is spent only
                // once the tutorial has been shown, and the count is saved before
                // UpdateBonusButtons, which reads PlayerPrefs.
                if (Main.payment == "pro")
                {
                    bonusButtons[bonusIndex].GetComponent<CooldownButton>().StartCooldown();
                }
                else
                {
                    if (BaseProfile.instance.TutorialShown)
                    {
                        boughtBonusesLeft[bonusIndex]--;
                        bonusConsumed[bonusIndex]++;

                        PlayerPrefs.SetInt("bonusLeft" + bonusIndex, boughtBonusesLeft[bonusIndex]);
                        PlayerPrefs.Save();

                        UpdateBonusButtons();
                    }

                    // The button plays Pressed while uses remain; at zero it shows the add prompt,
                    // and AnimateButton repeats that prompt.
                    if(boughtBonusesLeft[bonusIndex] > 0)
                    {
                        bonusButtons[bonusIndex].GetComponent<Animator>().Play("Pressed");
                    }
                    else
                    {
                        bonusButtons[bonusIndex].GetComponent<Animator>().Play("AddPlus");
                        coroutine = StartCoroutine (AnimateButton (bonusIndex));
                    }
                }
        }
        // Every click that reaches this point advances the tutorial, including one that opened the
        // shop.
        if (!BaseProfile.instance.TutorialShown) {
            MainTutorial.instance.Next ();
        }

        
    }

    /// <summary>
    /// Replays the add prompt every 7 s while the slot stays at zero, each round starting a new
    /// coroutine. Once the slot has uses, it clears coroutine so that UpdateBonusButtons can start
    /// another loop later.
    /// </summary>
    IEnumerator AnimateButton(int buttonIndex)
    {
        yield return new WaitForSeconds(7f);
        if (boughtBonusesLeft[buttonIndex] > 0)
        {
            coroutine = null;
            yield break;
        }
        bonusButtons[buttonIndex].GetComponent<Animator>().Play("AddPlus");
        StartCoroutine(AnimateButton(buttonIndex));
    }

    /// <summary>
    /// Refreshes the four counters from PlayerPrefs, creating a key with value 1 when it is absent.
    /// A slot at zero shows the add sprite with no text and starts AnimateButton when no loop is
    /// running, but only if a shop is present or Main.innerID contains the tested marker; otherwise
    /// the slot shows its number, even 0.
    /// </summary>
    public void UpdateBonusButtons ()
    {
        for (int i = 0; i < 4; i++)
        {
            if (!PlayerPrefs.HasKey ("bonusLeft" + i))
            {
                PlayerPrefs.SetInt ("bonusLeft" + i, 1);
                PlayerPrefs.Save ();
            }

            if (PlayerPrefs.GetInt ("bonusLeft" + i) == 0)
            {
                if ((UnityIAPShop.shopPresent) || (Main.innerID.Contains ("amazon")))
                {
                    bonusImages[i].sprite = bonusSprites[1];
                    bonusTexts[i].text = string.Empty;
                    if (coroutine == null)
                    {
                        coroutine = StartCoroutine (AnimateButton (i));
                    }
                    continue;
                }
            }
            bonusImages[i].sprite = bonusSprites[0];
            bonusTexts[i].text = PlayerPrefs.GetInt("bonusLeft" + i).ToString();
        }
    }

    /// <summary>
    /// Advances the timers and drains the blitz slider once time has run out.
    /// </summary>
    protected override void Update ()
    {
        base.Update ();
        if (time > 0)
        {
            time -= Time.deltaTime;
        }
        else
        {
            // The drain is 0.005 × multiplier per second, so a full slider lasts 200 / multiplier
            // seconds, which is 50 s at 4. At zero, a multiplier above its baseline drops back to
            // it through the setter.
            slider.value -= Time.deltaTime * 0.005f * _multiplier;
            if (slider.value <= 0 && _multiplier > 1 && !BaseProfile.instance.MultiplaerEnabled)
                multiplier = 1;
            else
                if(slider.value <= 0 && _multiplier > 10 && BaseProfile.instance.MultiplaerEnabled)
                    multiplier = 10;
        }

        timeSpend += Time.deltaTime;

        // Counts down the three-second window that inTimeTileAchive checks.
        AchiveTimerTileInTime -= Time.deltaTime;
        timerGame += Time.deltaTime;
    }

    /// <summary>
    /// Clears the first-launch flag for the mode just played.
    /// </summary>
    protected override void OnDestroy ()
    {
        if (BaseProfile.instance.firstLaunch && BaseProfile.instance.isClassic)
        {
            BaseProfile.instance.firstLaunch = false;
        }

        if (BaseProfile.instance.firstLaunchBlitzGame && !BaseProfile.instance.isClassic)
        {
            BaseProfile.instance.firstLaunchBlitzGame = false;
        }

        coroutine = null;

        base.OnDestroy();
    }

    /// <summary>
    /// Every finish records three stars. A win completes the level, and lastPlayedLevel then points
    /// one past it.
    /// </summary>
    protected override void LoadFinishData (bool success)
    {
        int stars = 3;
        BaseProfile.instance.stars = stars;
        if (success)
        {
            LevelManager.instance.CompleteLevel(stars);
        }

        BaseProfile.instance.lastPlayedLevel = level + (success ? 1 : 0);

        base.LoadFinishData (success);
    }

    #region FILL_TABLE

    /// <summary>
    /// Builds tileSet as consecutive matching pairs for info.count tiles and adds two season and
    /// two flower pairs on boards over 72 tiles. The result is saved for replay.
    /// </summary>
    private void PrepareTileSet ()
    {
        tileSet = new List<int>();

        //создадим случайный набор типов плиток с которыми мы потом будем работать
        List<int> tileTypes = new List<int>();

        for (int i = 0; i < 34; i++)
        {
            tileTypes.Add(i);
        }

        Shuffle(tileTypes);

        //удалим последние типы из набора, если плиток на уровне меньше 144
        if (info.count < 144)
        {
            // typesNeeded is count / 4 rounded up, since each type is dealt up to four times.
            // Example: 100 tiles keep 25 types and 42 tiles keep 11.
            bool multipleOfFour = (info.count % 4) == 0;
            int typesNeeded = (info.count / 4) + (multipleOfFour ? 0 : 1);
            if (tileTypes.Count > typesNeeded)
                tileTypes.RemoveRange(typesNeeded, tileTypes.Count - typesNeeded);
        }

        //попарно дублируем типы плиток которые хотим на уровне видеть
        tileTypes.AddRange(tileTypes);

        //перемешаем перед использованием
        Shuffle(tileTypes);

        //используем первые N типов плиток
        for (int i = 0; i < tileTypes.Count; i++)
        {
            // Each entry of the doubled list adds one pair until count is reached. With 100 tiles
            // all 50 entries are used, four tiles of each type. With 144 tiles the 34 types give
            // 68 pairs, 136 tiles, and the special tiles supply the last 8.
            if (tileSet.Count >= info.count)
                break;

            tileSet.Add(tileTypes[i]);
            tileSet.Add(tileTypes[i]);
        }

        if (info.count > 72)
        {
            if (info.count < 144)
            {
                //удалим все плитки двух случайных типов
                int type1 = tileSet[UnityEngine.Random.Range(0, tileSet.Count - 1)];
                // On boards of 73–143 tiles, dropping two whole types normally frees 8 slots for
                // the 8 special tiles added next; with 100 tiles the count goes 100 → 92 → 100.
                tileSet.RemoveAll(tt => tt == type1);

                int type2 = tileSet[UnityEngine.Random.Range(0, tileSet.Count - 1)];
                tileSet.RemoveAll(tt => tt == type2);
            }

            //добавим 4 плитки из неувиденного типа
            List<int> seasonTypes = new List<int>();
            // Four distinct types 34–37 form two pairs; AllowedTypes lets any two members of a
            // group match.
            for (int i = 34; i < 38; i++)
            {
                seasonTypes.Add(i);
            }
            Shuffle(seasonTypes);

            //seasons
            int spot1a = UnityEngine.Random.Range(0, tileSet.Count / 2);
            // Inserting at an even index keeps every existing pair aligned, since
            // FillFieldUsingOrder reads the entries two at a time.
            tileSet.Insert(2 * spot1a, seasonTypes[0]);
            tileSet.Insert(2 * spot1a + 1, seasonTypes[1]);

            int spot1b = UnityEngine.Random.Range(0, tileSet.Count / 2);
            tileSet.Insert(2 * spot1b, seasonTypes[2]);
            tileSet.Insert(2 * spot1b + 1, seasonTypes[3]);

            //flowers
            List<int> flowerTypes = new List<int>();
            for (int i = 38; i < 42; i++)
            {
                flowerTypes.Add(i);
            }

            Shuffle(flowerTypes);

            int spot2a = UnityEngine.Random.Range(0, tileSet.Count / 2);
            tileSet.Insert(2 * spot2a, flowerTypes[0]);
            tileSet.Insert(2 * spot2a + 1, flowerTypes[1]);

            int spot2b = UnityEngine.Random.Range(0, tileSet.Count / 2);
            tileSet.Insert(2 * spot2b, flowerTypes[2]);
            tileSet.Insert(2 * spot2b + 1, flowerTypes[3]);
        }

        // Before the tutorial, the last two entries become two flowers. They go to the last pair
        // popped by FillFieldUsingOrder, which is the first pair BuildFillOrderList took from the
        // full layout, so both are free at the start.
        if (!BaseProfile.instance.TutorialShown)
        {
            List<int> tutorialFlowerTypes = new List<int>();

            for (int i = 38; i < 42; i++)
            {
                tutorialFlowerTypes.Add(i);
            }

            Shuffle(tutorialFlowerTypes);
            tileSet[tileSet.Count - 1] = tutorialFlowerTypes[0];
            tileSet[tileSet.Count - 2] = tutorialFlowerTypes[1];
        }

        // Kept statically so that a replay can deal the same types.
        replayTileSet.Clear();
        replayTileSet.AddRange(tileSet);
    }

    /// <summary>
    /// Allocates field with every cell set to -1. Layers get max_l + 1 slots so that CanSelect can
    /// read layer l + 1 above a top-layer tile.
    /// </summary>
    private void ClearField ()
    {
        field = new int[max_y + 1][][];
        for (int y = 0; y < (max_y + 1); y++)
        {
            field[y] = new int[max_x + 1][];

            for (int x = 0; x < (max_x + 1); x++)
            {
                field[y][x] = new int[max_l + 1];
                for (int l = 0; l < (max_l + 1); l++)
                {
                    field[y][x][l] = -1;
                }
            }
        }
    }

    /// <summary>
    /// Places a placeholder for each tile the level items describe. An item is a block of rows ×
    /// cols tiles from its corner (x, y) on its layer, stepping two cells per tile. Example: an
    /// item at (4, 2) with 2 rows and 3 cols fills corners at columns 4, 6 and 8 on rows 2 and 4.
    /// </summary>
    private void InitField ()
    {
        fakeTiles = new List<TilePosition>();

        for (int i = 0; i < info.items.Count; i++)
        {
            ItemInfo item = info.items[i];
            for (int y = 0; y < item.rows; y++)
            {
                for (int x = item.cols - 1; x >= 0; x--)
                {
                    int row = item.y + y * 2;
                    int col = item.x + x * 2;
                    AddFakeTile(new TilePosition(row, col, item.level));
                }
            }
        }
    }

    /// <summary>
    /// Strips the placeholders off one free pair at a time, pushing each pair, until none are left;
    /// this returns every field cell to -1. With saveFillOrder set, the order is also copied to the
    /// static replay stack.
    /// </summary>
    private void BuildFillOrderList(bool saveFillOrder = false)
    {
        fillOrder = new Stack<TilePair>();

        while (fakeTiles.Count > 0)
        {
            TilePair randomPair = GetRandomPair();
            fillOrder.Push(randomPair);
            RemoveFakeTile(randomPair.tp1);
            RemoveFakeTile(randomPair.tp2);
        }

        // ToArray lists the top of the stack first and pushing reverses it. The replay path's new
        // Stack<TilePair>(replayFillOrder) reverses it again, so a replay pops the pairs in this
        // same order.
        if (saveFillOrder)
        {
            replayFillOrder.Clear();
            foreach (TilePair tp in fillOrder.ToArray())
            {
                replayFillOrder.Push(tp);
            }
        }
    }

    //метод случайным образом возвращает два расположения плиток на уровне которые в последствии будут заполнены типами плиток
    private TilePair GetRandomPair ()
    {
        //соберем все позиции для плиток которые можно выделить
        List<TilePosition> freePositions = new List<TilePosition>();

        // Collects the placeholders that CanSelect accepts and tracks the highest of them.
        TilePair tp = new TilePair();

        TilePosition topFree = null;

        foreach (TilePosition t in fakeTiles)
        {
            if (CanSelect(t))
            {
                freePositions.Add(t);

                if (topFree == null || t.l > topFree.l)
                {
                    topFree = t;
                }
            }
        }

        // With more free positions than twice (top free layer + 1), any two are paired at random.
        // Otherwise the highest free position must be in the pair, which opens the placeholders
        // beneath it. Example: with the top free layer at 2, a random pair needs at least 7 free
        // positions.
        if (freePositions.Count > 2 * (topFree.l + 1))
        {
            freePositions.Shuffle();

            tp.tp1 = freePositions[0];
            tp.tp2 = freePositions[1];
        }
        else
        {
            // The pair is the top position plus a random other free one.
            freePositions.Remove(topFree);
            // The only free position: its pair is any other remaining position.
            if (freePositions.Count == 0)
                freePositions = fakeTiles.FindAll(t => t != topFree);
            freePositions.Shuffle();

            tp.tp1 = topFree;
            tp.tp2 = freePositions[0];
        }

        return tp;
    }

    //метод заполняет все позиции для плиток на уровне настоящими плитками (TileScript)
    private void FillFieldUsingOrder ()
    {
        // Pops the fill order and gives each position the next tileSet entry, so both members of a
        // pair get consecutive entries; tileSet needs two entries per pair.
        tiles = new List<TileScript>();

        int index = 0;
        while (fillOrder.Count > 0)
        {
            TilePair tp = fillOrder.Pop();
            AddTile(tp.tp1, tileSet[index]);
            index++;
            AddTile(tp.tp2, tileSet[index]);
            index++;
        }

        tilesLeft = tiles.Count;
    }

    #endregion FILL_TABLE

    /// <summary>
    /// The shuffle bonus keeps the positions and types of the remaining tiles but deals the types
    /// again over those positions with a new fill order, then destroys and recreates every tile.
    /// </summary>
    private void ShuffleTilesNew ()
    {
        // The old tile objects are destroyed below, so the undo history from before the shuffle is
        // dropped.
        undoStack.Clear();

        RebuildTileSet();

        ReinitField();

        BuildFillOrderList();

        //2
        //удалим плитки
        foreach (TileScript t in tiles)
        {
            // BuildFillOrderList has already emptied the cells, so this mainly destroys the
            // objects; RemoveTile leaves the list alone, which lets the loop run over it and clear
            // it afterwards.
            RemoveTile(t);
        }

        //3
        tiles.Clear();

        //4
        //создадим новую колоду плиток
        //и расставим плитки
        FillFieldUsingOrder();

        //5
        SortTiles(1);

        StartCoroutine(ShuffleAnimationCoroutine());
    }

    //создает новый массив плиток из типов плиток, оставшихся на уровне
    private void RebuildTileSet ()
    {
        // Rebuilds tileSet from the tiles still on the board: regular types collapse to one entry
        // per pair and are shuffled, then the special types are reinserted as pairs.
        List<int> regularTypes = new List<int>();
        List<int> seasonTypes = new List<int>();
        List<int> flowerTypes = new List<int>();
        foreach (TileScript t in tiles)
        {
            if(currentTiles[t.t].name.Contains("p"))
            {
                seasonTypes.Add(t.t);
            }
            else
            if(currentTiles[t.t].name.Contains("f"))
            {
                flowerTypes.Add(t.t);
            }
            else
            {
                regularTypes.Add(t.t);
            }
        }
        // For each index, removes the first later duplicate. Example: [3,5,3,3,5,3] becomes
        // [3,5,3], one entry for each pair, and re-adding each entry twice restores six tiles.
        for (int i = 0; i < regularTypes.Count - 1;i++ )
        {
            for (int j = i + 1; j < regularTypes.Count; j++)
            {
                if (i != j && regularTypes[i] == regularTypes[j])
                {
                    regularTypes.RemoveAt(j);
                    break;
                }
            }
        }

        Shuffle(regularTypes);

        tileSet.Clear();

        foreach (int t in regularTypes)
        {
            tileSet.Add(t);
            tileSet.Add(t);
        }

        // Special tiles leave the board in pairs, so two or four of a group remain; each two
        // becomes one pair inserted at an even index.
        if(seasonTypes.Count> 0)
        {
            Shuffle(seasonTypes);

            int spot2 = UnityEngine.Random.Range(0, tileSet.Count / 2);
            tileSet.Insert(2 * spot2, seasonTypes[0]);
            tileSet.Insert(2 * spot2 + 1, seasonTypes[1]);

            if(seasonTypes.Count == 4)
            {
                int spot3 = UnityEngine.Random.Range(0, tileSet.Count / 2);
                tileSet.Insert(2 * spot3, seasonTypes[2]);
                tileSet.Insert(2 * spot3 + 1, seasonTypes[3]);
            }
        }
        if (flowerTypes.Count > 0)
        {
            Shuffle(flowerTypes);
            int spot2 = UnityEngine.Random.Range(0, tileSet.Count / 2);
            tileSet.Insert(2 * spot2, flowerTypes[0]);
            tileSet.Insert(2 * spot2 + 1, flowerTypes[1]);
            if(flowerTypes.Count == 4)
            {
                int spot3 = UnityEngine.Random.Range(0, tileSet.Count / 2);
                tileSet.Insert(2 * spot3, flowerTypes[2]);
                tileSet.Insert(2 * spot3 + 1, flowerTypes[3]);
            }
        }
    }

    /// <summary>
    /// Clears field and sets a placeholder at each remaining tile's position so that
    /// BuildFillOrderList plans over the current shape.
    /// </summary>
    private void ReinitField ()
    {
        fakeTiles = new List<TilePosition>();

        ClearField();
        foreach (TileScript t in tiles)
        {
            AddFakeTile(new TilePosition(t.r, t.c, t.l));
        }
    }

    /// <summary>
    /// Marks the position's 2×2 cells with 0 and records the position; RemoveFakeTile reverses both
    /// steps.
    /// </summary>
    private void AddFakeTile (TilePosition tp)
    {
        int row = tp.r;
        int col = tp.c;
        int level = tp.l;
        field[row][col][level] = 0;
        field[row + 1][col][level] = 0;
        field[row + 1][col + 1][level] = 0;
        field[row][col + 1][level] = 0;
        fakeTiles.Add(tp);
    }

    private void RemoveFakeTile (TilePosition tp)
    {
        int row = tp.r;
        int col = tp.c;
        int level = tp.l;
        field[row][col][level] = -1;
        field[row + 1][col][level] = -1;
        field[row + 1][col + 1][level] = -1;
        field[row][col + 1][level] = -1;
        fakeTiles.Remove(tp);
    }

    /// <summary>
    /// Writes type t into the 2×2 cells, instantiates the prefab under container and places it with
    /// GetTilePosition. The cells and the tiles list must change together, because CanSelect reads
    /// the cells and the rest of the code iterates tiles.
    /// </summary>
    private void AddTile (int t, int r, int c, int l, bool undo = false)
    {
        field[r][c][l] = t;
        field[r + 1][c][l] = t;
        field[r + 1][c + 1][l] = t;
        field[r][c + 1][l] = t;

        TileScript tileScript = Instantiate(this.tilePrefab).GetComponent<TileScript>();
        tileScript.transform.SetParent(this.container.transform, false);
        tileScript.Init(t, r, c, l);
        tileScript.transform.localPosition = GetTilePosition(tileScript);
        // The shadow is (max_l − 1 − l) × 20 / 255. With max_l 4, layer 0 gets 60 / 255 ≈ 0.24 and
        // layer 3 gets 0.
        tileScript.shadowAlpha = ((field[r][c].Length-2) * koef - l * koef)/255f;
        tiles.Add(tileScript);

        // An undo tile starts invisible and fades in through ShowUndoTile.
        if (undo)
        {
            Color tmp_color = tileScript.fadeImage.color;
            tmp_color.a = 0;
            tileScript.fadeImage.color = tmp_color;
            tileScript.tileAlpha = 0f;
            StartCoroutine (ShowUndoTile (tileScript));
        }

    }

    /// <summary>
    /// Waits a frame before darkening the new tile and another before fading it in over 0.3 s.
    /// </summary>
    IEnumerator ShowUndoTile(TileScript t)
    {
        yield return new WaitForEndOfFrame ();
        t.SetDarken (topL, 0);
        yield return new WaitForEndOfFrame ();
        LeanTween.value (t.gameObject, (float f) =>
        {
            t.tileAlpha = f;
        }, 0, 1, 0.3f);
    }

    private void AddTile (TileScript t, bool undo = false)
    {
        AddTile(t.t, t.r, t.c, t.l, undo);
    }

    private void AddTile (TilePosition tp, int type, bool undo = false)
    {
        AddTile(type, tp.r, tp.c, tp.l, undo);
    }

    /// <summary>
    /// Last step of taking a tile, also used by the shuffle: it clears cells only for tiles still
    /// listed, destroys the object, and raises a win when tilesLeft is zero.
    /// </summary>
    private void RemoveTile (TileScript t)
    {
        // A taken tile's cells were cleared by HideTile, and an undo may have filled them again.
        if (tiles.Contains(t))
        {
            field[t.r][t.c][t.l] = -1;
            field[t.r + 1][t.c][t.l] = -1;
            field[t.r + 1][t.c + 1][t.l] = -1;
            field[t.r][t.c + 1][t.l] = -1;
        }

        DestroyImmediate(t.gameObject);


        if (tilesLeft <= 0)
        {
            InvokeFinish(0, true);
        }
    }

    /// <summary>
    /// Orders tiles with TileScript.TileLayerComparer and sets sortOrder to 4 × index, with a
    /// matching sibling order. An alpha of 0 hides every tile (start), 1 shows every tile
    /// (shuffle), and a negative value keeps the current alpha (undo).
    /// </summary>
    private void SortTiles (float alpha, bool deselect = true)
    {
        tiles.Sort(TileScript.TileLayerComparer);

        for (int i = 0; i < tiles.Count; i++)
        {

            tiles[i].sortOrder = 4 * i;
            if (alpha >= 0)
            {
                tiles[i].tileAlpha = alpha;
            }
            tiles[i].SetDarken(topL, 0);
            tiles[i].transform.SetSiblingIndex(i);

            if (deselect)
            {
                tiles[i].selected = false;
            }

        }
    }

    /// <summary>
    /// Computes x = c·ds.x + l·dl.x + sz.x/2 + max_l·dl.x/2 and y = r·ds.y + l·dl.y + sz.y/2, then
    /// subtracts half of contSize. With the default metrics, c = 4, l = 1, r = 2 and max_l = 3 give
    /// (8.735, 6.675) before that subtraction.
    /// </summary>
    private Vector3 GetTilePosition (TileScript tile)
    {
        return new Vector3(tile.c * ds.x + tile.l * dl.x + 0f * ds.x + sz.x * 0.5f + max_l * dl.x / 2, tile.r * ds.y + tile.l * dl.y + 0f * ds.y + sz.y * 0.5f, 0f) - contSize / 2;
    }

    /// <summary>
    /// Returns whether any free matching pair exists, treating an empty board as yes. Along the way
    /// it refreshes hint hiding, calls InvokeFinish(0, false) when at most one tile is free, and
    /// re-darkens every tile when the highest free layer changes.
    /// </summary>
    private bool CheckTiles ()
    {
        if (tiles.Count == 0)
        {
            return true;
        }

        bool found = false;
        int freeTileCount = 0;
        int maxFoundLevel = 0;
        foreach (TileScript tile1 in tiles)
        {
            // In hint mode every tile that cannot be taken is hidden; otherwise every tile is
            // shown.
            tile1.hidden = hideAlpaTiles ? !CanSelect(tile1, false) : false;
            if (CanSelect(tile1))
            {
                freeTileCount++;
                if (tile1.l > maxFoundLevel)
                {
                    maxFoundLevel = tile1.l;
                }

                if (!found)
                {
                    foreach (TileScript tile2 in tiles)
                    {
                        if (tile1.GetInstanceID() == tile2.GetInstanceID())
                        {
                            continue;
                        }

                        if (CanSelect(tile1) && CanSelect(tile2) && AllowedTypes(tile1, tile2))
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }
        }

        // Zero or one free tile cannot form a pair, whatever bonuses are left.
        if (freeTileCount <= 1)
        {
            InvokeFinish(0, false);
        }

        // maxFoundLevel starts at 0, so topL ends at the highest layer holding a free tile.
        if (maxFoundLevel != topL)
        {
            topL = maxFoundLevel;
            foreach (TileScript tile in tiles)
            {
                tile.SetDarken(topL, 1);
            }
        }

        return found;
    }

    /// <summary>
    /// Counts consecutive special matches of one category, 0 for p and 1 for f. The first match
    /// sets the count to 0, and the fourth in a row reaches 3, gives the achievement and restarts
    /// the run. Regular matches do not call this, so they leave the run intact.
    /// </summary>
    private void checkAchiveOneCategoriTile(int category)
    {
        if(previousCategory == category)
        {
            countTileOneCategori++;
        }
        else
        {
            countTileOneCategori = 0;
        }

        if(countTileOneCategori == 3)
        {
            countTileOneCategori = 0;
            AchivmentCheck.AddValue("oneCategoryTiles");
        }

        previousCategory = category;
    }

    /// <summary>
    /// Two p sprites match, and two f sprites match; otherwise the types must be equal. Only
    /// OnClickTile passes taken as true, which feeds the achievement counter.
    /// </summary>
    public bool AllowedTypes(TileScript t1, TileScript t2, bool taken = false)
    {
        //основной алгоритм сопоставления типов плиток
        if (currentTiles [t1.t].name.Contains ("p") && currentTiles [t2.t].name.Contains ("p"))
        {
            if (taken)
                checkAchiveOneCategoriTile(0);
            return true;
        }
        if (currentTiles[t1.t].name.Contains("f") && currentTiles[t2.t].name.Contains("f"))
        {
            if (taken)
                checkAchiveOneCategoriTile(1);
            return true;
        }

        return t1.t == t2.t;
    }

    /// <summary>
    /// A tile is free when all four cells above it on layer l + 1 are empty and, on both of its
    /// rows, either column c − 1 or column c + 2 is empty; at column 0 the left side counts as
    /// open. Example: a tile at c = 4 is blocked on the left by anything in column 3 and on the
    /// right by anything in column 6.
    /// </summary>
    public bool CanSelect(int r, int c, int l, bool debug = false)
    {
        if (field[r][c][l + 1] != -1)
        {
            return false;
        }
        if (field[r + 1][c][l + 1] != -1)
        {
            return false;
        }
        if (field[r + 1][c + 1][l + 1] != -1)
        {
            return false;
        }
        if (field[r][c + 1][l + 1] != -1)
        {
            return false;
        }

        bool leftFree = c == 0 || field[r][c - 1][l] == -1 && field[r + 1][c - 1][l] == -1;
        bool rightFree = field[r][c + 2][l] == -1 && field[r + 1][c + 2][l] == -1;
        return leftFree || rightFree;
    }

    public bool CanSelect(TileScript t, bool debug = false)
    {
        return CanSelect(t.r, t.c, t.l, debug);
    }

    private bool CanSelect (TilePosition t, bool debug = false)
    {
        return CanSelect(t.r, t.c, t.l, debug);
    }

    /// <summary>
    /// Takes a tile: it leaves the tiles list, stops taking input, goes onto undoStack and flies
    /// out over 0.3 s, and RemoveTile destroys it when the tween ends.
    /// </summary>
    private LTDescr HideTile(TileScript t)
    {
        if (!BaseProfile.instance.TutorialShown)
        {
            MainTutorial.instance.Next ();
        }

        tiles.Remove(t);
        t.tileButton.interactable = false;
        t.tileButton.collider.enabled = false;
        // Raised by 1000 so that the tile draws above the board while it flies out.
        t.sortOrder += 1000;
        t.selected = false;
        undoStack.Push(t);

        Vector3 startPosition = t.transform.position;
        // Half of the tile's offset from infinitPoint: a tile 4 units to its right moves 2 more
        // units right while growing to 1.5× and fading out.
        Vector3 deltaPosition = 0.5f * (t.transform.position - infinitPoint.position);
        deltaPosition.z = 0;
        LTDescr result = LeanTween.value(t.gameObject, (float f) =>
        {
            t.transform.localScale = (1 + f / 2) * Vector3.one;
            t.tileAlpha = 1 - f;
            t.transform.position = startPosition + f * deltaPosition;
        }, 0, 1, 0.3f).setOnComplete(() =>
        {
            RemoveTile(t);
        });

        // The cells clear at once rather than when the tween ends, so the CheckTiles run 0.1 s
        // later already sees the pair gone.
        field[t.r][t.c][t.l] = -1;
        field[t.r + 1][t.c][t.l] = -1;
        field[t.r + 1][t.c + 1][t.l] = -1;
        field[t.r][t.c + 1][t.l] = -1;
        if (hideAlpaTiles)
        {
            hideAlpaTiles = false;
        }

        if (highlightPair)
        {
            ResetPairHighlight();
        }

        // Reaching zero schedules the win after 0.5 s.
        tilesLeft--;
        if (tilesLeft <= 0)
        {
            InvokeFinish(0.5f, true);
        }
        return result;
    }

    /// <summary>
    /// One frame later, locks input and starts the hint pulse.
    /// </summary>
    private IEnumerator HideAnimationCoroutine()
    {
        yield return new WaitForEndOfFrame ();
        isAnim = true;
        HideAnimation();
    }

    /// <summary>
    /// Pulses each tile outward by an eighth of its offset from infinitPoint and back, staggered by
    /// column so that the wave sweeps from left to right. At each tile's peak the hint hiding is
    /// applied, unless hint mode has ended by then.
    /// </summary>
    private void HideAnimation()
    {
        foreach (TileScript tile in tiles)
        {
            Vector3 startPosition = tile.transform.position;
            Vector3 deltaPosition = 0.125f * (tile.transform.position - infinitPoint.position);
            deltaPosition.z = 0;
            // Example: a tile in column 10 starts after 0.2 s and is hidden at 0.45 s.
            float tileDelay = 0.02f * tile.c;
            LeanTween.value (tile.gameObject, (float f) => {
                tile.transform.localScale = (1 + f / 8) * Vector3.one;
                tile.transform.position = startPosition + f * deltaPosition;
            }, 0, 1, 0.25f).setEase (LeanTweenType.easeInOutSine).setDelay (tileDelay).setLoopPingPong (1).onComplete = delegate () {
                isAnim = false;
            };

            MonoBehaviourUtils.InvokeAction (this, 0.25f + tileDelay, () =>
            {
                tile.hidden = hideAlpaTiles ? !CanSelect(tile, false) : false;
            }, false);
        }
    }

    /// <summary>
    /// Opening animation: each tile flies from a random point to its place while fading in over
    /// 0.75 s. It blocks input and the shuffle bonus; each tween's completion clears isAnim, and
    /// shuffleInProgress clears after 1.05 s.
    /// </summary>
    private void StartAnimation()
    {
        shuffleInProgress = true;
        isAnim = true;
        for (int i = 0; i < tiles.Count; i++)
        {
            float randX = UnityEngine.Random.Range(-contSize.x, contSize.x); //left right
            float randY = UnityEngine.Random.Range(-contSize.y, contSize.y); // vertical
            Vector3 containerScale = container.localScale;
            // The random y is scaled by the container's x scale.
            Vector3 startPosition = new Vector3(randX, randY*containerScale.x, 0);

                tiles [i].transform.localPosition =  startPosition;
            Vector3 endPosition = GetTilePosition(tiles[i]);

            int index = i;
            // The delay is 0.05 s per layer plus 0.01 s per row, so a tile on layer 2, row 10
            // waits 0.2 s.
            LeanTween.value(tiles[i].gameObject, (float f) =>
            {
                    tiles [index].transform.localPosition = Vector3.Lerp (startPosition, endPosition, f);
                tiles[index].tileAlpha = f;
            }, 0, 1, 0.75f).setEase(LeanTweenType.easeInOutSine).setDelay(0.05f * tiles[i].l + zoomFactor * tiles[i].r).onComplete = delegate()
                {
                    isAnim = false;
                };
            tiles[i].SetDarken(topL, 0);
        }

        Invoke("ResetShuffleProgress", 1.05f);
    }

    private IEnumerator ShuffleAnimationCoroutine()
    {
        yield return new WaitForEndOfFrame ();
        ShuffleAnimation();
    }

    /// <summary>
    /// The tiles are already at their new places; each moves to a random point within half the
    /// board size and ping-pongs back, 0.5 s each way.
    /// </summary>
    private void ShuffleAnimation ()
    {
        isAnim = true;
        for (int i = 0; i < tiles.Count; i++)
        {
            tiles[i].tileAlpha = 1;
            LeanTween.moveLocal(tiles[i].gameObject, new Vector3(UnityEngine.Random.Range(-contSize.x / 2, contSize.x / 2), UnityEngine.Random.Range(-contSize.y / 2, contSize.y / 2), 0), 0.5f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong(1).onComplete = delegate()
                {
                    isAnim = false;
                };
        }

        Invoke("ResetShuffleProgress", 1.05f);
    }

    private void ResetShuffleProgress()
    {
        shuffleInProgress = false;
    }

    /// <summary>
    /// Counts matches made within 3 s of the previous one. The third such match in a row gives the
    /// achievement and restarts the count, and a slower match resets the count to 0.
    /// </summary>
    private void inTimeTileAchive()
    {
        if(AchiveTimerTileInTime > 0)
        {
            AchiveCountTileInTime++;
        }
        else
        {
            AchiveCountTileInTime = 0;
        }

        AchiveTimerTileInTime = 3f;

        if(AchiveCountTileInTime == 3)
        {
            AchiveCountTileInTime = 0;
            AchivmentCheck.AddValue("inTimeThreeTiles");
        }
    }

    /// <summary>
    /// Gives the achievement for a pair on one layer whose corners are under 3 cells apart on both
    /// axes. Since corners step by 2, that means adjacent or half-offset tiles.
    /// </summary>
    private void AchiveNearTiles(TileScript a, TileScript b)
    {
        if (a.l == b.l)
        {
            if (Mathf.Abs(a.r - b.r) < 3 && Mathf.Abs(a.c - b.c) < 3)
            {
                AchivmentCheck.AddValue("tilesNearOther");
            }
            
        }
    }

    /// <summary>
    /// Static so that the deal outlives the scene reload; StartScene uses the saved deal when
    /// replay is set.
    /// </summary>
    public static bool replay = false;
    private static List<int> replayTileSet = new List<int>();
    private static Stack<TilePair> replayFillOrder = new Stack<TilePair>();
    /// <summary>
    /// Currently selected tile, shared statically; HideTileCoroutine clears it when that tile is
    /// taken.
    /// </summary>
    public static TileScript selection = null;

    /// <summary>
    /// Handles a tile tap. A free tile is selected, paired with the current selection, or
    /// deselected when tapped again; a blocked tile shakes.
    /// </summary>
    public void OnClickTile(TileScript t)
    {
        if (isAnim)
        {
            return;
        }

        // The first tap starts Timer if it is not running and the tutorial has been shown.
        if (!Timer.isStarted && BaseProfile.instance.TutorialShown)
        {
            Timer.Go ();
        }

        if (CanSelect(t, true))
        {
            NTSound.GetSound("TileTap" + UnityEngine.Random.Range(1, 4)).PlayOneShot();

            if (selection == null)
            {
                selection = t;
                selection.selected = true;

                // Any previous selection pulse is stopped and its tile's scale reset before the
                // new pulse starts.
                if (selectTileAnim != null)
                {
                    selectTileAnim.trans.localScale = Vector3.one;
                    selectTileAnim.cancel();
                    selectTileAnim.cleanup();
                    selectTileAnim = null;
                }
                selectTileAnim = LeanTween.scale(t.gameObject, 1.05f * Vector3.one, 0.1f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong(1).setOnComplete(() =>
                {
                    selectTileAnim.cancel();
                    selectTileAnim.cleanup();
                    selectTileAnim = null;
                });
            }
            else if (selection != t)
            {
                // A match feeds the achievements, hides both tiles one frame later and checks for
                // moves after 0.1 s; a non-match moves the selection to t.
                if (AllowedTypes(selection, t, true))
                {
                    AchiveNearTiles(selection, t);
                    inTimeTileAchive();

                    NTSound.GetSound("Remove" + UnityEngine.Random.Range(1, 3)).PlayOneShot();
                    // t is hidden before selection, so undo pops the selected tile first.
                    StartCoroutine(HideTileCoroutine(t));
                    StartCoroutine(HideTileCoroutine(selection));
                    if (!bonusPanel.activeSelf)
                    {
                        bonusPanel.SetActive(true);
                    }

                    if (tutorialPlaying)
                    {
                        foreach (TileScript tile in tiles)
                        {
                            tile.tileButton.interactable = true;
                            tutorialPlaying = false;
                        }
                    }

                    // In blitz a match scores 2 × multiplier and then raises the multiplier; at 3
                    // it gives 6 and leaves 4.
                    if(!BaseProfile.instance.isClassic)
                    {
                        score += pScore * _multiplier;
                        multiplier++;

                    }

                    Invoke("CheckTilesWrap", 0.1f);
                }
                else
                {
                    selection.selected = false;
                    selection = t;
                    selection.selected = true;
                    if (selectTileAnim != null)
                    {
                        selectTileAnim.trans.localScale = Vector3.one;
                        selectTileAnim.cancel();
                        selectTileAnim.cleanup();
                        selectTileAnim = null;
                    }
                    selectTileAnim = LeanTween.scale(t.gameObject, 1.05f * Vector3.one, 0.075f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong(1).setOnComplete(() =>
                    {
                        selectTileAnim.cancel();
                        selectTileAnim.cleanup();
                        selectTileAnim = null;
                    });
                }
            }
            else
            {
                selection = null;
                t.selected = false;
            }
        }
        else
        {
            // A blocked tile moves right by ds.x / 16, ping-pongs to the left, then returns. Any
            // shake still running is cancelled first and its tile snapped back to its place.
            if (shakeTileAnim != null)
            {
                shakeTileAnim.cancel();
                shakeTileAnim.cleanup();
                shakeTileAnim = null;

                t.transform.localPosition = GetTilePosition(t);
            }

            float initPosX = t.transform.localPosition.x;

            // With the default ds.x of 1.78, the shake reaches about 0.11 units to each side.
            shakeTileAnim = LeanTween.moveLocalX(t.gameObject, initPosX + ds.x / 16f, 0.05f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
            {
                shakeTileAnim.cancel();
                shakeTileAnim = LeanTween.moveLocalX(t.gameObject, initPosX - ds.x / 16f, 0.05f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong(3).setOnComplete(() =>
                {
                    shakeTileAnim.cancel();
                    shakeTileAnim = LeanTween.moveLocalX(t.gameObject, initPosX, 0.05f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                    {
                        shakeTileAnim.cancel();
                        shakeTileAnim.cleanup();
                        shakeTileAnim = null;
                    });
                });
            });
        }
    }

    /// <summary>
    /// Defers the take by a frame and clears selection if it was the taken tile.
    /// </summary>
    private IEnumerator HideTileCoroutine(TileScript t)
    {
        yield return new WaitForEndOfFrame ();
        HideTile(t);
        if (t == selection)
        {
            selection = null;
        }
    }

    /// <summary>
    /// True only when undo and shuffle are both at zero and no free pair exists.
    /// </summary>
    public bool CheckForTheEnd ()
    {
        if (boughtBonusesLeft[2] == 0 && boughtBonusesLeft[3] == 0 && !CheckTiles())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Opens the end panel only when undo and shuffle are both at zero and GameObject.Find finds no
    /// active object named ShopPopup.
    /// </summary>
    public void OpenEndPanel ()
    {
        if ((UnityEngine.GameObject.Find ("ShopPopup") == null) && (boughtBonusesLeft[2] == 0) && (boughtBonusesLeft[3] == 0))
        {
            PopUpEndGame.OpenPanel (false);
        }
    }

    /// <summary>
    /// When no pair remains and no finish is pending, it opens the no-move panel, dims the hint and
    /// pair buttons, and pulses the undo and shuffle buttons that still have uses. Otherwise it
    /// closes that panel.
    /// </summary>
    private void CheckTilesWrap()
    {
        if (!CheckTiles() && !isFinishInvoked)
        {
            noTiles.OpenPanel(false);
            bonusButtons[1].interactable = false;
            bonusButtons[0].interactable = false;
            bonusButtons[0].image.color = new Color(1, 1, 1, 0.5f);
            bonusButtons[1].image.color = new Color(1, 1, 1, 0.5f);
            if (boughtBonusesLeft[2] > 0)
            {
				// The button's Animator is disabled for the pulse and re-enabled when the pulse
				// completes or when ResetButtonsHighlight cancels it.
				bonusButtons[2].GetComponent<Animator>().enabled = false;
                undoAnim = LeanTween.scale(bonusButtons[2].gameObject, 1.15f * Vector3.one, 0.75f).setEase(LeanTweenType.easeInOutSine).setFrom(Vector3.one).setLoopPingPong(4).setOnComplete(() =>
                {
					bonusButtons[2].GetComponent<Animator>().enabled = true;
                    undoAnim = null;
                });
            }
            if (boughtBonusesLeft[3] > 0)
            {
				bonusButtons[3].GetComponent<Animator>().enabled = false;
                shuffleAnim = LeanTween.scale(bonusButtons[3].gameObject, 1.15f * Vector3.one, 0.75f).setEase(LeanTweenType.easeInOutSine).setFrom(Vector3.one).setLoopPingPong(4).setOnComplete(() =>
                {
					bonusButtons[3].GetComponent<Animator>().enabled = true;
                    shuffleAnim = null;
                });
            }
            // With no shop and neither undo nor shuffle left, the loss is triggered after 0.5 s.
            if (UnityIAPShop.shopPresent == false && boughtBonusesLeft[2] == 0 && boughtBonusesLeft[3] == 0)
            {
                InvokeFinish(0.5f, false);
            }
        }
        else if (noTiles.isShowing)
        {
            noTiles.ClosePanel();
        }
    }

    private IEnumerator HighlightPairCoroutine(bool hideOthers = true)
    {
        yield return new WaitForEndOfFrame ();
        HighlightPair(hideOthers);
    }

    /// <summary>
    /// Searches for two free tiles that AllowedTypes accepts; the matching tile2 becomes
    /// highlightedTile1. If a pair is found, the other tiles can be hidden and both tiles are
    /// raised and lowered again.
    /// </summary>
    private void HighlightPair(bool hideOthers = true)
    {
        bool found = false;
        foreach (TileScript tile1 in tiles)
        {
            foreach (TileScript tile2 in tiles)
            {
                if (tile1.GetInstanceID() == tile2.GetInstanceID()) continue;

                if (CanSelect(tile1) && CanSelect(tile2) && AllowedTypes(tile1, tile2))
                {
                    highlightedTile1 = tile2;
                    highlightedTile2 = tile1;
                    found = true;
                    break;
                }
                else 
                    if(found)break;
            }
        }


        if (found)
        {
            highlightPair = true;

            if (hideOthers)
            {
                int t1ID = highlightedTile1.GetInstanceID();
                int t2ID = highlightedTile2.GetInstanceID();

                foreach (TileScript tile in tiles)
                {
                    int tID = tile.GetInstanceID();
                    tile.hidden = ((tID == t1ID) || (tID == t2ID)) ? false : true;
                }
            }

            //tutorial only
            if (tutorialPlaying)
            {
                foreach(TileScript t in tiles)
                {
                    if(t != highlightedTile1 && t != highlightedTile2)
                    {
                        t.tileButton.interactable = false;
                    }
                }
            }

            Vector3 startPosition1 = highlightedTile1.transform.localPosition;
            Vector3 deltaPosition1 = 0.25f * (highlightedTile1.transform.localPosition - infinitPoint.localPosition);
            Vector3 startPosition2 = highlightedTile2.transform.localPosition;
            Vector3 deltaPosition2 = 0.25f * (highlightedTile2.transform.localPosition - infinitPoint.localPosition);

            // Both tiles draw above the board while raised; the completion lowers them by the same
            // 1000 and frees input.
            highlightedTile1.sortOrder += 1000;
            highlightedTile2.sortOrder += 1000;

            isAnim = true;
            // Raises both tiles by a quarter of their offset from infinitPoint and to 1.5× scale,
            // then ping-pongs them back, 0.5 s each way.
            LeanTween.value(highlightedTile1.gameObject, (float value) =>
            {
                highlightedTile1.transform.localScale = (1 + value / 2) * Vector3.one;
                highlightedTile1.transform.localPosition = startPosition1 + value * deltaPosition1;

                highlightedTile2.transform.localScale = (1 + value / 2) * Vector3.one;
                highlightedTile2.transform.localPosition = startPosition2 + value * deltaPosition2;
            }, 0, 1, 0.5f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong(1).setOnComplete(() =>
            {
                highlightedTile1.tileButton.collider.enabled = true;
                highlightedTile1.sortOrder -= 1000;
                highlightedTile2.sortOrder -= 1000;
                isAnim = false;
            });
        }
    }

    private void ResetHighlightProgress()
    {
        highlightInProgress = false;
    }

    /// <summary>
    /// Unhides every tile and ends pair mode.
    /// </summary>
    private void ResetPairHighlight ()
    {
        foreach (TileScript tile in tiles)
        {
            tile.hidden = false;
        }
        highlightPair = false;
    }

    /// <summary>
    /// Stops any running bonus-button pulse and hands control back to that button's Animator.
    /// </summary>
    private void ResetButtonsHighlight ()
    {
        if (undoAnim != null)
        {
            undoAnim.cancel();
			bonusButtons[2].GetComponent<Animator>().enabled = true;
        }
        if (hideAnim != null)
        {
            hideAnim.cancel();
			bonusButtons[0].GetComponent<Animator>().enabled = true;
        }
        if (pairAnim != null)
        {
            pairAnim.cancel();
			bonusButtons[1].GetComponent<Animator>().enabled = true;
        }
        if (shuffleAnim != null)
        {
            shuffleAnim.cancel();
			bonusButtons[3].GetComponent<Animator>().enabled = true;
        }
    }

    /// <summary>
    /// Clamps 2 × count − 3 × id to 60–1200 seconds: 144 tiles at id 10 give 258, and at id 100 the
    /// result −12 clamps to 60.
    /// </summary>
    private float Calculate3StarTime  ()
    {
        return Mathf.Clamp (2 * info.count - 3 * info.id, 60, 1200);
    }

    #region TEMPLATES

    /// <summary>
    /// In-place Fisher–Yates shuffle: last walks down from the end and is swapped with a random
    /// index in [0, last], because Random.Range's integer upper bound is exclusive.
    /// </summary>
    private void Shuffle<T> (List<T> list)
    {
        int n = list.Count;
        for (int i = 0; i < n; i++)
        {
            int last = n - i - 1;
            int r = UnityEngine.Random.Range(0, last + 1);
            T t = list[last];
            list[last] = list[r];
            list[r] = t;
        }
    }

    #endregion TEMPLATES

    /// <summary>
    /// Reapplies the sprites from currentTiles to the live tiles after the set changes.
    /// </summary>
    public void UpdateTileSprites()
    {
        foreach (TileScript tile in tiles)
        {
            tile.bodyImage.sprite = currentTiles[tile.t];
        }
    }

    /// <summary>
    /// Starts the tutorial pair highlight; tutorialPlaying makes HighlightPair lock every other
    /// tile.
    /// </summary>
    private void ShowTutorial()
    {
        tutorialPlaying = true;
        HighlightPair();
    }

    /// <summary>
    /// The arrow drops from 15 units above highlightedTile1 to a third of a tile height above it,
    /// then bobs between there and two thirds without end; only that tile stays clickable.
    /// </summary>
    private void SetArrow1 ()
    {
        if (arrowAnim != null)
        {
            arrowAnim.cancel ();
            arrowAnim.cleanup ();
        }
        arrowAnim = LeanTween.moveLocal (arrow.gameObject, highlightedTile1.transform.localPosition + sz.y / 3 * Vector3.up, 0.5f).setFrom (highlightedTile1.transform.localPosition + 15 * Vector3.up).setEase (LeanTweenType.easeOutSine).setOnComplete (() =>
        {
            arrowAnim.cancel ();
            arrowAnim.cleanup ();
            arrowAnim = LeanTween.moveLocal (arrow.gameObject, highlightedTile1.transform.localPosition + 2 * sz.y / 3 * Vector3.up, 0.5f).setEase (LeanTweenType.easeInOutSine).setLoopPingPong (-1);
        });

        foreach (TileScript tile in tiles) {
            tile.tileButton.interactable = tile == highlightedTile1;
        }
    }

    /// <summary>
    /// Does the same for highlightedTile2, starting from wherever the arrow is.
    /// </summary>
    private void SetArrow2 ()
    {
        if (arrowAnim != null) {
            arrowAnim.cancel ();
            arrowAnim.cleanup ();
        }
        arrowAnim = LeanTween.moveLocal (arrow.gameObject, highlightedTile2.transform.localPosition + sz.y / 3 * Vector3.up, 0.5f).setEase (LeanTweenType.easeOutSine).setOnComplete (() =>
        {
            arrowAnim.cancel ();
            arrowAnim.cleanup ();
            arrowAnim = LeanTween.moveLocal (arrow.gameObject, highlightedTile2.transform.localPosition + 2 * sz.y / 3 * Vector3.up, 0.5f).setEase (LeanTweenType.easeInOutSine).setLoopPingPong (-1);
        });
        
        foreach (TileScript tile in tiles) {
            tile.tileButton.interactable = tile == highlightedTile2;
        }
    }

    /// <summary>
    /// Sends the arrow 15 units above highlightedTile2 and hides it, then makes every tile
    /// clickable and shows the bonus panel.
    /// </summary>
    private void SetArrow3 ()
    {
        if (arrowAnim != null)
        {
            arrowAnim.cancel ();
            arrowAnim.cleanup ();
        }
        arrowAnim = LeanTween.moveLocal (arrow.gameObject, highlightedTile2.transform.localPosition + 15 * Vector3.up, 0.5f).setEase (LeanTweenType.easeOutSine).setOnComplete (() =>
        {
            arrowAnim.cancel ();
            arrowAnim.cleanup ();
            arrowAnim = null;
            arrow.gameObject.SetActive (false);
        });
        
        foreach (TileScript tile in tiles) {
            tile.tileButton.interactable = true;
        }
        bonusPanel.SetActive (true);
    }
    /// <summary>
    /// Credits a purchase: ids idConsumable[0]–[3] add 10 uses to bonus slots 0–3, and
    /// idConsumable[4] adds 15 to every slot. The counts are saved before UpdateBonusButtons reads
    /// them back.
    /// </summary>
    public void ProcessProduct (UnityEngine.Purchasing.Product p)
    {
        int bonusIndex = 0;
        if (p.definition.id.Equals (UnityIAPShop.idConsumable[0]))
        {
            bonusIndex = 0;
            boughtBonusesLeft[bonusIndex] += 10;
            PlayerPrefs.SetInt ("bonusLeft" + bonusIndex, boughtBonusesLeft[bonusIndex]);
        }
        
        if (p.definition.id.Equals (UnityIAPShop.idConsumable[1]))
        {
            bonusIndex = 1;
            boughtBonusesLeft[bonusIndex] += 10;
            PlayerPrefs.SetInt ("bonusLeft" + bonusIndex, boughtBonusesLeft[bonusIndex]);
        }

        if (p.definition.id.Equals (UnityIAPShop.idConsumable[2]))
        {
            bonusIndex = 2;
            boughtBonusesLeft[bonusIndex] += 10;
            PlayerPrefs.SetInt ("bonusLeft" + bonusIndex, boughtBonusesLeft[bonusIndex]);
        }

        if (p.definition.id.Equals (UnityIAPShop.idConsumable[3]))
        {
            bonusIndex = 3;
            boughtBonusesLeft[bonusIndex] += 10;
            PlayerPrefs.SetInt ("bonusLeft" + bonusIndex, boughtBonusesLeft[bonusIndex]);
        }

        if (p.definition.id.Equals (UnityIAPShop.idConsumable[4]))
        {
            for (bonusIndex = 0; bonusIndex < 4; bonusIndex++)
            {
                boughtBonusesLeft[bonusIndex] += 15;
                PlayerPrefs.SetInt ("bonusLeft" + bonusIndex, boughtBonusesLeft[bonusIndex]);
            }
        }

        PlayerPrefs.Save ();
        UpdateBonusButtons ();
    }
}
