/*
 * Handles the three buttons of a rate prompt. Each one closes the popup by tweening its scale to
 * zero over 0.15 seconds. Rating also opens the store page for this app, sets stored flags and
 * adds 20 to the saved gem total.
 */
using DG.Tweening;
using UnityEngine;

public class RatePopup : MonoBehaviour
{
    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier + "&utm_source=allfreeapk.com");
        // save played rate popup
        PlayerPrefs.SetInt("isRate", 1);
        // Adds 20 to the stored total, so a saved 100 becomes 120.
        PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") + 20);
        PlayerPrefs.SetInt("SaveToPost", 1);
        transform.DOScale(new Vector3(0 , 0 , 0) , 0.15f);
    }

    public void NeverShowAgain()
    {
        PlayerPrefs.SetInt("isIgnoreRate", 1);
        transform.DOScale(new Vector3(0, 0, 0), 0.15f);
    }

    public void QuitRate()
    {
        transform.DOScale(new Vector3(0, 0, 0), 0.15f);
    }
}
