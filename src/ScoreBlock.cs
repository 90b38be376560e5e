/*
 * Shows a floating score label that moves to world Y 0.5 over half a second while fading out, then
 * destroys the label's object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ScoreBlock : MonoBehaviour
{
    [SerializeField]
    private Text text;
    public Transform TextTransform;
    /// <summary>
    /// Each block's own sequence, killed when that block ends.
    /// </summary>
    public Sequence mysequence;
    // Use this for initialization
    private void Awake()
    {
        StartCoroutine(Wait1Second());
    }

    private IEnumerator Wait1Second()
    {
        mysequence = DOTween.Sequence();
        mysequence.Insert(0, TextTransform.DOMoveY(0.5f, 0.5f));
        float alpha = 1;

        // Alpha steps through 1, 0.8, 0.6, 0.4 and 0.2 at 0.15 s each, so the destroy comes after
        // about 0.75 s, once the move has ended.
        for (int i = 0; i < 5; i++)
        {
            text.color = new Color(1f, 1f, 1f, alpha);
            yield return new WaitForSeconds(0.15f);
            alpha -= 0.2f;
        }
        
        Destroy(TextTransform.gameObject);
        mysequence.Kill();
    }
}
