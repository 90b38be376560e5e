// Stand-in for the Unity editor's scene file GameOver: score and high score, the next achievement's panel, the
// achievements panel, the share and rate popups, and the home and replay buttons.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Scenes
{
    internal static class GameOver
    {
        public static void Build()
        {
            Transform canvas = Ui.Canvas();
            Ui.Text(canvas, "HighScore", "0", 360, 1000);
            Ui.Text(canvas, "CurrentScore", "0", 360, 850);
            GameObject nextText = Ui.Text(canvas, "TextNextAchie", "Next achievement", 360, 700).gameObject;
            GameObject nextPanel = Ui.Obj(canvas, "PanelNextAchie", 360, 620);
            Ui.Button(canvas, "ButtonHome", () => SceneManager.LoadScene("MainMenu"), 200, 300);
            Ui.Button(canvas, "ButtonReplay", () => SceneManager.LoadScene("LoadingClassic"), 520, 300);

            // Popups, hidden at scale 0 until the scripts tween them up.
            GameObject connection = Prefabs.ConnectionNotification();
            Transform loginFailed = Ui.Panel(canvas, "LoginFailed", 0, 360, 640);
            Ui.Text(loginFailed, "TextLoginFailed", "Sign-in failed");
            Transform achievements = Ui.Panel(canvas, "AchieAllPanel", 0, 360, 640);
            Ui.Text(achievements, "TextAchievements", "Achievements", 0, 400);
            Ui.Obj(achievements, "PanelFriend", 0, 250);
            Ui.Obj(achievements, "PanelBomb", 0, 100);
            Ui.Obj(achievements, "PanelClassic", 0, -50);
            Ui.Obj(achievements, "PanelRush", 0, -200);
            Transform share = Ui.Panel(canvas, "SharePopup", 0, 360, 640);
            Ui.Text(share, "TextShare", "New high score! Share it?", 0, 100);
            Transform rate = Ui.Panel(canvas, "RatePopup", 0, 360, 640);
            Ui.Text(rate, "TextRate", "Rate the game for 20 gems", 0, 100);

            GameoverSrc gameOver = Ui.Obj(canvas, "GameoverSrc").AddComponent<GameoverSrc>();
            gameOver.showScore = Art.Clip("showScore");
            gameOver.parentTransform = canvas;
            gameOver.ConnPopup = connection;
            gameOver.AchieAll = achievements.gameObject;
            gameOver.LoginFailed = loginFailed.gameObject;
            gameOver.TextNextAchie = nextText;
            gameOver.PanelNextAchie = nextPanel;
            gameOver.FBNotLoginAchie = Prefabs.FBNotLoginAchie();
            Ui.Button(achievements, "ButtonCloseAchievement", gameOver.closeAllAchie, 250, 400);

            PostToFB post = Ui.Obj(canvas, "PostToFB").AddComponent<PostToFB>();
            post.ConnPopup = connection;
            post.LoginFailed = loginFailed.gameObject;
            post.SharePopup = share;
            post.RatePopup = rate;
            Ui.Button(share, "ButtonShare", post.ShareFBPopup, -120, -100);
            Ui.Button(share, "ButtonCloseShare", post.CloseShare, 120, -100);
            Ui.Button(rate, "ButtonRate", post.OpenRating, -150, -100);
            Ui.Button(rate, "ButtonNeverRate", post.IgnoreRate, 0, -100);
            Ui.Button(rate, "ButtonCloseRate", post.CloseRate, 150, -100);
        }
    }
}
