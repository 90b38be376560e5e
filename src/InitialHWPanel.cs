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
            // FindGameObjectWithTag returns null when no object has the tag, so outside the main
            // menu each tag must be present or this throws.
            SpriteRenderer[] MovingItem1RendererArray = GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer spriteRendererElement in MovingItem1RendererArray)
            {
                // Reading .material gives each renderer its own material instance, so only these
                // renderers are changed.
                spriteRendererElement.material.color = new Color(1f, 1f, 1f, 1f);
            }

            SpriteRenderer[] MovingItem2RendererArray = GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer spriteRendererElement in MovingItem2RendererArray)
            {
                spriteRendererElement.material.color = new Color(1f, 1f, 1f, 1f);
            }

            SpriteRenderer[] MovingItem3RendererArray = GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer spriteRendererElement in MovingItem3RendererArray)
            {
                spriteRendererElement.material.color = new Color(1f, 1f, 1f, 1f);
            }
        }

        // ScreenName changes only after the 0.15 s shrink finishes and the panel is destroyed.
        ExitTransform.DOScale(new Vector3(0f, 0f, 0f), 0.15f).OnComplete(() => { 
            Destroy(ExitTransform.gameObject);
            PlayerPrefs.SetString("ScreenName", "MainMenu");
        });
	}

	public void QuitGame () {
        Application.Quit();
	}
}
