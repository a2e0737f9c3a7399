// The start, through Loading, the network check and the dummy scene.
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the real start from launch: the first run ends in the Game scene on level 100, a
    /// later run reloaded through Loading reaches Menu, and a run without network stays in Loading
    /// with its no-internet popup up.
    /// </summary>
    public class StartTests : GameTest
    {
        [Fact]
        public void FirstLaunchOpensTheTutorialLevelThenLaterLaunchesTheMenu()
        {
            StartGame();
            Assert.Equal("Game", Scene);
            Assert.Equal(100, LevelManager.instance.currentLevel);

            BaseProfile.instance.TutorialShown = true;
            EngineHost.LoadScene("Loading");
            Wait(10);
            Assert.Equal("Menu", Scene);
        }

        [Fact]
        public void WithoutNetworkTheNoInternetPopupShowsAndTheStartWaits()
        {
            System.Environment.SetEnvironmentVariable("STANDIN_HOSTS", "");
            StartGame();
            Assert.Equal("Loading", Scene);
            Assert.True(Object.FindObjectOfType<Loading>().noInet.isShowing);
        }
    }
}
