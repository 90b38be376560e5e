/*
 * End-to-end UI tests that drive the game's menus and play screens through the scripted `Do`
 * commands and then check scene names, shown panels, `PlayerPrefs`, time scale and the records
 * kept by `Host`, `AdsHost` and `FBHost`. Each test first sets up a run with `Mode` or `Start`,
 * sometimes writing prefs in the setup callback, and ends with `NoExceptions()`. `Doom` forces a
 * game-over board, and `Post`/`Player` write to the server that `Server()` points at so online
 * screens have data to show. The `Child`, `Scene` and `Tint` helpers read the resulting scene
 * graph.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class ScreenTests
    {
        // I42 at X0 clears row 0 (4 + 15 = 19); lone holes keep columns 0-3 open, so Sq4 and I21 then fit nowhere.
        static void Doom(int slot, params int[] stuck)
        {
            // These eight cells are the only ones left open, and every other of the 100 cells is
            // filled.
            int[] empty = { 0, 1, 2, 3, 20, 22, 41, 43 };
            // Builds the cell names "X4", "X5" … "X99", skipping the eight open indices.
            Board(Enumerable.Range(0, 100).Where(i => !empty.Contains(i)).Select(i => "X" + i).ToArray());
            Piece(slot, "I42");
            foreach (int s in stuck)
            {
                // Slot 2 gets the square piece and every other stuck slot gets I21, so `Doom(1, 2,
                // 3)` fills all three slots and `Doom(1, 2)` fills two.
                Piece(s, s == 2 ? "Sq4" : "I21");
            }
            // The drag places I42 at X0 and clears row 0, and the wait lets the game notice that
            // no remaining piece fits.
            Do("drag " + slot + " X0", "wait 3");
        }

        /// <summary>
        /// Takes alternating key/value strings, so the count must be even or `fields[i + 1]`
        /// throws. A repeated key keeps its last value. The response body comes back as a string.
        /// </summary>
        static string Post(params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            using var client = new HttpClient();
            // Blocks on `.Result` so each test step sees the server already updated before the
            // next UI action.
            return client.PostAsync(Server().Url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        static void Player(string id, string name, int classic, int survival)
        {
            // Scores go over the form as decimal strings, so 9000300 becomes "9000300".
            Post("action", "update_userInfo", "userId", id, "userName", name, "highScoreClassic", "" + classic, "highScoreSurvival", "" + survival);
        }

        /// <summary>
        /// Returns the i-th child transform of the object with that name; cards and leaderboard
        /// rows are read by position.
        /// </summary>
        static Transform Child(string parent, int i = 0) { return GameObject.Find(parent).transform.GetChild(i); }
        static string Scene() { return SceneManager.GetActiveScene().name; }
        /// <summary>
        /// Reads only the red channel of the slot's piece sprite: the tests expect 0.5 while a
        /// dialog greys the pieces and 1 otherwise.
        /// </summary>
        static float Tint(int slot) { return GameObject.FindGameObjectWithTag("MovingItem" + slot).GetComponentInChildren<SpriteRenderer>().material.color.r; }

        [Fact]
        public void GameOverCountsUpTheScoreAndRatesOnlineForTwentyGems()
        {
            // A stored best of 500 is far above the 19 this game scores, so the high score must
            // stay at 500 and the next achievement card reads 500 / 1000.
            Mode("Classic", () => { PlayerPrefs.SetInt("HighScoreClassic", 500); PlayerPrefs.SetInt("ClassicNumAchie", 1); PlayerPrefs.SetInt("HighScoreSurvival", 900); }, 3);
            Doom(1, 2, 3);
            Do("wait 14");
            Assert.Equal("GameOver", Scene());
            Assert.Equal("19", Text("CurrentScore"));
            Assert.Equal("500", Text("HighScore"));
            // With one classic achievement already counted, the panel shows the second card as not
            // yet reached.
            Assert.Equal("ClassicNotReach2(Clone)", Child("PanelNextAchie").name);
            Assert.Equal("500 / 1000", Text("ProgressText"));
            Assert.True(Shown("RatePopup"));
            // Rating while offline must show the connection notice and open no URL; only the retry
            // online opens the store once.
            Do("net off", "click ButtonRate");
            Assert.True(Shown("ConnectionNotification(Clone)"));
            Assert.Empty(Host.OpenedUrls);
            Do("click ButtonCloseConnection", "net wifi", "click ButtonRate");
            Assert.False(Shown("ConnectionNotification(Clone)") || Shown("RatePopup"));
            Assert.Contains("play.google.com", Host.OpenedUrls.Single());
            // Rating pays 20 gems and sets `isRate` to 1.
            Assert.Equal(20, PlayerPrefs.GetInt("TotalGems"));
            Assert.Equal(1, PlayerPrefs.GetInt("isRate"));
            NoExceptions();
        }

        [Fact]
        public void GameOverRecordOpensTheAchievementsWhereAClaimShowsTheNextCardsProgress()
        {
            // A stored best of 10 is beaten by the game's 19, so the game-over screen has a record
            // to report.
            Mode("Classic", () => { PlayerPrefs.SetInt("HighScoreClassic", 10); PlayerPrefs.SetInt("ClassicNumAchie", 1); }, 3);
            Doom(1, 2, 3);
            Do("wait 14", "click ButtonClaimClassic");
            // Claiming the reached card adds 5 gems, and the next card's progress now uses the new
            // best: 19 / 1000.
            Assert.Equal(5, PlayerPrefs.GetInt("TotalGems"));
            Assert.Equal("19 / 1000", Child("PanelClassic").Find("Progress/ProgressText").GetComponent<Text>().text);
            NoExceptions();
        }

        [Fact]
        public void AchievementsClaimLocalRewardsThenFollowTheServerOnceSignedIn()
        {
            Server();
            // A best of 1500 covers the first two classic cards, so two claims are possible here.
            Start(() => { Played(); PlayerPrefs.SetInt("HighScoreClassic", 1500); SignInAs("ach8", "Ann"); });
            Do("click ButtonAchievement");
            Assert.True(Shown("AchievementPanel"));
            Assert.Equal("FBNotLoginAchie(Clone)", Child("PanelFriend").name);
            Assert.Equal("ClassicReached1(Clone)", Child("PanelClassic").name);
            Do("click ButtonClaimClassic");
            Assert.Equal(5, PlayerPrefs.GetInt("TotalGems"));
            Assert.Equal("ClassicReached2(Clone)", Child("PanelClassic").name);
            Do("click ButtonClaimClassic");
            Assert.Equal(10, PlayerPrefs.GetInt("TotalGems"));
            // After two claims, 5 + 5 = 10 gems, and the third card shows 1500 against its target
            // of 2000.
            Assert.Equal("1500 / 2000", Child("PanelClassic").Find("Progress").GetChild(2).GetComponent<Text>().text);
            Do("click ButtonLoginAchie", "click ButtonCloseAchievement");
            Assert.False(Shown("AchievementPanel"));
            // Signing in sends the claims to the server, after which `SaveToPost` reads 0.
            Assert.Equal(0, PlayerPrefs.GetInt("SaveToPost"));
            // The server's reply separates fields with "</next>", and field 2 holds the classic
            // count the client sent, 2.
            Assert.Equal("2", Post("action", "get_allAchie", "userId", "ach8").Split("</next>")[2]);
            // Raising the count on the server to 3 and reopening the panel shows that the client
            // follows the server value.
            Post("action", "update_userAchie", "userId", "ach8", "classicAchie", "3");
            Do("click ButtonAchievement");
            Assert.Equal("ClassicReached3(Clone)", Child("PanelClassic").name);
            Assert.Equal("FriendNotReach1(Clone)", Child("PanelFriend").name);
            NoExceptions();
        }

        [Fact]
        public void LeaderboardSignsInAndListsTheServersPlayersWithRankBadges()
        {
            // All three server players score above Dee's 9000000, so the signed-in player ranks
            // fourth in classic.
            Player("lb1", "Ann", 9000300, 0);
            Player("lb2", "Bob", 9000200, 0);
            Player("lb3", "Cal", 9000100, 9000100);
            Start(() => { Played(); PlayerPrefs.SetInt("HighScoreClassic", 9000000); SignInAs("lb4", "Dee"); });
            // Offline, the leaderboard must not open and only the connection notice appears.
            Do("net off", "click ButtonLeaderboard");
            Assert.True(Shown("ConnectionNotification(Clone)"));
            Assert.False(Shown("LeaderboardPanel"));
            Do("click ButtonCloseConnection", "net wifi", "click ButtonLeaderboard");
            Sprite[] badges = Object.FindObjectOfType<ControlLeaderboard>().ListPosImg;
            Transform first = Child("Image1"), fourth = Child("Image1", 3);
            Assert.Equal("Ann", first.Find("UserName").GetComponent<Text>().text);
            Assert.Same(badges[0], first.Find("ImagePosition").GetComponent<Image>().sprite);
            // The first and third rows carry badges 0 and 2. The fourth row has no badge image and
            // shows its rank as the text "4".
            Assert.Same(badges[2], Child("Image1", 2).Find("ImagePosition").GetComponent<Image>().sprite);
            Assert.Equal("Dee", fourth.Find("UserName").GetComponent<Text>().text);
            Assert.Equal("4", fourth.Find("Position").GetComponent<Text>().text);
            Assert.Null(fourth.Find("ImagePosition"));
            // The second tab ranks by survival score, where only Cal has a nonzero score, so Cal
            // is first.
            Do("click ButtonLB2");
            Assert.Equal("Cal", Child("Image2").Find("UserName").GetComponent<Text>().text);
            Do("click ButtonInviteLeaderboard", "click ButtonCloseLeaderboard");
            // The invite is recorded as exactly one app request, even though the panel then
            // closes.
            Assert.Single(FBHost.AppRequests);
            Assert.False(Shown("LeaderboardPanel"));
            NoExceptions();
        }

        [Fact]
        public void SettingsSignInShowsTheNameAndAvatarAndSignOutTheButton()
        {
            Server();
            Start(Played);
            // Pressing login before any account is signed in leaves the not-logged-in view up.
            Do("click ButtonSetting", "click ButtonLogin");
            Assert.True(Shown("FBNotLogin"));
            Assert.False(Shown("FBLoggedIn"));
            SignInAs("set10", "Eve");
            Do("click ButtonLogin");
            Assert.False(Shown("FBNotLogin"));
            Assert.Equal("Hi, Eve", Text("TextName"));
            // The avatar sprite loaded after sign-in is checked by its texture width of 270.
            Assert.Equal(270, GameObject.Find("ImageAvatar").GetComponent<Image>().sprite.texture.width);
            // One invite gives one app request, and logging out brings back the not-logged-in
            // view.
            Do("click ButtonInvite", "click ButtonLogout");
            Assert.Single(FBHost.AppRequests);
            Assert.True(Shown("FBNotLogin"));
            Assert.False(Shown("FBLoggedIn"));
            NoExceptions();
        }

        [Fact]
        public void PauseStopsTimeGreysThePiecesAndTogglesSoundUntilResume()
        {
            Mode("Classic");
            Piece(1, "I1");
            // A one-cell piece placed at X99 gets play going before the pause.
            Do("drag 1 X99", "wait 1", "click ButtonPause");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Shown("IGMPanel(Clone)"));
            // While paused the time scale is 0 and the remaining pieces are greyed to half red.
            Assert.Equal(0.5f, Tint(1));
            Do("click BtnMusic", "click BtnSound");
            Assert.Contains("stop:MusicLoop", Host.Sounds);
            // Both toggles start on and are clicked once, so each pref drops to 0 and the sum is
            // 0.
            Assert.Equal(0, PlayerPrefs.GetInt("IsPlayBgMusic") + PlayerPrefs.GetInt("IsPlaySoundSfx"));
            Do("click ButtonResume");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Shown("IGMPanel(Clone)"));
            // After resume the pieces are back to full tint (1), and the time scale returns to 1.
            Assert.Equal(1f, Tint(2));
            NoExceptions();
        }

        [Fact]
        public void ShopShowsGemsAndPricesOverPlayAndOverReviveWhereAnAdPaysFiveGems()
        {
            // Starting with 3 gems lets the ad reward show as 3 + 5 = 8.
            Mode("Classic", () => PlayerPrefs.SetInt("TotalGems", 3));
            Piece(1, "I1");
            Do("drag 1 X99", "wait 1", "click ButtonShop");
            Assert.Equal("3", Text("GemShop"));
            // The four pack prices are read in pack order 1 to 4.
            Assert.Equal(new[] { "$1.99", "$2.99", "$3.99", "$4.99" }, Enumerable.Range(1, 4).Select(i => Text("Pack" + i + "Price")));
            Assert.Equal(0f, Time.timeScale);
            Do("click ButtonCloseShop");
            Assert.False(Shown("ShopPanel(Clone)"));
            Assert.Equal(1f, Time.timeScale);
            // Only slots 1 and 2 are stuck here, enough for the game to end with the revive option
            // offered.
            Doom(1, 2);
            Do("click ButtonRivive");
            Assert.True(Shown("ShopPanel(Clone)"));
            // The wait gives the rewarded video time to finish and pay out before the gem count is
            // read.
            Do("click ButtonWatchAds", "wait 6");
            Assert.Equal("8", Text("GemShop"));
            Assert.Contains("rewardedVideo", AdsHost.Shown);
            Do("click ButtonCloseShop");
            Assert.False(Shown("ShopPanel(Clone)"));
            Assert.True(Shown("RevivePanel(Clone)"));
            // Closing the shop must return to the revive panel, with `ScreenName` still "Revival"
            // and the new total shown there.
            Assert.Equal("Revival", PlayerPrefs.GetString("ScreenName"));
            Assert.Equal("8", Text("TotalGems"));
            NoExceptions();
        }

        [Fact]
        public void MenuRatePopupRatesForTwentyGemsOrNeverOrCloses()
        {
            Start(Played);
            // Closing the popup once must not block it from opening again, as the next click
            // shows.
            Do("click ButtonRateUs", "click ButtonCloseRate");
            Assert.False(Shown("RatePopup"));
            Do("click ButtonRateUs");
            Assert.True(Shown("RatePopup"));
            Do("click ButtonRate");
            Assert.False(Shown("RatePopup"));
            Assert.Contains("play.google.com", Host.OpenedUrls.Single());
            Assert.Equal(20, PlayerPrefs.GetInt("TotalGems"));
            // "Never" sets `isIgnoreRate` to 1 and closes the popup without paying gems.
            Do("click ButtonRateUs", "click ButtonNeverRate");
            Assert.False(Shown("RatePopup"));
            Assert.Equal(1, PlayerPrefs.GetInt("isIgnoreRate"));
            NoExceptions();
        }

        [Fact]
        public void UpdatePromptOpensTheStoreOnlineAndRecordsACancel()
        {
            Start(Played);
            // The update prompt is already showing right after start, before any click.
            Assert.True(Shown("UpdatePopup"));
            Do("net off", "click ButtonUpdate");
            Assert.True(Shown("ConnectionNotification(Clone)"));
            Assert.Empty(Host.OpenedUrls);
            Do("click ButtonCloseConnection", "net wifi", "click ButtonUpdate");
            Assert.False(Shown("ConnectionNotification(Clone)"));
            Assert.Contains("play.google.com", Host.OpenedUrls.Single());
            // Cancelling records `SkipUpdate` as 1.
            Do("click ButtonCancelUpdate");
            Assert.False(Shown("UpdatePopup"));
            Assert.Equal(1, PlayerPrefs.GetInt("SkipUpdate"));
            NoExceptions();
        }

        [Fact]
        public void BackOnTheBareMenuOpensTheQuitDialog()
        {
            Start(Played);
            // Back while the achievement panel is open must not raise the quit dialog.
            Do("click ButtonAchievement", "back");
            Assert.Null(GameObject.Find("QuitPanel(Clone)"));
            Do("click ButtonCloseAchievement", "back");
            Assert.True(Shown("QuitPanel(Clone)"));
            // The quit dialog freezes time until it is cancelled, and cancelling must not quit.
            Assert.Equal(0f, Time.timeScale);
            Do("click ButtonCancelQuit");
            Assert.Null(GameObject.Find("QuitPanel(Clone)"));
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Host.QuitCalled);
            Do("back", "click ButtonQuit");
            Assert.True(Host.QuitCalled);
            NoExceptions();
        }

        [Fact]
        public void BackDuringPlayWithASlotEmptyOpensTheQuitDialogOverGreyedPiecesUntilCancel()
        {
            Mode("Classic");
            Piece(1, "I1");
            Do("drag 1 X99", "wait 1", "back");
            // After the drag, slot 3 has no piece, which is the empty-slot case the test covers.
            Assert.Null(GameObject.FindWithTag("MovingItem3"));
            Assert.True(Shown("QuitPanel(Clone)"));
            Assert.Equal(0f, Time.timeScale);
            // The quit dialog greys the pieces just as pause does, and cancelling restores both
            // tint and time.
            Assert.Equal(0.5f, Tint(1));
            Do("click ButtonCancelQuit");
            Assert.Null(GameObject.Find("QuitPanel(Clone)"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1f, Tint(2));
            Do("back");
            Assert.True(Shown("QuitPanel(Clone)"));
            Do("click ButtonQuit");
            Assert.True(Host.QuitCalled);
            NoExceptions();
        }

        [Fact]
        public void SoundSettingsPersistAndEffectsPlayOnlyWhenOn()
        {
            Start(Played);
            Assert.Contains("play:music", Host.Sounds);
            Do("click ButtonSetting", "click BtnMusic", "click BtnSound");
            Assert.Contains("stop:MusicLoop", Host.Sounds);
            // Reads the prefs the toggles wrote, so the next start runs with exactly those values.
            int music = PlayerPrefs.GetInt("IsPlayBgMusic"), sfx = PlayerPrefs.GetInt("IsPlaySoundSfx");
            Start(() => { Played(); PlayerPrefs.SetInt("IsPlayBgMusic", music); PlayerPrefs.SetInt("IsPlaySoundSfx", sfx); });
            // The button sprites reflect the saved off state after the restart.
            Assert.Equal("musicOff", GameObject.Find("BtnMusic").GetComponent<Image>().sprite.name);
            Assert.Equal("soundOff", GameObject.Find("BtnSound").GetComponent<Image>().sprite.name);
            Do("click ButtonClassic", "wait 2");
            Piece(1, "I1");
            Do("drag 1 X99");
            // With effects off, placing a piece must add nothing to the sound log.
            Assert.Empty(Host.Sounds);
            Do("click ButtonPause", "click BtnSound", "click ButtonResume");
            Piece(1, "I1");
            // Turning effects back on from the pause menu makes the next placement, at X98, play
            // `successMove`.
            Do("drag 1 X98");
            Assert.Contains("oneshot:successMove", Host.Sounds);
            NoExceptions();
        }

        [Fact]
        public void AdsShowABannerInPlayAnInterstitialAtGameOverAndNoAdButtonWhenNoneIsReady()
        {
            Mode("Classic");
            Assert.Contains("banner", AdsHost.Shown);
            // With no ad ready, the end-of-game screen must offer only the skip button and hide
            // the ad button.
            AdsHost.Ready = false;
            Doom(1, 2, 3);
            Assert.True(Shown("ButtonSkip"));
            Assert.False(Shown("ViewAdsBtn"));
            // Ads become ready again before the skip, so moving to GameOver can show the
            // interstitial.
            AdsHost.Ready = true;
            Do("click ButtonSkip", "wait 1");
            Assert.Equal("GameOver", Scene());
            Assert.Contains("interstitial", AdsHost.Shown);
            NoExceptions();
        }
    }
}
