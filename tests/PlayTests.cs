/*
 * Play-through tests drive whole scenes through the Play helpers and then check the results. They
 * start the menu or a mode and arrange the 10×10 board of cells X0 to X99 and the tray pieces
 * tagged MovingItem1 to 3. Scripted clicks, drags and waits follow, and the tests assert on scene
 * names, tags, texts, PlayerPrefs and recorded sounds. Cell Xn sits in row n / 10 and column n %
 * 10. Each test ends with NoExceptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class PlayTests
    {
        static string Scene() { return SceneManager.GetActiveScene().name; }
        static GameObject Tray(int slot) { return GameObject.FindGameObjectWithTag("MovingItem" + slot); }
        /// <summary>
        /// This reads the red channel of a tray piece's material: a greyed piece reads 0.5 and a
        /// usable one 1. The material getter creates a white material when none is set, so an
        /// untinted piece reads 1.
        /// </summary>
        static float Shade(int slot) { return Tray(slot).GetComponentInChildren<SpriteRenderer>().material.color.r; }
        /// <summary>
        /// The range is inclusive: Cells(40, 47) gives the eight names X40 to X47.
        /// </summary>
        static string[] Cells(int from, int to) { return Enumerable.Range(from, to - from + 1).Select(i => "X" + i).ToArray(); }
        static int Timer() { return int.Parse(Text("TextCountDown")); }
        static bool Empty(int from, int to) { return Cells(from, to).All(c => Tag(c) == "EmptySlot"); }

        // Only single cells free (a checkerboard): the I1 is dropped and the Sq4s left fit nowhere.
        static void Stuck()
        {
            // Cells whose row plus column is odd are filled, so X0 (0 + 0) stays free and no two
            // free cells touch.
            Board(Enumerable.Range(0, 100).Where(i => (i / 10 + i % 10) % 2 == 1).Select(i => "X" + i).ToArray());
            Piece(1, "I1");
            // A slot may already be empty after earlier drops, so only pieces that exist are
            // replaced with Sq4.
            for (int s = 2; s <= 3; s++)
            {
                if (Tray(s) != null) Piece(s, "Sq4");
            }
            Do("drag 1 X0");
        }

        [Fact]
        public void MenuAnimatesAndPlaysMusicAndAModeOpensThroughLoadingTheFirstThroughTheTutorial()
        {
            Start();
            Transform title = GameObject.Find("GameName").transform, icon = GameObject.Find("Icon").transform;
            float y = title.position.y;
            Vector3 scale = icon.localScale;
            Do("wait 1.5");
            Assert.NotEqual(y, title.position.y);
            Assert.NotEqual(scale, icon.localScale);
            // The AudioSource stub logs "play:" plus the clip name, so this entry shows that a
            // clip named music started.
            Assert.Contains("play:music", Host.Sounds);
            // On a first run Survival opens the Tutorial, and closing it and waiting a second
            // leads to Survival and stores the mode.
            Do("click ButtonSurvival");
            Assert.Equal("Tutorial", Scene());
            Do("click ButtonClose", "wait 1");
            Assert.Equal("Survival", Scene());
            Assert.Equal("Survival", PlayerPrefs.GetString("GameMode"));
            NoExceptions();

            // On the second run Played is called and music is switched off, so the tutorial is
            // skipped and no music entry may appear.
            Start(() => { Played(); PlayerPrefs.SetInt("IsPlayBgMusic", 0); });
            Host.Click(GameObject.Find("ButtonTimeAttack"));
            // A single frame catches the LoadingClassic scene before its one-second wait moves on
            // to TimeAttack.
            Host.Frame();
            Assert.Equal("LoadingClassic", Scene());
            Do("wait 1");
            Assert.Equal("TimeAttack", Scene());
            Assert.Equal("TimeAttack", PlayerPrefs.GetString("GameMode"));
            Assert.DoesNotContain("play:music", Host.Sounds);
            NoExceptions();
        }

        [Fact]
        public void ClassicPreviewsPlacesScoresClearsDealsAndEndsInGameOver()
        {
            Mode("Classic");
            Assert.All(new[] { 1, 2, 3 }, s => Assert.NotNull(Tray(s)));
            // Row 4 is now full except X48 and X49. Giving X40 the gems sprite makes the coming
            // clear pay one gem.
            Board(Cells(40, 47));
            GameObject.Find("X40").GetComponent<Image>().sprite = Object.FindObjectOfType<dragPrefab>().gems_sprite;
            Piece(1, "I22");
            // X47 is taken, so the I22 is refused and returns to slot 1's home at (120, 135, 0).
            Do("drag 1 X47");
            Assert.Equal(new Vector3(120, 135, 0), Tray(1).transform.localPosition);
            Assert.Equal("EmptySlot", Tag("X48"));
            // While held over X48, I22 previews its second cell at X49, half transparent and using
            // listSpritePublic[4].
            Example.Program.Hold("1", "X48");
            Image preview = GameObject.Find("X49").GetComponent<Image>();
            Assert.Equal(0.5f, preview.color.a);
            Assert.Equal(LoadDataClassic.listSpritePublic[4], preview.sprite);
            Host.MouseUp();
            Host.Run(0.3f);
            // Releasing completes row 4. "+ 2" counts the two placed cells, and the later score of
            // 17 is those 2 plus 15 for the line.
            Assert.Equal("+ 2", Text("TextBlock(Clone)"));
            Assert.True(Empty(40, 49));
            Assert.Equal("1", Text("TotalGems"));
            Assert.Equal(1, PlayerPrefs.GetInt("TotalGems"));
            Do("wait 1");
            Assert.Equal("17/0", Text("CurrentScore"));
            Piece(1, "I1");
            Do("drag 1 X0");
            Assert.Equal("FullSlot", Tag("X0"));
            // Two drops from a fresh deal leave one piece, which the test expects in slot 1, with
            // slot 2 empty. A new deal comes only after that last piece is used.
            Assert.Null(Tray(2));
            Piece(1, "I1");
            Do("drag 1 X1");
            Assert.All(new[] { 1, 2, 3 }, s => Assert.NotNull(Tray(s)));

            Stuck();
            // Neither remaining Sq4 fits the checkerboard, so both are greyed.
            Assert.Equal(0.5f, Shade(1));
            Assert.Equal(0.5f, Shade(2));
            // After three seconds the revive panel shows a countdown of 5. It reads 3 two seconds
            // later, and the game ends three seconds after that.
            Do("wait 3");
            Assert.True(Shown("RevivePanel(Clone)"));
            Assert.Equal("5", Text("Countdown"));
            Do("wait 2");
            Assert.Equal("3", Text("Countdown"));
            Do("wait 3");
            Assert.Equal("GameOver", Scene());
            // The record of 20 is the 17 from the row clear plus one point for each of the three
            // single-cell drops.
            Assert.Equal(20, PlayerPrefs.GetInt("HighScoreClassic"));
            NoExceptions();
        }

        [Fact]
        public void SurvivalDealsOneAfterEachDropArmsBombsAndDiamondsAndABombAtZeroOpensTheRevive()
        {
            // Five gems pay exactly for the first revive, leaving zero at the end.
            Mode("Survival", () => PlayerPrefs.SetInt("TotalGems", 5));
            // The targets are the ten diagonal cells plus X1, X12, X23 and X34. These fourteen
            // drops never complete a row or a column.
            string[] cells = Enumerable.Range(0, 10).Select(i => "X" + i * 11).Concat(new[] { "X1", "X12", "X23", "X34" }).ToArray();
            int n = 0;
            void Drops(int k)
            {
                for (int i = 0; i < k; i++)
                {
                    Piece(1, "I1");
                    Do("drag 1 " + cells[n++]);
                }
            }
            Drops(1);
            // After one drop all three slots are filled again, because Survival deals after every
            // drop.
            Assert.All(new[] { 1, 2, 3 }, s => Assert.NotNull(Tray(s)));
            Drops(4);
            // A bomb's counter text is named TextX plus the digits of the bomb cell's name.
            string bomb = "TextX" + GameObject.FindGameObjectWithTag("Bomb").name.Substring(1);
            Assert.Equal("9", Text(bomb));
            // Dropping onto the bomb's own cell is refused and leaves its counter unchanged.
            Do("drag 1 " + GameObject.FindGameObjectWithTag("Bomb").name);
            Assert.Equal(new Vector3(120, 135, 0), Tray(1).transform.localPosition);
            Assert.Equal("9", Text(bomb));
            Drops(1);
            Assert.Equal("8", Text(bomb));
            Drops(4);
            // After ten drops, one diamond and a second bomb are on the board.
            Assert.Single(GameObject.FindGameObjectsWithTag("Diamond"));
            Assert.Equal(2, GameObject.FindGameObjectsWithTag("Bomb").Length);
            Drops(4);
            // After fourteen drops the first bomb, which read 9 at drop five, has counted down to
            // 0.
            Assert.Equal("0", Text(bomb));
            Assert.True(Shown("RevivePanel(Clone)"));
            Assert.Equal("5", Text("RiviveDiamond"));
            // The revive empties rows 70 to 99, so a bomb above row 7 survives the clear and is
            // checked afterwards.
            GameObject kept = GameObject.FindGameObjectsWithTag("Bomb").First(b => int.Parse(b.name.Substring(1)) < 70);

            Do("click ButtonRivive", "wait 1");
            Assert.Empty(GameObject.FindGameObjectsWithTag("Bomb"));
            // The surviving bomb becomes an ordinary block with a blank counter, and the five gems
            // are spent.
            Assert.Equal(LoadDataClassic.listSpritePublic[1], kept.GetComponent<Image>().sprite);
            Assert.Equal("", Text(bomb));
            Assert.Equal(0, PlayerPrefs.GetInt("TotalGems"));
            Assert.False(Shown("RevivePanel(Clone)"));
            NoExceptions();
        }

        [Fact]
        public void TimeAttackTimerCountsDownAClearRefillsItAndAtZeroTheReviveOpens()
        {
            Mode("TimeAttack");
            int t = Timer();
            Do("wait 1");
            // The countdown falls by one each second.
            Assert.Equal(t - 1, Timer());
            Board(Cells(40, 47));
            Piece(1, "I22");
            Do("drag 1 X48", "wait 1");
            Assert.True(Empty(40, 49));
            // Clearing row 4 refills the timer; the range 29 to 30 allows for the second waited
            // after the drop.
            Assert.InRange(Timer(), 29, 30);
            Do("wait 30");
            Assert.True(Shown("RevivePanel(Clone)"));

            // The ad revive brings the timer back to the same range, and the panel closes a second
            // later.
            Do("click ViewAdsBtn", "wait 6");
            Assert.InRange(Timer(), 29, 30);
            Do("wait 1");
            Assert.False(Shown("RevivePanel(Clone)"));
            Assert.Equal("TimeAttack", Scene());
            NoExceptions();
        }

        [Fact]
        public void TutorialGuidesFourMovesThatClearTheLessonBoardThenOpensTheChosenMode()
        {
            Start();
            Do("click ButtonClassic");
            Transform hand = GameObject.Find("Hand").transform;
            float y = hand.localPosition.y;
            Do("wait 1");
            Assert.NotEqual(y, hand.localPosition.y);
            // X10 is not the guided spot, so the I32 stays in slot 1 and X13 stays empty.
            Do("drag 1 X10");
            Assert.Equal("I32", Tray(1).name);
            Assert.Equal("EmptySlot", Tag("X13"));
            // Four guided moves follow, each clearing its rows, until the whole board is empty.
            Do("drag 1 X13");
            Assert.True(Empty(10, 19));
            Do("drag 1 X34");
            Assert.True(Empty(30, 59));
            Do("drag 1 X64");
            Assert.True(Empty(60, 89));
            Do("drag 1 X92", "wait 0.5");
            Assert.True(Empty(0, 99));
            Assert.True(Shown("Congratulation"));
            Do("wait 3");
            Assert.Equal("Classic", Scene());
            Assert.Equal("Classic", PlayerPrefs.GetString("GameMode"));
            NoExceptions();
        }

        [Fact]
        public void ReviveByOneFreeAdThenByRisingGemsTooFewGemsOpenTheShopSkipSavesTheRecord()
        {
            // The setup is 17 gems, an old Classic record of 5 and ViewedAds 1, ready for three
            // revive rounds.
            Mode("Classic", () => { PlayerPrefs.SetInt("TotalGems", 17); PlayerPrefs.SetInt("HighScoreClassic", 5); PlayerPrefs.SetInt("ViewedAds", 1); });
            Stuck();
            // The ad revive does not clear at once: three seconds after the click, rows 70 to 99
            // are not yet empty. Three seconds later they are, and no gems are spent.
            Do("wait 3", "click ViewAdsBtn", "wait 3");
            Assert.False(Empty(70, 99));
            Do("wait 3");
            Assert.True(Empty(70, 99));
            Assert.Equal(1f, Shade(1));
            Assert.Equal(17, PlayerPrefs.GetInt("TotalGems"));

            Stuck();
            Do("wait 3");
            // The ad button is gone the second time, and the gem price has risen from 5 to 10.
            Assert.Null(GameObject.Find("ViewAdsBtn"));
            Assert.Equal("10", Text("RiviveDiamond"));
            Do("click ButtonRivive", "wait 1");
            // 17 - 10 leaves 7 gems.
            Assert.Equal(7, PlayerPrefs.GetInt("TotalGems"));
            Assert.Equal("7", Text("TotalGems"));
            Assert.True(Empty(70, 99));
            Assert.Equal(1f, Shade(1));
            Assert.False(Shown("RevivePanel(Clone)"));
            Do("drag 1 X70");
            Assert.Equal("FullSlot", Tag("X70"));

            Stuck();
            // With 7 gems the third revive cannot be paid, so the shop opens and no gems are
            // taken.
            Do("wait 3", "click ButtonRivive");
            Assert.True(Shown("ShopPanel(Clone)"));
            Assert.Equal(7, PlayerPrefs.GetInt("TotalGems"));
            Do("click ButtonCloseShop", "click ButtonSkip");
            Assert.Equal("GameOver", Scene());
            // Skipping ends the game, and the score of 7 replaces the old record of 5.
            Assert.Equal(7, PlayerPrefs.GetInt("HighScoreClassic"));
            NoExceptions();
        }
    }
}
