/*
 * Pauses the game while this in-game menu exists and resumes it on request. Awake stops time;
 * ResumeGame restores it, returns sprites under the three tray tags to opaque white, shrinks the
 * menu away and records the action phase as the current screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class IGMControl : MonoBehaviour {

    public Transform IGMTransform;

    void Awake()
    {
        // A scale of zero freezes everything driven by scaled time until ResumeGame sets it back
        // to 1.
        Time.timeScale = 0.0f;
    }

	public void ResumeGame () {
        Time.timeScale = 1;

        // A tray slot can be empty mid-turn, so each tag is checked before use.
        if (GameObject.FindWithTag("MovingItem1") != null)
        {
            SpriteRenderer[] MovingItem1RendererArray = GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer spriteRendererElement in MovingItem1RendererArray)
            {
                // Full white with alpha 1 draws each sprite in its own colours, fully opaque.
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

        // The menu is destroyed only when the 0.15 s shrink completes.
        IGMTransform.DOScale(new Vector3(0f, 0f, 0f), 0.15f).OnComplete(() => {
            Destroy(IGMTransform.gameObject);
        });

        // Unlike the exit panel, ScreenName changes at once, before the shrink ends.
        PlayerPrefs.SetString("ScreenName", "ActionPhase");
    }
}
