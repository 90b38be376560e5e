/*
 * Grants 5 gems for a rewarded ad, stopping this component's coroutines first, then saves the
 * total and shows it on the GemShop label.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class testAds : MonoBehaviour
{

	public void ShowRewardedAd()
	{
		APIHelper.Instance.ShowReward(() =>
		{
			StopAllCoroutines();
			increaseDiamonds(5);

		});
    }
	void HandleShowResult(ShowResult result)
	{
		switch (result)

		{

			case ShowResult.Failed:

				Debug.LogError("The ad failed to be shown.");

				break;

			case ShowResult.Finished:

				StopAllCoroutines();
				increaseDiamonds(5);
				break;

			case ShowResult.Skipped:

				Debug.Log("The ad was skipped before reaching the end.");

				break;


			default:

				break;

		}

	}

	/// <summary>
	/// Adds to the stored total, so 12 gems plus 5 saves 17, then raises SaveToPost.
	/// </summary>
	void increaseDiamonds(int numOfDiamonds)
	{
		
		numOfDiamonds = numOfDiamonds + PlayerPrefs.GetInt("TotalGems");
		PlayerPrefs.SetInt("TotalGems", numOfDiamonds);
		GameObject.Find("GemShop").GetComponent<Text>().text = string.Empty + numOfDiamonds;
		PlayerPrefs.SetInt("SaveToPost", 1);
	}
}
