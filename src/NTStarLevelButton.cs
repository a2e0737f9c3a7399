/*
 * Configures a level-select button from LevelManager data: Init binds the click to set the current
 * level and load the Game scene, then applies lock state and stars from the level prefs.
 * levelIndex must be set before Init runs, because an index outside 0 to levelsTotal-1 leaves the
 * button unbound.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button), typeof(Image))]
public class NTStarLevelButton : MonoBehaviour {

	[Header("Label")]
	public Text levelIndexLabel;
	[Header("Stars")]
	public Image star1;
	public Image star2;
	public Image star3;
	[Header("Sprites")]
	public Sprite starOff;
	public Sprite starOn;

	[HideInInspector][SerializeField]
	private int _levelIndex = -1;
	public int levelIndex { 
		get{ return _levelIndex; } 
		set{ 
			_levelIndex = value;
			if(levelIndexLabel){
				// The label is one-based, so index 0 shows "1".
				levelIndexLabel.text = (_levelIndex + 1).ToString();
			}
		}
	}

	[HideInInspector]
	public bool forceAvaliable;

	private int _stars;
	public int stars { 
		get{ return _stars; } 
		set{
			// Clamped so that 5 lights three stars and -1 lights none.
			_stars = Mathf.Clamp(value, 0, 3);
			SetStars (_stars);
		}
	}

	private bool _showStars;
	public bool showStars{ 
		get{ return _showStars; } 
		set{
			_showStars = value;
			star1.gameObject.SetActive(_showStars);
			star2.gameObject.SetActive(_showStars);
			star3.gameObject.SetActive(_showStars);
		}
	}

	private bool _available;
	public bool available
	{
		get{ return _available; }
		set{
			_available = value;
			button.interactable = _available;

			// With a colour-tint transition the Button already dims itself when not interactable,
			// so only other transitions halve the image alpha.
			if(button.transition != Selectable.Transition.ColorTint)
			{
				tempColor = image.color;
				tempColor.a = _available ? 1 : 0.5f;
				image.color = tempColor;
			}
		}
	}

	private Button button;
	private Image image;
	private Level level;
	private Color tempColor;

	// Use this for initialization
	void Start () {
		Init ();
	}
		
	public void Init()
	{
		button = GetComponent<Button>();
		image = GetComponent<Image>();

		if( levelIndex < 0 || levelIndex >= LevelManager.instance.levelsTotal )
			return;

		// Clearing first keeps repeated Init calls from stacking duplicate click handlers.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(delegate {
			LevelManager.instance.currentLevel = levelIndex;
			Main.LoadSceneS("Game", false);
		});

		level = LevelManager.instance.GetLevelPrefs(levelIndex);
		// forceAvaliable or Main.unlock opens the level whatever its saved state.
		available = forceAvaliable || level.available || Main.unlock;
		stars = level.stars;
	}

	void SetStars(int count)
	{
		star1.sprite = count > 0 ? starOn : starOff;
		star2.sprite = count > 1 ? starOn : starOff;
		star3.sprite = count > 2 ? starOn : starOff;
	}
}
