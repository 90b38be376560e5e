/*
 * Builds the game-over screen. It fits the canvas to the screen width, shows the high score for
 * the current GameMode, counts the last score up on screen and fills a small panel with progress
 * toward the mode's next achievement. When the IsPostFB preference is 1, Update opens the full
 * achievement panel, fills it from the server for a logged-in player or from local preferences
 * otherwise, and then clears the flag. Achievement cards come from prefab lists in
 * AchivementScript, indexed by a count of achievements, and the progress bars take their targets
 * from AchivementScript.ScoreNum. closeAllAchie later uploads user data when PostToFB has set
 * SaveToPost.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class GameoverSrc : MonoBehaviour
{
    public AudioClip showScore;
    public Transform parentTransform;
    public GameObject ConnPopup;
    public GameObject AchieAll;
    public GameObject LoginFailed;
    public GameObject TextNextAchie;
    public GameObject PanelNextAchie;
    public GameObject FBNotLoginAchie;
    private bool haveAchie = false;
    /// <summary>
    /// Each of these three flags lets one way of filling AchieAll run at most once for the life of
    /// this object, even if IsPostFB is raised again.
    /// </summary>
    private bool updateNoConn = true;
    private bool updateConn = true;
    private bool updateConnNologin = true;

    void Awake()
    {
        newScale(GameObject.Find("Canvas").gameObject, Screen.width, Screen.height);
        // necessary for all scenes
        switch (PlayerPrefs.GetString("GameMode"))
        {
            // When IsPostFB is 1, FacebookControl.SaveNumAchie gets the mode's high-score key and
            // its count key, and ShowNextAchie reads that same count key right after. An unknown
            // mode leaves the high-score text as it was.
            case "Classic":
                GameObject.Find("HighScore").GetComponent<Text>().text = "" + PlayerPrefs.GetInt("HighScoreClassic");
                if (PlayerPrefs.GetInt("IsPostFB").Equals(1))
                {
                    FacebookControl.instanceFB.SaveNumAchie("HighScoreClassic", "ClassicNumAchie");
                }

                break;
            case "Survival":
                GameObject.Find("HighScore").GetComponent<Text>().text = "" + PlayerPrefs.GetInt("HighScoreSurvival");

                if (PlayerPrefs.GetInt("IsPostFB").Equals(1))
                {
                    FacebookControl.instanceFB.SaveNumAchie("HighScoreSurvival", "BombNumAchie");
                }

                break;
            case "TimeAttack":
                GameObject.Find("HighScore").GetComponent<Text>().text =
                    "" + PlayerPrefs.GetInt("HighScoreTimeAttack");

                if (PlayerPrefs.GetInt("IsPostFB").Equals(1))
                {
                    FacebookControl.instanceFB.SaveNumAchie("HighScoreTimeAttack", "RushNumAchie");
                }

                break;
            default:
                break;
        }


        // The count-up starts before the next-achievement panel is filled. It reads
        // LoadDataClassic.ClassicScore whatever the mode.
        StartCoroutine(Wait4Second(LoadDataClassic.ClassicScore));
        ShowNextAchie();
    }


    void OnEnable()
    {
        // Asks APIHelper for an interstitial ad, with no callback, each time this object becomes
        // enabled.
        APIHelper.Instance.ShowInterstitial(null);
    }

    /// <summary>
    /// Fills PanelNextAchie for the current mode only, using the mode's count key (BombNumAchie,
    /// ClassicNumAchie or RushNumAchie) as the index of the next card; at 16 or more nothing is
    /// added. Example: ClassicNumAchie 3 spawns listPrefabsClassicNotReachYet[3] and measures
    /// HighScoreClassic against ScoreNum[4].
    /// </summary>
    void ShowNextAchie()
    {
        switch (PlayerPrefs.GetString("GameMode"))
        {
            case "Survival":
                int achieBomb = PlayerPrefs.GetInt("BombNumAchie");
                if (achieBomb < 16)
                {
                    SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreSurvival"), achieBomb, PanelNextAchie.transform,
                        AchivementScript.listPrefabsBombNotReachYet);
                    // Removes the spawned card's background and its first child (the title) so only
                    // the progress bar shows in this small panel. This depends on SetProcessScoreBar
                    // having added the card as child 0.
                    Destroy(PanelNextAchie.transform.GetChild(0).GetComponent<Image>());
                    Destroy(PanelNextAchie.transform.GetChild(0).GetChild(0).gameObject);
                }

                break;
            case "Classic":
                int achieScore = PlayerPrefs.GetInt("ClassicNumAchie");
                if (achieScore < 16)
                {
                    SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreClassic"), achieScore, PanelNextAchie.transform,
                        AchivementScript.listPrefabsClassicNotReachYet);
                    Destroy(PanelNextAchie.transform.GetChild(0).GetComponent<Image>());
                    Destroy(PanelNextAchie.transform.GetChild(0).GetChild(0).gameObject);
                }

                break;
            case "TimeAttack":
                int achieRush = PlayerPrefs.GetInt("RushNumAchie");
                if (achieRush < 16)
                {
                    SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreTimeAttack"), achieRush, PanelNextAchie.transform,
                        AchivementScript.listPrefabsRushNotReachYet);
                    Destroy(PanelNextAchie.transform.GetChild(0).GetComponent<Image>());
                    Destroy(PanelNextAchie.transform.GetChild(0).GetChild(0).gameObject);
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Polled every frame, but it acts only while IsPostFB is 1 and sets it back to 0 at the end,
    /// so the block runs once each time the flag is raised.
    /// </summary>
    public void Update()
    {
        if (PlayerPrefs.GetInt("IsPostFB").Equals(1))
        {
            // Names the screen AchieInGO for any code that reads ScreenName.
            PlayerPrefs.SetString("ScreenName", "AchieInGO");
            
            // Any mode whose count is still 0 despite a high score above 0 gets its count
            // recomputed before the panel is built.
            if (PlayerPrefs.GetInt("BombNumAchie") == 0 && PlayerPrefs.GetInt("HighScoreSurvival") > 0)
            {
                FacebookControl.instanceFB.SaveNumAchie("HighScoreSurvival", "BombNumAchie");
            }

            if (PlayerPrefs.GetInt("ClassicNumAchie") == 0 && PlayerPrefs.GetInt("HighScoreClassic") > 0)
            {
                FacebookControl.instanceFB.SaveNumAchie("HighScoreClassic", "ClassicNumAchie");
            }

            if (PlayerPrefs.GetInt("RushNumAchie") == 0 && PlayerPrefs.GetInt("HighScoreTimeAttack") > 0)
            {
                FacebookControl.instanceFB.SaveNumAchie("HighScoreTimeAttack", "RushNumAchie");
            }

            // Being offline is tested first, so a player with a saved access token but no network
            // still gets the local view. Only a player with both a token and a connection gets the
            // server query.
            if (Application.internetReachability == NetworkReachability.NotReachable && updateNoConn)
            {
                AchieAll.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
                ShowAchieNotLogin();
                updateNoConn = false;
            }
            else if (AccessToken.CurrentAccessToken != null && updateConn)
            {
                AchieAll.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);

                StartCoroutine(ShowAllAchie());
                updateConn = false;
            }
            else if (AccessToken.CurrentAccessToken == null && updateConnNologin)
            {
                AchieAll.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
                ShowAchieNotLogin();
                updateConnNologin = false;
            }

            PlayerPrefs.SetInt("IsPostFB", 0);
        }
    }

    /// <summary>
    /// Shrinks the panel. For a logged-in player with SaveToPost at 1 and a mobile or LAN
    /// connection, it then pushes user info and achievements and clears SaveToPost. Without a
    /// connection the flag stays 1, so the upload is tried again at the next close.
    /// </summary>
    public void closeAllAchie()
    {
        AchieAll.transform.DOScale(new Vector3(0f, 0f, 0f), 0.2f);
        if (AccessToken.CurrentAccessToken != null)
        {
            if (PlayerPrefs.GetInt("SaveToPost").Equals(1))
            {
                if ((Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) ||
                    (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork))
                {
                    FacebookControl.instanceFB.UpdateUserInfo();
                    FacebookControl.instanceFB.UpdateUserAchie();
                    PlayerPrefs.SetInt("SaveToPost", 0);
                }
            }
        }
    }

    public void loginFB()
    {
        FacebookControl.instanceFB.LoginFB();
    }

    /// <summary>
    /// Counts the on-screen score up in steps of 10, waiting at least one frame per step, and
    /// writes the exact score once fewer than 10 remain. Example: score 25 shows 0, 10, 20 and then
    /// 25, and score 0 shows 0. A negative score runs no step and leaves the text unchanged.
    /// </summary>
    private IEnumerator Wait4Second(int score)
    {
        SoundManager.instance.Play1Song(showScore);
        for (int i = 0; i <= score; i += 10)
        {
            GameObject.Find("CurrentScore").GetComponent<Text>().text = "" + i;
            yield return new WaitForSeconds(0.0001f);
            if (score - i < 10)
            {
                GameObject.Find("CurrentScore").GetComponent<Text>().text = "" + score;
            }
        }
    }

    /// <summary>
    /// Keeps the reference width at 720 and scales the reference height by the screen's aspect
    /// ratio. Example: a 1080 x 1920 screen gives scaleFactor 1.5 and a reference of 720 x 1280.
    /// </summary>
    private void newScale(GameObject theGameObject, float newSizeX, float newSizeY)
    {
        float scaleFactor = newSizeX / 720;
        float newSizeFitScale = newSizeY / scaleFactor;
        theGameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(720f, newSizeFitScale);
    }

    /// <summary>
    /// Posts action get_allAchie with the stored userId to FacebookControl's serverURL, waits for
    /// the reply and splits it on &lt;/next&gt;. Fields 0 to 3 are read as the friend, bomb,
    /// classic and rush counts. For each count, a server value above the local *Gotten key spawns
    /// the reached card at that Gotten index. Otherwise a value under the cap (21 for friends, 16
    /// for the rest) shows the progress card, and a value at or over the cap hides the panel.
    /// Example: bomb 5 with BombGotten 3 spawns listPrefabsBombReached[3].
    /// </summary>
    private IEnumerator ShowAllAchie()
    {
        WWWForm form = new WWWForm();
        form.AddField("action", "get_allAchie");
        form.AddField("userId", PlayerPrefs.GetString("userId"));
        string url = FacebookControl.instanceFB.serverURL;

        WWW w = new WWW(url, form);
        yield return w;
        // Index 0 always exists after the split; each later field is read only if the reply
        // holds it.
        string[] received_data = System.Text.RegularExpressions.Regex.Split(w.text, "</next>");
        int bombAchievement = 0;
        int classicAchievement = 0;
        int rushAchievement = 0;
        int friendAchievement = 0;

        // A field that does not parse as an integer, such as an empty reply, leaves its panel
        // untouched.
        if (int.TryParse(received_data[0], out friendAchievement))
        {
            if (friendAchievement < 21)
            {
                if (friendAchievement > PlayerPrefs.GetInt("FriendGotten"))
                {
                    Instantiate(AchivementScript.listPrefabsFriendReached[PlayerPrefs.GetInt("FriendGotten")],
                        GameObject.Find("PanelFriend").transform);
                }
                else
                {
                    // SetProcessFriendBar only spawns the next friend card and sets no bar or
                    // label.
                    SetProcessFriendBar(PlayerPrefs.GetInt("numberfriend"), PlayerPrefs.GetInt("FriendGotten"),
                        GameObject.Find("PanelFriend").transform);
                }
            }
            else
            {
                if (friendAchievement > PlayerPrefs.GetInt("FriendGotten"))
                {
                    Instantiate(AchivementScript.listPrefabsFriendReached[PlayerPrefs.GetInt("FriendGotten")],
                        GameObject.Find("PanelFriend").transform);
                }
                else
                {
                    GameObject.Find("PanelFriend").transform.gameObject.SetActive(false);
                }
            }
        }


        if (received_data.Length > 1 && int.TryParse(received_data[1], out bombAchievement))
        {
            if (bombAchievement < 16)
            {
                if (bombAchievement > PlayerPrefs.GetInt("BombGotten"))
                {
                    Instantiate(AchivementScript.listPrefabsBombReached[PlayerPrefs.GetInt("BombGotten")],
                        GameObject.Find("PanelBomb").transform);
                }
                else
                {
                    SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreSurvival"), PlayerPrefs.GetInt("BombGotten"),
                        GameObject.Find("PanelBomb").transform, AchivementScript.listPrefabsBombNotReachYet);
                }
            }
            else
            {
                if (bombAchievement > PlayerPrefs.GetInt("BombGotten"))
                {
                    Instantiate(AchivementScript.listPrefabsBombReached[PlayerPrefs.GetInt("BombGotten")],
                        GameObject.Find("PanelBomb").transform);
                }
                else
                {
                    GameObject.Find("PanelBomb").transform.gameObject.SetActive(false);
                }
            }
        }

        if (received_data.Length > 2 && int.TryParse(received_data[2], out classicAchievement))
        {
            if (classicAchievement < 16)
            {
                if (classicAchievement > PlayerPrefs.GetInt("ClassicGotten"))
                {
                    Instantiate(AchivementScript.listPrefabsClassicReached[PlayerPrefs.GetInt("ClassicGotten")],
                        GameObject.Find("PanelClassic").transform);
                }
                else
                {
                    SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreClassic"), PlayerPrefs.GetInt("ClassicGotten"),
                        GameObject.Find("PanelClassic").transform, AchivementScript.listPrefabsClassicNotReachYet);
                }
            }
            else
            {
                if (classicAchievement > PlayerPrefs.GetInt("ClassicGotten"))
                {
                    Instantiate(AchivementScript.listPrefabsClassicReached[PlayerPrefs.GetInt("ClassicGotten")],
                        GameObject.Find("PanelClassic").transform);
                }
                else
                {
                    GameObject.Find("PanelClassic").transform.gameObject.SetActive(false);
                }
            }
        }

        if (received_data.Length > 3 && int.TryParse(received_data[3], out rushAchievement))
        {
            if (rushAchievement < 16)
            {
                if (rushAchievement > PlayerPrefs.GetInt("RushGotten"))
                {
                    Instantiate(AchivementScript.listPrefabsRushReached[PlayerPrefs.GetInt("RushGotten")],
                        GameObject.Find("PanelRush").transform);
                }
                else
                {
                    SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreTimeAttack"), PlayerPrefs.GetInt("RushGotten"),
                        GameObject.Find("PanelRush").transform, AchivementScript.listPrefabsRushNotReachYet);
                }
            }
            else
            {
                if (rushAchievement > PlayerPrefs.GetInt("RushGotten"))
                {
                    Instantiate(AchivementScript.listPrefabsRushReached[PlayerPrefs.GetInt("RushGotten")],
                        GameObject.Find("PanelRush").transform);
                }
                else
                {
                    GameObject.Find("PanelRush").transform.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Makes the same three choices as ShowAllAchie, but from local preferences alone. Each
    /// *NumAchie count is weighed against its *Gotten count to pick a reached card, a progress card
    /// while Gotten is under 16, or a hidden panel. The friend panel always gets the
    /// FBNotLoginAchie card instead.
    /// </summary>
    private void ShowAchieNotLogin()
    {
        int bombAchievement = PlayerPrefs.GetInt("BombNumAchie");
        int bombGottenAchie = PlayerPrefs.GetInt("BombGotten");
        int classicAchievement = PlayerPrefs.GetInt("ClassicNumAchie");
        int classicGottenAchie = PlayerPrefs.GetInt("ClassicGotten");
        int rushAchievement = PlayerPrefs.GetInt("RushNumAchie");
        int rushGottenAchie = PlayerPrefs.GetInt("RushGotten");

        // Bomb
        if (bombAchievement > bombGottenAchie)
        {
            Instantiate(AchivementScript.listPrefabsBombReached[bombGottenAchie],
                GameObject.Find("PanelBomb").transform);
        }
        else if (bombGottenAchie < 16)
        {
            SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreSurvival"), bombGottenAchie,
                GameObject.Find("PanelBomb").transform,
                AchivementScript.listPrefabsBombNotReachYet);
        }
        else
        {
            GameObject.Find("PanelBomb").transform.gameObject.SetActive(false);
        }

        // Classic
        if (classicAchievement > classicGottenAchie)
        {
            Instantiate(AchivementScript.listPrefabsClassicReached[classicGottenAchie],
                GameObject.Find("PanelClassic").transform);
        }
        else if (classicGottenAchie < 16)
        {
            SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreClassic"), classicGottenAchie,
                GameObject.Find("PanelClassic").transform,
                AchivementScript.listPrefabsClassicNotReachYet);
        }
        else
        {
            GameObject.Find("PanelClassic").transform.gameObject.SetActive(false);
        }

        // Rush
        if (rushAchievement > rushGottenAchie)
        {
            Instantiate(AchivementScript.listPrefabsRushReached[rushGottenAchie],
                GameObject.Find("PanelRush").transform);
        }
        else if (rushGottenAchie < 16)
        {
            SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreTimeAttack"), rushGottenAchie,
                GameObject.Find("PanelRush").transform,
                AchivementScript.listPrefabsRushNotReachYet);
        }
        else
        {
            GameObject.Find("PanelRush").transform.gameObject.SetActive(false);
        }

        Instantiate(FBNotLoginAchie, GameObject.Find("PanelFriend").transform);
    }

    /// <summary>
    /// Spawns card listGO[achieGotten] under achieTransform. If ScoreNum has a target for level
    /// achieGotten + 1, it sets the bar's x scale to highScore / target and the label to "highScore
    /// / target". Example: a high score of 300 against a target of 500 gives 0.6 and "300 / 500".
    /// With no target the card is left as spawned.
    /// </summary>
    void SetProcessScoreBar(int highScore, int achieGotten, Transform achieTransform, List<GameObject> listGO)
    {
        Instantiate(listGO[achieGotten], achieTransform);
        int targetScore = 0;
        if (AchivementScript.ScoreNum.TryGetValue(achieGotten + 1, out targetScore))
        {
            float progress = ((float) highScore / (float) targetScore);
            // The path assumes the new card is child 0, so achieTransform must be empty on entry.
            // Within the card, child 1 holds the bar at its own child 1 and the label at its child
            // 2.
            achieTransform.GetChild(0).transform.GetChild(1).transform.GetChild(1).transform.localScale =
                new Vector3(progress, 1f, 1f);
            var text = highScore + " / " + targetScore;
            achieTransform.GetChild(0).transform.GetChild(1).transform.GetChild(2).GetComponent<Text>().text =
                text;
        }
    }

    void SetProcessFriendBar(int numFriend, int achieGotten, Transform achieTransform)
    {
        Instantiate(AchivementScript.listPrefabsFriendNotReachYet[achieGotten], achieTransform);
    }
}
