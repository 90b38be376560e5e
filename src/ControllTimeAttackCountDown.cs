/*
 * Runs the time-attack countdown: every second the on-screen timer drops by one, or goes back to
 * 30 when DragPrefabsTime.IsClear is set. When it reaches 0, the three moving items are greyed
 * out, a revive panel appears and a five-second countdown coroutine starts. If nothing interrupts
 * that countdown, the high score is saved, an end event is logged and the GameOver scene loads.
 * Progress is shared through PlayerPrefs keys and static fields of DragPrefabsTime and
 * LoadDataClassic.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ControllTimeAttackCountDown : MonoBehaviour {
	public AudioClip countDown;
	public AudioClip gameoverMusic;
	private float beginTime;
	private bool IsOver;
	private bool stopFlag;
	public GameObject Rivivepanel;
	public Transform parentTransform;

	void Awake () {
		beginTime = Time.time;
		DragPrefabsTime.blurItems = 0;
		DragPrefabsTime.IsClear = false;
	}

	void FixedUpdate () {
		// The timer only ticks while blurItems is below 3; Awake resets it to 0.
		if (DragPrefabsTime.blurItems < 3) {
			// once per second
			if (Time.time - beginTime > 1) {
				beginTime = Time.time;
				// decrease 1s each 1 second
				if (DragPrefabsTime.IsClear == false) {
					// The label holds the remaining seconds, so its text must parse as an integer.
					GameObject.Find ("TextCountDown").GetComponent<Text> ().text = string.Empty + (int.Parse (GameObject.Find ("TextCountDown").GetComponent<Text> ().text) - 1);
				}
				// reset time
				else {
					GameObject.Find ("TextCountDown").GetComponent<Text> ().text = "30";
					DragPrefabsTime.IsClear = false;
				}

				// when game over
				if (GameObject.Find ("TextCountDown").GetComponent<Text> ().text.Equals ("0")) {
					PlayerPrefs.SetInt ("IsPressRivive", 0);
					PlayerPrefs.SetInt ("SkipCountDown", 0);
					SoundManager.instance.StopMusic();
					PlayerPrefs.SetInt ("StopMusic", 1);
					if (PlayerPrefs.GetInt ("IsPlaySoundSfx") == 1) {
						SoundManager.instance.PlaySingle (gameoverMusic);	
					}

					foreach (SpriteRenderer spriteRenderer in GameObject.FindGameObjectWithTag ("MovingItem1").GetComponentsInChildren<SpriteRenderer> ()) {
						spriteRenderer.material.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
					}

					foreach (SpriteRenderer spriteRenderer in GameObject.FindGameObjectWithTag ("MovingItem2").GetComponentsInChildren<SpriteRenderer> ()) {
						spriteRenderer.material.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
					}

					foreach (SpriteRenderer spriteRenderer in GameObject.FindGameObjectWithTag ("MovingItem3").GetComponentsInChildren<SpriteRenderer> ()) {
						spriteRenderer.material.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
					}

					GameObject revive = Instantiate (Rivivepanel, parentTransform);
					revive.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
					PlayerPrefs.SetString ("ScreenName", "Revival");
					LoadDataClassic.riviveTimes++;
					// The revive cost grows with each revive: the second one shows 10.
					GameObject.Find ("RiviveDiamond").GetComponent<Text> ().text = string.Empty + 5 * LoadDataClassic.riviveTimes;
					StartCoroutine (CountDown ());
				}
			}
		}
	}

	IEnumerator CountDown(){
		yield return new WaitForSeconds (1f);
		IsOver = false;
		if (PlayerPrefs.GetInt ("PressAds") == 0) {
			// Counts 5 down to 0, one second per step. Once IsPressRivive or SkipCountDown is set,
			// the remaining steps pass without waiting or updating the label, and IsOver stays
			// false.
			for (int i = 5;  i>=0;  i--) {
				if (PlayerPrefs.GetInt ("IsPressRivive") == 0 &&
				    PlayerPrefs.GetInt ("SkipCountDown") == 0) {
					if (PlayerPrefs.GetInt ("IsPlaySoundSfx") == 1) {
						SoundManager.instance.Play1Song (countDown);
					}
					GameObject.Find ("Countdown").GetComponent<Text> ().text = string.Empty + i + "";
					if (i > 0) {
						yield return new WaitForSeconds (1f);
					} else {
						IsOver = true;
						yield return new WaitForSeconds (0f);
					}
				} 
			}
		}

		// Game over is only finalised when the countdown reached 0 with no revive, skip or ad
		// press; otherwise this coroutine ends without leaving the scene.
		if (PlayerPrefs.GetInt ("IsPressRivive") == 0 &&
		    PlayerPrefs.GetInt ("SkipCountDown") == 0 &&
		    PlayerPrefs.GetInt ("PressAds") == 0 &&
		    IsOver == true) {
			if (LoadDataClassic.ClassicScore > PlayerPrefs.GetInt ("HighScoreTimeAttack")) {
				PlayerPrefs.SetInt ("HighScoreTimeAttack", LoadDataClassic.ClassicScore);
				PlayerPrefs.SetInt ("IsPostFB", 1);
				PlayerPrefs.SetInt ("SaveToPost", 1);
			}
			PlayerPrefs.SetInt ("rush_end", PlayerPrefs.GetInt ("rush_end") + 1);
			Dictionary<string, object> eventParams = new Dictionary<string, object>();
			eventParams ["highscore"] = PlayerPrefs.GetInt ("HighScoreTimeAttack");
			Facebook.Unity.FB.LogAppEvent (
				"rush_end_" + PlayerPrefs.GetInt ("rush_end"),
				parameters: eventParams
			);
			PlayerPrefs.SetString ("ScreenName", "GameOver");
			SceneManager.LoadScene ("GameOver");
		}
	}
}
