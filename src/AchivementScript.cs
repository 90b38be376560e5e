/*
 * Builds the achievement panel, which has three score-mode rows (bomb, classic, rush) and a
 * friend-count row. The first Awake fills the static threshold and reward tables and loads the
 * static prefab lists from Resources. Later instances skip this because the static data is already
 * there. Update sends a Facebook friends request while the static flag allows it, and the callback
 * stores the friend count and a derived friend level in PlayerPrefs. OpenAchievement reads levels
 * from PlayerPrefs when offline or not logged in, and from the server otherwise. Each row then
 * gets a reached prefab, a progress prefab, or is hidden. CloseAchievement shrinks the panel,
 * removes each row's instance, and may push pending updates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Text.RegularExpressions;
using Facebook.Unity;
using UnityEngine.UI;

public class AchivementScript : MonoBehaviour {
    /// <summary>
    /// Entry count of the "data" array from the last friends response; the callback also copies it
    /// into PlayerPrefs "numberfriend".
    /// </summary>
    int numfriend;
    /// <summary>
    /// Filled by IdentifyMyRewardFriends with keys 1 to 25. The values are 20, 30 and 40, then 50
    /// for keys 4–9, 60 to 100 for keys 10–14, and 200 for keys 15–25.
    /// </summary>
    public static Dictionary<int, int> RewardFriends = new Dictionary<int, int>();
    public static Dictionary<int, int> RewardClassic = new Dictionary<int, int>();
    /// <summary>
    /// Maps a friend level to the friend count it needs: 1 for level 1, then 5*(level-1), so level
    /// 21 needs 100. The formula in GetFbFriendsCallback produces the same steps.
    /// </summary>
    public static Dictionary<int, int> FriendNum = new Dictionary<int, int>();
    /// <summary>
    /// Maps a score level to its target score. SetProcessScoreBar reads key achieGotten+1 to get
    /// the next target.
    /// </summary>
    public static Dictionary<int, int> ScoreNum = new Dictionary<int, int>();
    /// <summary>
    /// Prefab names in level order. Position i pairs with the value of "BombGotten" used as the
    /// list index, so order must stay aligned with the other mode lists.
    /// </summary>
    List<string> listBombReached = new List<string>
    {
        "BombReached1", "BombReached2", "BombReached3", "BombReached4",
        "BombReached5", "BombReached6", "BombReached7", "BombReached8",
        "BombReached9", "BombReached10", "BombReached11", "BombReached12",
        "BombReached13", "BombReached14", "BombReached15", "BombReached16"
    };
    /// <summary>
    /// The prefab lists are static, so they persist across instances and scene loads. They are
    /// filled only once, under the guard in Awake.
    /// </summary>
    public static List<GameObject> listPrefabsBombNotReachYet = new List<GameObject>();
    List<string> listClassicReached = new List<string>
    {
        "ClassicReached1", "ClassicReached2", "ClassicReached3", "ClassicReached4",
        "ClassicReached5", "ClassicReached6", "ClassicReached7", "ClassicReached8",
        "ClassicReached9", "ClassicReached10", "ClassicReached11", "ClassicReached12",
        "ClassicReached13", "ClassicReached14", "ClassicReached15", "ClassicReached16"
    };
    public static List<GameObject> listPrefabsClassicNotReachYet = new List<GameObject>();
    List<string> listRushReached = new List<string>
    {
        "RushReached1", "RushReached2", "RushReached3", "RushReached4",
        "RushReached5", "RushReached6", "RushReached7", "RushReached8",
        "RushReached9", "RushReached10", "RushReached11", "RushReached12",
        "RushReached13", "RushReached14", "RushReached15", "RushReached16"
    };
    public static List<GameObject> listPrefabsRushNotReachYet = new List<GameObject>();
    public static List<GameObject> listPrefabsBombReached = new List<GameObject>();
    public static List<GameObject> listPrefabsClassicReached = new List<GameObject>();
    public static List<GameObject> listPrefabsRushReached = new List<GameObject>();
    /// <summary>
    /// The friend lists have 21 entries while the mode lists have 16, which matches the cutoffs of
    /// 21 and 16 in ShowAllAchie.
    /// </summary>
    List<string> listFriendReached = new List<string>
    {
        "FriendReached1", "FriendReached2", "FriendReached3", "FriendReached4",
        "FriendReached5", "FriendReached6", "FriendReached7", "FriendReached8",
        "FriendReached9", "FriendReached10", "FriendReached11", "FriendReached12",
        "FriendReached13", "FriendReached14", "FriendReached15", "FriendReached16",
        "FriendReached17", "FriendReached18", "FriendReached19", "FriendReached20",
        "FriendReached21"
    };
    public static List<GameObject> listPrefabsFriendNotReachYet = new List<GameObject>();
    public static List<GameObject> listPrefabsFriendReached = new List<GameObject>();
    List<string> listFriendNotReach = new List<string>
    {
        "FriendNotReach1", "FriendNotReach2", "FriendNotReach3", "FriendNotReach4",
        "FriendNotReach5", "FriendNotReach6", "FriendNotReach7", "FriendNotReach8",
        "FriendNotReach9", "FriendNotReach10", "FriendNotReach11", "FriendNotReach12",
        "FriendNotReach13", "FriendNotReach14", "FriendNotReach15", "FriendNotReach16",
        "FriendNotReach17", "FriendNotReach18", "FriendNotReach19", "FriendNotReach20",
        "FriendNotReach21"
    };
    List<string> listBombNotReach = new List<string>
    {
        "BombNotReach1", "BombNotReach2", "BombNotReach3", "BombNotReach4",
        "BombNotReach5", "BombNotReach6", "BombNotReach7", "BombNotReach8",
        "BombNotReach9", "BombNotReach10", "BombNotReach11", "BombNotReach12",
        "BombNotReach13", "BombNotReach14", "BombNotReach15", "BombNotReach16"
    };
    List<string> listClassicNotReach = new List<string>
    {
        "ClassicNotReach1", "ClassicNotReach2", "ClassicNotReach3", "ClassicNotReach4",
        "ClassicNotReach5", "ClassicNotReach6", "ClassicNotReach7", "ClassicNotReach8",
        "ClassicNotReach9", "ClassicNotReach10", "ClassicNotReach11", "ClassicNotReach12",
        "ClassicNotReach13", "ClassicNotReach14", "ClassicNotReach15", "ClassicNotReach16"
    };
    List<string> listRushNotReach = new List<string>
    {
        "RushNotReach1", "RushNotReach2", "RushNotReach3", "RushNotReach4",
        "RushNotReach5", "RushNotReach6", "RushNotReach7", "RushNotReach8",
        "RushNotReach9", "RushNotReach10", "RushNotReach11", "RushNotReach12",
        "RushNotReach13", "RushNotReach14", "RushNotReach15", "RushNotReach16"
    };
    public Transform FriendTransform;
    public Transform ClassicTransform;
    public Transform AchievementTransform;
    public Transform BombTransform;
    public Transform RushTransform;
    /// <summary>
    /// Starts true. It is cleared once a friends request has been sent, so the request goes out
    /// only once until other code sets it back to true.
    /// </summary>
    public static bool checkFriendAchie = true;
    /// <summary>
    /// Prefab placed in the friend row instead of friend progress when there is no login or no
    /// network.
    /// </summary>
    public GameObject FBNotLoginAchie;


    void Awake()
    {        
        // The rush not-reached list is loaded last, so a non-empty list means an earlier Awake
        // already ran. Running again would make Dictionary.Add throw on the duplicate keys and
        // would append every prefab a second time.
        if(listPrefabsRushNotReachYet.Count == 0)
        {
            IdentifyMyRewardFriends();
            IdentifyMyRewardClassic();
            IdentifyFriendNum();
            IdentifyScoreNum();

            getListBombNonAchiePrefabs();
            getListBombReachedPrefabs();

            getListClassicReachedPrefabs();
            getListRushReachedPrefabs();

            getListAchieFriend();
            getListNonAchieFriend();

            getListClassicNonAchiePrefabs();
            getListRushNonAchiePrefabs();
        }
    }

    void Update()
    {

        if (checkFriendAchie == true)
        {
            // Needs a current access token and either a carrier or a local-network connection.
            if (AccessToken.CurrentAccessToken != null && (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork))
            {
                FB.API("/me/friends", HttpMethod.GET, GetFbFriendsCallback);
                // Cleared right after sending, so the request is not re-sent every frame while the
                // response is pending.
                checkFriendAchie = false;
            }
        }

        // Checked every frame. When all four GetReward flags are true, the panel is scaled down
        // even if it was just opened.
        if (GetReward.nobombAchie && GetReward.noclassicAchie && GetReward.norushAchie && GetReward.noFBAchie)
        {
            AchievementTransform.DOScale(new Vector3(0, 0, 0), 0.2f);
        }
    }

    void GetFbFriendsCallback(IGraphResult result)
    {

        if (result.Error == null)
        {
            // Counts only the entries in this response's "data" array.
            var itemList = (List<object>)result.ResultDictionary["data"];
            numfriend = itemList.Count;

            PlayerPrefs.SetInt("numberfriend", numfriend);

            // Friend level from count: 0 friends gives 0, 1–4 gives 1, and 5 or more gives
            // count/5+1. For example, 12 friends gives 12/5+1 = 3, which matches FriendNum[3] =
            // 10, and 100 friends gives 21.
            int numFriendAchie = 0;
            if (numfriend >= 1 && numfriend < 5)
            {
                numFriendAchie = 1;
            }
            else if (numfriend >= 5)
            {
                numFriendAchie = (numfriend / 5) + 1;
            }

            // The stored level only ever rises. The server update is sent only when it rises.
            if (PlayerPrefs.GetInt("FriendNumAchie") < numFriendAchie)
            {
                PlayerPrefs.SetInt("FriendNumAchie", numFriendAchie);
                FacebookControl.instanceFB.UpdateUserAchie();
            }

        }
    }

    /// <summary>
    /// Each loader appends one entry per name, in list order. A missing asset adds null through the
    /// "as" cast, so indexes stay aligned with the names. Awake ignores the return value; callers
    /// use the static field.
    /// </summary>
    List<GameObject> getListBombNonAchiePrefabs()
    {
        foreach (string itemAchieName in listBombNotReach)
        {
            string tempPath = "Prefabs/ListBombNotReach/" + itemAchieName;
            listPrefabsBombNotReachYet.Add(Resources.Load(tempPath, typeof(GameObject)) as GameObject);
        }

        return listPrefabsBombNotReachYet;
    }

    List<GameObject> getListClassicNonAchiePrefabs()
    {
        foreach (string itemAchieName in listClassicNotReach)
        {
            string tempPath = "Prefabs/ListClassicNotReach/" + itemAchieName;
            listPrefabsClassicNotReachYet.Add(Resources.Load(tempPath, typeof(GameObject)) as GameObject);
        }

        return listPrefabsClassicNotReachYet;
    }

    List<GameObject> getListRushNonAchiePrefabs()
    {
        foreach (string itemAchieName in listRushNotReach)
        {
            string tempPath = "Prefabs/ListRushNotReach/" + itemAchieName;
            listPrefabsRushNotReachYet.Add(Resources.Load(tempPath, typeof(GameObject)) as GameObject);
        }

        return listPrefabsRushNotReachYet;
    }

    List<GameObject> getListBombReachedPrefabs()
    {
        foreach (string itemAchieName in listBombReached)
        {
            string tempPath = "Prefabs/ListBombReached/" + itemAchieName;
            listPrefabsBombReached.Add(Resources.Load(tempPath, typeof(GameObject)) as GameObject);
        }

        return listPrefabsBombReached;
    }

    List<GameObject> getListClassicReachedPrefabs()
    {
        foreach (string itemAchieName in listClassicReached)
        {
            string tempPath = "Prefabs/ListClassicReached/" + itemAchieName;
            listPrefabsClassicReached.Add(Resources.Load(tempPath, typeof(GameObject)) as GameObject);
        }

        return listPrefabsClassicReached;
    }

    List<GameObject> getListRushReachedPrefabs()
    {
        foreach (string itemAchieName in listRushReached)
        {
            string tempPath = "Prefabs/ListRushReached/" + itemAchieName;
            listPrefabsRushReached.Add(Resources.Load(tempPath, typeof(GameObject)) as GameObject);
        }

        return listPrefabsRushReached;
    }

    /// <summary>
    /// Loads from the "ListFriendsNotReach" folder, which is spelled differently from the mode
    /// folders.
    /// </summary>
    List<GameObject> getListNonAchieFriend()
    {
        foreach (string itemAchieName in listFriendNotReach)
        {
            string tempPath = "Prefabs/ListFriendsNotReach/" + itemAchieName;
            listPrefabsFriendNotReachYet.Add(Resources.Load(tempPath, typeof(GameObject)) as GameObject);
        }

        return listPrefabsFriendNotReachYet;
    }

    List<GameObject> getListAchieFriend()
    {
        foreach (string itemAchieName in listFriendReached)
        {
            string tempPath = "Prefabs/ListFriendsReached/" + itemAchieName;
            listPrefabsFriendReached.Add(Resources.Load(tempPath, typeof(GameObject)) as GameObject);
        }

        return listPrefabsFriendReached;
    }

    
    public void OpenAchievement()
    {
        
        // Each mode is checked separately. The call runs only when the stored level for that mode
        // is still 0 but a high score above 0 exists, and it passes the high-score key together
        // with that mode's level key.
        if (PlayerPrefs.GetInt("BombNumAchie") == 0 && PlayerPrefs.GetInt("HighScoreSurvival") > 0)
        {
            FacebookControl.instanceFB.SaveNumAchie("HighScoreSurvival","BombNumAchie");
        }

        if (PlayerPrefs.GetInt("ClassicNumAchie") == 0 && PlayerPrefs.GetInt("HighScoreClassic") > 0)
        {
            FacebookControl.instanceFB.SaveNumAchie("HighScoreClassic", "ClassicNumAchie");
        }

        if (PlayerPrefs.GetInt("RushNumAchie") == 0 && PlayerPrefs.GetInt("HighScoreTimeAttack") > 0)
        {
            FacebookControl.instanceFB.SaveNumAchie("HighScoreTimeAttack", "RushNumAchie");
        }


        // Without a token or with no network, the panel is built from PlayerPrefs alone. Otherwise
        // the server reply decides which levels count as reached.
        if (AccessToken.CurrentAccessToken == null)
        {
            ShowAchieNotLogin();
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowAchieNotLogin();
        }
        else
        {
            StartCoroutine(ShowAllAchie());
        }

    }

    public void CloseAchievement()
    {

        // The shrink tween runs while the row contents are destroyed below.
        AchievementTransform.DOScale(new Vector3(0, 0, 0), 0.2f);

        // Only child 0 is removed from each row, because each open adds one instance per row.
        // SetProcessScoreBar reaches the new instance through GetChild(0), so a leftover child
        // would be found instead. Destroy takes effect at the end of the frame.
        if (BombTransform.childCount > 0)
        {
            Destroy(BombTransform.GetChild(0).gameObject);
        }
        if (ClassicTransform.childCount > 0)
        {
            Destroy(ClassicTransform.GetChild(0).gameObject);
        }
        if (RushTransform.childCount > 0)
        {
            Destroy(RushTransform.GetChild(0).gameObject);
        }
        if (FriendTransform.childCount > 0)
        {
            Destroy(FriendTransform.GetChild(0).gameObject);
        }        

        // "SaveToPost" equal to 1 marks pending data. It is reset to 0 only after both updates
        // have been sent online, so an offline close keeps it pending.
        if (Application.internetReachability != NetworkReachability.NotReachable && AccessToken.CurrentAccessToken != null)
        {
            if (PlayerPrefs.GetInt("SaveToPost").Equals(1))
            {
                FacebookControl.instanceFB.UpdateUserInfo();
                FacebookControl.instanceFB.UpdateUserAchie();
                PlayerPrefs.SetInt("SaveToPost", 0);
            }
        }



        // Sets where navigation returns to: opening from "AchieInGO" leads to "ShareEndGame", and
        // any other origin leads to "MainMenu".
        if (PlayerPrefs.GetString("ScreenName").Equals("AchieInGO"))
        {
            PlayerPrefs.SetString("ScreenName", "ShareEndGame");

        }
        else
        {
            PlayerPrefs.SetString("ScreenName", "MainMenu");
        }


    }


    IEnumerator ShowAllAchie()
    {

        // POSTs the "get_allAchie" action with the stored userId to the server URL held by
        // FacebookControl.
        WWWForm form = new WWWForm();
        form.AddField("action", "get_allAchie");
        form.AddField("userId", PlayerPrefs.GetString("userId"));
        string url = FacebookControl.instanceFB.serverURL;

        WWW w = new WWW(url, form);
        // Waits until the request finishes before reading the reply.
        yield return w;

       
        // Fields are separated by "</next>" and arrive in the order friend, bomb, classic, rush.
        // Regex.Split always returns at least one element, so index 0 needs no length check.
        string[] received_data = Regex.Split(w.text, "</next>");

        int bombAchievement = 0;
        int classicAchievement = 0;
        int rushAchievement = 0;
        int friendAchievement = 0;

        // If a field fails to parse, that row is left empty.
        if (int.TryParse(received_data[0],out friendAchievement))
        {
            // Below 21, friend levels remain to earn. When the server level exceeds the local
            // "FriendGotten" count, the next unclaimed reached prefab is shown: for example,
            // server 3 and gotten 1 shows listPrefabsFriendReached[1]. Otherwise the not-reached
            // prefab at the gotten index is shown.
            if(friendAchievement <21)
            {
                if(friendAchievement > PlayerPrefs.GetInt("FriendGotten") )
                {                    
                    Instantiate(listPrefabsFriendReached[PlayerPrefs.GetInt("FriendGotten")], FriendTransform);
                    
                }
                else
                {

                    SetProcessFriendBar(PlayerPrefs.GetInt("numberfriend"), PlayerPrefs.GetInt("FriendGotten"), FriendTransform);
                }
            }
            else
            {
                // At 21 or more, the last claimable prefab is shown, or the row is hidden once
                // every level has been claimed.
                if (friendAchievement > PlayerPrefs.GetInt("FriendGotten"))
                {
                    Instantiate(listPrefabsFriendReached[PlayerPrefs.GetInt("FriendGotten")], FriendTransform);
                }
                else
                {
                  
                    FriendTransform.gameObject.SetActive(false);
                    
                }

            }         
        }

        // Bomb, classic and rush follow the same pattern as the friend row, with a cap of 16
        // levels and a progress bar toward the next score target.
        if (received_data.Length > 1 && int.TryParse(received_data[1], out bombAchievement))
        {
            if (bombAchievement < 16)
            {
                if (bombAchievement > PlayerPrefs.GetInt("BombGotten"))
                {                    
                    Instantiate(listPrefabsBombReached[PlayerPrefs.GetInt("BombGotten")], BombTransform);
                }
                else
                {
                    
                    // The survival high score drives the bomb bar.
                    SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreSurvival"), PlayerPrefs.GetInt("BombGotten"), BombTransform, listPrefabsBombNotReachYet);
                }

            }
            else
            {
                if (bombAchievement > PlayerPrefs.GetInt("BombGotten"))
                {
                    Instantiate(listPrefabsBombReached[PlayerPrefs.GetInt("BombGotten")], BombTransform);
                }
                else
                {                    
                    BombTransform.gameObject.SetActive(false);
                }
            }

        }

        if (received_data.Length > 2 && int.TryParse(received_data[2], out classicAchievement))
        {
            if (classicAchievement < 16)
            {
                if (classicAchievement > PlayerPrefs.GetInt("ClassicGotten"))
                {
                    Instantiate(listPrefabsClassicReached[PlayerPrefs.GetInt("ClassicGotten")], ClassicTransform);
                }
                else
                {
                    
                    SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreClassic"), PlayerPrefs.GetInt("ClassicGotten"), ClassicTransform, listPrefabsClassicNotReachYet);
                }

            }
            else
            {
                if (classicAchievement > PlayerPrefs.GetInt("ClassicGotten"))
                {
                    Instantiate(listPrefabsClassicReached[PlayerPrefs.GetInt("ClassicGotten")], ClassicTransform);
                }
                else
                {
                   
                    ClassicTransform.gameObject.SetActive(false);
                }

            }

        }

        if (received_data.Length > 3 && int.TryParse(received_data[3], out rushAchievement))
        {
            if (rushAchievement < 16)
            {
                if (rushAchievement > PlayerPrefs.GetInt("RushGotten"))
                {

                    Instantiate(listPrefabsRushReached[PlayerPrefs.GetInt("RushGotten")], RushTransform);

                }
                else
                {
                    
                    // The time-attack high score drives the rush bar.
                    SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreTimeAttack"), PlayerPrefs.GetInt("RushGotten"), RushTransform, listPrefabsRushNotReachYet);
                }

            }
            else
            {
                if (rushAchievement > PlayerPrefs.GetInt("RushGotten"))
                {
                    Instantiate(listPrefabsRushReached[PlayerPrefs.GetInt("RushGotten")], RushTransform);
                }
                else
                {
                   
                    RushTransform.gameObject.SetActive(false);
                }
            }
        }

        // The panel scales up only after every row has been filled, and "ScreenName" records that
        // the achievement screen is showing.
        AchievementTransform.DOScale(new Vector3(1, 1, 1), 0.2f);
        PlayerPrefs.SetString("ScreenName", "Achievement");
       

    }

    Dictionary<int, int> IdentifyMyRewardFriends()
    {
        // sum is raised before each add in the second loop, so keys 10 to 14 get 60, 70, 80, 90
        // and 100.
        int sum = 50;
       

        RewardFriends.Add(1, 20);
        RewardFriends.Add(2, 30);
        RewardFriends.Add(3, 40);
        for (int i = 4; i < 10; i++)
        {
            RewardFriends.Add(i, 50);
        }
        for (int i = 10; i <= 14; i++)
        {
            sum = sum + 10;
            RewardFriends.Add(i, sum);
        }
        for (int i = 15; i <= 25; i++)
        {
            RewardFriends.Add(i, 200);
        }   

        return RewardFriends;
    }

    Dictionary<int, int> IdentifyMyRewardClassic()
    {
     

        // Resulting table: keys 1 and 2 give 5, key 3 gives 10, key 4 gives 20, keys 5–11 give 30,
        // keys 12–15 give 50, and key 16 gives 100.
        RewardClassic.Add(1, 5);
        RewardClassic.Add(2, 5);
        RewardClassic.Add(3, 10);
        RewardClassic.Add(4, 20);
        for (int i = 5; i < 12; i++)
        {
            RewardClassic.Add(i, 30);
        }
        for (int i = 12; i < 16; i++)
        {
            RewardClassic.Add(i, 50);
        }
        RewardClassic.Add(16, 100);

        return RewardClassic;
    }

    Dictionary<int, int> IdentifyFriendNum()
    {
       
        FriendNum.Add(1, 1);
        // Covers keys 2 to 21. For example, key 2 gives 5 and key 21 gives 100.
        for (int i = 2; i <22 ; i++)
        {
            FriendNum.Add(i, 5*(i -1));
        }
       
        return FriendNum;
    }

    Dictionary<int, int> IdentifyScoreNum()
    {

        // Targets are 200, then 1000 to 10000 for keys 2–11, then 15000, 20000, 25000, 50000 and
        // 100000. Key 16 is the target shown when 15 levels have been gotten.
        ScoreNum.Add(1, 200);
        for (int i = 2; i < 12; i++)
        {
            ScoreNum.Add(i, 1000 * (i-1));
        }
        ScoreNum.Add(12, 15000);
        ScoreNum.Add(13, 20000);
        ScoreNum.Add(14, 25000);
        ScoreNum.Add(15, 50000);
        ScoreNum.Add(16, 100000);

        return ScoreNum;
    }

    void ShowAchieNotLogin()
    {
        // Offline variant of ShowAllAchie. The stored "NumAchie" levels take the place of the
        // server values.
        int bombAchieNum = PlayerPrefs.GetInt("BombNumAchie");
        int bombAchieReached = PlayerPrefs.GetInt("BombGotten");
        int classicAchieNum = PlayerPrefs.GetInt("ClassicNumAchie");
        int classicAchieReached = PlayerPrefs.GetInt("ClassicGotten");
        int rushAchieNum = PlayerPrefs.GetInt("RushNumAchie");
        int rushAchieReached = PlayerPrefs.GetInt("RushGotten");


        // An unclaimed level shows its reached prefab first. Only when nothing is unclaimed does
        // the count of 16 decide between the progress bar and hiding the row.
        if(bombAchieNum > bombAchieReached)
        {
            Instantiate(listPrefabsBombReached[bombAchieReached], BombTransform);
        }
        else
        {
            if(bombAchieReached < 16)
            {
                SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreSurvival"), bombAchieReached, BombTransform, listPrefabsBombNotReachYet);
            }
            else
            {
                BombTransform.gameObject.SetActive(false);
            }
           
        }


        if (classicAchieNum > classicAchieReached)
        {
            Instantiate(listPrefabsClassicReached[classicAchieReached], ClassicTransform);
        }
        else
        {
            if(classicAchieReached < 16)
            {
                SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreClassic"), classicAchieReached, ClassicTransform, listPrefabsClassicNotReachYet);
            }
            else
            {
                ClassicTransform.gameObject.SetActive(false);
            }
            
        }


        if (rushAchieNum > rushAchieReached)
        {
            Instantiate(listPrefabsRushReached[rushAchieReached], RushTransform);
        }
        else
        {
            if(rushAchieReached < 16)
            {
                SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreTimeAttack"), rushAchieReached, RushTransform, listPrefabsRushNotReachYet);
            }
            else
            {
                RushTransform.gameObject.SetActive(false);
            }
           
        }

        // The friend row always shows the login prompt here, since the friend level is not checked
        // on this path.
        Instantiate(FBNotLoginAchie, FriendTransform);
        AchievementTransform.DOScale(new Vector3(1, 1, 1), 0.2f);
        PlayerPrefs.SetString("ScreenName", "Achievement");
    }

    void SetProcessScoreBar(int highScore, int achieGotten, Transform achieTransform, List<GameObject> listGO)
    {
        // achieGotten indexes the not-reached list directly, so valid values are 0 to 15.
        Instantiate(listGO[achieGotten], achieTransform);
        int targetScore = 0;
        // Example: with 2 levels gotten, key 3 gives a target of 2000. A high score of 1500 then
        // sets scaleX to 0.75 and the label to "1500 / 2000". If the key is missing, the bar and
        // label are left as in the prefab.
        if (ScoreNum.TryGetValue(achieGotten + 1, out targetScore)){
            float scaleX = ((float)highScore / (float)targetScore);

            // Depends on the prefab layout: under the row's first child, child 1 holds the bar at
            // index 1 and a Text label at index 2.
            achieTransform.GetChild(0).transform.GetChild(1).transform.GetChild(1).transform.localScale = new Vector3(scaleX, 1f, 1f);

            string scoreNumber = highScore.ToString() + " / " + targetScore.ToString();

            achieTransform.GetChild(0).transform.GetChild(1).transform.GetChild(2).GetComponent<Text>().text = scoreNumber;
        }
                
    }

    void SetProcessFriendBar(int numFriend, int achieGotten, Transform achieTransform)
    {
        // The friend row shows only the not-reached prefab for the current index, with no bar or
        // label set.
        Instantiate(listPrefabsFriendNotReachYet[achieGotten], achieTransform);
    }
}
