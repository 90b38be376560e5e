using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook sign-in and the player's records on the game's server. Lives in MainMenu and is kept
/// across scenes; later copies destroy themselves.
/// </summary>
public class FacebookControl : MonoBehaviour
{
    public static FacebookControl instanceFB;

    /// <summary>
    /// The game server's address, set by the scene from the GAME_SERVER_URL setting.
    /// </summary>
    public string serverURL;

    /// <summary>
    /// The hash the leaderboard requests carry, set by the scene from the GAME_SERVER_HASH setting.
    /// </summary>
    public string serverHash;

    void Awake()
    {
        if (instanceFB == null)
        {
            instanceFB = this;
            DontDestroyOnLoad(gameObject);
            if (!FB.IsInitialized)
            {
                FB.Init();
            }
        }
        else if (instanceFB != this)
        {
            Destroy(gameObject);
        }
    }

    public void LoginFB()
    {
        List<string> permissions = new List<string> { "public_profile", "user_friends" };
        FB.LogInWithReadPermissions(permissions, AuthCallback);
    }

    private void AuthCallback(ILoginResult result)
    {
        if (result.Error != null || result.Cancelled || AccessToken.CurrentAccessToken == null)
        {
            Debug.Log("Facebook sign-in did not complete: " + (result.Cancelled ? "cancelled" : result.Error));
            return;
        }

        PlayerPrefs.SetString("userId", AccessToken.CurrentAccessToken.UserId);
        FB.API("/me", HttpMethod.GET, GetUserName);
    }

    /// <summary>
    /// The name is stored before the settings panel is told to show the signed-in view, which reads it.
    /// </summary>
    private void GetUserName(IGraphResult result)
    {
        if (result.Error == null)
        {
            PlayerPrefs.SetString("userName", result.ResultDictionary["name"].ToString());
        }
        SettingControl.isSetLoginMenu = true;
        UpdateUserInfo();
    }

    public void logoutFB()
    {
        FB.LogOut();
    }

    public void inviteFriends()
    {
        FB.AppRequest("Come and play Block Puzzle with me!", title: "Invite friends");
    }

    /// <summary>
    /// Stores in numAchieKey how many score achievements (levels 1..16 of AchivementScript.ScoreNum)
    /// the high score under highScoreKey has reached. The stored level never goes down.
    /// </summary>
    public void SaveNumAchie(string highScoreKey, string numAchieKey)
    {
        int highScore = PlayerPrefs.GetInt(highScoreKey);
        int level = 0;
        for (int i = 1; i <= 16; i++)
        {
            int target;
            if (AchivementScript.ScoreNum.TryGetValue(i, out target) && highScore >= target)
            {
                level++;
            }
        }

        if (level > PlayerPrefs.GetInt(numAchieKey))
        {
            PlayerPrefs.SetInt(numAchieKey, level);
        }
    }

    public void UpdateUserInfo()
    {
        WWWForm form = new WWWForm();
        form.AddField("action", "update_userInfo");
        form.AddField("userId", PlayerPrefs.GetString("userId"));
        form.AddField("userName", PlayerPrefs.GetString("userName"));
        form.AddField("highScoreClassic", PlayerPrefs.GetInt("HighScoreClassic"));
        form.AddField("highScoreSurvival", PlayerPrefs.GetInt("HighScoreSurvival"));
        form.AddField("highScoreTime", PlayerPrefs.GetInt("HighScoreTimeAttack"));
        form.AddField("totalGems", PlayerPrefs.GetInt("TotalGems"));
        StartCoroutine(PostToServer(form));
    }

    public void UpdateUserAchie()
    {
        WWWForm form = new WWWForm();
        form.AddField("action", "update_userAchie");
        form.AddField("userId", PlayerPrefs.GetString("userId"));
        form.AddField("friendAchie", PlayerPrefs.GetInt("FriendNumAchie"));
        form.AddField("bombAchie", PlayerPrefs.GetInt("BombNumAchie"));
        form.AddField("classicAchie", PlayerPrefs.GetInt("ClassicNumAchie"));
        form.AddField("rushAchie", PlayerPrefs.GetInt("RushNumAchie"));
        StartCoroutine(PostToServer(form));
    }

    private IEnumerator PostToServer(WWWForm form)
    {
        WWW w = new WWW(serverURL, form);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("Server post failed: " + w.error);
        }
    }
}
