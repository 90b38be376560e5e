/*
 * Rule tests check the board's laws through the same Play helpers. They cover refused drops at
 * edges and over filled cells, line clears and their points, which pieces are dealt, when a stuck
 * board opens the revive, and revive prices and gem spending. Survival bombs, the Time Attack
 * timer, achievement levels and rewards, and the leaderboard fed by a local GameServer are also
 * checked. Most tests build a board with Cells and a predicate, force a tray piece with Piece,
 * then drag and wait.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Every cell not tagged EmptySlot is counted, so bomb and diamond cells count as full too.
        /// </summary>
        static int Full() { return Enumerable.Range(0, 100).Count(i => Tag("X" + i) != "EmptySlot"); }

        // Two empty cells in each row and column, none next to another: only a single cell fits.
        static bool Lone(int i) { return i % 10 == 2 * (i / 10) % 10 || i % 10 == (2 * (i / 10) + 5) % 10; }

        static string[] Cells(Func<int, bool> full) { return Enumerable.Range(0, 100).Where(full).Select(i => "X" + i).ToArray(); }

        static GameObject Slot(int slot) { return GameObject.FindGameObjectWithTag("MovingItem" + slot); }

        /// <summary>
        /// Greyed pieces have a red channel below 1.
        /// </summary>
        static bool Grey(int slot) { return Slot(slot).GetComponentInChildren<SpriteRenderer>().material.color.r < 1; }

        [Fact]
        public void PiecesCrossingAnEdgeAreRefusedAndGoBackToTheTray()
        {
            Mode("Classic");
            // Each pair would run past an edge. I22 at X39 would need a cell right of column 9,
            // and I32 at X48 would spill past X49.
            foreach (var (shape, cell) in new[] { ("I22", "X39"), ("I32", "X48"), ("Ag31", "X28"), ("Ag33", "X12"), ("Sq9", "X30"), ("Sq9", "X85"), ("T1", "X94"), ("T2", "X4"), ("Z3", "X29"), ("Z4", "X90") })
            {
                Board();
                Piece(1, shape);
                Do("drag 1 " + cell);
                // The piece must stay in slot 1, leave every cell empty and return to its home
                // position.
                Assert.True(Slot(1).name == shape && Full() == 0, shape + " at " + cell);
                Assert.Equal(new Vector3(120, 135, 0), Slot(1).transform.localPosition);
            }
            Piece(1, "I32");
            // The same I32 fits at X97, filling X97, X98 and X99, which end on the last column.
            Do("drag 1 X97");
            Assert.Equal(3, Full());
            Assert.Equal("FullSlot", Tag("X99"));
            NoExceptions();
        }

        [Fact]
        public void APieceOverAFilledCellIsRefused()
        {
            Mode("Classic");
            // X44 and X56 are filled, and each drop below overlaps one of them, so the count must
            // stay 2.
            Board("X44", "X56");
            foreach (var (shape, cell) in new[] { ("I1", "X44"), ("I22", "X43"), ("Sq9", "X45"), ("Z1", "X46") })
            {
                Piece(1, shape);
                Do("drag 1 " + cell);
                Assert.True(Slot(1).name == shape && Full() == 2, shape + " at " + cell);
            }
            NoExceptions();
        }

        [Fact]
        public void TheTenthDropsGemCanLandOnTheLastFilledCell()
        {
            Mode("Classic", null, 15);
            for (int i = 0; i < 10; i++)
            {
                Piece(1, "I1");
                // Drops go down the diagonal X0, X11 … X99, so the tenth lands on X99, which must
                // then carry the gem sprite.
                Do("drag 1 X" + 11 * i);
            }
            Assert.Equal(UnityEngine.Object.FindObjectOfType<dragPrefab>().gems_sprite, GameObject.Find("X99").GetComponent<Image>().sprite);
            NoExceptions();
        }

        [Theory]
        [InlineData("Survival")]
        [InlineData("TimeAttack")]
        public void FromTwoThousandPointsTheBiggestPiecesAreDealt(string mode)
        {
            Mode(mode, null, 2);
            // The score is set after the mode starts, so the deals that follow see 2500.
            LoadDataClassic.ClassicScore = 2500;
            List<GameObject> pieces = UnityEngine.Object.FindObjectOfType<AddRandomItem>().listObj;
            List<string> dealt = new List<string>();
            for (int i = 0; i < 6; i++)
            {
                Piece(1, "I1");
                Do("drag 1 X" + 11 * i);
                // Slot 3 is read after each drop as the newly dealt piece.
                dealt.Add(Slot(3).name);
            }
            // At least one of the six must be among the last five entries of listObj.
            Assert.Contains(dealt, name => pieces.FindIndex(p => p.name == name) >= pieces.Count - 5);
            NoExceptions();
        }

        [Fact]
        public void APressBetweenSlotsTwoAndThreePicksNoPiece()
        {
            Mode("Classic");
            Vector3 home = Slot(3).transform.localPosition;
            // (480, 135) lies between the second and third tray slots, so the following drag must
            // move no piece and fill no cell.
            Host.MouseDown(new Vector2(480, 135));
            Host.Run(0.1f);
            Host.MouseMove(new Vector2(390, 700));
            Host.Run(0.2f);
            Assert.Equal(home, Slot(3).transform.localPosition);
            Host.MouseUp();
            Host.Run(0.5f);
            Assert.Equal(0, Full());
            NoExceptions();
        }

        [Fact]
        public void FullLinesClearWithFifteenALine()
        {
            Mode("Classic");
            Board(Cells(i => i < 9));
            Piece(1, "I1");
            // Row 0 lacks only X9: one cell plus 15 for the line gives 16.
            Do("drag 1 X9");
            Assert.Equal(0, Full());
            Board(Cells(i => i < 20 && i % 10 < 9));
            Piece(1, "I21");
            // Rows 0 and 1 lack only column 9. I21 on X9 fills X9 and X19: 2 + 2 × 15 gives 32.
            Do("drag 1 X9");
            Assert.Equal(0, Full());
            Board(Cells(i => i > 0 && (i < 10 || i % 10 == 0)));
            Piece(1, "I1");
            // Row 0 and column 0 lack only X0: 1 + 2 × 15 gives 31, for a total of 79.
            Do("drag 1 X0");
            Assert.Equal(0, Full());
            Do("wait 2");
            Assert.Equal((16 + 32 + 31) + "/0", Text("CurrentScore"));
            NoExceptions();
        }

        [Fact]
        public void ARowAndColumnClearDoesNotHideALaterRowInEveryMode()
        {
            // Row 4 lacks X45, row 5 lacks X54 and X55, column 5 lacks X45 and X55; Ag24 on X55 fills X55, X45, X54.
            foreach (string mode in new[] { "Classic", "Survival", "TimeAttack" })
            {
                Mode(mode);
                Board(Cells(i => (i / 10 == 4 && i != 45) || (i / 10 == 5 && i != 54 && i != 55) || (i % 10 == 5 && i != 45 && i != 55)));
                Piece(1, "Ag24");
                Do("drag 1 X55", "wait 3");
                Assert.True(Full() == 0, mode);
                // Three cells plus three lines at 15 each gives 48. The same ClassicScore is read
                // in every mode.
                Assert.Equal(3 + 45, LoadDataClassic.ClassicScore);
                NoExceptions();
            }
        }

        [Fact]
        public void ATutorialClearDoesNotMakeTheNextMoveClearALineThatIsNotFull()
        {
            Start();
            // The first guided move clears row 1, so X10 is empty again.
            Do("click ButtonClassic", "wait 1", "drag 1 X13");
            Assert.Equal("EmptySlot", Tag("X10"));
            // X93 is left empty, so column 3 cannot become full. X3 and X33 must therefore still
            // be full after the next guided move.
            Board(Cells(i => i % 10 == 3 && i != 33 && i != 43 && i != 53 && i != 93));
            Do("drag 1 X34");
            Assert.Equal("FullSlot", Tag("X3"));
            Assert.Equal("FullSlot", Tag("X33"));
            NoExceptions();
        }

        [Fact]
        public void GameOverOnlyWhenNoPieceLeftFits()
        {
            Mode("Classic");
            // Only the Lone cells and the pair X8, X9 are empty, and that pair is the only place a
            // two-cell piece fits.
            Board(Cells(i => !Lone(i) && i != 8 && i != 9));
            Piece(1, "I1");
            Piece(2, "I22");
            Piece(3, "Sq9");
            Do("drag 1 X55", "wait 3");
            Assert.False(Shown("RevivePanel(Clone)"));
            // The test expects the unused pieces to move down a slot: I22 in slot 1, still usable,
            // and Sq9 in slot 2, greyed. No revive opens while a piece still fits.
            Assert.True(Grey(2) && !Grey(1));
            // I22 on X8 takes the pair, leaving only Sq9, which fits nowhere, so the revive opens.
            Do("drag 1 X8", "wait 3");
            Assert.True(Shown("RevivePanel(Clone)"));
            NoExceptions();
        }

        [Fact]
        public void MidTurnPanelsAndRevivesRunCleanAndThePriceRisesByFive()
        {
            Mode("Classic", () => PlayerPrefs.SetInt("TotalGems", 15));
            StuckOnOneCell();
            Assert.Equal("5", Text("RiviveDiamond"));
            // After the ad revive, PressAds is back to 0, the panel is closed and no piece is
            // greyed.
            Do("click ViewAdsBtn", "wait 7");
            Assert.Equal(0, PlayerPrefs.GetInt("PressAds"));
            Assert.False(Shown("RevivePanel(Clone)") || Grey(1) || Grey(2));
            Do("click ButtonPause");
            // Pausing adds exactly one IGMControl; resuming removes it and restores timeScale to
            // 1.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<IGMControl>());
            Do("click ButtonResume", "wait 1");
            Assert.True(UnityEngine.Object.FindObjectOfType<IGMControl>() == null && Time.timeScale == 1);
            Do("click ButtonShop");
            Assert.Single(UnityEngine.Object.FindObjectsOfType<ShopControl>());
            // The shop's ad reward brings the gems from 15 to 20.
            Do("click ButtonWatchAds", "wait 7", "click ButtonCloseShop");
            Assert.Equal("20", Text("TotalGems"));
            Board(Cells(i => !Lone(i)));
            Piece(1, "I1");
            Do("drag 1 X55", "wait 3");
            // The second revive costs 10, five more than the first, so 20 - 10 leaves 10 gems.
            Assert.Equal("10", Text("RiviveDiamond"));
            Do("click ButtonRivive", "wait 2");
            Assert.Equal(10, PlayerPrefs.GetInt("TotalGems"));
            Assert.Equal("10", Text("TotalGems"));
            Assert.True(!Grey(1) && Enumerable.Range(70, 30).All(i => Tag("X" + i) == "EmptySlot"));
            NoExceptions();
        }

        [Fact]
        public void ABombCountsDownOneADropAndOpensTheReviveAtZero()
        {
            Mode("Survival");
            Board();
            for (int drop = 1; drop <= 14; drop++)
            {
                Piece(1, "I1");
                // drop × 11 mod 100 gives X11, X22 … X99, then X10, X21, X32, X43 and X54, which
                // never make a full line.
                Do("drag 1 X" + (drop * 11 % 100));
                GameObject bomb = GameObject.FindWithTag("Bomb");
                // No bomb appears before the fifth drop. From then on its counter reads 14 - drop,
                // from 9 at drop five to 0 at drop fourteen, when the revive opens.
                Assert.True(drop < 5 ? bomb == null : Text("TextX" + bomb.name.Substring(1)) == "" + (14 - drop), "drop " + drop);
                Assert.Equal(drop == 14, Shown("RevivePanel(Clone)"));
            }
            NoExceptions();
        }

        [Fact]
        public void TimeAttackClearResetsTheTimerAndADiamondInTheRowPays()
        {
            Mode("TimeAttack");
            Do("wait 5");
            Assert.True(int.Parse(Text("TextCountDown")) < 27);
            Board(Cells(i => i < 9));
            GameObject diamond = GameObject.Find("X5");
            // X5, in the nearly full row 0, is made a diamond by both sprite and tag.
            diamond.GetComponent<Image>().sprite = UnityEngine.Object.FindObjectOfType<DragPrefabsTime>().diamond_sprite;
            diamond.tag = "Diamond";
            Piece(1, "I1");
            Do("drag 1 X9", "wait 1");
            Assert.Equal(0, Full());
            // The clear lifts the timer to at least 29, and the diamond in the row pays one gem.
            Assert.True(int.Parse(Text("TextCountDown")) >= 29);
            Assert.Equal(1, PlayerPrefs.GetInt("TotalGems"));
            Assert.Equal("1", Text("TotalGems"));
            NoExceptions();
        }

        // Drops a single cell on a board where nothing else fits and waits into the revive countdown.
        static void StuckOnOneCell()
        {
            // X55 is a Lone cell (row 5, column 2 × 5 + 5 mod 10 = 5), so the I1 fits there while
            // neither Sq9 fits anywhere.
            Board(Cells(i => !Lone(i)));
            Piece(1, "I1");
            Piece(2, "Sq9");
            Piece(3, "Sq9");
            Do("drag 1 X55", "wait 3");
        }

        // Stuck as above, then skips the revive.
        static void StuckThenSkip()
        {
            StuckOnOneCell();
            Assert.Equal("3", Text("Countdown"));
            Do("click ButtonSkip", "wait 6");
        }

        [Fact]
        public void TimeAttackSkipPostsOnlyARecordAndTheNextTimerRuns()
        {
            // RushNumAchie starts at 2 and must still be 2 after the skip.
            Mode("TimeAttack", () => PlayerPrefs.SetInt("RushNumAchie", 2));
            StuckThenSkip();
            Assert.True(Shown("AchieAllPanel"));
            // The single placed cell sets a record of 1, and SaveToPost is set.
            Assert.Equal(1, PlayerPrefs.GetInt("HighScoreTimeAttack"));
            Assert.Equal(1, PlayerPrefs.GetInt("SaveToPost"));
            Assert.Equal(2, PlayerPrefs.GetInt("RushNumAchie"));
            Do("click ButtonReplay", "wait 3");
            Assert.True(int.Parse(Text("TextCountDown")) < 29);
            StuckThenSkip();
            // On the second run with the same score of 1, the test expects no achievement panel
            // and IsPostFB 0.
            Assert.False(Shown("AchieAllPanel"));
            Assert.Equal(0, PlayerPrefs.GetInt("IsPostFB"));
            NoExceptions();
        }

        /// <summary>
        /// This returns the last Text component in the panel's hierarchy.
        /// </summary>
        static string Progress(string panel) { return GameObject.Find(panel).GetComponentsInChildren<Text>().Last().text; }

        [Fact]
        public void AchievementLevelsFollowTheScoreTableAndClaimsPayTheRewardTable()
        {
            Start(() =>
            {
                PlayerPrefs.SetInt("HighScoreClassic", 999);
                PlayerPrefs.SetInt("HighScoreSurvival", 1000);
                PlayerPrefs.SetInt("HighScoreTimeAttack", 100000);
            });
            Do("click ButtonAchievement", "wait 1");
            // High scores of 999, 1000 and 100000 map to levels 1, 2 and 16.
            Assert.Equal(new[] { 1, 2, 16 }, new[] { "ClassicNumAchie", "BombNumAchie", "RushNumAchie" }.Select(k => PlayerPrefs.GetInt(k)));
            Do("click ButtonClaimClassic", "click ButtonClaimBomb", "click ButtonClaimBomb");
            // One Classic claim and two Bomb claims pay 5 gems each.
            Assert.Equal(5 + 5 + 5, PlayerPrefs.GetInt("TotalGems"));
            // Each progress text shows the high score against the next level's target.
            Assert.Equal("999 / 1000", Progress("PanelClassic"));
            Assert.Equal("1000 / 2000", Progress("PanelBomb"));
            for (int i = 0; i < 16; i++)
            {
                Do("click ButtonClaimRush");
            }
            // Sixteen Rush claims add 550 gems, and the Rush panel disappears once all are
            // claimed.
            Assert.Equal(15 + 550, PlayerPrefs.GetInt("TotalGems"));
            Assert.Null(GameObject.Find("PanelRush"));
            NoExceptions();
        }

        /// <summary>
        /// This returns the UserName texts in the list, in hierarchy order.
        /// </summary>
        static string[] Rows(string list) { return GameObject.Find(list).GetComponentsInChildren<Transform>().Where(t => t.name == "UserName").Select(t => t.GetComponent<Text>().text).ToArray(); }

        [Fact]
        public void LeaderboardListsTheServersOrderWithBadgesAndSkipsMalformedRecords()
        {
            // A server of this test's own, so its players stay out of other tests' leaderboards.
            var server = new GameServer.Server(0);
            server.Start();
            string shared = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            // GAME_SERVER_URL points at this test's server, and the previous value is put back in
            // finally.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            try
            {
                Start();
                // With the network off, the leaderboard shows a connection notice.
                Do("net off", "click ButtonLeaderboard");
                Assert.True(Shown("ConnectionNotification(Clone)"));
                // A name holding the reply's "Score:" separator makes that player's record malformed.
                foreach (var (id, name, classic) in new[] { ("p1", "Ann", 300), ("p2", "Bob", 250), ("p3", "Cy", 200), ("p4", "Zed Score:", 150), ("p5", "Dee", 100) })
                {
                    // Survival gets 400 - classic, so the Survival order is the Classic order
                    // reversed.
                    Start(() => { PlayerPrefs.SetInt("HighScoreClassic", classic); PlayerPrefs.SetInt("HighScoreSurvival", 400 - classic); });
                    SignInAs(id, name);
                    Do("click ButtonLeaderboard", "wait 1");
                }
                Assert.Equal(new[] { "Ann", "Bob", "Cy", "Dee" }, Rows("Image1"));
                Transform[] rows = Enumerable.Range(0, 4).Select(i => GameObject.Find("Image1").transform.GetChild(i)).ToArray();
                Assert.Equal(new[] { "rank1", "rank2", "rank3" }, rows.Take(3).Select(r => r.Find("ImagePosition").GetComponent<Image>().sprite.name));
                Assert.Null(rows[3].Find("ImagePosition"));
                // Dee's row has no badge and still shows position 5, counting Zed's skipped
                // record.
                Assert.Equal("5", rows[3].Find("Position").GetComponent<Text>().text);
                Assert.Equal("Score: 100", rows[3].Find("UserScore").GetComponent<Text>().text);
                Do("click ButtonLB2", "wait 1");
                // In Survival the order is Dee 300, Cy 200, Bob 150 and Ann 100, with Zed's 250
                // left out.
                Assert.Equal(new[] { "Dee", "Cy", "Bob", "Ann" }, Rows("Image2"));
                NoExceptions();
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", shared);
                server.Stop();
                // The friends fetch runs once a process; leave it for the tests that sign in next.
                AchivementScript.checkFriendAchie = true;
            }
        }
    }
}
