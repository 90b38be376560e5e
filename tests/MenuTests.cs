using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void FirstGameGoesThroughTheTutorialThenTheChosenMode()
        {
            Start();
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Do("click ButtonSurvival", "wait 1");
            Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
            Do("click ButtonClose", "wait 1");
            Assert.Equal("Survival", SceneManager.GetActiveScene().name);
            Assert.Equal("Survival", PlayerPrefs.GetString("GameMode"));
            NoExceptions();
        }
    }
}
