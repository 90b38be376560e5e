/*
 * Sets up a play session. Awake records the screen name, then for the chosen game mode counts and
 * reports a start event and fills the score and gem labels. Start then launches a coroutine that,
 * after one second, spawns three random items side by side under parentPanel and slides each one
 * up. The spawned items carry the tags MovingItem1 to MovingItem3, which other scripts look up by
 * tag.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
public class AddRandomItem : MonoBehaviour
{

    public Transform parentPanel;
    public List<GameObject> listObj;

    private GameObject objAdd;

    void Awake()
    {
        PlayerPrefs.SetString("ScreenName", "ActionPhase");
        // Each known mode raises its own start counter in PlayerPrefs and logs an app event named
        // with the new count, so the third Classic start logs "classic_start_3". An unset counter
        // reads as 0, and any other mode skips this step.
        switch (PlayerPrefs.GetString("GameMode"))
        {
            case "Classic":
                GameObject.Find("CurrentScore").GetComponent<Text>().text = string.Empty + 0 + "/" + PlayerPrefs.GetInt("HighScoreClassic");
                PlayerPrefs.SetInt("ClassicStart", PlayerPrefs.GetInt("ClassicStart") + 1);
                string fbEvent = "classic_start_" + PlayerPrefs.GetInt("ClassicStart");
                Facebook.Unity.FB.LogAppEvent(fbEvent, null, null);
                break;
            case "Survival":
                GameObject.Find("CurrentScore").GetComponent<Text>().text = string.Empty + 0 + "/" + PlayerPrefs.GetInt("HighScoreSurvival");
                PlayerPrefs.SetInt("BombStart", PlayerPrefs.GetInt("BombStart") + 1);
                fbEvent = "bomb_start_" + PlayerPrefs.GetInt("BombStart");
                Facebook.Unity.FB.LogAppEvent(fbEvent, null, null);
                break;
            case "TimeAttack":
                GameObject.Find("CurrentScore").GetComponent<Text>().text = string.Empty + 0 + "/" + PlayerPrefs.GetInt("HighScoreTimeAttack");
                PlayerPrefs.SetInt("RushStart", PlayerPrefs.GetInt("RushStart") + 1);
                fbEvent = "rush_start_" + PlayerPrefs.GetInt("RushStart");
                Facebook.Unity.FB.LogAppEvent(fbEvent, null, null);
                break;
            default:
                break;
        }
        GameObject.Find("CurrentScore").GetComponent<Text>().text = "0";
        GameObject.Find("TotalGems").GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt("TotalGems");
    }

    void Start()
    {
        StartCoroutine(Delay());

    }

    IEnumerator Delay()
    {

        yield return new WaitForSeconds(1f);
        // The width is split into three equal slots, and each item sits at its slot centre: with
        // scrW 900, newPos is 300 and the items land at x 150, 450 and 750.
        float newPos = LoadDataClassic.scrW / 3f;
        for (int i = 1; i < 4; i++)
        {
            // Random.Range with ints excludes the upper bound, so any list entry can be picked,
            // and listObj must hold at least one prefab.
            objAdd = listObj[UnityEngine.Random.Range(0, listObj.Count)];
            string name = (objAdd.transform.name);
            objAdd = Instantiate(objAdd, parentPanel);
            // Instantiate appends "(Clone)" to the name, so the prefab's name is put back.
            objAdd.transform.name = name;
            objAdd.transform.tag = "MovingItem" + i;
            objAdd.transform.localScale = new Vector3(7f, 7f, 1f);
            objAdd.transform.localPosition = new Vector3(newPos / 2 + (i - 1) * newPos, 0, 0);
            objAdd.transform.DOLocalMoveY(135f, 0.2f).SetEase(Ease.Linear);
        }

    }

}
