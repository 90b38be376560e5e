/*
 * Holds sprites, fonts and three rect transforms, each assigned in the inspector. The class
 * declares no methods, so it only stores these references.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;
public class Test : MonoBehaviour
{
    [SerializeField]
    private Sprite sprite1;
    [SerializeField]
    private Sprite replaceSprite;
    [SerializeField]
    private Font font1;
    [SerializeField]
    private Font font2;
    [SerializeField]
    private RectTransform rect1;
    [SerializeField]
    private RectTransform rect2;
    [SerializeField]
    private RectTransform rect3;
}
