using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InitialHWPanel : MonoBehaviour {

    public Transform ExitTransform;

	/// <summary>
	/// Time must be running again before the tween below starts, because DOTween tweens advance on
	/// scaled time by default.
	/// </summary>
	public void CancelQuit () {

        Time.timeScale = 1;

        // On the main menu the moving items are not searched for, so none of the three tags has to
        // exist there.
        if (!PlayerPrefs.GetString("GameMode").Equals("MainMenu"))
        {
            // A tray slot can be empty mid-turn, so each tag is checked before use, as in
            // ControlGP.OpenIGM.
            if (GameObject.FindWithTag("MovingItem1") != null)
            {
                SpriteRenderer[] MovingItem1RendererArray = GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>();

                foreach (SpriteRenderer spriteRendererElement in MovingItem1RendererArray)
                {
                    // Reading .material gives each renderer its own material instance, so only these
                    // renderers are changed.
                    spriteRendererElement.material.color = new Color(1f, 1f, 1f, 1f);
                }
            }

            if (GameObject.FindWithTag("MovingItem2") != null)
            {
                SpriteRenderer[] MovingItem2RendererArray = GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>();

                foreach (SpriteRenderer spriteRendererElement in MovingItem2RendererArray)
                {
                    spriteRendererElement.material.color = new Color(1f, 1f, 1f, 1f);
                }
            }

            if (GameObject.FindWithTag("MovingItem3") != null)
            {
                SpriteRenderer[] MovingItem3RendererArray = GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>();

                foreach (SpriteRenderer spriteRendererElement in MovingItem3RendererArray)
                {
                    spriteRendererElement.material.color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }

        // ScreenName changes only after the 0.15 s shrink finishes and the panel is destroyed; in
        // play it goes back to "ActionPhase", so the back key works again.
        ExitTransform.DOScale(new Vector3(0f, 0f, 0f), 0.15f).OnComplete(() => { 
            Destroy(ExitTransform.gameObject);
            PlayerPrefs.SetString("ScreenName", PlayerPrefs.GetString("GameMode").Equals("MainMenu") ? "MainMenu" : "ActionPhase");
        });
	}

	public void QuitGame () {
        Application.Quit();
	}
}
