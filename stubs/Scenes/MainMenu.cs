// Stand-in for the Unity editor's scene file MainMenu: the services kept across scenes (sound, Facebook, ads,
// store), the mode buttons, title and icon animations, settings, leaderboard, achievements, rate popup,
// optional-update prompt, and the quit dialog the back key opens.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    internal static class MainMenu
    {
        public static void Build()
        {
            // Root objects, since SoundManager, FacebookControl, APIHelper and MyIAPManager keep themselves
            // across scene loads.
            SoundManager sound = Ui.Obj(null, "SoundManager").AddComponent<SoundManager>();
            sound.soundEff = Ui.Obj(sound.transform, "SoundEffects").AddComponent<AudioSource>();
            sound.musicLoop = Ui.Obj(sound.transform, "MusicLoop").AddComponent<AudioSource>();
            sound.musicLoop.clip = Art.Clip("music");
            sound.musicOn = Art.Sprite("musicOn");
            sound.musicOff = Art.Sprite("musicOff");
            sound.soundOn = Art.Sprite("soundOn");
            sound.soundOff = Art.Sprite("soundOff");

            FacebookControl facebook = Ui.Obj(null, "FacebookControl").AddComponent<FacebookControl>();
            facebook.serverURL = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            facebook.serverHash = Environment.GetEnvironmentVariable("GAME_SERVER_HASH");
            Ui.Obj(null, "APIHelper").AddComponent<APIHelper>();
            MyIAPManager store = Ui.Obj(null, "MyIAPManager").AddComponent<MyIAPManager>();
            store.idPackage1 = Game.ProductIds[0];
            store.idPackage2 = Game.ProductIds[1];
            store.idPackage3 = Game.ProductIds[2];
            store.idPackage4 = Game.ProductIds[3];

            Transform canvas = Ui.Canvas();
            // The title starts above the screen; AnimateGameName slides it down to world y 1.5 (canvas y 790).
            AnimateGameName title = Ui.Image(canvas, "GameName", Art.Sprite("title"), 360, 1400).gameObject.AddComponent<AnimateGameName>();
            title.gameNameImg = title.gameObject;
            Image icon = Ui.Image(canvas, "Icon", Art.Sprite("icon"), 360, 1050);
            AnimateIconScript iconAnimation = icon.gameObject.AddComponent<AnimateIconScript>();
            iconAnimation.frame = Art.Sprite("icon");
            iconAnimation.explosion = icon;
            iconAnimation.frameRate = 0.3f;

            MainMenuControl menu = Ui.Obj(canvas, "MainMenuControl").AddComponent<MainMenuControl>();
            menu.InitialHWPanel = Prefabs.QuitDialog();
            Ui.Button(canvas, "ButtonClassic", () => menu.PlayGame("Classic"), 360, 620);
            Ui.Button(canvas, "ButtonSurvival", () => menu.PlayGame("Survival"), 360, 500);
            Ui.Button(canvas, "ButtonTimeAttack", () => menu.PlayGame("TimeAttack"), 360, 380);

            Settings(canvas, sound);
            Leaderboard(canvas);
            Achievements(canvas);

            // The rate popup, opened from the menu's rate button.
            Transform rate = Ui.Panel(canvas, "RatePopup", 0, 360, 640);
            RatePopup ratePopup = rate.gameObject.AddComponent<RatePopup>();
            Ui.Text(rate, "TextRate", "Rate the game for 20 gems", 0, 100);
            Ui.Button(rate, "ButtonRate", ratePopup.Rate, -150, -100);
            Ui.Button(rate, "ButtonNeverRate", ratePopup.NeverShowAgain, 0, -100);
            Ui.Button(rate, "ButtonCloseRate", ratePopup.QuitRate, 150, -100);
            Ui.Button(canvas, "ButtonRateUs", Ui.Show(rate), 600, 200);

            // The optional-update prompt, showing as the menu opens.
            Transform update = Ui.Panel(canvas, "UpdatePopup", 1, 360, 640);
            ControlUpdating updating = update.gameObject.AddComponent<ControlUpdating>();
            updating.optionalUpdate = update.gameObject;
            updating.ConnPopup = Prefabs.ConnectionNotification();
            Ui.Text(update, "TextUpdate", "A new version is available", 0, 100);
            Ui.Button(update, "ButtonUpdate", updating.forceUpdateVersion, -120, -100);
            Ui.Button(update, "ButtonCancelUpdate", updating.cancelUpdate, 120, -100);
        }

        /// <summary>
        /// Settings: the signed-in view (greeting, avatar, sign out) or the sign-in button, invite, music and
        /// sound toggles.
        /// </summary>
        static void Settings(Transform canvas, SoundManager sound)
        {
            Transform panel = Ui.Panel(canvas, "SettingPanel", 0, 360, 640);
            SettingControl settings = panel.gameObject.AddComponent<SettingControl>();
            Transform loggedIn = Ui.Obj(panel, "FBLoggedIn", 0, 200).transform;
            Ui.Text(loggedIn, "TextName", "", 0, 50);
            Ui.Image(loggedIn, "ImageAvatar", Art.Sprite("avatar"), -200, 50);
            Ui.Button(loggedIn, "ButtonLogout", settings.logoutFB, 0, -50);
            Transform notLoggedIn = Ui.Obj(panel, "FBNotLogin", 0, 200).transform;
            Ui.Button(notLoggedIn, "ButtonLogin", settings.loginFB);
            settings.FBLoggedIn = loggedIn.gameObject;
            settings.FBNotLogin = notLoggedIn.gameObject;
            Ui.Button(panel, "ButtonInvite", settings.inviteFriend, 0, 0);
            Ui.Button(panel, "BtnMusic", sound.ControlBgMusic, -100, -150);
            Ui.Button(panel, "BtnSound", sound.ControlSoundSfx, 100, -150);
            Ui.Button(panel, "ButtonCloseSetting", Ui.Hide(panel), 250, 400);
            Ui.Button(canvas, "ButtonSetting", Ui.Show(panel), 60, 1220);
        }

        /// <summary>
        /// Leaderboard: LBPanel holds two background items and the tabs PanelLB3, PanelLB2, PanelLB1, so its
        /// fifth child (GetChild(4)) is the tab in front; a tab's button brings it to the front. Image1..3 are
        /// the tabs' lists (Classic, Survival, TimeAttack).
        /// </summary>
        static void Leaderboard(Transform canvas)
        {
            Transform panel = Ui.Panel(canvas, "LeaderboardPanel", 0, 360, 640);
            ControlLeaderboard board = panel.gameObject.AddComponent<ControlLeaderboard>();
            Transform tabs = Ui.Obj(panel, "LBPanel").transform;
            Ui.Image(tabs, "LBBackground", Art.Sprite("panel"));
            Ui.Text(tabs, "LBTitle", "Leaderboard", 0, 450);
            GameObject[] lists = new GameObject[3];
            for (int i = 3; i >= 1; i--)
            {
                Transform tab = Ui.Image(tabs, "PanelLB" + i, Art.Sprite("panel")).transform;
                Ui.Button(tab, "ButtonLB" + i, tab.SetAsLastSibling, -300 + 150 * i, 380);
                lists[i - 1] = Ui.Obj(tab, "Image" + i).gameObject;
            }
            board.ListPosImg = new[] { Art.Sprite("rank1"), Art.Sprite("rank2"), Art.Sprite("rank3") };
            board.ContentPanel1 = lists[0];
            board.ContentPanel2 = lists[1];
            board.ContentPanel3 = lists[2];
            board.ConnPopup = Prefabs.ConnectionNotification();
            board.leaderboardObj = panel.gameObject;
            board.ListItemPrefab = Prefabs.LeaderboardRow();
            Ui.Button(panel, "ButtonInviteLeaderboard", board.inviteFriend, 0, -450);
            Ui.Button(panel, "ButtonCloseLeaderboard", board.closeLeaderboard, 280, 500);
            Ui.Button(canvas, "ButtonLeaderboard", board.openLeaderboard, 200, 200);
        }

        /// <summary>
        /// Achievements: one slot per kind, filled with a card from Resources when the panel opens.
        /// </summary>
        static void Achievements(Transform canvas)
        {
            Transform panel = Ui.Panel(canvas, "AchievementPanel", 0, 360, 640);
            AchivementScript achievements = panel.gameObject.AddComponent<AchivementScript>();
            Ui.Text(panel, "TextAchievements", "Achievements", 0, 400);
            achievements.FriendTransform = Ui.Obj(panel, "PanelFriend", 0, 250).transform;
            achievements.BombTransform = Ui.Obj(panel, "PanelBomb", 0, 100).transform;
            achievements.ClassicTransform = Ui.Obj(panel, "PanelClassic", 0, -50).transform;
            achievements.RushTransform = Ui.Obj(panel, "PanelRush", 0, -200).transform;
            achievements.AchievementTransform = panel;
            achievements.FBNotLoginAchie = Prefabs.FBNotLoginAchie();
            Ui.Button(panel, "ButtonCloseAchievement", achievements.CloseAchievement, 250, 400);
            Ui.Button(canvas, "ButtonAchievement", achievements.OpenAchievement, 400, 200);
        }
    }
}
