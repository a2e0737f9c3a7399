// Classic play, from the level screen to the finish popup and the next level.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ClassicPlayTests : GameTest
    {
        [Fact]
        public void ClearingALevelPairByPairShowsTheFinishAndOpensTheNextLevel()
        {
            TutorialSeen();
            PlayerPrefs.SetString("DateMood", new DateSaver(System.DateTime.Now.AddDays(-3)).ToString());
            StartGame();
            Assert.Equal("Menu", Scene);
            Assert.Equal("", Do("click ClassicButton"));
            Wait(3);
            Assert.Equal("LevelsGrid", Scene);
            Do("click LevelButton (00)");
            Wait(3);
            Assert.Equal("Game", Scene);
            ClearBoard();
            Assert.True(Board.finishPopup.isShowing);
            Assert.True(LevelManager.instance.GetLevelPrefs(1).available);
            Assert.Equal(System.DateTime.Now.Date, new DateSaver(BaseProfile.instance.DateMood).Time.Date);  // a new run of days starts
        }
    }
}
