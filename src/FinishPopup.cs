/*
 * Shows end-of-level results and wires the buttons that leave them. Configure, given the outcome,
 * records achievements on a win, sends score and time, shows win or lose text, keeps the best
 * score in the profile and, in classic mode, stores and shows the level time. Next level loads the
 * Game scene with the level number raised only when the next level is unlocked and below the cap
 * for the payment kind; otherwise it opens the levels grid.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(PopupPanel))]
public class FinishPopup : MonoBehaviour {

	[Header("Labels")]
	public Text winText;
	public Text loseText;

	[Header("Buttons")]
	public Button menuButton;
	public Button nextLevelButton;
	public Button replayButton;
	public Text score;
	public Text bestScore;
	public Text time;
	public Text bestTime;

	[Header("Grid")]
	public Transform grid;


	[HideInInspector]
	public PopupPanel panel;
	private DateSaver moodDate;

	void Awake() {
		panel = GetComponent<PopupPanel>();

		nextLevelButton.onClick.AddListener(()=>
		                              {
			Time.timeScale = 1;

			string levelToLoad = "";
			// The next level counts as unlocked if its prefs say so or the stars equal three per
			// level up to it, e.g. 6 stars after finishing level 1.
			bool nextLevelUnlocked = LevelManager.instance.GetLevelPrefs(LevelManager.instance.currentLevel+1).available ||
                MahjongLevelButton.numStars ==(LevelManager.instance.currentLevel+1)*3;
			Debug.Log(LevelManager.instance.GetLevelPrefs(LevelManager.instance.currentLevel+1).available.ToString());
			// With payment "pro" levels below 98 may advance, otherwise levels below 89.
			if ((Main.payment == "pro" ? 
			    LevelManager.instance.currentLevel < 98 :
			    LevelManager.instance.currentLevel < 89) &&
			    nextLevelUnlocked)
			{
				levelToLoad = "Game";
				LevelManager.instance.currentLevel ++;
			}
			else
			{
				levelToLoad = "LevelsGrid";
			}
		                              	
			Main.LoadSceneS(levelToLoad, true);
		});

		replayButton.onClick.AddListener(()=>
		                                 {
			Main.LoadSceneS(Application.loadedLevelName, false);
		});
		// Earlier listeners are removed so the menu button does only this navigation.
		menuButton.onClick.RemoveAllListeners();
		menuButton.onClick.AddListener(()=>
		                               {
			// The first finish before the tutorial is marked shown sets it shown and goes to the
			// menu; later ones go to the grid or Blitz by mode.
			if (!BaseProfile.instance.TutorialShown)
			{
				BaseProfile.instance.TutorialShown = true;
				Main.LoadSceneS("Menu", true);
			}
			else{
			if (BaseProfile.instance.isClassic)
				Main.LoadSceneS("LevelsGrid", true);
			else Main.LoadSceneS("Blitz", true);	
			}
			                               });
	}
	private void achiveCheck(bool success)
	{
		if (!success)
			return;
		 AchivmentCheck.AddValue("GamesWin");
		 // Keeps the shortest winning time, cut to an int.
		 if (MajongGame.timerGame < BaseProfile.instance.TimeSpendForLevel)
			BaseProfile.instance.TimeSpendForLevel = (int)MajongGame.timerGame;
		if (MajongGame.withoutHelp)
			AchivmentCheck.AddValue("levelsCompleteWithOutHelp");
		// A saved date that fails to parse is replaced by now, giving zero elapsed hours.
		try{
				moodDate = new DateSaver(BaseProfile.instance.DateMood);
			}
			catch(DateExeption)
			{
			moodDate = new DateSaver(System.DateTime.Now);
			}
		System.TimeSpan elapsed = System.DateTime.Now - moodDate.Time;
		// Whole hours since the saved date: 25 to 47 counts a next-day win and restarts the clock,
		// 48 or more only restarts it, e.g. 30 adds one and 50 adds none.
		int hours = elapsed.Days*24 + elapsed.Hours;
		if ((hours > 24) && (hours <48))
		{
			AchivmentCheck.AddValue("winInARowSomeDays");
			moodDate = new DateSaver(System.DateTime.Now);
			BaseProfile.instance.DateMood = moodDate.ToString();
		}
		else if (hours >= 48)
		{
			moodDate = new DateSaver(System.DateTime.Now);
			BaseProfile.instance.DateMood = moodDate.ToString();
		}
		// On first launch the date is saved even when no branch above replaced it.
		if (BaseProfile.instance.firstLaunch)
		{
			BaseProfile.instance.DateMood = moodDate.ToString();
		}
	}
	public void Configure(bool success) {
		achiveCheck(success);
		Checker.instance.SendScore((Game.instance as MajongGame).score, (int)(Game.instance as MajongGame).timeSpend);
		winText.gameObject.SetActive(success);
		loseText.gameObject.SetActive(!success);

		score.text = "" + (Game.instance as MajongGame).score ;
		// The larger of saved and current score is shown and stored, e.g. 120 saved and 150 now
		// gives 150.
		bestScore.text = "" + Mathf.Max(BaseProfile.instance.score, (Game.instance as MajongGame).score);
		BaseProfile.instance.score = Mathf.Max(BaseProfile.instance.score, (Game.instance as MajongGame).score);

		nextLevelButton.gameObject.SetActive(success);
		// Outside classic mode the next button stays hidden even after a win.
		if (!BaseProfile.instance.isClassic)
			nextLevelButton.gameObject.SetActive(false);
		else
		{
			BaseProfile.instance.SetLevelTime(LevelManager.instance.currentLevel, Timer.GetTimer());
			time.text = Timer.TimeToString(Timer.GetTimer());
			Debug.Log("" + BaseProfile.instance.GetLevelTime(LevelManager.instance.currentLevel));
			bestTime.text = Timer.TimeToString(BaseProfile.instance.GetLevelTime(LevelManager.instance.currentLevel));
		}
		// Until the tutorial is marked shown, only the menu button stays on screen.
		if (!BaseProfile.instance.TutorialShown)
		{
			    nextLevelButton.gameObject.SetActive(false);
				replayButton.gameObject.SetActive(false);
		}
		if (success && BaseProfile.instance.isClassic)
			grid.localScale = Vector3.one * 0.8f;
		else
			grid.localScale = Vector3.one;
	}
}
