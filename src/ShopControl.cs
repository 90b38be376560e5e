/*
 * Opens and closes the gem shop panel and pauses the game while it is open. Awake scales the panel
 * in, shows the gem total and then sets timeScale to 0. Either close method sets timeScale back to
 * 1, shrinks and destroys the panel, and sets ScreenName in the tween's completion callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShopControl : MonoBehaviour
{
	public Transform ShopTransform;
	void Awake()
	{
		StartCoroutine(zoomOutShop());
		GameObject.Find("GemShop").GetComponent<UnityEngine.UI.Text>().text = (string.Empty + PlayerPrefs.GetInt("TotalGems"));
	}
	/// <summary>
	/// The 0.25 s wait outlasts the 0.2 s tween, so the panel is fully open before time stops.
	/// </summary>
	IEnumerator zoomOutShop()
	{
		ShopTransform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
		yield return new WaitForSeconds(0.25f);
		Time.timeScale = 0;
	}
	public void CloseShop()
	{
		// This must come first, because the closing tween and the Destroy in its OnComplete would
		// not advance while timeScale is 0.
		Time.timeScale = 1;
		ShopTransform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.15f).OnComplete(() =>
			{
				Destroy(ShopTransform.gameObject);
				PlayerPrefs.SetString("ScreenName", "ActionPhase");
			});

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
		GameObject.Find("TotalGems").GetComponent<UnityEngine.UI.Text>().text = (string.Empty + PlayerPrefs.GetInt("TotalGems"));
	}
	/// <summary>
	/// Returns to the revive screen: ScreenName becomes Revival and the moving pieces keep their
	/// current tint.
	/// </summary>
	public void CloseShop1()
	{
		Time.timeScale = 1;
		ShopTransform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.15f).OnComplete(() =>
		{
			Destroy(ShopTransform.gameObject);
			PlayerPrefs.SetString("ScreenName", "Revival");
		});
		GameObject.Find("TotalGems").GetComponent<UnityEngine.UI.Text>().text = (string.Empty + PlayerPrefs.GetInt("TotalGems"));
	}
}
