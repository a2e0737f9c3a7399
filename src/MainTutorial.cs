/*
 * The first-launch tutorial of the Game scene (classic level 100, until BaseProfile.TutorialShown).
 * The scene gives the ordered steps; each calls one of MajongGame's tutorial methods by name
 * (ShowTutorial, SetArrow1, SetArrow2, SetArrow3) and/or opens a tutorial popup. The first step runs
 * once the level is dealt. A step with a popup waits for it to close; a step that points the arrow
 * at a tile waits for the tap on that tile; any other step goes straight on. Next(), called by
 * MajongGame when a tile goes or a bonus is used, also runs the next step.
 */
using System.Collections;
using UnityEngine;

public class MainTutorial : MonoBehaviour
{
	[System.Serializable]
	public class Step
	{
		public string method;
		public PopupPanel popup;
	}

	public static MainTutorial instance;

	public Step[] steps;

	private MajongGame game;
	private int current = -1;
	private int lastFrame = -1;

	void Awake()
	{
		instance = this;
	}

	IEnumerator Start()
	{
		if (BaseProfile.instance.TutorialShown || !BaseProfile.instance.isClassic)
			yield break;
		game = (MajongGame)Game.instance;
		// Waits for the deal and the tiles' fly-in, during which no tile takes a tap.
		yield return new WaitUntil(() => game.tiles != null && game.tiles.Count > 0);
		yield return new WaitForSeconds(1.1f);
		yield return new WaitUntil(() => !game.isAnim);
		Next();
	}

	public void Next()
	{
		// The two tiles of a pair go in the same frame: they move the tutorial on once.
		if (game == null || lastFrame == Time.frameCount)
			return;
		lastFrame = Time.frameCount;
		Run(current + 1);
	}

	private void Run(int index)
	{
		if (index >= steps.Length)
			return;
		current = index;
		Step step = steps[index];
		bool waits = false;

		if (!string.IsNullOrEmpty(step.method))
		{
			game.SendMessage(step.method);
			if (step.method == "SetArrow1" || step.method == "SetArrow2")
			{
				// The arrowed tile is the only one left to tap; its tap moves on.
				game.arrow.gameObject.SetActive(true);
				TileScript tile = game.tiles.Find(t => t.tileButton.interactable);
				if (tile != null)
				{
					waits = true;
					tile.tileButton.onClick.AddListener(go => { if (current == index && !game.isAnim) Next(); });
				}
			}
		}

		if (step.popup != null)
		{
			waits = true;
			step.popup.onPanelClosed.AddListener(() => { if (current == index) Run(index + 1); });
			step.popup.OpenPanel(false);
		}

		if (!waits)
			Run(index + 1);
	}
}
