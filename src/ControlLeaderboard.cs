/*
 * Runs a three-tab leaderboard that needs a Facebook login. openLeaderboard shows the panel, or a
 * no-connection popup, and sets one refresh flag per tab. While an access token exists, Update
 * checks each frame which panel is the child at index 4 of LBPanel, destroys that tab's old rows
 * and starts its loader coroutine once. Each loader posts an action, the stored userId and a hash
 * to the server URL held by FacebookControl. It parses the delimited reply into the shared
 * userList and builds one row per entry with a rank badge, name, score and an avatar fetched
 * through the Graph API. closeLeaderboard clears all three flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;
using Facebook.Unity;
using DG.Tweening;


public class ControlLeaderboard : MonoBehaviour {
     /// <summary>
     /// One pending-refresh flag per tab, all set by openLeaderboard.
     /// </summary>
     private bool flagUpdateSurvival = false,flagUpdateTime = false,flagUpdateClassic = false;
    /// <summary>
    /// Badge sprites for ranks 1, 2 and 3, read at indexes 0 to 2, so the array needs at least
    /// three entries.
    /// </summary>
    public Sprite[] ListPosImg;
    /// <summary>
    /// Row containers for the classic, survival and time tabs, in that order.
    /// </summary>
    public GameObject ContentPanel1, ContentPanel2,ContentPanel3;
    /// <summary>
    /// Copied under the object named Canvas each time the leaderboard is opened with no network.
    /// </summary>
    public GameObject ConnPopup;
    public GameObject leaderboardObj;
    /// <summary>
    /// Row template; the loaders look up its children named ImagePosition, Position, ImageAvatar,
    /// UserName and UserScore by name.
    /// </summary>
    public GameObject ListItemPrefab;
     private List<UserModel> userList = new List<UserModel>();
    void Update()
    {
        
        // Nothing refreshes without a token, so flags set while logged out wait here until a login
        // supplies one.
        if(AccessToken.CurrentAccessToken != null)
        {
            // A tab refreshes only when its panel is the child at index 4 of LBPanel; the other
            // tabs keep their flags until their panel lands there.
            if(flagUpdateClassic && GameObject.Find("LBPanel").transform.GetChild(4).gameObject.name.ToString().Equals("PanelLB1"))
            {
                int childCount = GameObject.Find("Image1").transform.childCount;
                if (childCount > 0 )
                {
                    // Destroy takes effect at the end of the frame, so childCount and GetChild(i)
                    // stay valid for the whole loop.
                    for (int i = 0; i < childCount; i++)
                    {
                    Destroy(GameObject.Find("Image1").transform.GetChild(i).gameObject);
                    }
                }
                    StartCoroutine(getLBClassic());
                    // Clearing the flag makes the refresh run once per openLeaderboard call
                    // instead of every frame.
                    flagUpdateClassic = false;
            }
            // Same steps as the classic tab, using PanelLB2, Image2 and getLBSurvival.
            if(flagUpdateSurvival && GameObject.Find("LBPanel").transform.GetChild(4).gameObject.name.ToString().Equals("PanelLB2"))
            {
                int childCount = GameObject.Find("Image2").transform.childCount;
                if (childCount > 0 )
                {
                    for (int i = 0; i < childCount; i++)
                    {
                    Destroy(GameObject.Find("Image2").transform.GetChild(i).gameObject);
                    }
                }
                    StartCoroutine(getLBSurvival());
                    flagUpdateSurvival = false;
            }
            // Same steps again, using PanelLB3, Image3 and getLBTime.
            if(flagUpdateTime && GameObject.Find("LBPanel").transform.GetChild(4).gameObject.name.ToString().Equals("PanelLB3"))
            {
                int childCount = GameObject.Find("Image3").transform.childCount;
                if (childCount > 0 )
                {
                    for (int i = 0; i < childCount; i++)
                    {
                    Destroy(GameObject.Find("Image3").transform.GetChild(i).gameObject);
                    }
                }
                StartCoroutine(getLBTime());
                flagUpdateTime = false;
            }
           
        }  
        
    }

    /// <summary>
    /// Sets every tab's flag first, then takes one of three paths. Offline, it shows the popup and
    /// stores LBMMNoConnect as ScreenName. With a token, it scales the leaderboard up. Without one,
    /// it starts the Facebook login and scales the leaderboard up anyway, leaving Update to fill
    /// the rows once a token appears.
    /// </summary>
    public void openLeaderboard()
    {
        flagUpdateSurvival = true;
        flagUpdateTime = true;
        flagUpdateClassic = true;
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            
            // The popup is placed under the object named Canvas, and the new copy is scaled up.
            Instantiate(ConnPopup,GameObject.Find("Canvas").transform).transform.DOScale(new Vector3(1f,1f,1f),0.2f);
            PlayerPrefs.SetString("ScreenName","LBMMNoConnect");
        }
        else  if(AccessToken.CurrentAccessToken != null)
        {
            leaderboardObj.transform.DOScale(new Vector3(1f,1f,1f),0.4f);
            PlayerPrefs.SetString("ScreenName","Leaderboard");
        }
        else
        {
            PlayerPrefs.SetString("ScreenName","Leaderboard");
            FacebookControl.instanceFB.LoginFB();
            leaderboardObj.transform.DOScale(new Vector3(1f,1f,1f),0.4f);
        }
    }

    /// <summary>
    /// Clearing the flags stops a tab that has not refreshed yet from starting a request after the
    /// panel is hidden.
    /// </summary>
    public void closeLeaderboard()
    {
        leaderboardObj.transform.DOScale(new Vector3(0f,0f,0f),0.15f);
        flagUpdateSurvival = false;
        flagUpdateTime = false;
        flagUpdateClassic = false;
        PlayerPrefs.SetString("ScreenName","MainMenu");
    }

    public void inviteFriend()
    {
        FacebookControl.instanceFB.inviteFriends();
    }
    /// <summary>
    /// Posts get_lbClassic for the stored userId, parses the reply into userList and adds one
    /// row per entry to ContentPanel1.
    /// </summary>
    IEnumerator getLBClassic()
    {
        
        
            // The three loaders differ only in this action value and in the panel that receives
            // the rows.
            WWWForm form = new WWWForm();
            form.AddField("action", "get_lbClassic");
            form.AddField("userId", PlayerPrefs.GetString("userId"));
            form.AddField("hash", FacebookControl.instanceFB.serverHash);

            string url = FacebookControl.instanceFB.serverURL;

            //Send Request to get leaderboard_classic
            WWW w = new WWW(
            url,
            form);
            // Waits for the POST to finish. Everything after this runs within one frame with no
            // further yield, so two loaders never interleave their use of userList.
            yield return w;
            // userList is shared by all three loaders, so it is emptied once the reply is in,
            // right before each parse.
            userList.Clear();

            //Split data received from server
            string[] received_data = Regex.Split(w.text, "</next>");
            // The reply is a list of entries, each ending in </next>. None of the split patterns
            // contain regex metacharacters, so they split literally. For
            // 42Name:xScore:50Rank:1</next> the split gives the entry plus a trailing empty
            // string, and the Length-1 bound skips that last piece.
            for (int i = 0; i < received_data.Length-1; i++)
            {
                
                string fbId = String.Empty;
                string name = String.Empty;
                
                // An entry is laid out as id, Name:, name, Score:, score, Rank:, rank; the id is
                // everything before Name:.
                fbId = Regex.Split(received_data[i], "Name:")[0];
                string temp = Regex.Split(received_data[i], "Name:")[1];
                name = Regex.Split(temp, "Score:")[0];
                string scoreAndRank = Regex.Split(temp, "Score:")[1];

                // Check data send from server. It needs to be matched with the class after split
                int newScore = 0;
                int newRank = 0;
                // An entry whose score or rank is not an integer is dropped. In the example above,
                // newScore is 50 and newRank is 1.
                if (int.TryParse(Regex.Split(scoreAndRank, "Rank:")[0], out newScore) && int.TryParse(Regex.Split(scoreAndRank, "Rank:")[1], out newRank))
                {
                    // The constructor arguments are in the order id, score, name, rank.
                    UserModel cUser = new UserModel(fbId,newScore,name,newRank);
                    userList.Add(cUser);
                }
            }

            foreach(UserModel us in userList)
            {
                GameObject newUserLB;
               
                newUserLB = Instantiate(ListItemPrefab);
                
                
                    // Ranks 1 to 3 get badge sprites ListPosImg[0] to ListPosImg[2]. Any other
                    // rank, including 0 or a negative value, loses its badge object and shows the
                    // number as text; for example, rank 7 shows 7.
                    switch(us.userRank)
                    {
                        case 1:
                            newUserLB.transform.Find("ImagePosition").GetComponent<Image>().sprite = ListPosImg[0];
                            break;
                        case 2:
                            newUserLB.transform.Find("ImagePosition").GetComponent<Image>().sprite = ListPosImg[1];
                            break;
                        case 3:
                            newUserLB.transform.Find("ImagePosition").GetComponent<Image>().sprite = ListPosImg[2];
                            break;
                        default:
                            Destroy(newUserLB.transform.Find("ImagePosition").gameObject);
                            newUserLB.transform.Find("Position").GetComponent<Text>().text = "" + us.userRank;
                            break;
                    }
                
            
                // The avatar arrives after the row is built. Because newUserLB is declared inside
                // the loop, each callback captures its own row. The sprite rect is 80 by 80,
                // matching the requested picture size, and its pivot is the lower-left corner.
                FB.API("/"+us.userId+"/picture?type=square&height=80&width=80",HttpMethod.GET,delegate(IGraphResult result)
                {
                    
                    newUserLB.transform.Find("ImageAvatar").GetComponent<Image>().sprite = Sprite.Create(result.Texture,new Rect(0,0,80,80),new Vector2(0,0));
                },null);
                newUserLB.transform.Find("UserName").GetComponent<Text>().text = us.userName;
                // The score label shows userIndex after the Score: prefix.
                newUserLB.transform.Find("UserScore").GetComponent<Text>().text = "Score: "+ us.userIndex;
                // By default SetParent keeps the row's world scale, so localScale is set back to
                // one afterwards.
                newUserLB.transform.SetParent(ContentPanel1.transform);
                newUserLB.transform.localScale = Vector3.one;
            }
            
        
    }

    /// <summary>
    /// Same request, parsing and row building as getLBClassic, with action get_lbSurvival and rows
    /// added to ContentPanel2.
    /// </summary>
    IEnumerator getLBSurvival()
    {
            
            WWWForm form = new WWWForm();
            form.AddField("action", "get_lbSurvival");
            form.AddField("userId", PlayerPrefs.GetString("userId"));
            form.AddField("hash", FacebookControl.instanceFB.serverHash);

            string url = FacebookControl.instanceFB.serverURL;

            //Send Request to get leaderboard_survival
            WWW w = new WWW(
            url,
            form);
            yield return w;
            // Cleared after the reply arrives, so the list holds only this request's entries when
            // the rows are built.
            userList.Clear();

            //Split data received from server
            string[] received_data = Regex.Split(w.text, "</next>");
            // The Length-1 bound skips the text after the last </next>, as in the classic loader.
            for (int i = 0; i < received_data.Length-1; i++)
            {
                string fbId = String.Empty;
                string name = String.Empty;
                fbId = Regex.Split(received_data[i], "Name:")[0];
                string temp = Regex.Split(received_data[i], "Name:")[1];
                name = Regex.Split(temp, "Score:")[0];
                string scoreAndRank = Regex.Split(temp, "Score:")[1];

                // Check data send from server. It needs to be matched with the class after split
                int newScore = 0;
                int newRank = 0;
                // Entries with a non-integer score or rank are skipped.
                if (int.TryParse(Regex.Split(scoreAndRank, "Rank:")[0], out newScore) && int.TryParse(Regex.Split(scoreAndRank, "Rank:")[1], out newRank))
                {
                    UserModel cUser = new UserModel(fbId,newScore,name,newRank);
                    userList.Add(cUser);
                }
            }

            foreach(UserModel us in userList)
            {
                
                GameObject newUserLB = Instantiate(ListItemPrefab);
                
                
                   // Ranks 1 to 3 show badge sprites; any other rank shows its number as text.
                   switch(us.userRank)
                    {
                        case 1:
                            newUserLB.transform.Find("ImagePosition").GetComponent<Image>().sprite = ListPosImg[0];
                            break;
                        case 2:
                            newUserLB.transform.Find("ImagePosition").GetComponent<Image>().sprite = ListPosImg[1];
                            break;
                        case 3:
                            newUserLB.transform.Find("ImagePosition").GetComponent<Image>().sprite = ListPosImg[2];
                            break;
                        default:
                            Destroy(newUserLB.transform.Find("ImagePosition").gameObject);
                            newUserLB.transform.Find("Position").GetComponent<Text>().text = "" + us.userRank;
                            break;
                    }
                
               
                // Each callback fills the avatar of the row created in its own iteration, once the
                // picture arrives.
                FB.API("/"+us.userId+"/picture?type=square&height=80&width=80",HttpMethod.GET,delegate(IGraphResult result)
                {
                    
                    newUserLB.transform.Find("ImageAvatar").GetComponent<Image>().sprite = Sprite.Create(result.Texture,new Rect(0,0,80,80),new Vector2(0,0));
                },null);

                newUserLB.transform.Find("UserName").GetComponent<Text>().text = us.userName;
                newUserLB.transform.Find("UserScore").GetComponent<Text>().text = "Score: "+ us.userIndex;
                // Rows go to the survival container, and their scale is reset to one after
                // parenting.
                newUserLB.transform.SetParent(ContentPanel2.transform);
                newUserLB.transform.localScale = Vector3.one;
            }  
        
    }

    /// <summary>
    /// Same request, parsing and row building as getLBClassic, with action get_lbTime and rows
    /// added to ContentPanel3.
    /// </summary>
    IEnumerator getLBTime()
    {
            
            WWWForm form = new WWWForm();
            form.AddField("action", "get_lbTime");
            form.AddField("userId", PlayerPrefs.GetString("userId"));
            form.AddField("hash", FacebookControl.instanceFB.serverHash);

            string url = FacebookControl.instanceFB.serverURL;

            //Send Request to get leaderboard_time
            WWW w = new WWW(
            url,
            form);
            yield return w;
            // Emptied only after the reply, right before parsing, as in the other loaders.
            userList.Clear();

            //Split data received from server
            string[] received_data = Regex.Split(w.text, "</next>");
            for (int i = 0; i < received_data.Length-1; i++)
            {
                
                string fbId = String.Empty;
                string name = String.Empty;
                fbId = Regex.Split(received_data[i], "Name:")[0];
                string temp = Regex.Split(received_data[i], "Name:")[1];
                name = Regex.Split(temp, "Score:")[0];
                string scoreAndRank = Regex.Split(temp, "Score:")[1];

                // Check data send from server. It needs to be matched with the class after split
                int newScore = 0;
                int newRank = 0;
                // Only entries with integer score and rank become rows.
                if (int.TryParse(Regex.Split(scoreAndRank, "Rank:")[0], out newScore) && int.TryParse(Regex.Split(scoreAndRank, "Rank:")[1], out newRank))
                {
                    UserModel cUser = new UserModel(fbId,newScore,name,newRank);
                    userList.Add(cUser);
                }
            }

            foreach(UserModel us in userList)
            {
                GameObject newUserLB;
                
                newUserLB = Instantiate(ListItemPrefab);
                
                
                    // Badge sprites for ranks 1 to 3, a text number for every other rank.
                    switch(us.userRank)
                    {
                        case 1:
                            newUserLB.transform.Find("ImagePosition").GetComponent<Image>().sprite = ListPosImg[0];
                            break;
                        case 2:
                            newUserLB.transform.Find("ImagePosition").GetComponent<Image>().sprite = ListPosImg[1];
                            break;
                        case 3:
                            newUserLB.transform.Find("ImagePosition").GetComponent<Image>().sprite = ListPosImg[2];
                            break;
                        default:
                            Destroy(newUserLB.transform.Find("ImagePosition").gameObject);
                            newUserLB.transform.Find("Position").GetComponent<Text>().text = "" + us.userRank;
                            break;
                    }
                
              
                // The avatar sprite is created from the returned 80 by 80 texture when the Graph
                // API call completes.
                FB.API("/"+us.userId+"/picture?type=square&height=80&width=80",HttpMethod.GET,delegate(IGraphResult result)
                {
                    
                    newUserLB.transform.Find("ImageAvatar").GetComponent<Image>().sprite = Sprite.Create(result.Texture,new Rect(0,0,80,80),new Vector2(0,0));
                },null);
                newUserLB.transform.Find("UserName").GetComponent<Text>().text = us.userName;
                newUserLB.transform.Find("UserScore").GetComponent<Text>().text = "Score: "+ us.userIndex;
                // SetParent keeps world scale, so localScale is forced back to one after parenting
                // to the time container.
                newUserLB.transform.SetParent(ContentPanel3.transform);
                newUserLB.transform.localScale = Vector3.one;
            }
            
        
    }
   
}
