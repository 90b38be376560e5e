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
    
        [Fact]
        public void HarnessDealsAndPlacesAChosenPiece()
        {
            Mode("Classic");
            Board("X40", "X41");
            Piece(1, "I22");
            Do("drag 1 X42");
            Assert.Equal("FullSlot", Tag("X42"));
            Assert.Equal("FullSlot", Tag("X43"));
            NoExceptions();
        }
    }
}
