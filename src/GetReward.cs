/*
 * Handles claiming achievement rewards in four categories: friends, classic, bomb and rush. Each
 * claim raises the category's gotten count in PlayerPrefs, adds the matching gem reward from
 * AchivementScript and destroys the claimed card. It then shows the next card: another claimable
 * one while the unlocked count exceeds the gotten count, otherwise a not-yet-reached card with
 * progress. Once the category is exhausted, it hides the panel and sets a static flag instead. It
 * also forwards the invite and login buttons to FacebookControl.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetReward : MonoBehaviour
{
	public AudioClip congrateSound;
    /// <summary>
    /// Set true here when a category's panel is hidden because no achievements remain.
    /// </summary>
    public static bool nobombAchie;
    public static bool noclassicAchie;
    public static bool norushAchie;
    public static bool noFBAchie;
    public void ReceiveReward()
    {
        int gems = 0;
        // increase final achieve got
        PlayerPrefs.SetInt("FriendGotten", PlayerPrefs.GetInt("FriendGotten") + 1);
        // update total diamond for player
        AchivementScript.RewardFriends.TryGetValue(PlayerPrefs.GetInt("FriendGotten"), out gems);
        PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") + gems);
        PlayerPrefs.SetInt("SaveToPost", 1);
        SoundManager.instance.Play1Song(congrateSound);
        // destroy achieved prefabs
        string objname = "FriendReached" + PlayerPrefs.GetInt("FriendGotten") + "(Clone)";
        // The card to remove is found by its clone name; for example, the first claim destroys
        // FriendReached1(Clone).
        Destroy(GameObject.Find(objname).gameObject);
        // load next achivement
        if (PlayerPrefs.GetInt("FriendNumAchie") > PlayerPrefs.GetInt("FriendGotten"))
        {
            // Lists are zero-based, so index FriendGotten holds the card after the one just
            // claimed: with 2 gotten, element 2 is the third card.
            Instantiate(AchivementScript.listPrefabsFriendReached[PlayerPrefs.GetInt("FriendGotten")], GameObject.Find("PanelFriend").transform);
        }
        else
        {
            // 21 is the friend cap; at or past it, the panel is hidden.
            if (PlayerPrefs.GetInt("FriendGotten") < 21)
            {
                SetProcessFriendBar(PlayerPrefs.GetInt("numberfriend"), PlayerPrefs.GetInt("FriendGotten"), GameObject.Find("PanelFriend").transform);
            }
            else
            {
                GameObject.Find("PanelFriend").SetActive(false);
                noFBAchie = true;
            }
        }
    }

    public void ReceiveClassicReward()
    {
        int gems = 0;
        // increase final achieve got
        PlayerPrefs.SetInt("ClassicGotten", PlayerPrefs.GetInt("ClassicGotten") + 1);
        // update total diamond for player
        AchivementScript.RewardClassic.TryGetValue(PlayerPrefs.GetInt("ClassicGotten"), out gems);
        PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") + gems);
        PlayerPrefs.SetInt("SaveToPost", 1);
        SoundManager.instance.Play1Song(congrateSound);
        
        // destroy achieved prefabs
        string objname = "ClassicReached" + PlayerPrefs.GetInt("ClassicGotten") + "(Clone)";
        Destroy(GameObject.Find(objname).gameObject);
        // load next achivement
        if (PlayerPrefs.GetInt("ClassicNumAchie") > PlayerPrefs.GetInt("ClassicGotten"))
        {
            Instantiate(AchivementScript.listPrefabsClassicReached[PlayerPrefs.GetInt("ClassicGotten")], GameObject.Find("PanelClassic").transform);
        }
        else 
        {
            // Classic, bomb and rush share a cap of 16.
            if( PlayerPrefs.GetInt("ClassicGotten") < 16)
            {
                SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreClassic"), PlayerPrefs.GetInt("ClassicGotten"), GameObject.Find("PanelClassic").transform, AchivementScript.listPrefabsClassicNotReachYet);
            }
            else
            {
                // when no more achivemnet to show
                GameObject.Find("PanelClassic").SetActive(false);
                noclassicAchie = true;
            }
        }
        
    }

    public void ReceiveBombReward()
    {
        int gems = 0;
        // increase final achieve got
        PlayerPrefs.SetInt("BombGotten", PlayerPrefs.GetInt("BombGotten") + 1);
        // update total diamond for player
        AchivementScript.RewardClassic.TryGetValue(PlayerPrefs.GetInt("BombGotten"), out gems);
        PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") + gems);
        PlayerPrefs.SetInt("SaveToPost", 1);
        SoundManager.instance.Play1Song(congrateSound);
        // destroy achieved prefabs
        string objname = "BombReached" + PlayerPrefs.GetInt("BombGotten") + "(Clone)";
        Destroy(GameObject.Find(objname).gameObject);
        // load next achivement
        if (PlayerPrefs.GetInt("BombNumAchie") > PlayerPrefs.GetInt("BombGotten"))
        {
            Instantiate(AchivementScript.listPrefabsBombReached[PlayerPrefs.GetInt("BombGotten")], GameObject.Find("PanelBomb").transform);
        }
        else 
        {
            if (PlayerPrefs.GetInt("BombGotten") < 16)
            {
                // Bomb progress is measured against the survival high score.
                SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreSurvival"), PlayerPrefs.GetInt("BombGotten"), GameObject.Find("PanelBomb").transform, AchivementScript.listPrefabsBombNotReachYet);
            }
            else
            {
                // when no more achivemnet to show
                GameObject.Find("PanelBomb").SetActive(false);
                nobombAchie = true;
            }
        }
    }

    public void ReceiveRushReward()
    {
        int gems = 0;
        // increase final achieve got
        PlayerPrefs.SetInt("RushGotten", PlayerPrefs.GetInt("RushGotten") + 1);
        // update total diamond for player
        AchivementScript.RewardClassic.TryGetValue(PlayerPrefs.GetInt("RushGotten"), out gems);
        PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") + gems);
        PlayerPrefs.SetInt("SaveToPost", 1);
        SoundManager.instance.Play1Song(congrateSound);
        // destroy achieved prefabs
        string objname = "RushReached" + PlayerPrefs.GetInt("RushGotten") + "(Clone)";
        Destroy(GameObject.Find(objname).gameObject);
        if (PlayerPrefs.GetInt("RushNumAchie") > PlayerPrefs.GetInt("RushGotten"))
        {
            Instantiate(AchivementScript.listPrefabsRushReached[PlayerPrefs.GetInt("RushGotten")], GameObject.Find("PanelRush").transform);
        }
        else 
        {
            if (PlayerPrefs.GetInt("RushGotten") < 16)
            {
                // Rush progress uses the time-attack high score.
                SetProcessScoreBar(PlayerPrefs.GetInt("HighScoreTimeAttack"), PlayerPrefs.GetInt("RushGotten"), GameObject.Find("PanelRush").transform, AchivementScript.listPrefabsRushNotReachYet);
            }
            else
            {
                // when no more achivemnet to show
                GameObject.Find("PanelRush").SetActive(false);
                norushAchie = true;
            }
        }
    }

    public void inviteFriend()
    {
        FacebookControl.instanceFB.inviteFriends();
    }

    public void loginFB()
    {
        // The flag is stored before LoginFB runs, so it is already set during the login call.
        PlayerPrefs.SetInt("loginInAchie", 1);
        FacebookControl.instanceFB.LoginFB();
    }

    // set process score bar achivements
    private void SetProcessScoreBar(int highScore, int achieGotten, Transform achieTransform, List<GameObject> listGO)
    {
        // Places the not-yet-reached card at index achieGotten and fills its bar and label from
        // the next achievement's target, ScoreNum[achieGotten + 1]. With a high score of 150 and a
        // target of 200, the bar is scaled to 0.75 on X and the label reads "150 / 200". If the
        // target is missing, the card appears without bar or text changes. The card's child 1 must
        // have children 1 (bar) and 2 (text).
        GameObject card = Instantiate(listGO[achieGotten], achieTransform);
        int targetScore; 
        if (AchivementScript.ScoreNum.TryGetValue((achieGotten + 1), out targetScore))
        {
            // set progress bar
            float progress = (float)highScore / (float)(targetScore);
            card.transform.GetChild(1).transform.GetChild(1).transform.localScale = new Vector3(progress, 1, 1);
            // set text
            string text = highScore + " / " + targetScore;
            card.transform.GetChild(1).transform.GetChild(2).GetComponent<Text>().text = text;
        }
    }

    // set process Friend bar achivements
    private void SetProcessFriendBar(int numFriend, int achieGotten, Transform achieTransform)
    {
        // Friend cards show no progress; only the card for the next index is placed.
        Instantiate(AchivementScript.listPrefabsFriendNotReachYet[achieGotten], achieTransform);
    }
}
