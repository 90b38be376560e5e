/*
 * Runs the revive panel shown at the end of a round, which offers a paid continue, a rewarded-ad
 * continue or giving up. Both continue paths clear grid cells X70 to X99 and bump the shared
 * LoadDataClassic row and column counters. They also restore music and the tint of the
 * MovingItem1–3 pieces, apply a mode-specific reset, and shrink and then destroy the panel. Giving
 * up saves a new high score, logs a numbered end event and loads the GameOver scene. State passes
 * between screens through PlayerPrefs keys such as GameMode, ScreenName, ViewedAds and PressAds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;
using Facebook.Unity;

public class ReviveControl : MonoBehaviour
{
	/// <summary>
	/// Root of the revive panel; each continue path scales it to zero over one second and destroys
	/// its GameObject when that tween completes.
	/// </summary>
	public Transform RiviveTransform;
	/// <summary>
	/// Wait shows this sprite on each cleared cell for 0.5 s, then effect_sprite2 for 0.2 s.
	/// </summary>
	public Sprite effect_sprite1;
	public Sprite effect_sprite2;
	/// <summary>
	/// Prefab placed under the Canvas when the player has too few gems for a paid revive.
	/// </summary>
	public GameObject Shoppanel;
	void Awake()
	{
		StartCoroutine(Wait1Second());
	}
	/// <summary>
	/// Hides the ad-continue button when no ad is ready, or when ViewedAds is 1, which the reward
	/// handlers below set. The check runs before the yield, so it happens during Awake, and the
	/// 0.01 s wait afterwards changes nothing. ViewAdsBtn must be active, because a null result
	/// from Find is dereferenced.
	/// </summary>
	IEnumerator Wait1Second()
	{
		if (!Advertisement.IsReady())
		{
			GameObject.Find("ViewAdsBtn").gameObject.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("ViewedAds") == 1)
		{
			GameObject.Find("ViewAdsBtn").gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(0.01f);
	}
	/// <summary>
	/// Paid continue costing 5 × LoadDataClassic.riviveTimes gems. With riviveTimes at 2 the cost
	/// is 10, so 12 gems pays and leaves 2, while 9 gems opens the shop instead. An unknown
	/// GameMode does nothing beyond the two writes below.
	/// </summary>
	public void RiviveMethod()
	{
		// Undoes any pause so that the tweens and the scaled-time waits in Wait, started below,
		// can advance.
		Time.timeScale = 1;
		PlayerPrefs.SetInt("IsPressRivive", 1);
		switch (PlayerPrefs.GetString("GameMode"))
		{
			case "Classic":
				if (PlayerPrefs.GetInt("TotalGems") >= 5 * LoadDataClassic.riviveTimes)

				{
					RiviveTransform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 1f).OnComplete(() =>
					{
						Destroy(RiviveTransform.gameObject);
					});
					PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") - 5 * LoadDataClassic.riviveTimes);
					// Sweeps cells X70 to X99. Each must exist and be active, because Find's
					// result is used without a null check.
					for (int i = 70; i < 100; i++)
					{
						string nameX = "X" + i;
						if (!GameObject.Find(nameX).transform.tag.Equals("EmptySlot"))
						{
							// Splits the cell number into column and row, so X73 gives column 3
							// and row 7, and checkX[7] and checkY[3] each rise by one. checkX is
							// indexed by row and checkY by column.
							int indexX = int.Parse(nameX.Substring(1)) % 10;
							int indexY = int.Parse(nameX.Substring(1)) / 10;
							LoadDataClassic.checkX[indexY]++;
							LoadDataClassic.checkY[indexX]++;
							// Starts the flash, then retags the cell at once, so game logic treats
							// it as empty while its sprite is still changing.
							StartCoroutine(Wait(nameX));

							GameObject.Find(nameX).transform.tag = "EmptySlot";
						}
					}
					GameObject.Find("TotalGems").GetComponent<UnityEngine.UI.Text>().text = (string.Empty + PlayerPrefs.GetInt("TotalGems"));
					PlayerPrefs.SetInt("SaveToPost", 1);
					PlayerPrefs.SetInt("StopMusic", 0);
					if (PlayerPrefs.GetInt("IsPlayBgMusic") == 1)
					{
						SoundManager.instance.musicLoop.Play();
					}
					// Resets every sprite under each moving piece to opaque white. Only the
					// Classic branch checks first that each tag exists.
					if (GameObject.FindWithTag("MovingItem1") != null)
					{
						foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
						{
							rend.material.color = new Color(1f, 1f, 1f, 1);
						}
					}

					if (GameObject.FindWithTag("MovingItem2") != null)
					{
						foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
						{
							rend.material.color = new Color(1f, 1f, 1f, 1);
						}
					}

					if (GameObject.FindWithTag("MovingItem3") != null)
					{
						foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
						{
							rend.material.color = new Color(1f, 1f, 1f, 1);
						}
					}
					PlayerPrefs.SetString("ScreenName", "ActionPhase");
					FB.LogAppEvent("classic_continue");
				}
				else
				{
					// Too few gems: instead of reviving, this opens the shop panel under the
					// Canvas and sets ScreenName to ShopRevival.
					Instantiate(Shoppanel, GameObject.Find("Canvas").transform);
					Shoppanel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
					PlayerPrefs.SetString("ScreenName", "ShopRevival");
					FB.LogAppEvent("show_shop_classic_saveMe");
				}
				break;
			case "Survival":
				if (PlayerPrefs.GetInt("TotalGems") >= 5 * LoadDataClassic.riviveTimes)

				{
					RiviveTransform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 1f).OnComplete(() =>
					{
						Destroy(RiviveTransform.gameObject);
					});
					PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") - 5 * LoadDataClassic.riviveTimes);
					for (int i = 70; i < 100; i++)
					{
						string nameX = "X" + i;
						if (!GameObject.Find(nameX).transform.tag.Equals("EmptySlot"))
						{
							int indexX = int.Parse(nameX.Substring(1)) % 10;
							int indexY = int.Parse(nameX.Substring(1)) / 10;
							LoadDataClassic.checkX[indexY]++;
							LoadDataClassic.checkY[indexX]++;
							StartCoroutine(Wait(nameX));
							GameObject.Find(nameX).transform.tag = "EmptySlot";
						}
					}
					// Survival also turns each Bomb-tagged cell into a FullSlot and blanks every
					// TextSurvival label.
					foreach (GameObject bomb in GameObject.FindGameObjectsWithTag("Bomb"))
					{
						// The same sprite as the ad paths further down give them.
						bomb.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
						bomb.tag = "FullSlot";
					}
					foreach (GameObject text in GameObject.FindGameObjectsWithTag("TextSurvival"))
					{
						text.GetComponent<Text>().text = string.Empty;
					}
					GameObject.Find("TotalGems").GetComponent<UnityEngine.UI.Text>().text = (string.Empty + PlayerPrefs.GetInt("TotalGems"));
					PlayerPrefs.SetInt("SaveToPost", 1);
					PlayerPrefs.SetInt("StopMusic", 0);
					if (PlayerPrefs.GetInt("IsPlayBgMusic") == 1)
					{
						SoundManager.instance.musicLoop.Play();
					}
					foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
					{
						rend.material.color = new Color(1f, 1f, 1f, 1);
					}

					foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
					{
						rend.material.color = new Color(1f, 1f, 1f, 1);
					}

					foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
					{
						rend.material.color = new Color(1f, 1f, 1f, 1);
					}
					PlayerPrefs.SetString("ScreenName", "ActionPhase");
					FB.LogAppEvent("bomb_continue");
				}
				else
				{
					Instantiate(Shoppanel, GameObject.Find("Canvas").transform);
					Shoppanel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
					PlayerPrefs.SetString("ScreenName", "ShopRevival");
					FB.LogAppEvent("show_shop_bomb_saveMe");
				}
				break;
			case "TimeAttack":
				if (PlayerPrefs.GetInt("TotalGems") >= 5 * LoadDataClassic.riviveTimes)

				{
					RiviveTransform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 1f).OnComplete(() =>
					{
						Destroy(RiviveTransform.gameObject);
					});
					PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") - 5 * LoadDataClassic.riviveTimes);
					for (int i = 70; i < 100; i++)
					{
						string nameX = "X" + i;
						if (!GameObject.Find(nameX).transform.tag.Equals("EmptySlot"))
						{
							int indexX = int.Parse(nameX.Substring(1)) % 10;
							int indexY = int.Parse(nameX.Substring(1)) / 10;
							LoadDataClassic.checkX[indexY]++;
							LoadDataClassic.checkY[indexX]++;
							StartCoroutine(Wait(nameX));
							GameObject.Find(nameX).transform.tag = "EmptySlot";
						}
					}
					PlayerPrefs.SetInt("StopMusic", 0);
					if (PlayerPrefs.GetInt("IsPlayBgMusic") == 1)
					{
						SoundManager.instance.musicLoop.Play();
					}
					foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
					{
						rend.material.color = new Color(1f, 1f, 1f, 1);
					}

					foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
					{
						rend.material.color = new Color(1f, 1f, 1f, 1);
					}

					foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
					{
						rend.material.color = new Color(1f, 1f, 1f, 1);
					}
					// TimeAttack additionally restarts its on-screen countdown at 30.
					GameObject.Find("TextCountDown").GetComponent<Text>().text = "30";
					GameObject.Find("TotalGems").GetComponent<UnityEngine.UI.Text>().text = (string.Empty + PlayerPrefs.GetInt("TotalGems"));
					PlayerPrefs.SetInt("SaveToPost", 1);
					PlayerPrefs.SetString("ScreenName", "ActionPhase");
					FB.LogAppEvent("rush_continue");
				}
				else
				{
					Instantiate(Shoppanel, GameObject.Find("Canvas").transform);
					Shoppanel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
					PlayerPrefs.SetString("ScreenName", "ShopRevival");
					FB.LogAppEvent("show_shop_rush_saveMe");
				}
				break;
			default:
				break;
		}

	}
	/// <summary>
	/// Gives up the revive. The current mode's stored high score is replaced only when ClassicScore
	/// is strictly greater, so a tie changes nothing. The end event carries the stored best rather
	/// than the round score: a score of 40 against a best of 55 logs 55. An unknown GameMode goes
	/// straight to GameOver.
	/// </summary>
	public void SkipCountDown()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetInt("SkipCountDown", 1);
		switch (PlayerPrefs.GetString("GameMode"))
		{
			case "Classic":
				if (LoadDataClassic.ClassicScore > PlayerPrefs.GetInt("HighScoreClassic"))
				{
					PlayerPrefs.SetInt("HighScoreClassic", LoadDataClassic.ClassicScore);
					PlayerPrefs.SetInt("IsPostFB", 1);
					PlayerPrefs.SetInt("SaveToPost", 1);
				}
				LogEndgameEvent("classic_end", PlayerPrefs.GetInt("HighScoreClassic"));
				break;
			case "Survival":
				if (LoadDataClassic.ClassicScore > PlayerPrefs.GetInt("HighScoreSurvival"))
				{
					PlayerPrefs.SetInt("HighScoreSurvival", LoadDataClassic.ClassicScore);
					PlayerPrefs.SetInt("IsPostFB", 1);
					PlayerPrefs.SetInt("SaveToPost", 1);
				}
				LogEndgameEvent("bomb_end", PlayerPrefs.GetInt("HighScoreSurvival"));
				break;
			case "TimeAttack":
				if (LoadDataClassic.ClassicScore > PlayerPrefs.GetInt("HighScoreTimeAttack"))
				{
					PlayerPrefs.SetInt("HighScoreTimeAttack", LoadDataClassic.ClassicScore);
					PlayerPrefs.SetInt("IsPostFB", 1);
					PlayerPrefs.SetInt("SaveToPost", 1);
				}
				LogEndgameEvent("rush_end", PlayerPrefs.GetInt("HighScoreTimeAttack"));
				break;
			default:
				break;
		}
		PlayerPrefs.SetString("ScreenName", "GameOver");

		SceneManager.LoadScene("GameOver");
	}
	/// <summary>
	/// PressAds is raised before the ad. It is cleared here when the Countdown label already reads
	/// "0", and otherwise by HandleFinishedReward once ShowReward invokes the callback; if no
	/// callback comes, it stays at 1.
	/// </summary>
	public void ContinueWithAds()
	{
	
		PlayerPrefs.SetInt("PressAds", 1);




		if (GameObject.Find("Countdown").GetComponent<Text>().text.Equals("0"))
		{
			PlayerPrefs.SetInt("PressAds", 0);
			
		}
		else
		{
			APIHelper.Instance.ShowReward(() =>
			{
				HandleFinishedReward();

			});
		}

	}
	/// <summary>
	/// Flashes one cell: effect_sprite1 for 0.5 s, then effect_sprite2 for 0.2 s, then
	/// LoadDataClassic.element_default. The waits use scaled time, so a timeScale of 0 holds the
	/// flash, and the cell is found by name at each step.
	/// </summary>
	IEnumerator Wait(string nameObj)
	{
		GameObject.Find(nameObj).GetComponent<Image>().sprite = effect_sprite1;
		yield return new WaitForSeconds(0.5f);
		GameObject.Find(nameObj).GetComponent<Image>().sprite = effect_sprite2;
		yield return new WaitForSeconds(0.2f);
		GameObject.Find(nameObj).GetComponent<Image>().sprite = LoadDataClassic.element_default;
	}
	/// <summary>
	/// Free continue run from ShowReward's callback. It repeats RiviveMethod's clear, music and
	/// tint steps without charging gems, then applies the mode extras. Because ViewedAds becomes 1,
	/// Wait1Second hides the ad button the next time a revive panel wakes.
	/// </summary>
	void HandleFinishedReward()
	{
		RiviveTransform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 1f).OnComplete(() =>
		{
			Destroy(RiviveTransform.gameObject);
		});
		for (int i = 70; i < 100; i++)
		{
			string nameX = "X" + i;
			if (!GameObject.Find(nameX).transform.tag.Equals("EmptySlot"))
			{
				int indexX = int.Parse(nameX.Substring(1)) % 10;
				int indexY = int.Parse(nameX.Substring(1)) / 10;
				LoadDataClassic.checkX[indexY]++;
				LoadDataClassic.checkY[indexX]++;
				StartCoroutine(Wait(nameX));
				GameObject.Find(nameX).transform.tag = "EmptySlot";
			}
		}
		PlayerPrefs.SetInt("StopMusic", 0);
		if (PlayerPrefs.GetInt("IsPlayBgMusic") == 1)
		{
			SoundManager.instance.musicLoop.Play();
		}
		if (GameObject.FindWithTag("MovingItem1") != null)
		{
			foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
			{
				rend.material.color = new Color(1f, 1f, 1f, 1);
			}
		}

		if (GameObject.FindWithTag("MovingItem2") != null)
		{
			foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
			{
				rend.material.color = new Color(1f, 1f, 1f, 1);
			}
		}

		if (GameObject.FindWithTag("MovingItem3") != null)
		{
			foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
			{
				rend.material.color = new Color(1f, 1f, 1f, 1);
			}
		}

		switch (PlayerPrefs.GetString("GameMode"))
		{
			case "TimeAttack":
				GameObject.Find("TextCountDown").GetComponent<Text>().text = "30";
				break;
			case "Survival":
				foreach (GameObject bomb in GameObject.FindGameObjectsWithTag("Bomb"))
				{
					bomb.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
					bomb.tag = "FullSlot";
				}
				foreach (GameObject text in GameObject.FindGameObjectsWithTag("TextSurvival"))
				{
					text.GetComponent<Text>().text = string.Empty;
				}
				break;
			default:
				break;
		}
		PlayerPrefs.SetInt("ViewedAds", 1);
		FB.LogAppEvent("continue_with_Ads");
		PlayerPrefs.SetInt("PressAds", 0);
		PlayerPrefs.SetString("ScreenName", "ActionPhase");
	}
	/// <summary>
	/// Handles a Unity Ads ShowResult. Finished applies the same free continue as
	/// HandleFinishedReward, but without checking that the MovingItem tags exist. Failed and
	/// Skipped only log, and the panel stays.
	/// </summary>
	void HandleShowResult(ShowResult result)
	{
		switch (result)

		{

			case ShowResult.Failed:

				Debug.LogError("The ad failed to be shown.");

				break;

			case ShowResult.Finished:

				RiviveTransform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 1f).OnComplete(() =>
				{
					Destroy(RiviveTransform.gameObject);
				});
				for (int i = 70; i < 100; i++)
				{
					string nameX = "X" + i;
					if (!GameObject.Find(nameX).transform.tag.Equals("EmptySlot"))
					{
						int indexX = int.Parse(nameX.Substring(1)) % 10;
						int indexY = int.Parse(nameX.Substring(1)) / 10;
						LoadDataClassic.checkX[indexY]++;
						LoadDataClassic.checkY[indexX]++;
						StartCoroutine(Wait(nameX));
						GameObject.Find(nameX).transform.tag = "EmptySlot";
					}
				}
				PlayerPrefs.SetInt("StopMusic", 0);
				if (PlayerPrefs.GetInt("IsPlayBgMusic") == 1)
				{
					SoundManager.instance.musicLoop.Play();
				}
				foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
				{
					rend.material.color = new Color(1f, 1f, 1f, 1);
				}

				foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
				{
					rend.material.color = new Color(1f, 1f, 1f, 1);
				}

				foreach (SpriteRenderer rend in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
				{
					rend.material.color = new Color(1f, 1f, 1f, 1);
				}

				switch (PlayerPrefs.GetString("GameMode"))
				{
					case "TimeAttack":
						GameObject.Find("TextCountDown").GetComponent<Text>().text = "30";
						break;
					case "Survival":
						foreach (GameObject bomb in GameObject.FindGameObjectsWithTag("Bomb"))
						{
							bomb.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
							bomb.tag = "FullSlot";
						}
						foreach (GameObject text in GameObject.FindGameObjectsWithTag("TextSurvival"))
						{
							text.GetComponent<Text>().text = string.Empty;
						}
						break;
					default:
						break;
				}
				PlayerPrefs.SetInt("ViewedAds", 1);
				FB.LogAppEvent("continue_with_Ads");
				PlayerPrefs.SetInt("PressAds", 0);
				PlayerPrefs.SetString("ScreenName", "ActionPhase");
				break;

			case ShowResult.Skipped:

				Debug.Log("The ad was skipped before reaching the end.");

				break;


			default:

				break;

		}

	}
	/// <summary>
	/// The event name doubles as a PlayerPrefs counter key. A missing key reads as 0, so the first
	/// Classic end logs classic_end_1, and a stored 2 becomes classic_end_3. The high score is sent
	/// as the highscore parameter.
	/// </summary>
	void LogEndgameEvent(string eventName, int highscore)
	{
		PlayerPrefs.SetInt(eventName, PlayerPrefs.GetInt(eventName) + 1);
		string eventLog = eventName + "_" + PlayerPrefs.GetInt(eventName);
		
		
		var eventParam = new Dictionary<string, object>();
		eventParam["highscore"] = highscore;

		FB.LogAppEvent(eventLog, null, eventParam);
	}
}
